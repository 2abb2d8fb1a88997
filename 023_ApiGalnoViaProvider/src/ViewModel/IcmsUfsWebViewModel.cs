using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// IcmsUfs as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class IcmsUfsWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public string Origem { get; set; }
        public string Destino { get; set; }
        public decimal Aliquota { get; set; }
        public DateTime DataAlteracao { get; set; }
        public decimal FundoCombatePobreza { get; set; }
        public int Status { get; set; }
        public decimal AliquotaEstrangeira { get; set; }
        public bool SaveWeb { get; set; }
    }
}

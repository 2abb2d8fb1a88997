using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// IcmsUfs as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class IcmsUfsWebInputModel : BaseWebInputModel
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

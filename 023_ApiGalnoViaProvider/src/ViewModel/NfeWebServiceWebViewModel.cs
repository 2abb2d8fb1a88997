using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// NfeWebService as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class NfeWebServiceWebViewModel : BaseWebViewModel
    {
        public int ID { get; set; }
        public string UF { get; set; }
        public int Ambiente { get; set; }
        public string URL { get; set; }
        public string Servico { get; set; }
        public decimal Versao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid Ide { get; set; }
        public int CodCidade { get; set; }
        public bool SaveWeb { get; set; }
        public int Status { get; set; }
    }
}

using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// CargaTributaria as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class CargaTributariaWebInputModel : BaseWebInputModel
    {
        public int Ordem { get; set; }
        public string NCM { get; set; }
        public string Ex { get; set; }
        public decimal AliqNacional { get; set; }
        public decimal AliqImportado { get; set; }
        public int Tabela { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid Ide { get; set; }
        public decimal AliqEstadual { get; set; }
        public decimal AliqMunicipal { get; set; }
        public DateTime InicioVigencia { get; set; }
        public DateTime FimVigencia { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

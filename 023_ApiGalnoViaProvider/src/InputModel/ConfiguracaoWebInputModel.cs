using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Configuracao as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ConfiguracaoWebInputModel : BaseWebInputModel
    {
        public int Filial { get; set; }
        public string Tela { get; set; }
        public string Config { get; set; }
        public string Valor { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ServidorEmail as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ServidorEmailWebInputModel : BaseWebInputModel
    {
        public int Codigo { get; set; }
        public string Configuracao { get; set; }
        public string Servidor { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public bool Autenticacao { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }
        public bool SSL { get; set; }
        public int Porta { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}

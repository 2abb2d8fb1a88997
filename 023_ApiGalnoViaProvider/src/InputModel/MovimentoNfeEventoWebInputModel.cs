using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// MovimentoNfeEvento as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MovimentoNfeEventoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public DateTime Data { get; set; }
        public string ChaveAcesso { get; set; }
        public string Lote { get; set; }
        public int Ambiente { get; set; }
        public string TipoEvento { get; set; }
        public string NomeEvento { get; set; }
        public int NumSeqEvento { get; set; }
        public string DataEvento { get; set; }
        public string Protocolo { get; set; }
        public string XmlEnvio { get; set; }
        public string XmlResposta { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

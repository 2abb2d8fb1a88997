using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ManifestoDestinatarioEvento as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ManifestoDestinatarioEventoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid ManifestoDestinatario__Ide { get; set; }
        public string Nsu { get; set; }
        public string ChaveAcesso { get; set; }
        public DateTime DataEvento { get; set; }
        public string TipoEvento { get; set; }
        public int Sequencia { get; set; }
        public string NomeEvento { get; set; }
        public DateTime DataAutorizacao { get; set; }
        public string XmlEvento { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Ncm as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class NcmWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Codigo { get; set; }
        public string Categoria { get; set; }
        public string Descricao { get; set; }
        public DateTime InicioVigencia { get; set; }
        public DateTime FimVigencia { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool CalculaDifal { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Banco as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class BancoWebViewModel : BaseWebViewModel
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Ide { get; set; }
    }
}

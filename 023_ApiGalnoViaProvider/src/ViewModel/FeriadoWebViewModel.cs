using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Feriado as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FeriadoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public DateTime Data { get; set; }
        public string Nome { get; set; }
        public bool Recorrencia { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// FilialFoto as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FilialFotoWebViewModel : BaseWebViewModel
    {
        public int Filial { get; set; }
        public byte[] Foto { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FilialFoto as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FilialFotoWebInputModel : BaseWebInputModel
    {
        public int Filial { get; set; }
        public byte[] Foto { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}

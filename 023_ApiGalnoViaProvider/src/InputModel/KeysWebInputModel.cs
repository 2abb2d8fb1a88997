using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Keys as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class KeysWebInputModel : BaseWebInputModel
    {
        public int Filial__Codigo { get; set; }
        public string Serie { get; set; }
        public DateTime Data { get; set; }
        public short Tipo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Pais as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PaisWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Codigo__Pais { get; set; }
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Familia as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FamiliaWebViewModel : BaseWebViewModel
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public long IdNuvemShop { get; set; }
        public Guid Ide { get; set; }
        public bool SaveWeb { get; set; }
        public int Id { get; set; }
    }
}

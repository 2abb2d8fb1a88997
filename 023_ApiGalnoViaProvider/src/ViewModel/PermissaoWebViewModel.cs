using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Permissao as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PermissaoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Grupo__Ide { get; set; }
        public int Permissao__Id { get; set; }
        public int Permissao__Tipo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Permissao as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PermissaoWebInputModel : BaseWebInputModel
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

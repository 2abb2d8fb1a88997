using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// PermissaoGrupoFilial as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PermissaoGrupoFilialWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Grupo__Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool ApenasRelatorio { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// PermissaoGrupo as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PermissaoGrupoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public bool Superusuario { get; set; }
        public bool AcessaTodasFiliais { get; set; }
        public bool Padrao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

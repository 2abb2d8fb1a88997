using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ClassificacaoMercadologica as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ClassificacaoMercadologicaWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int ClasseId { get; set; }
        public Guid Classe__Ide { get; set; }
        public int SubclasseId { get; set; }
        public Guid Subclasse__Ide { get; set; }
        public int Status { get; set; }
        public int GrupoId { get; set; }
        public Guid Grupo__Ide { get; set; }
        public int FamiliaId { get; set; }
        public Guid Familia__Ide { get; set; }
        public Guid IdIfood { get; set; }
        public long IdNuvemShop { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Setor__Ide { get; set; }
    }
}

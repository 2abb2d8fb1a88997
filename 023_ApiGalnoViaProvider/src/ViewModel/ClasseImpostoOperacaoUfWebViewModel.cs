using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ClasseImpostoOperacaoUf as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ClasseImpostoOperacaoUfWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid ClasseImpostoOperacao__Ide { get; set; }
        public string Uf { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// OsSituacao as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class OsSituacaoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Nome { get; set; }
        public int Ordem { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public string Sigla { get; set; }
        public string Cor { get; set; }
        public bool Inativo { get; set; }
        public bool SaveWeb { get; set; }
    }
}

using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// FavoritoProduto as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FavoritoProdutoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid Setor__Ide { get; set; }
        public int Ordem { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}

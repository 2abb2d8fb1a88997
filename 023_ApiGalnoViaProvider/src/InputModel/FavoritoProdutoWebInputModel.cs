using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FavoritoProduto as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FavoritoProdutoWebInputModel : BaseWebInputModel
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

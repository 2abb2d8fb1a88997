using Entity;

namespace ApiIfood.Requests
{
    /// <summary>
    /// The item (by product code) being put in or taken out of a category.
    /// </summary>
    public class CategoriaLinkRequest
    {
        public string externalCode { get; set; }

        public CategoriaLinkRequest createLinkRequest(Produto produto)
        {
            externalCode = produto.Codigo;
            return this;
        }

        public CategoriaLinkRequest createUnlinkRequest(Produto produto) => createLinkRequest(produto);
    }
}

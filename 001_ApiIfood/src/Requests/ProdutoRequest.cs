using Entity;
using System.Linq;
using Util.Extensions;

namespace ApiIfood.Requests
{
    /// <summary>
    /// A menu item made from a product: code, name, description, the price of the iFood price table
    /// and whether it can be sold; the update also carries the main photo.
    /// </summary>
    public class ProdutoRequest
    {
        public const string AVAILABLE = "AVAILABLE";
        public const string UNAVAILABLE = "UNAVAILABLE";

        public string externalCode { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public decimal? price { get; set; }
        public string availability { get; set; }
        public string image { get; set; }

        public ProdutoRequest createRequestForInsert(Produto produto)
        {
            externalCode = produto.Codigo;
            name = produto.Nome;
            description = produto.Obs;
            price = produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ConnectionIfoodCore.get.TabelaPrecoPadrao__Ide))?.Preco ?? 0;
            availability = produto.Inativo ? UNAVAILABLE : AVAILABLE;
            return this;
        }

        public ProdutoRequest createRequestForUpdate(Produto produto)
        {
            createRequestForInsert(produto);
            if (produto.FotoPrincipal.Ide.isNotEmpty())
                image = produto.FotoPrincipal.getImagem().toStringBase64();
            return this;
        }

        public ProdutoRequest createRequestForAvailabilityUpdate(string availability)
        {
            this.availability = availability;
            return this;
        }
    }
}

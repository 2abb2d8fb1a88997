using Entity.Models.View.ProdutoNuvemShopViewModel;
using System.Collections.Generic;
using System.Linq;

namespace ApiNuvemShop.Request
{
    /// <summary>
    /// A product as the store creates and updates it: name, description, brand, categories, the
    /// names of its variation types and, on creation, its first variant (price, stock, codes,
    /// sizes).
    /// </summary>
    public class ProductSaveRequest : Model.ModelBaseNuvemShop
    {
        public static string ProductEndPoint = "products";

        public Model.Language name { get; set; }
        public Model.Language description { get; set; }
        public string brand { get; set; }
        public List<long> categories { get; set; }
        public List<Model.Language> attributes { get; set; }
        public List<ProductVariantRequest> variants { get; set; }

        public static ProductSaveRequest fillForSave(ProdutoNuvemShopViewModel produto, List<long> categorias)
        {
            return new ProductSaveRequest
            {
                Id = produto.IdNuvemShop,
                name = new Model.Language(produto.Nome),
                description = new Model.Language(produto.Descricao),
                brand = produto.Marca.Nome,
                categories = categorias,
                attributes = new[] { produto.TipoVariacao1.Nome, produto.TipoVariacao2.Nome, produto.TipoVariacao3.Nome }.Where(i => !string.IsNullOrEmpty(i)).Select(i => new Model.Language(i)).ToList(),
                // A plain product is created with itself as its variant; an existing product's
                // variant, and a parent's variations, are sent by their own requests.
                variants = produto.IdNuvemShop.Equals(0) && produto.isNotProdutoVarianteNuvemShop() ? new List<ProductVariantRequest> { ProductVariantRequest.fillForSave(produto) } : null
            };
        }
    }
}

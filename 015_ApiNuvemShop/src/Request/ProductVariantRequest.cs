/*
 * Builds the variant body for the store's variants address from one product view model.
 * fillForSave copies price, measures and codes field by field, takes the variant's own store id
 * and its parent product's store id, and turns each variation name into a Language value.
 * ProductSaveRequest.fillForSave calls it when a plain product is created, and nests the result in
 * its variants list.
 */
using Entity.Models.View.ProdutoNuvemShopViewModel;
using System.Collections.Generic;
using System.Linq;

namespace ApiNuvemShop.Request
{
    /// <summary>
    /// A variant of a store product: price, stock, measures, codes and the names of its variation
    /// values (size, colour...).
    /// </summary>
    public class ProductVariantRequest : Model.ModelBaseNuvemShop
    {
        /// <summary>
        /// The path segment of the variants resource. It is static, so an address can be built
        /// without an instance.
        /// </summary>
        public static string VariantEndPoint = "variants";

        public long product_id { get; set; }
        public decimal price { get; set; }
        public bool stock_management { get; set; }
        public decimal? stock { get; set; }
        public decimal weight { get; set; }
        public decimal width { get; set; }
        public decimal height { get; set; }
        public decimal depth { get; set; }
        public string sku { get; set; }
        public string barcode { get; set; }
        /// <summary>
        /// Holds one Language per entry of produto.Variacoes, in the same order. An empty Variacoes
        /// gives an empty list, not null.
        /// </summary>
        public List<Model.Language> values { get; set; }

        public static ProductVariantRequest fillForSave(ProdutoNuvemShopViewModel produto)
        {
            // Id is the variant's store id and product_id is the parent's. For example, a size "M"
            // variant of store product 55 sends product_id 55 and values [M].
            return new ProductVariantRequest
            {
                Id = produto.IdVariacaoNuvemShop,
                product_id = produto.IdProdutoPaiNuvemShop,
                price = produto.Preco,
                stock_management = produto.ControlaEstoque,
                // Without stock control the store keeps the stock unlimited (null).
                stock = produto.ControlaEstoque ? produto.Estoque : (decimal?)null,
                weight = produto.Peso,
                width = produto.Largura,
                height = produto.Altura,
                depth = produto.Profundidade,
                sku = produto.CodigoPrincipal,
                barcode = produto.CodigoDeBarras,
                values = produto.Variacoes.Select(i => new Model.Language(i)).ToList()
            };
        }
    }
}

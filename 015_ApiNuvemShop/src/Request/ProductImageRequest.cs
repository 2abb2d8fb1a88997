using Entity;
using Util.Extensions;

namespace ApiNuvemShop.Request
{
    /// <summary>
    /// A product photo: sent as the picture itself (base64 attachment) or as the address it is
    /// published at.
    /// </summary>
    public class ProductImageRequest : Model.ModelBaseNuvemShop
    {
        public static string ImageEndPoint = "images";

        public long product_id { get; set; }
        public string src { get; set; }
        public string attachment { get; set; }
        public int position { get; set; }

        public static ProductImageRequest fillForSave(Foto foto, long idProdutoNuvemShop, bool enviarImagem)
        {
            var request = new ProductImageRequest
            {
                Id = foto.IdNuvemShop,
                product_id = idProdutoNuvemShop,
                // The main photo comes first in the store.
                position = foto.Principal ? 1 : 2
            };

            if (enviarImagem && foto.getImagem().isNotEmpty())
                request.attachment = foto.getImagem().toStringBase64();
            else
                request.src = foto.FotoUrl;

            return request;
        }
    }
}

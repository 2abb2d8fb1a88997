/*
 * Wraps the variant endpoint nested under one product. getUri builds
 * products/{product_id}/variants under the store from the shared connection, and put and delete
 * append the variant's own Id. All three methods read request.product_id, so it must be set even
 * to update or delete a variant.
 */
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using System.Text;

namespace ApiNuvemShop.Provider
{
    /// <summary>
    /// A product's variants: /{store}/products/{product}/variants.
    /// </summary>
    public class ProductVariantProvider : Api
    {
        static StringBuilder getUri(ProductVariantRequest request)
        {
            var requestUri = new StringBuilder(ConnectionNuvemShopCore.singleton.UrlBase);
            addUriPath(requestUri, ConnectionNuvemShopCore.singleton.UserId);
            addUriPath(requestUri, "products");
            addUriPath(requestUri, request.product_id.ToString());
            addUriPath(requestUri, ProductVariantRequest.VariantEndPoint);
            return requestUri;
        }

        public ProductVariantResponse postVariant(ProductVariantRequest request) => requestPost<ProductVariantResponse, ProductVariantRequest>(getUri(request), request);

        public ProductVariantResponse putVariant(ProductVariantRequest request)
        {
            var requestUri = getUri(request);
            // request.Id selects the variant and request.product_id selects its product, so both
            // must be set for put and delete.
            addUriPath(requestUri, request.Id.ToString());
            return requestPut<ProductVariantResponse, ProductVariantRequest>(requestUri, request);
        }

        public ProductVariantResponse deleteVariant(ProductVariantRequest request)
        {
            var requestUri = getUri(request);
            addUriPath(requestUri, request.Id.ToString());
            return requestDelete<ProductVariantResponse>(requestUri);
        }
    }
}

/*
 * Wraps the store's product endpoint. getUri builds the collection URL from the shared
 * connection's base address and store id. postProduct sends the save model to that URL. putProduct
 * and deleteProduct append a product id before calling the Api helpers.
 */
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using System.Text;

namespace ApiNuvemShop.Provider
{
    /// <summary>
    /// The store's products: a product is created with its first variant and later updated or
    /// removed by its id.
    /// </summary>
    public class ProductProvider : Api
    {
        static StringBuilder getUri()
        {
            var requestUri = new StringBuilder(ConnectionNuvemShopCore.singleton.UrlBase);
            addUriPath(requestUri, ConnectionNuvemShopCore.singleton.UserId);
            addUriPath(requestUri, ProductSaveRequest.ProductEndPoint);
            return requestUri;
        }

        public ProductResponse postProduct(ProductSaveRequest request) => requestPost<ProductResponse, ProductSaveRequest>(getUri(), request);

        public ProductResponse putProduct(ProductSaveRequest request)
        {
            var requestUri = getUri();
            addUriPath(requestUri, request.Id.ToString());
            return requestPut<ProductResponse, ProductSaveRequest>(requestUri, request);
        }

        /// <summary>
        /// Takes the bare product id instead of a request model, unlike putProduct, which reads the
        /// id from request.Id.
        /// </summary>
        public ProductResponse deleteProduct(long idProduto)
        {
            var requestUri = getUri();
            addUriPath(requestUri, idProduto.ToString());
            return requestDelete<ProductResponse>(requestUri);
        }
    }
}

/*
 * Wraps the image endpoint nested under one product. getUri builds products/{product_id}/images
 * under the store from the shared connection, and put and delete then append the image's own Id.
 * All three methods read request.product_id, so it must be set even to update or delete an image.
 */
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using System.Text;

namespace ApiNuvemShop.Provider
{
    /// <summary>
    /// A product's photos: /{store}/products/{product}/images.
    /// </summary>
    public class ProductImageProvider : Api
    {
        static StringBuilder getUri(ProductImageRequest request)
        {
            var requestUri = new StringBuilder(ConnectionNuvemShopCore.singleton.UrlBase);
            addUriPath(requestUri, ConnectionNuvemShopCore.singleton.UserId);
            // The products segment is written here as a literal instead of being taken from
            // ProductSaveRequest.ProductEndPoint.
            addUriPath(requestUri, "products");
            addUriPath(requestUri, request.product_id.ToString());
            addUriPath(requestUri, ProductImageRequest.ImageEndPoint);
            return requestUri;
        }

        public ProductImageResponse postImage(ProductImageRequest request) => requestPost<ProductImageResponse, ProductImageRequest>(getUri(request), request);

        public ProductImageResponse putImage(ProductImageRequest request)
        {
            var requestUri = getUri(request);
            addUriPath(requestUri, request.Id.ToString());
            return requestPut<ProductImageResponse, ProductImageRequest>(requestUri, request);
        }

        public ProductImageResponse deleteImage(ProductImageRequest request)
        {
            var requestUri = getUri(request);
            addUriPath(requestUri, request.Id.ToString());
            return requestDelete<ProductImageResponse>(requestUri);
        }
    }
}

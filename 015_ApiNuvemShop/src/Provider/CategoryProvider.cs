/*
 * Wraps the store's category endpoint on top of the Api base. getUri builds the collection URL
 * from the shared connection's base address and store id. Each method extends that URL with the
 * record id where needed, then calls the matching GET, POST, PUT or DELETE helper.
 */
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using System.Collections.Generic;
using System.Text;

namespace ApiNuvemShop.Provider
{
    /// <summary>
    /// The store's product categories: /{store}/categories.
    /// </summary>
    public class CategoryProvider : Api
    {
        /// <summary>
        /// Reads ConnectionNuvemShopCore.singleton on every call, so UrlBase and UserId must be set
        /// before any request. A new builder is returned each time, so appending an id never
        /// carries over into another call.
        /// </summary>
        static StringBuilder getUri()
        {
            var requestUri = new StringBuilder(ConnectionNuvemShopCore.singleton.UrlBase);
            addUriPath(requestUri, ConnectionNuvemShopCore.singleton.UserId);
            addUriPath(requestUri, CategoryRequest.CategoryEndPoint);
            return requestUri;
        }

        public List<CategoryResponse> listCategory() => requestGetList<CategoryResponse>(getUri());

        public CategoryResponse postCategory(CategoryRequest request) => requestPost<CategoryResponse, CategoryRequest>(getUri(), request);

        public CategoryResponse putCategory(CategoryRequest request)
        {
            var requestUri = getUri();
            addUriPath(requestUri, request.Id.ToString());
            return requestPut<CategoryResponse, CategoryRequest>(requestUri, request);
        }

        public CategoryResponse deleteCategory(CategoryRequest request)
        {
            var requestUri = getUri();
            addUriPath(requestUri, request.Id.ToString());
            return requestDelete<CategoryResponse>(requestUri);
        }
    }
}

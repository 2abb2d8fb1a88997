/*
 * Reads and writes the current store's categories; the other catalog providers build their paths
 * on catalogPath.
 */
using ApiIfood.Abstracts;
using ApiIfood.Requests;
using ApiIfood.Responses;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// The menu categories of the current store: /catalog/v1.0/merchants/{merchant}/categories.
    /// </summary>
    public class CategoriaProvider : API
    {
        /// <summary>
        /// Rebuilt on each use from merchantId, so it follows the store set at call time.
        /// </summary>
        internal static string catalogPath => "/catalog/v1.0/merchants/" + merchantId;

        public List<CategoriaResponse> listCategoria() => requestList<CategoriaResponse>(HttpMethod.Get, getUri(catalogPath + "/categories"));

        /// <summary>
        /// The category with its items (skus).
        /// </summary>
        public CategoriaResponse listItensByCategoria(string idCategoria) => request<CategoriaResponse>(HttpMethod.Get, getUri(catalogPath + "/categories/" + idCategoria));

        public BaseResponse postCategoria(CategoriaRequest request) => request<BaseResponse>(HttpMethod.Post, getUri(catalogPath + "/categories"), request);

        /// <summary>
        /// The category is addressed by request.externalCode, so the request must be filled before
        /// the call; createRequestForUpdate puts the classification's Ide there.
        /// </summary>
        public BaseResponse putCategoria(CategoriaRequest request) => request<BaseResponse>(HttpMethod.Put, getUri(catalogPath + "/categories/" + request.externalCode), request);
    }
}

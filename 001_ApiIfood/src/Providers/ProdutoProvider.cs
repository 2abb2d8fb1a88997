/*
 * Writes items under catalogPath, addressed by product code.
 */
using ApiIfood.Abstracts;
using ApiIfood.Requests;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Menu items, by product code: created, changed, or only made (un)available.
    /// </summary>
    public class ProdutoProvider : API
    {
        /// <summary>
        /// One PATCH method object, shared by both patch calls.
        /// </summary>
        static readonly HttpMethod PATCH = new HttpMethod("PATCH");

        public BaseResponse postProduto(ProdutoRequest request) => request<BaseResponse>(HttpMethod.Post, getUri(CategoriaProvider.catalogPath + "/skus"), request);

        public BaseResponse patchProduto(ProdutoRequest request, string codigoProduto) => request<BaseResponse>(PATCH, getUri(CategoriaProvider.catalogPath + "/skus/" + codigoProduto), request);

        /// <summary>
        /// With a request from createRequestForAvailabilityUpdate every other field is null and
        /// dropped by the serializer settings, so the body holds only availability, e.g.
        /// {"availability":"UNAVAILABLE"}.
        /// </summary>
        public BaseResponse patchStatusProduto(ProdutoRequest request, string codigoProduto) => request<BaseResponse>(PATCH, getUri(CategoriaProvider.catalogPath + $"/skus/{codigoProduto}/status"), request);
    }
}

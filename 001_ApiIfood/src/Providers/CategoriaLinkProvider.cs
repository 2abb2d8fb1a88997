using ApiIfood.Abstracts;
using ApiIfood.Requests;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Puts an item in a category or takes it out, the category named by its externalCode.
    /// </summary>
    public class CategoriaLinkProvider : API
    {
        public BaseResponse postCategoriaLink(CategoriaLinkRequest request, string categoriaExternalCode) => request<BaseResponse>(HttpMethod.Post, getUri(CategoriaProvider.catalogPath + $"/categories/{categoriaExternalCode}/skus:link"), request);

        public BaseResponse postCategoriaUnlink(CategoriaLinkRequest request, string categoriaExternalCode) => request<BaseResponse>(HttpMethod.Post, getUri(CategoriaProvider.catalogPath + $"/categories/{categoriaExternalCode}/skus:unlink"), request);
    }
}

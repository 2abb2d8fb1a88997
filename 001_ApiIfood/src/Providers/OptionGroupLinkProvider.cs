using ApiIfood.Abstracts;
using ApiIfood.Requests;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Puts an add-on group on its parent item, and the add-ons in their group.
    /// </summary>
    public class OptionGroupLinkProvider : API
    {
        public BaseResponse postOptionGroupLinkWithProdutoPai(OptionGroupLinkWithPaiRequest request, string codigoProdutoPai) => request<BaseResponse>(HttpMethod.Post, getUri(CategoriaProvider.catalogPath + $"/skus/{codigoProdutoPai}/optionGroups:link"), request);

        public BaseResponse postOptionGroupLinkWithComplementos(OptionGroupLinkComplementoRequest request, string optionGroupExternalCode) => request<BaseResponse>(HttpMethod.Post, getUri(CategoriaProvider.catalogPath + $"/optionGroups/{optionGroupExternalCode}/options:link"), request);
    }
}

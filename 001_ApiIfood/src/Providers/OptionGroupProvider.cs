using ApiIfood.Abstracts;
using ApiIfood.Requests;
using ApiIfood.Responses;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Add-on groups: saved by their externalCode and listed per item.
    /// </summary>
    public class OptionGroupProvider : API
    {
        public BaseResponse postOptionGroup(OptionGroupRequest request) => request<BaseResponse>(HttpMethod.Post, getUri(CategoriaProvider.catalogPath + "/optionGroups"), request);

        public BaseResponse putOptionGroup(OptionGroupRequest request, string externalCode) => request<BaseResponse>(HttpMethod.Put, getUri(CategoriaProvider.catalogPath + "/optionGroups/" + externalCode), request);

        /// <summary>
        /// The groups (with their options) of one item.
        /// </summary>
        public List<OptionGroupResponse> listOptionGroups(string codigoProduto) => requestList<OptionGroupResponse>(HttpMethod.Get, getUri(CategoriaProvider.catalogPath + $"/skus/{codigoProduto}/optionGroups"));
    }
}

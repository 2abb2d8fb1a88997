/*
 * Product lookup client using the same two routes as the movement provider: listProduto appends
 * /ProdutoWS.svc/listProduto to URL and tags obj with ListProdutoByNomeProduto before request<T>,
 * while listProdutoForWeb builds from the "produto" base and posts the request object.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    public class ProdutoProvider : Api
    {
        /// <summary>
        /// Base segment read only by the web-route method.
        /// </summary>
        public const string pathBaseForWeb = "produto";

        public ProdutoProvider() { }

        public ProdutoProvider(System.Guid publicToken) : base(publicToken) { }

        public ProdutoResponseDroid listProduto(ProdutoRequest obj)
        {
            var url = new StringBuilder(URL + "/ProdutoWS.svc/listProduto");

            addRequestParameters(url, RequestType.ListProdutoByNomeProduto, obj);
            return request<ProdutoResponseDroid>(url);
        }
        public ProdutoResponseDroid listProdutoForWeb(ProdutoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "listProdutoForDroid");
            return requestPost<ProdutoResponseDroid, ProdutoRequest>(url, request);
        }
    }
}

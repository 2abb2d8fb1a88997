/*
 * Posts a product to Host/NewProduct through the retrying requestPost, returning the server's
 * CommonResponse or throwing after ten failed attempts.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Response;
using System.Text;

namespace ApiTelriBex.Providers
{
    public class ProdutoProvider : Api
    {
        public CommonResponse enviar(ProdutoElneMex inputModel)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "NewProduct");

            return this.requestPost<CommonResponse, ProdutoElneMex>(requestUri, inputModel);
        }
    }
}

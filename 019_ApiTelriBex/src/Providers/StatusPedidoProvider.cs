/*
 * Sends an order's new status by posting a StatusPedidoTelriBex body to Host/Order/Status;
 * requestPost retries up to ten times before the exception reaches the caller.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Response;
using System.Text;

namespace ApiTelriBex.Providers
{
    public class StatusPedidoProvider : Api
    {
        public CommonResponse postStatus(int nroPedido, int status)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Order");
            Api.addUriPath(requestUri, "Status");

            var body = new StatusPedidoTelriBex()
            {
                Pedido = nroPedido,
                Status = status
            };

            return this.requestPost<CommonResponse, StatusPedidoTelriBex>(requestUri, body);
        }
    }
}

/*
 * Order operations against the server: reading all orders or a single one, and confirming or
 * cancelling a payment. The reads use requestGet, so a 404 gives null. The payment calls use the
 * retrying requestPost and discard its result, so only exceptions report a failure.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Models;
using ApiTelriBex.Response;
using System.Text;


namespace ApiTelriBex.Providers
{
    public class PedidoProvider : Api
    {
        public PedidoResponse getPedidos()
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Order");

            return this.requestGet<PedidoResponse>(requestUri);
        }

        public Pedido getPedido(string pedido)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "OrderBy");
            // Produces Host/OrderBy?orderId=<pedido>, with the value not encoded.
            Api.addUriToken(requestUri, "orderId", pedido);

            return this.requestGet<Pedido>(requestUri);
        }

        public void paymentConfirm(PaymentConfirm inputModel)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Order");
            Api.addUriPath(requestUri, "PaymentConfirm");

            this.requestPost<BaseResponse, PaymentConfirm>(requestUri, inputModel);
        }

        public void paymentCancel(PaymentConfirm inputModel)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Order");
            Api.addUriPath(requestUri, "PaymentCancel");

            this.requestPost<BaseResponse, PaymentConfirm>(requestUri, inputModel);
        }

        public Pedido importarPedido(string numeroMesa)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "OrderBy");
            // Same endpoint as getPedido, but with the key spelled orderid and the table number as
            // its value.
            Api.addUriToken(requestUri, "orderid", numeroMesa);

            return this.requestGet<Pedido>(requestUri);
        }
    }
}

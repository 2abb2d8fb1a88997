/*
 * Lists pending waiter calls and clears one by table number, both under Host/Table/CallWaiter.
 */
using ApiTelriBex.Response;
using System.Text;

namespace ApiTelriBex.Providers
{
    public class WaiterProvider : Api
    {
        public WaiterResponse get()
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Table");
            Api.addUriPath(requestUri, "CallWaiter");

            return this.requestGet<WaiterResponse>(requestUri);
        }

        public CommonResponse remove(int mesaNumero)
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Table");
            Api.addUriPath(requestUri, "CallWaiter");
            // Table 7 gives .../Table/CallWaiter/7. A 404 reply to this DELETE throws, unlike the
            // GET in get, which returns null.
            Api.addUriPath(requestUri, mesaNumero.ToString());

            return this.requestDelete<CommonResponse>(requestUri);
        }
    }
}

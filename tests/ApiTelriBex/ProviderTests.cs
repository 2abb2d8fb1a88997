/*
 * These tests point the TelriBex connection singleton at a local server with a base path, then
 * check two calls. The first checks the status update's path, its raw token header and its body
 * fields. The second checks a rejected read of the waiter call, which throws with the HTTP status
 * and the service's "Mensagem" text.
 */
using ApiTelriBex;
using ApiTelriBex.Exceptions;
using ApiTelriBex.Providers;
using Newtonsoft.Json.Linq;
using Tests.Helpers;
using Xunit;

namespace Tests.ApiTelriBex
{
    public class ProviderTests
    {
        static void connect(LocalHttpServer server)
        {
            // The trailing slash matters: relative paths such as "Order/Status" are appended
            // directly after it.
            ConnectionTelriBexCore.get.Host = server.Url + "/Api/TelriBex/";
            ConnectionTelriBexCore.get.TokenTelriBex = "tk-9";
        }

        [Fact]
        public void an_order_status_is_posted_with_the_token_and_its_reply_read()
        {
            using (var server = new LocalHttpServer((200, "{\"mensagem\":\"Status atualizado\"}")))
            {
                connect(server);

                // The two arguments become the body's Pedido (321) and Status (2) fields, as the
                // asserts below check.
                var response = new StatusPedidoProvider().postStatus(321, 2);

                var sent = server.Single();
                Assert.Equal("/Api/TelriBex/Order/Status", sent.PathAndQuery);
                // The token is sent bare in Authorization, with no scheme prefix.
                Assert.Equal("tk-9", sent.Headers["Authorization"]);
                var body = JObject.Parse(sent.Body);
                Assert.Equal(321, (int)body["Pedido"]);
                Assert.Equal(2, (int)body["Status"]);
                Assert.Equal("Status atualizado", response.mensagem);
            }
        }

        [Fact]
        public void a_rejected_read_raises_the_status_and_the_services_message()
        {
            using (var server = new LocalHttpServer((400, "{\"Mensagem\":\"Token inválido\"}")))
            {
                connect(server);

                var e = Assert.Throws<ApiRequestException>(() => new WaiterProvider().get());

                Assert.Equal("/Api/TelriBex/Table/CallWaiter", server.Single().PathAndQuery);
                Assert.Equal(400, e.HTTPStatusCode);
                // The error body capitalizes "Mensagem", and the exception message still carries
                // its text.
                Assert.Contains("Token inválido", e.Message);
            }
        }
    }
}

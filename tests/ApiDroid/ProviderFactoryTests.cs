/*
 * Checks the query strings that ApiDroid's providers send. The first test starts a one-request
 * HTTP listener on a free loopback port and points ConnectionWSCore.get at it. It then calls
 * MesaProvider.listMesa and compares the path and query the listener saw, and the parsed reply.
 * The second test builds queries directly through ProviderFactory.makeFactory, with no network.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ApiDroid;
using ApiDroid.Providers;
using ApiDroid.Requests;
using Newtonsoft.Json;
using Xunit;

namespace Tests.ApiDroid
{
    public class ProviderFactoryTests
    {
        [Fact]
        public async Task table_list_sends_token_version_filter_and_datatype()
        {
            // Binding port 0 lets the system pick a free port, and stopping the TCP listener right
            // away frees that port for the HttpListener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var http = new HttpListener())
            {
                http.Prefixes.Add($"http://127.0.0.1:{port}/");
                http.Start();
                // The service answers with the JSON text wrapped in a JSON string.
                var served = Task.Run(() =>
                {
                    // GetContext blocks this pool thread until the provider's request comes in;
                    // only one request is served, and its path and query become the task's result.
                    var context = http.GetContext();
                    // SerializeObject on a string escapes its inner quotes and wraps it in quotes,
                    // which gives the double encoding the listMesa parser has to undo.
                    var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject("{\"Mesas\":[{\"Mesa\":{\"Numero\":7}}]}"));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    return context.Request.Url.PathAndQuery;
                });

                var token = Guid.NewGuid();
                // The provider takes its host, port and token from ConnectionWSCore.get, so these
                // are set before listMesa runs.
                ConnectionWSCore.get.Host = "127.0.0.1";
                ConnectionWSCore.get.Port = port;
                ConnectionWSCore.get.Token = token;

                // listMesa returns its response directly while the task answers on another thread.
                var response = new MesaProvider().listMesa(MesaRequest.fillForListMesa(2));

                // The expected text fixes the order of the parameters, with the token first and
                // datatype=JSON last.
                Assert.Equal($"/MesaWS.svc/listMesas?token={token}&droidVersion=54&filtroTipoMesa=2&datatype=JSON", await served);
                Assert.False(response.hasError());
                Assert.Equal(7, Assert.Single(response.Mesas).Mesa.Numero);
            }
        }

        [Fact]
        public void each_request_type_sends_what_its_service_reads()
        {
            var ide = Guid.NewGuid();
            // build gives makeFactory a StringBuilder holding /x, and makeFactory appends the
            // query for the request type.
            string build(RequestType type, ModelBaseDroid entity)
            {
                var uri = new StringBuilder("/x");
                ProviderFactory.makeFactory(uri, type, entity);
                return uri.ToString();
            }

            // Each Guid goes out in its default hyphenated form.
            Assert.Equal($"/x?funcionarioIde={ide}", build(RequestType.PermiteReceberVendas, FuncionarioRequest.fillForPermiteReceberVendas(ide)));
            Assert.Equal($"/x?ide={ide}&combinado=True", build(RequestType.ListCombinadosByProduto, CombinadoRequest.fillListCombinados(ide, true)));
            Assert.Equal($"/x?ideClassMercad={ide}&combinado=True", build(RequestType.LIST_PRODUTO, ClassificacaoMercadologicaRequest.fillForListProduto(ide, true)));

            // Quantities go out with a dot on a comma-decimal device (the run's pt-BR) too.
            Assert.EndsWith("&qtde=1.5", build(RequestType.AlterarQtdeProduto, MovimentoRequest.fillForAlterarQtdeProduto(ide, ide, 1.5m)));

            // A text the waiter types goes out whole, its & and # encoded.
            Assert.EndsWith("&apelidoComanda=JOAO%20%26%20MARIA%20%232", build(RequestType.InformarApelidoComanda, MesaRequest.fillForInformarApelidoComanda(3, "JOAO & MARIA #2")));
        }
    }
}

/*
 * Tests ApiGalnoVia's providers against a one-request HTTP server. serveOnce finds a free loopback
 * port and starts an HttpListener there. It returns a task that answers with the given status and
 * body and yields what the client sent. Each test disposes the listener and awaits the task after
 * the provider call returns or throws. It then checks both the request and what the provider made
 * of the reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ApiGalnoVia.Exceptions;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using Newtonsoft.Json.Linq;
using Util.Collections;
using Xunit;

namespace Tests.ApiGalnoVia
{
    public class ProviderTests
    {
        /// <summary>
        /// Serves one request on 127.0.0.1 with the given status and body, and hands back what was
        /// sent: method, path and query, Authorization header and body.
        /// </summary>
        private static (Task<(string method, string pathAndQuery, string authorization, string body)> served, string host, HttpListener http) serveOnce(int status, string reply)
        {
            // Port 0 makes the system choose a free port, which is released at once for the
            // HttpListener.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();

            var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            var served = Task.Run(() =>
            {
                var context = http.GetContext();
                // The request body is read in full before the answer is written, so a posted JSON
                // array comes back as text.
                var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes(reply);
                // Status and content type are set before the first write, which sends the headers.
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return (context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.Headers["Authorization"], body);
            });
            // The base address ends in /api, and a provider adds its resource path after it, as
            // /api/cor/bridge.
            return (served, $"http://127.0.0.1:{port}/api", http);
        }

        [Fact]
        public async Task cor_list_and_post_go_to_the_bridge_with_the_public_token()
        {
            var token = Guid.NewGuid();
            var ide = Guid.NewGuid();

            var (served, host, http) = serveOnce(200, "[{\"ide\":\"" + ide + "\",\"codigo\":7,\"nome\":\"Azul\",\"dataAlteracao\":\"2024-01-02T03:04:05\"}]");
            // Disposing the listener stops it, so the second exchange below needs a new serveOnce
            // on a new port.
            using (http)
            {
                var cores = new CorProvider(host, token).list(new DateRangeVr(new DateTime(2024, 1, 2, 3, 4, 5), new DateTime(2024, 2, 1)));
                var request = await served;

                Assert.Equal("GET", request.method);
                // Each end of the range goes out as yyyyMMdd'T'HHmmss of the DateTime's own fields
                // followed by Z, and the Authorization header carries the bare token text.
                Assert.Equal("/api/cor/bridge?DataInicial=20240102T030405Z&DataFinal=20240201T000000Z", request.pathAndQuery);
                Assert.Equal(token.ToString(), request.authorization);
                var cor = Assert.Single(cores);
                Assert.Equal(ide, cor.Ide);
                Assert.Equal("Azul", cor.Nome);
                // The reply's dataAlteracao comes back with the same fields, with no time-zone
                // shift.
                Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), cor.DataAlteracao);
            }

            (served, host, http) = serveOnce(200, "{\"error\":true,\"message\":\"Cor repetida\"}");
            using (http)
            {
                var reply = new CorProvider(host, token).post(new List<CorWebInputModel>() { new CorWebInputModel() { Ide = ide, Codigo = 7, Nome = "Azul" } });
                var request = await served;

                Assert.Equal("POST", request.method);
                Assert.Equal("/api/cor/bridge", request.pathAndQuery);
                // The posted body is a JSON array holding one object, whose names are lower case
                // (codigo, nome).
                var sent = Assert.Single(JArray.Parse(request.body));
                Assert.Equal(7, (int)sent["codigo"]);
                Assert.Equal("Azul", (string)sent["nome"]);
                // A 200 answer whose body has error true gives a reply with Error and Message set,
                // not an exception.
                Assert.True(reply.Error);
                Assert.Equal("Cor repetida", reply.Message);
            }
        }

        [Fact]
        public async Task a_refused_token_raises_the_status_the_bridge_checks()
        {
            // validPublicToken's caller clears the stored token on 404 or 403 from this exception.
            var (served, host, http) = serveOnce(403, "{\"message\":\"Token expirado\"}");
            using (http)
            {
                var ex = Assert.Throws<ApiRequestException>(() => new AuthenticationInterceptorProvider(host).validPublicToken(Guid.NewGuid(), 5, 3));
                // Awaiting served after the throw makes sure the server task has finished, and it
                // raises any error that task hit.
                await served;

                // The answer's status and the message from its body both end up in ex.Error.
                Assert.Equal(403, ex.Error.StatusCode);
                Assert.Equal("Token expirado", ex.Error.Message);
            }
        }
    }
}

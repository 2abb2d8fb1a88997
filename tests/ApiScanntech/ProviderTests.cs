/*
 * These tests check how MovimientoProvider sends a sale to Scanntech. The path is built from the
 * company, location and register ids, and the request uses HTTP Basic auth from the username and
 * password. The provider tries the configured URLs in order. A 400 reply does not throw at send
 * time: it comes back as a response whose validResponse raises an ExceptionFP with a Portuguese
 * message. The third test stands up a listener that never answers, so the one-second timeout moves
 * the call on to the second URL.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ApiScanntech;
using ApiScanntech.Providers;
using ApiScanntech.Requests;
using Newtonsoft.Json.Linq;
using Tests.Helpers;
using Util.Exceptions;
using Xunit;

namespace Tests.ApiScanntech
{
    public class ProviderTests
    {
        static void connect(LocalHttpServer server)
        {
            // The URLs form a list, and the provider can move down it to the next entry when one
            // fails.
            ConnectionScanntechCore.get.Urls = new List<string> { server.Url };
            ConnectionScanntechCore.get.Username = "loja";
            ConnectionScanntechCore.get.Password = "segredo";
            ConnectionScanntechCore.get.IdEmpresa = 12;
            ConnectionScanntechCore.get.IdLocal = 3;
            ConnectionScanntechCore.get.IdCaja = 4;
        }

        /// <summary>
        /// Each test builds a fresh sale from this helper: one line of 2 at 10.00, totalling 20.00.
        /// </summary>
        static MovimientoRequest venda() => new MovimientoRequest
        {
            fecha = "2024-05-01T10:00:00.000-03:00",
            numero = "123",
            total = 20m,
            detalles = new List<MovimientoDetalleRequest> { new MovimientoDetalleRequest { codigoArticulo = "P1", descripcionArticulo = "CAFE", cantidad = 2, importeUnitario = 10m, importe = 20m } }
        };

        [Fact]
        public void a_sale_goes_to_the_register_path_with_basic_auth()
        {
            using (var server = new LocalHttpServer((200, "{}")))
            {
                connect(server);

                var response = new MovimientoProvider().sendMovimiento(venda());

                var sent = server.Single();
                // The three ids are placed in the path in order: IdEmpresa 12 after minoristas,
                // IdLocal 3 after locales, IdCaja 4 after cajas.
                Assert.Equal("/api-minoristas/api/v2/minoristas/12/locales/3/cajas/4/movimientos", sent.PathAndQuery);
                // The expected header is "Basic " followed by the Base64 of the UTF-8 bytes of
                // "username:password".
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("loja:segredo")), sent.Headers["Authorization"]);
                var body = JObject.Parse(sent.Body);
                Assert.Equal("123", (string)body["numero"]);
                Assert.Equal("CAFE", (string)body["detalles"][0]["descripcionArticulo"]);
                Assert.False(response.hasError());
            }
        }

        [Fact]
        public void rejected_data_becomes_the_error_the_sync_raises()
        {
            using (var server = new LocalHttpServer((400, "{\"errorCode\":\"movimiento.invalido\"}")))
            {
                connect(server);

                var response = new MovimientoProvider().sendMovimiento(venda());

                // With a single URL configured, exactly one request shows the 400 was not retried.
                Assert.Single(server.Requests);
                // The error is deferred to validResponse, which maps the reply to a fixed message
                // rather than echoing the service's errorCode.
                var e = Assert.Throws<ExceptionFP>(() => response.validResponse());
                Assert.Equal("Os dados enviados são inválidos", e.Message);
            }
        }

        [Fact]
        public void a_sale_goes_to_the_next_server_when_the_first_times_out()
        {
            // A server that takes the connection and never answers.
            var parado = new TcpListener(IPAddress.Loopback, 0);
            // Once started, the listener lets the OS accept connections, but nothing ever reads
            // them or replies, so the client waits until its timeout.
            parado.Start();
            try
            {
                using (var server = new LocalHttpServer((200, "{}")))
                {
                    connect(server);
                    // This overwrites the list set by connect, putting the silent port first so
                    // the live server is reached only through the fallback.
                    ConnectionScanntechCore.get.Urls = new List<string> { "http://127.0.0.1:" + ((IPEndPoint)parado.LocalEndpoint).Port, server.Url };

                    // The one-second timeout bounds how long the test waits on the silent server
                    // before the provider moves on.
                    var response = new MovimientoProvider { TIMEOUT = TimeSpan.FromSeconds(1) }.sendMovimiento(venda());

                    // Single shows the live server received the sale exactly once, after the first
                    // URL gave up.
                    Assert.Equal("/api-minoristas/api/v2/minoristas/12/locales/3/cajas/4/movimientos", server.Single().PathAndQuery);
                    Assert.False(response.hasError());
                }
            }
            finally
            {
                // Stopping in finally frees the port even when an assert above fails.
                parado.Stop();
            }
        }
    }
}

/*
 * Serves canned JSON replies to the HTTP calls a test makes. The constructor picks a free loopback
 * port, starts an HttpListener on it and runs a background loop that records each request and then
 * answers it. The Requests list is shared between that loop and the test thread, and Single takes
 * the same lock the loop uses. Dispose closes the listener, so the pending GetContext throws and
 * the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests.Helpers
{
    /// <summary>
    /// Test helper: an HTTP listener on 127.0.0.1 (a free port) that answers the requests in turn
    /// with the replies given (the last one repeats) and keeps each request as it arrived.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        public class Received
        {
            public string Method, PathAndQuery, Body;
            public NameValueCollection Headers;
        }

        public readonly string Url;
        public readonly List<Received> Requests = new List<Received>();
        readonly HttpListener http = new HttpListener();

        public LocalHttpServer(params (int status, string body)[] replies)
        {
            // Binding to port 0 makes the system pick a free port. The probe is stopped right away
            // so the HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = $"http://127.0.0.1:{port}";
            // HttpListener prefixes must end with a slash.
            http.Prefixes.Add(Url + "/");
            http.Start();
            Task.Run(() =>
            {
                // i counts the requests answered so far and selects the reply for each one.
                for (int i = 0; http.IsListening; i++)
                {
                    HttpListenerContext context;
                    // When Close runs during a pending GetContext, it surfaces as one of these two
                    // exceptions, and either one ends the loop without error.
                    try { context = http.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }

                    // The whole body is read before the reply goes out. The entry is added under
                    // the lock that Single also uses.
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        lock (Requests)
                            Requests.Add(new Received { Method = context.Request.HttpMethod, PathAndQuery = context.Request.Url.PathAndQuery, Headers = context.Request.Headers, Body = reader.ReadToEnd() });

                    // With replies (500, a) and (200, b), the first request gets 500 and the
                    // second and all later ones get 200. At least one reply must be given, or the
                    // index becomes -1.
                    var (status, body) = replies[Math.Min(i, replies.Length - 1)];
                    // A null body sends an empty response.
                    var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public Received Single()
        {
            lock (Requests)
                return Xunit.Assert.Single(Requests);
        }

        public void Dispose() => http.Close();
    }
}

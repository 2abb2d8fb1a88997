/*
 * Adds PATCH to HttpClient. The string overloads turn the address into a Uri and the token-less
 * ones pass CancellationToken.None; all of them end in the overload that builds a PATCH
 * HttpRequestMessage with the content and sends it through SendAsync.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Util.Extensions
{
    public static class HttpClientExtension
    {
        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content)
        {
            return PatchAsync(client, CreateUri(requestUri), content);
        }

        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, HttpContent content)
        {
            return PatchAsync(client, requestUri, content, CancellationToken.None);
        }

        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            return PatchAsync(client, CreateUri(requestUri), content, cancellationToken);
        }

        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            var method = new HttpMethod("PATCH");
            var request = new HttpRequestMessage(method, requestUri)
            {
                Content = content
            };

            return client.SendAsync(request, cancellationToken);
        }

        private static Uri CreateUri(string uri)
        {
            // An empty address becomes a null Uri, which makes SendAsync use the client's
            // BaseAddress; RelativeOrAbsolute lets relative paths resolve against that address
            // too.
            return uri.isEmpty() ? null : new Uri(uri, UriKind.RelativeOrAbsolute);
        }
    }
}

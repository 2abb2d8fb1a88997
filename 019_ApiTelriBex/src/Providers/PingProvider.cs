/*
 * Checks the server with a GET on Host/Ping, returning the Ping model, or null on a 404.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Models;
using System.Text;

namespace ApiTelriBex.Providers
{
    public class PingProvider : Api
    {
        public Ping getPing()
        {
            var requestUri = new StringBuilder(Api.getUrl());
            Api.addUriPath(requestUri, "Ping");

            return this.requestGet<Ping>(requestUri);
        }
    }
}

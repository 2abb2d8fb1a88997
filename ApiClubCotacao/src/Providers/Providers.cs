/*
 * Maps each quotation-service operation to an HTTP method, a path and a body on Api.request.
 * Login, quotation and marking-integrated POST their request object. The order reads are GETs with
 * no body, and their filters or ids go in the path.
 */
using ApiClubCotacao.Entities;
using ApiClubCotacao.Requests;
using ApiClubCotacao.Responses;
using System.Net.Http;
using Util.Collections;

namespace ApiClubCotacao.Providers
{
    public class AutenticacaoProvider : Api
    {
        public AutenticacaoResponse postAutenticacao(AutenticacaoRequest request) => request<AutenticacaoResponse>(HttpMethod.Post, "auth/login", request);
    }

    public class CotacaoProvider : Api
    {
        public CotacaoResponse postCotacao(CotacaoRequest request) => request<CotacaoResponse>(HttpMethod.Post, "quotations", request);
    }

    public class PedidoProvider : Api
    {
        /// <summary>
        /// One page of the orders generated in the period.
        /// </summary>
        public DataHeaderPedido getPedido(DateRangeVr periodo, int pagina) =>
            request<DataHeaderPedido>(HttpMethod.Get, $"orders?start_date={periodo.StartDate:yyyy-MM-dd}&end_date={periodo.EndDate:yyyy-MM-dd}&page={pagina}");

        public PedidoClubResponse getPedido(int id) => request<PedidoClubResponse>(HttpMethod.Get, $"orders/{id}");

        /// <summary>
        /// The order id goes into both the path and the body: order 42 with internal number 7 posts
        /// {order_id:42, internal_id:7} to orders/42/integrated.
        /// </summary>
        public PedidoIntegradoResponse postMarcarIntegrado(PedidoIntegradoRequest request) => request<PedidoIntegradoResponse>(HttpMethod.Post, $"orders/{request.order_id}/integrated", request);
    }
}

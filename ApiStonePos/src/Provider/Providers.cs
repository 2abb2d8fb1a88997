/*
 * Three thin providers over Api.request: one creates an order at the payments service, one closes
 * it, one reads its payments from the back office. The checking provider has no constructor, so it
 * is built with no key.
 */
using ApiStonePos.Request;
using ApiStonePos.Response;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiStonePos.Provider
{
    public class CriaPedidoProvider : Api
    {
        public CriaPedidoProvider(string chave) : base(chave) { }

        public CriaPedidoResponse post(CriaPedidoRequest request) => request<CriaPedidoResponse>(HttpMethod.Post, UrlPagamentos + "orders", request);
    }

    public class FechamentoPedidoProvider : Api
    {
        public FechamentoPedidoProvider(string chave) : base(chave) { }

        /// <summary>
        /// PosIdOrder goes only into the path; it is JsonIgnore'd, so the body carries just the
        /// status.
        /// </summary>
        public CriaPedidoResponse patch(FechamentoPedidoRequest request) => request<CriaPedidoResponse>(new HttpMethod("PATCH"), UrlPagamentos + $"orders/{request.PosIdOrder}/closed", request);
    }

    public class VerificaPagamentoPedidoProvider : Api
    {
        public List<VerificaPagamentoPedidoResponse> getList(VerificaPagamentoPedidoRequest request) =>
            request<List<VerificaPagamentoPedidoResponse>>(HttpMethod.Get, UrlBackOffice + $"orders/{request.PosIdOrder}?companyId={request.CompanyId}");
    }
}

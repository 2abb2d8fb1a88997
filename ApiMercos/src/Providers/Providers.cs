/*
 * Endpoint wrappers over Api, one class per resource of the sales force service. Each method picks
 * an HTTP verb and a path under /v1/, then passes the request object as the JSON body to
 * request<T> or calls requestList<T> for filtered lists. Status handling, the 502 message and
 * reading the MeusPedidosID header all come from Api. Inserts post to the collection and get the
 * new id back in the response's IdMercos. Updates put the request's id in the path, so they expect
 * a request whose id is set.
 */
using ApiMercos.Requests;
using ApiMercos.Responses;
using Entity;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiMercos.Providers
{
    public class ClasseProvider : Api
    {
        /// <summary>
        /// The id of the created category comes back in IdMercos, read from the response header,
        /// not from the body.
        /// </summary>
        public ClasseResponse insertClasse(ClasseRequest request) => request<ClasseResponse>(HttpMethod.Post, url("categorias"), request);

        /// <summary>
        /// The nullable id is appended as text, so an id of 12 gives the path categorias/12.
        /// </summary>
        public ClasseResponse putClasse(ClasseRequest request) => request<ClasseResponse>(HttpMethod.Put, url("categorias/" + request.id), request);
    }

    public class TabelaPrecoProvider : Api
    {
        /// <summary>
        /// The reply is read as the plain BaseResponseMercos; IdMercos carries the new table's id.
        /// </summary>
        public BaseResponseMercos insertTabelaPreco(TabelaPrecoRequest request) => request<BaseResponseMercos>(HttpMethod.Post, url("tabelas_preco"), request);

        public BaseResponseMercos putTabelaPreco(TabelaPrecoRequest request) => request<BaseResponseMercos>(HttpMethod.Put, url("tabelas_preco/" + request.id), request);
    }

    public class ProdutoProvider : Api
    {
        /// <summary>
        /// Lists the products changed after the date; a default date makes urlAlteradoApos ask from
        /// 2000-01-01, so the whole catalogue comes back.
        /// </summary>
        public List<ProdutoResponse> getProdutoMercos(DateTime alteradoApos) => requestList<ProdutoResponse>(urlAlteradoApos("produtos", alteradoApos));

        public ProdutoResponse insertProduto(ProdutoRequest request) => request<ProdutoResponse>(HttpMethod.Post, url("produtos"), request);

        public ProdutoResponse putProduto(ProdutoRequest request) => request<ProdutoResponse>(HttpMethod.Put, url("produtos/" + request.id), request);
    }

    public class ProdutoPrecoProvider : Api
    {
        /// <summary>
        /// Same date filter as the product list, applied to the prices in the price tables.
        /// </summary>
        public List<ProdutoPrecoResponse> getPrecosMercos(DateTime alteradoApos) => requestList<ProdutoPrecoResponse>(urlAlteradoApos("produtos_tabela_preco", alteradoApos));

        public ProdutoPrecoResponse insertProdutoPreco(ProdutoPrecoRequest request) => request<ProdutoPrecoResponse>(HttpMethod.Post, url("produtos_tabela_preco"), request);

        public ProdutoPrecoResponse putProdutoPreco(ProdutoPrecoRequest request) => request<ProdutoPrecoResponse>(HttpMethod.Put, url("produtos_tabela_preco/" + request.id), request);
    }

    public class ClienteProvider : Api
    {
        /// <summary>
        /// A GET with no body, by the id kept on the local Cli_For.
        /// </summary>
        public ClienteResponse getClienteMercos(Cli_For cliente) => request<ClienteResponse>(HttpMethod.Get, url("clientes/" + cliente.IdMercos));

        public List<ClienteResponse> listClienteMercos(DateTime alteradoApos) => requestList<ClienteResponse>(urlAlteradoApos("clientes", alteradoApos));

        public ClienteResponse insertCliente(ClienteRequest request) => request<ClienteResponse>(HttpMethod.Post, url("clientes"), request);

        public ClienteResponse putCliente(ClienteRequest request) => request<ClienteResponse>(HttpMethod.Put, url("clientes/" + request.id), request);
    }

    public class TransportadoraProvider : Api
    {
        public BaseResponseMercos insertTransportadora(TransportadoraRequest request) => request<BaseResponseMercos>(HttpMethod.Post, url("transportadoras"), request);

        public BaseResponseMercos putTransportadora(TransportadoraRequest request) => request<BaseResponseMercos>(HttpMethod.Put, url("transportadoras/" + request.id), request);
    }

    public class FinanceiroContaProvider : Api
    {
        public BaseResponseMercos insertFinanceiroConta(FinanceiroContaRequest request) => request<BaseResponseMercos>(HttpMethod.Post, url("titulos"), request);

        public BaseResponseMercos putFinanceiroConta(FinanceiroContaRequest request) => request<BaseResponseMercos>(HttpMethod.Put, url("titulos/" + request.id), request);
    }

    public class MovimentoProvider : Api
    {
        /// <summary>
        /// Reads a single order by its id in the service, as a GET with no body.
        /// </summary>
        public MovimentoResponse getMovimento(int idMercos) => request<MovimentoResponse>(HttpMethod.Get, url("pedidos/" + idMercos));

        /// <summary>
        /// Orders changed after the date, with the same default-date rule as the other lists.
        /// </summary>
        public List<MovimentoResponse> listMovimentosByDate(DateTime alteradoApos) => requestList<MovimentoResponse>(urlAlteradoApos("pedidos", alteradoApos));
    }

    public class FaturamentoProvider : Api
    {
        /// <summary>
        /// The order is identified by pedido_id in the body, not in the path.
        /// </summary>
        public BaseResponseMercos post(FaturamentoRequest request) => request<BaseResponseMercos>(HttpMethod.Post, url("faturamento"), request);
    }

    public class StatusPedidoCustomizadoProvider : Api
    {
        public BaseResponseMercos create(StatusPedidoCustomizadoRequest request) => request<BaseResponseMercos>(HttpMethod.Post, url("status_pedido_customizado"), request);

        /// <summary>
        /// The order id goes in the path, and the custom status id and name go in the body.
        /// </summary>
        public BaseResponseMercos setStatusPedido(int idPedido, AlterarStatusPedidoMercosRequest request) => request<BaseResponseMercos>(HttpMethod.Put, url($"pedidos/{idPedido}/status_customizado"), request);
    }

    public class UsuarioProvider : Api
    {
        /// <summary>
        /// Lists every user with no date filter.
        /// </summary>
        public List<UsuarioResponse> listUsuarios() => requestList<UsuarioResponse>(url("usuarios"));
    }
}

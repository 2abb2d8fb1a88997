/*
 * Client-side gateway for operations on a movement (items, extras, tables, conference, payment and
 * NFC-e): each public method builds a fresh address, sends one call and returns a typed response
 * object. There are two routes. The legacy route appends "/MovimentoWS.svc/<operation>" to the
 * inherited URL, lets addRequestParameters attach the request object under a RequestType tag, then
 * calls request<T> with the builder alone. The web route starts from createDefaultUriPathWeb with
 * the "movimento" base, appends an operation segment with addUriPath, and hands the request object
 * to requestPost as its own argument. The class keeps no per-call state, so calls here do not
 * depend on each other.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Inherits URL and every request helper from Api and adds only path text, RequestType tags and
    /// response types, so transport, serialization and error handling are governed by Api, not by
    /// this class.
    /// </summary>
    public class MovimentoProvider : Api
    {
        /// <summary>
        /// Base segment handed to createDefaultUriPathWeb by every web-route method in this class;
        /// changing it moves all of them at once, while the MovimentoWS.svc methods never read it.
        /// </summary>
        public const string pathBaseForWeb = "movimento";


        /// <summary>
        /// Leaves all setup to Api's parameterless constructor; the Guid overload below is the one
        /// that supplies a token.
        /// </summary>
        public MovimentoProvider()
        {
        }

        /// <summary>
        /// Forwards the token unchanged to Api; no method in this class reads it directly, so
        /// whatever Api does with it applies equally to both routes.
        /// </summary>
        public MovimentoProvider(System.Guid publicToken) : base (publicToken)
        {
        }

        /// <summary>
        /// Legacy lookup by table; its web-route counterpart is getMovimentoByMesaForWeb, which
        /// goes to a differently named segment.
        /// </summary>
        public MovimentoResponseDroid getMovimentoByMesa(MovimentoRequest obj)
        {
            // A new builder per call keeps address text from leaking between calls; URL is read
            // from Api each time the method runs, so the address is URL followed by
            // /MovimentoWS.svc/getMovimentoByMesa.
            var url = new StringBuilder(URL + "/MovimentoWS.svc/getMovimentoByMesa");

            // The tag wording differs from the path name here, so trace this call by the
            // RequestType value rather than by the method name; each legacy method pairs one path
            // with one tag.
            addRequestParameters(url, RequestType.MOVIMENTO_ABERTO_BY_MESA_E_FILIAL, obj);
            // request receives only the builder, not obj, so obj's data reaches the call only
            // through the addRequestParameters step above, which is why that step must come first.
            return request<MovimentoResponseDroid>(url);

        }
        /// <summary>
        /// Same legacy pattern with path getMovimentoByIde and tag MOVIMENTO_BY_IDE; the web twin
        /// is getMovimentoByIdeForWeb.
        /// </summary>
        public MovimentoResponseDroid getMovimentoByIde(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/getMovimentoByIde");

            addRequestParameters(url, RequestType.MOVIMENTO_BY_IDE, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// RequestType names in this class mix upper-case and Pascal styles
        /// (GetMovimentoBySequencia here, MOVIMENTO_BY_IDE above), so copy them exactly as
        /// declared.
        /// </summary>
        public MovimentoResponseDroid getMovimentoBySequencia(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/getMovimentoBySequencia");

            addRequestParameters(url, RequestType.GetMovimentoBySequencia, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// First-item and further-item launches are separate paths with separate tags; the caller
        /// picks which to use, and nothing in this class checks whether the movement already holds
        /// items.
        /// </summary>
        public MovimentoResponseDroid addPrimeiroItem(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/addPrimeiroItem");

            addRequestParameters(url, RequestType.LANCAR_PRIMEIRO_ITEM, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Path addDemaisItens with tag LANCAR_DEMAIS_ITENS; see addPrimeiroItem for the first-item
        /// counterpart.
        /// </summary>
        public MovimentoResponseDroid addDemaisItens(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/addDemaisItens");

            addRequestParameters(url, RequestType.LANCAR_DEMAIS_ITENS, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Same pattern with tag GET_MOVIMENTO_PRODUTO; the web twin is getMovimentoProdutoForWeb.
        /// </summary>
        public MovimentoResponseDroid getMovimentoProduto(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/getMovimentoProduto");

            addRequestParameters(url, RequestType.GET_MOVIMENTO_PRODUTO, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Validation of an extra is its own call with its own tag; this class never chains it to
        /// incluirAdicional, so any validate-then-include order is left to the caller.
        /// </summary>
        public MovimentoResponseDroid validIncluirAdicional(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/validIncluirAdicional");

            addRequestParameters(url, RequestType.VALID_INCLUIR_ADICIONAL, obj);
            return request<MovimentoResponseDroid>(url);
        }
        public MovimentoResponseDroid incluirAdicional(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/incluirAdicional");

            addRequestParameters(url, RequestType.INCLUIR_ADICIONAL, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// The only legacy method whose parameter is named movimentoRequest; the data flow is the
        /// same as in the obj-named methods.
        /// </summary>
        public MovimentoResponseDroid incluirCombinado(MovimentoRequest movimentoRequest)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/incluirCombinado");

            addRequestParameters(url, RequestType.IncluirCombinado, movimentoRequest);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Item cancellation uses tag CANCELAR_ITEM; the web twin is cancelarItemForWeb.
        /// </summary>
        public MovimentoResponseDroid cancelarItem(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/cancelarItem");

            addRequestParameters(url, RequestType.CANCELAR_ITEM, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Extra removal uses tag REMOVER_ADICIONAL; its web twin is removerAdicionalForWeb.
        /// </summary>
        public MovimentoResponseDroid removerAdicional(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/removerAdicional");

            addRequestParameters(url, RequestType.REMOVER_ADICIONAL, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Item note uses tag IncluirObsItem; the web twin is incluirObsItemForWeb.
        /// </summary>
        public MovimentoResponseDroid incluirObsItem(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/incluirObsItem");

            addRequestParameters(url, RequestType.IncluirObsItem, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// The two print triggers differ only in path and tag: one for a single item after
        /// selection, one for the items after leaving the table; neither has a web-route
        /// counterpart in this class.
        /// </summary>
        public MovimentoResponseDroid printItemAfterSelecao(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/printItemAfterSelecao");

            addRequestParameters(url, RequestType.IMPRIME_ITEM_APOS_SELECAO, obj);
            return request<MovimentoResponseDroid>(url);
        }
        public MovimentoResponseDroid printItensAfterLeavingMesa(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/printItensAfterLeavingMesa");

            addRequestParameters(url, RequestType.IMPRIME_ITENS_APOS_SAIR_DA_MESA, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// The method is named setModoConferencia but the path segment is setMesaConferencia with
        /// tag SET_MESA_CONFERENCIA, so look up the server operation by the path text.
        /// </summary>
        public MovimentoResponseDroid setModoConferencia(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/setMesaConferencia");

            addRequestParameters(url, RequestType.SET_MESA_CONFERENCIA, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Totalling uses tag TotalizaMovimento; totalizaMovimentoForWeb is the web twin.
        /// </summary>
        public MovimentoResponseDroid totalizaMovimento(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/totalizaMovimento");

            addRequestParameters(url, RequestType.TotalizaMovimento, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Conference cancellation uses tag CancelaConferencia; cancelaConferenciaForWeb is the web
        /// twin.
        /// </summary>
        public MovimentoResponseDroid cancelaConferencia(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/cancelaConferencia");

            addRequestParameters(url, RequestType.CancelaConferencia, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// The web-route counterpart of this call is associarComandaMesaForDroid, not a
        /// connect-named method.
        /// </summary>
        public MovimentoResponseDroid connectComandaMesa(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/connectComandaMesa");

            addRequestParameters(url, RequestType.CONNECT_COMANDA_MESA, obj);
            return request<MovimentoResponseDroid>(url);
        }

        /// <summary>
        /// Disconnection uses tag DISCONNECT_COMANDA_MESA; disconnectComandaMesaForWeb is the web
        /// twin.
        /// </summary>
        public MovimentoResponseDroid disconnectComandaMesa(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/disconnectComandaMesa");

            addRequestParameters(url, RequestType.DISCONNECT_COMANDA_MESA, obj);
            return request<MovimentoResponseDroid>(url);
        }

        /// <summary>
        /// Sends only the people count; the combined variant below sets conference in the same
        /// call.
        /// </summary>
        public MovimentoResponseDroid informarQtdePessoasNaMesa(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/informarQtdePessoasNaMesa");

            addRequestParameters(url, RequestType.InformarQtdePessoasNaMesa, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// One request under its own tag, not a call to informarQtdePessoasNaMesa followed by
        /// setModoConferencia, so the two steps reach the server as a single operation.
        /// </summary>
        public MovimentoResponseDroid informarQtdePessoasNaMesaAndSetConferencia(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/informarQtdePessoasNaMesaAndSetConferencia");

            addRequestParameters(url, RequestType.InformarQtdePessoasNaMesaAndSetConferencia, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Method name imprimeConferencia maps to path printConferencia and tag PrintConferencia.
        /// </summary>
        public MovimentoResponseDroid imprimeConferencia(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/printConferencia");

            addRequestParameters(url, RequestType.PrintConferencia, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Table joining uses tag JuntarMesa; juntarMesaForWeb is the web twin.
        /// </summary>
        public MovimentoResponseDroid juntarMesa(MovimentoRequest obj)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/juntarMesa");

            addRequestParameters(url, RequestType.JuntarMesa, obj);
            return request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Method name efetivaSaida maps to path efetivarSaida; the web twin is efetivaSaidaForWeb.
        /// </summary>
        public MovimentoResponseDroid efetivaSaida(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/efetivarSaida");

            addRequestParameters(url, RequestType.EfetivaSaida, request);
            // The parameter named request hides the inherited request<T> method, since simple-name
            // lookup finds the parameter first; the this. qualifier is what reaches the method
            // here and in the other request-named legacy methods.
            return this.request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Reversal and its permission check (verificaPermissaoDesefetivacao) are separate calls;
        /// nothing here runs the check before this one.
        /// </summary>
        public MovimentoResponseDroid desefetivaMovimento(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/desefetivaMovimento");

            addRequestParameters(url, RequestType.DesefetivaMovimento, request);
            return this.request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// Listing uses tag ListMovimentos; listForWeb posts to listForDroid instead.
        /// </summary>
        public MovimentoResponseDroid list(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/list");

            addRequestParameters(url, RequestType.ListMovimentos, request);
            return this.request<MovimentoResponseDroid>(url);
        }
        public MovimentoResponseDroid verificaPermissaoDesefetivacao(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/verificaPermissaoDesefetivacao");

            addRequestParameters(url, RequestType.VerificaPermissaoDesefetivacao, request);
            return this.request<MovimentoResponseDroid>(url);
        }

        /// <summary>
        /// Web route: the request object is not passed to addRequestParameters but given whole to
        /// requestPost, and no RequestType tag is involved.
        /// </summary>
        public MovimentoResponseDroid getMovimentoByMesaForWeb(MovimentoRequest request)
        {
            // Starts a fresh builder from the shared "movimento" base on every call.
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            // This segment holds a slash, so it adds two levels under the base, while the other
            // web segments in this class add one.
            addUriPath(url, "mesaDroid/search");
            // The first type argument selects the response type and the second must match the
            // parameter type; both are MovimentoResponseDroid and MovimentoRequest in most web
            // methods here.
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid addPrimeiroItemForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "addPrimeiroItemForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// The segment text ends in ForWebForDroid, unlike addPrimeiroItemForDroid; it must be kept
        /// exactly as written.
        /// </summary>
        public MovimentoResponseDroid addDemaisItensForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "addDemaisItensForWebForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid getMovimentoProdutoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "getMovimentoProdutoForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid cancelarItemForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "cancelarItemForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid getMovimentoByIdeForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "getMovimentoByIdeForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Returns ClienteResponseDroid while still sending a MovimentoRequest, showing that
        /// requestPost's two type arguments are chosen independently.
        /// </summary>
        public ClienteResponseDroid changeClienteMovimentoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "changeClienteMovimentoForDroid");
            return requestPost<ClienteResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Named ForDroid yet it uses the web route like the ForWeb methods; in this class the
        /// suffix of a method name does not tell which route it takes.
        /// </summary>
        public MovimentoResponseDroid informarQtdePessoasNaMesaForDroid(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "informarQtdePessoasNaMesaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid setModoConferenciaForDroid(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "setModoConferenciaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Method name ends in MesaForWeb but the segment ends in MesaForDroid.
        /// </summary>
        public MovimentoResponseDroid informarQtdePessoasNaMesaAndSetConferenciaMesaForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "informarQtdePessoasNaMesaAndSetConferenciaMesaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid cancelaConferenciaForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "cancelaConferenciaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Cash-register check with no legacy MovimentoWS.svc counterpart in this class.
        /// </summary>
        public MovimentoResponseDroid verificaCaixaAbertoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "verificaCaixaAbertoForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid totalizaMovimentoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "totalizaMovimentoForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Takes a FormaPagamentoRequest yet returns a MovimentoResponseDroid, so the second type
        /// argument is FormaPagamentoRequest here and in addFinanceiroForWeb.
        /// </summary>
        public MovimentoResponseDroid validPagamentoForWeb(FormaPagamentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "validPagamentoForDroid");
            return requestPost<MovimentoResponseDroid, FormaPagamentoRequest>(url, request);
        }
        public MovimentoResponseDroid addFinanceiroForWeb(FormaPagamentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "addFinanceiroForDroid");
            return requestPost<MovimentoResponseDroid, FormaPagamentoRequest>(url, request);
        }
        public MovimentoResponseDroid efetivaSaidaForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "efetivaSaidaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Both the request and response types differ from the movement types:
        /// MovimentoFinanceiroRequest in, MovimentoFinanceiroResponseDroid out.
        /// </summary>
        public MovimentoFinanceiroResponseDroid listResumoPagamentoParceladoForWeb(MovimentoFinanceiroRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "listResumoPagamentoParceladoForDroid");
            return requestPost<MovimentoFinanceiroResponseDroid, MovimentoFinanceiroRequest>(url, request);
        }
        /// <summary>
        /// Instalment listing: FormaPagamentoParcelaRequest in, FormaPagamentoParcelaResponseDroid
        /// out.
        /// </summary>
        public FormaPagamentoParcelaResponseDroid listParcelasForWeb(FormaPagamentoParcelaRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "listParcelasForDroid");
            return requestPost<FormaPagamentoParcelaResponseDroid, FormaPagamentoParcelaRequest>(url, request);
        }
        /// <summary>
        /// Sends a FormaPagamentoRequest and returns a FormaPagamentoResponseDroid rather than a
        /// movement response.
        /// </summary>
        public FormaPagamentoResponseDroid listEntradasForRecebimentoForWeb(FormaPagamentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "listEntradasForRecebimentoForDroid");
            return requestPost<FormaPagamentoResponseDroid, FormaPagamentoRequest>(url, request);
        }
        public MovimentoResponseDroid juntarMesaForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "juntarMesaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid incluirObsItemForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "incluirObsItemForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid listForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "listForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid validIncluirAdicionalForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "validIncluirAdicionalForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid incluirAdicionalForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "incluirAdicionalForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid removerAdicionalForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "removerAdicionalForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid incluirCombinadoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "incluirCombinadoForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Web counterpart of the legacy connectComandaMesa; its segment uses the associar wording.
        /// </summary>
        public MovimentoResponseDroid associarComandaMesaForDroid(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "associarComandaMesaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid disconnectComandaMesaForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "disconnectComandaMesaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid verificaPermissaoDesefetivacaoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "verificaPermissaoDesefetivacaoForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }

        /// <summary>
        /// Spelled desefetivar here but desefetivaMovimento on the legacy route; the segment
        /// matches this method's spelling.
        /// </summary>
        public MovimentoResponseDroid desefetivarMovimentoForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "desefetivarMovimentoForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid getMovimentoBySequenciaForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "getMovimentoBySequenciaForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Method name enviaNfce maps to path emiteNfce with tag EnviaNfce; enviaNfceForWeb is the
        /// web twin.
        /// </summary>
        public MovimentoResponseDroid enviaNfce(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/emiteNfce");

            addRequestParameters(url, RequestType.EnviaNfce, request);
            return this.request<MovimentoResponseDroid>(url);
        }
        public MovimentoResponseDroid cancelaNfce(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/cancelaNfce");

            addRequestParameters(url, RequestType.CancelaNfce, request);
            return this.request<MovimentoResponseDroid>(url);
        }
        /// <summary>
        /// NFC-e printing exists only on the legacy route in this class.
        /// </summary>
        public MovimentoResponseDroid imprimeNfce(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/imprimeNfce");

            addRequestParameters(url, RequestType.ImprimeNfce, request);
            return this.request<MovimentoResponseDroid>(url);
        }
        public MovimentoResponseDroid enviaNfceForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "enviaNfceForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        public MovimentoResponseDroid cancelaNfceForWeb(MovimentoRequest request)
        {
            StringBuilder url = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(url, "cancelaNfceForDroid");
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Unlike the other MovimentoWS.svc methods, this one both attaches request to the builder
        /// through addRequestParameters and passes it again to requestPost, instead of calling
        /// request&lt;T&gt;.
        /// </summary>
        public MovimentoResponseDroid repetirItem(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/repetirItem");
            addRequestParameters(url, RequestType.RepetirItem, request);
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
        /// <summary>
        /// Same mixed pattern as repetirItem: RequestType parameters on the legacy address, then
        /// requestPost with the request object.
        /// </summary>
        public MovimentoResponseDroid alterarQtdeProduto(MovimentoRequest request)
        {
            var url = new StringBuilder(URL + "/MovimentoWS.svc/alterarQtdeProduto");
            addRequestParameters(url, RequestType.AlterarQtdeProduto, request);
            return requestPost<MovimentoResponseDroid, MovimentoRequest>(url, request);
        }
    }
}

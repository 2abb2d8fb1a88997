/*
 * Routes a request type to the static method that adds that request's query parameters to a shared
 * StringBuilder. makeFactory switches on RequestType and calls one builder per matched case,
 * passing the same requestUri and entity through unchanged. Each builder then casts entity to its
 * own request class. A type with no case leaves requestUri as it was, since the switch has no
 * default. The entity's runtime class must match the builder chosen for the type, or the builder's
 * cast returns null and its first property read throws.
 */
using ApiDroid.Providers.Parameters;
using System.Text;

namespace ApiDroid.Providers
{
    public class ProviderFactory
    {
        /// <summary>
        /// Nothing is checked here. A null entity reaches the builder, whose as cast yields null
        /// and whose first property read throws.
        /// </summary>
        public static void makeFactory(StringBuilder requestUri, RequestType requestType, ModelBaseDroid entity)
        {
            // Each enum value may appear in only one case, so every request type has at most one
            // builder. Several types do share a builder method.
            switch (requestType)
            {
                // LIST_GARCONS needs a FuncionarioRequest with MacAddress and HostName.
                case RequestType.LIST_GARCONS:
                    FuncionarioProviderParameter.addListGarconsParameters(requestUri, entity);
                    break;
                // START_LOGIN needs a LoginRequest and sends ide followed by senha.
                case RequestType.START_LOGIN:
                    LoginProviderParameter.addStartLoginParameters(requestUri, entity);
                    break;
                // The movimento cases delegate to MovimentoProviderParameter, whose keys and
                // expected request class are set in that class.
                case RequestType.MOVIMENTO_ABERTO_BY_MESA_E_FILIAL:
                    MovimentoProviderParameter.addGetMovimentoByMesaParameters(requestUri, entity);
                    break;
                case RequestType.MOVIMENTO_BY_IDE:
                    MovimentoProviderParameter.addGetMovimentoByIdeParameters(requestUri, entity);
                    break;
                case RequestType.LANCAR_PRIMEIRO_ITEM:
                    MovimentoProviderParameter.addLancaPrimeiroItemParameters(requestUri, entity);
                    break;
                case RequestType.LANCAR_DEMAIS_ITENS:
                    MovimentoProviderParameter.addLancaDemaisItensParameters(requestUri, entity);
                    break;
                // The classification cases send growing sets of tree ids, each followed by
                // ideClassMercad. LIST_SUBCLASSE sends idClasse, LIST_GRUPO adds idSubclasse, and
                // LIST_FAMILIA adds idGrupo. For example, with IdClasse 1, IdSubclasse 4 and
                // IdGrupo 9, LIST_FAMILIA passes idClasse 1, idSubclasse 4, idGrupo 9 and then
                // ideClassMercad.
                case RequestType.LIST_SUBCLASSE:
                    ClassificacaoMercadologicaProviderParameter.addListSubclasseParameters(requestUri, entity);
                    break;
                case RequestType.LIST_GRUPO:
                    ClassificacaoMercadologicaProviderParameter.addListGrupoParameters(requestUri, entity);
                    break;
                case RequestType.LIST_FAMILIA:
                    ClassificacaoMercadologicaProviderParameter.addListFamiliaParameters(requestUri, entity);
                    break;
                case RequestType.LIST_PRODUTO:
                    ClassificacaoMercadologicaProviderParameter.addListProdutoParameters(requestUri, entity);
                    break;
                // GET_CLASS_MERCAD is the only classification case that sends idFamilia and the
                // only one that omits ideClassMercad.
                case RequestType.GET_CLASS_MERCAD:
                    ClassificacaoMercadologicaProviderParameter.addGetClassificacaoMercadologicaParameters(requestUri, entity);
                    break;
                case RequestType.GET_MOVIMENTO_PRODUTO:
                    MovimentoProviderParameter.addGetMovimentoProdutoParameters(requestUri, entity);
                    break;
                // This expects an AdicionalRequest, whose CodProduto is sent as codProduto.
                case RequestType.LIST_ADICIONAIS_BY_PRODUTO:
                    AdicionalProviderParameter.addListAdicionaisByProdutoParameters(requestUri, entity);
                    break;
                case RequestType.VALID_INCLUIR_ADICIONAL:
                    MovimentoProviderParameter.addValidIncluirAdicionalParameters(requestUri, entity);
                    break;
                case RequestType.INCLUIR_ADICIONAL:
                    MovimentoProviderParameter.addIncluirAdicionalParameters(requestUri, entity);
                    break;
                case RequestType.CANCELAR_ITEM:
                    MovimentoProviderParameter.addCancelarItemParameters(requestUri, entity);
                    break;
                // This is the same builder as AbrirMesaComanda further down; both send only
                // numeroMesa from a MesaRequest.
                case RequestType.GET_MESA_BY_NUMERO:
                    MesaProviderParameter.addGetMesaByNumeroParameters(requestUri, entity);
                    break;
                case RequestType.REMOVER_ADICIONAL:
                    MovimentoProviderParameter.addRemoverAdicionalParameters(requestUri, entity);
                    break;
                case RequestType.IMPRIME_ITEM_APOS_SELECAO:
                    MovimentoProviderParameter.addPrintItemAfterSelecaoParameters(requestUri, entity);
                    break;
                case RequestType.IMPRIME_ITENS_APOS_SAIR_DA_MESA:
                    MovimentoProviderParameter.addPrintItensAfterLeavingMesaParameters(requestUri, entity);
                    break;
                case RequestType.SET_MESA_CONFERENCIA:
                    MovimentoProviderParameter.addSetMesaConferenciaParameters(requestUri, entity);
                    break;
                // Sends only ideMesaAssociada from a MesaRequest.
                case RequestType.LISTA_COMANDAS_ASSOCIADAS:
                    MesaProviderParameter.addListComandasAssociadasParameters(requestUri, entity);
                    break;
                case RequestType.CONNECT_COMANDA_MESA:
                    MovimentoProviderParameter.addConnectComandaMesaParameters(requestUri, entity);
                    break;
                case RequestType.DISCONNECT_COMANDA_MESA:
                    MovimentoProviderParameter.addDisconnectComandaMesaParameters(requestUri, entity);
                    break;
                // IncluirCombinado goes to MovimentoProviderParameter, while
                // ListCombinadosByProduto goes to CombinadoProviderParameter.
                case RequestType.IncluirCombinado:
                    MovimentoProviderParameter.addIncluirCombinadoParameters(requestUri, entity);
                    break;
                case RequestType.ListCombinadosByProduto:
                    CombinadoProviderParameter.addListCombinadosByProdutoParameters(requestUri, entity);
                    break;
                // This needs an AreaImpressaoRequest and sends four keys, with MensagemCozinha
                // under the key mensagem.
                case RequestType.PrintMessagemCozinha:
                    AreaImpressaoProviderParameter.addPrintMensagemCozinhaParameters(requestUri, entity);
                    break;
                case RequestType.IncluirObsItem:
                    MovimentoProviderParameter.addIncluirObsItemParameters(requestUri, entity);
                    break;
                // This delegates to ProdutoProviderParameter, not to the classification builder
                // used by LIST_PRODUTO.
                case RequestType.ListProdutoByNomeProduto:
                    ProdutoProviderParameter.addListProdutosByNomeParameters(requestUri, entity);
                    break;
                case RequestType.CancelaConferencia:
                    MovimentoProviderParameter.addCancelaConferenciaParameters(requestUri, entity);
                    break;
                // This case, ChangeClienteMovimento, GetCliente and AtrelaClienteComanda all take
                // a ClienteRequest.
                case RequestType.ListClienteByNome:
                    ClienteProviderParameter.addListClienteByNomeParameters(requestUri, entity);
                    break;
                case RequestType.ChangeClienteMovimento:
                    ClienteProviderParameter.addChangeClienteMovimentoParameters(requestUri, entity);
                    break;
                case RequestType.GetMovimentoBySequencia:
                    MovimentoProviderParameter.addGetMovimentoBySequencia(requestUri, entity);
                    break;
                case RequestType.InformarQtdePessoasNaMesa:
                    MovimentoProviderParameter.addInformarQtdePessoasNaMesaParameters(requestUri, entity);
                    break;
                case RequestType.InformarQtdePessoasNaMesaAndSetConferencia:
                    MovimentoProviderParameter.addInformarQtdePessoasNaMesaAndSetConferenciaParameters(requestUri, entity);
                    break;
                case RequestType.PrintConferencia:
                    MovimentoProviderParameter.addPrintConferenciaParameters(requestUri, entity);
                    break;
                // ConfirmarChamadaGarcom maps to addCloseSolicitacaoAtendimentoParameters, which
                // sends numeroMesa and then ideFuncionario from a MesaRequest.
                case RequestType.ConfirmarChamadaGarcom:
                    MesaProviderParameter.addCloseSolicitacaoAtendimentoParameters(requestUri, entity);
                    break;
                case RequestType.JuntarMesa:
                    MovimentoProviderParameter.addJuntarMesaParameters(requestUri, entity);
                    break;
                // This case, ListResumoPagamentoParcelado, ListEntradasForRecebimento,
                // ListFormaPagamentoParcela and ValidPagamento all send valorRecebimento through
                // toInvariantString. Only this one adds modeloDroid.
                case RequestType.ListFormasPagamentoForRecebimento:
                    FormaPagamentoProviderParameter.addListFormaPagamentoForRecebimento(requestUri, entity);
                    break;
                // ListRecebimentos sends only movimentoIde from a MovimentoFinanceiroRequest.
                case RequestType.ListRecebimentos:
                    MovimentoFinanceiroProviderParameter.addListRecebimentos(requestUri, entity);
                    break;
                case RequestType.EfetivaSaida:
                    MovimentoProviderParameter.addEfetivaSaidaParameters(requestUri, entity);
                    break;
                // ListResumoPagamentoParcelado and ListEntradasForRecebimento produce the same
                // four keys in the same order. They read them from different request classes: a
                // MovimentoFinanceiroRequest here and a FormaPagamentoRequest for the next case.
                case RequestType.ListResumoPagamentoParcelado:
                    MovimentoFinanceiroProviderParameter.addListResumoPagamentoParcelado(requestUri, entity);
                    break;
                case RequestType.ListEntradasForRecebimento:
                    FormaPagamentoProviderParameter.addListEntradasForRecebimento(requestUri, entity);
                    break;
                // ListFormaPagamentoParcela needs a FormaPagamentoParcelaRequest, not the
                // FormaPagamentoRequest of the neighbouring payment cases.
                case RequestType.ListFormaPagamentoParcela:
                    FormaPagamentoParcelaProviderParameter.addListParcelas(requestUri, entity);
                    break;
                // Sends isPix from an AdministradoraCartaoRequest.
                case RequestType.ListAdministradoraCartao:
                    AdministradoraCartaoProviderParameter.addListAtivos(requestUri, entity);
                    break;
                // Sends the MovimentoFinanceiroRequest's Ide as movimentoFinanceiroIde.
                case RequestType.GetMovimentoFinanceiroByIde:
                    MovimentoFinanceiroProviderParameter.addGetMovimentoFinanceiroByIde(requestUri, entity);
                    break;
                case RequestType.PrintResumoStonePos:
                    MovimentoProviderParameter.addPrintResumoStonePosParameters(requestUri, entity);
                    break;
                // This and VerificaCaixaIsAberto use separate FuncionarioProviderParameter methods
                // with identical bodies. Both read the FuncionarioRequest's Ide.
                case RequestType.CheckPermissaoToCancelFinanceiro:
                    FuncionarioProviderParameter.addCheckPermissaoToCancelFinanceiro(requestUri, entity);
                    break;
                case RequestType.VerificaCaixaIsAberto:
                    FuncionarioProviderParameter.addVerificaCaixaIsAberto(requestUri, entity);
                    break;
                // ValidPagamento takes a FormaPagamentoRequest, unlike the FuncionarioRequest
                // cases around it.
                case RequestType.ValidPagamento:
                    FormaPagamentoProviderParameter.addValidPagamento(requestUri, entity);
                    break;
                case RequestType.PermiteAcessarMenuAdministrativo:
                    FuncionarioProviderParameter.addPermiteAcessarMenuAdministrativo(requestUri, entity);
                    break;
                // Same shape as the other permission checks: the request's Ide as funcionarioIde.
                case RequestType.PermiteReceberVendas:
                    FuncionarioProviderParameter.addPermiteAcessarMenuAdministrativo(requestUri, entity);
                    break;
                // The cases from EnviaNfce through CancelaNfce all delegate to
                // MovimentoProviderParameter, each to a method of its own.
                case RequestType.EnviaNfce:
                    MovimentoProviderParameter.addEnviaNfce(requestUri, entity);
                    break;
                case RequestType.ImprimeNfce:
                    MovimentoProviderParameter.addImprimeNfce(requestUri, entity);
                    break;
                case RequestType.DesefetivaMovimento:
                    MovimentoProviderParameter.addDesefetivaMovimentoParameters(requestUri, entity);
                    break;
                case RequestType.ListMovimentos:
                    MovimentoProviderParameter.addListParameters(requestUri, entity);
                    break;
                case RequestType.TotalizaMovimento:
                    MovimentoProviderParameter.addTotalizaMovimentoParameters(requestUri, entity);
                    break;
                case RequestType.VerificaPermissaoDesefetivacao:
                    MovimentoProviderParameter.addVerificaPermissaoDesefetivacaoParameters(requestUri, entity);
                    break;
                case RequestType.CancelaNfce:
                    MovimentoProviderParameter.addCancelaNfceParameters(requestUri, entity);
                    break;
                // AbrirMesaComanda reuses the GET_MESA_BY_NUMERO builder, so both requests get the
                // same numeroMesa query.
                case RequestType.AbrirMesaComanda:
                    MesaProviderParameter.addGetMesaByNumeroParameters(requestUri, entity);
                    break;
                // Sends numeroMesa first, then apelidoComanda.
                case RequestType.InformarApelidoComanda:
                    MesaProviderParameter.addInformarApelidoComandaParameters(requestUri, entity);
                    break;
                case RequestType.FecharMesaComanda:
                    MesaProviderParameter.addFecharMesaComandaParameters(requestUri, entity);
                    break;
                // LISTA_MESAS sends only filtroTipoMesa.
                case RequestType.LISTA_MESAS:
                    MesaProviderParameter.addListMesaParameters(requestUri, entity);
                    break;
                // GetEndereco needs an EnderecoRequest and sends cep.
                case RequestType.GetEndereco:
                    EnderecoProviderParameters.addGetEnderecoParameters(requestUri, entity);
                    break;
                // GetCliente sends the ClienteRequest's Ide under the key ide.
                case RequestType.GetCliente:
                    ClienteProviderParameter.addGetClienteParameters(requestUri, entity);
                    break;
                // RepetirItem and AlterarQtdeProduto delegate to MovimentoProviderParameter.
                case RequestType.RepetirItem:
                    MovimentoProviderParameter.addRepetirItemParameters(requestUri, entity);
                    break;
                case RequestType.AlterarQtdeProduto:
                    MovimentoProviderParameter.addAlterarQtdeProduto(requestUri, entity);
                    break;
                // The order-import builder is reached from TelribexProvider.importarPedido.
                case RequestType.ImportaPedido:
                    TelriBexProviderParameter.addImportaPedidoParameters(requestUri, entity);
                    break;
                // This reuses the clienteCodigo key of ChangeClienteMovimento but pairs it with
                // numeroMesa and ideVendedor instead of ideMovimento.
                case RequestType.AtrelaClienteComanda:
                    ClienteProviderParameter.addAtrelaClienteComandaParameters(requestUri, entity);
                    break;
            }
        }
    }
}

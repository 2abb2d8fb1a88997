/*
 * Declares the WCF REST contract for a movimento and its items. It covers lookup by table, id or
 * sequence; adding first and later items, adjuncts, combos and notes; cancelling; conference;
 * joining tables and tickets; exit and its reversal; NFC-e issue, print and cancel; and a paged
 * listing. Every operation takes token and droidVersion first and returns a string that WCF sends
 * as a JSON string literal. All are GETs except the last two, repetirItem and alterarQtdeProduto,
 * which are POSTs.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IMovimentoWS
    {
        /// <summary>
        /// A movimento can be fetched three ways: by table number here, by its Guid below, or by
        /// its int sequence.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.GetMovimentoByMesaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getMovimentoByMesa(Guid token, string droidVersion, int numeroMesa);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.GetMovimentoByIdeUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getMovimentoByIde(Guid token, string droidVersion, Guid ideMovimento);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.GetMovimentoBySequenciaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getMovimentoBySequencia(Guid token, string droidVersion, int sequencia);

        /// <summary>
        /// Keyed by numeroMesa rather than ideMovimento, unlike addDemaisItens, and it alone takes
        /// qtdePessoasNaMesa and numeroMesaParaAssociar. The decimal qtde and valorEtiqueta are
        /// parsed from query text by WCF's QueryStringConverter with invariant rules, so a client
        /// must send 1.5, not 1,5.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.AddPrimeiroItemUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string addPrimeiroItem(Guid token, string droidVersion, int numeroMesa, string codProduto, Guid ideVendedor, decimal qtde, decimal valorEtiqueta, int qtdePessoasNaMesa, int numeroMesaParaAssociar, Guid ideFuncionario, string macAddress, string hostName);

        /// <summary>
        /// Needs the id of an existing movimento. ideVendedor comes before codProduto here but
        /// after it in addPrimeiroItem, so C# callers must not reuse one argument order for both.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.AddDemaisItensUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string addDemaisItens(Guid token, string droidVersion, Guid ideMovimento, Guid ideVendedor, string codProduto, decimal qtde, decimal valorEtiqueta, Guid ideFuncionario, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.GetMovimentoProdutoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getMovimentoProduto(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento);

        /// <summary>
        /// Takes the item id before the movimento id, as getMovimentoProduto does, while
        /// incluirAdicional below reverses the pair. tipoAdicional is the same int code in both.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.ValidIncluirAdicionalUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string validIncluirAdicional(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento, int tipoAdicional);

        /// <summary>
        /// qtdeAdicional is an int, so adjunct quantities are whole numbers, whereas item
        /// quantities elsewhere in this contract are decimal.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.IncluirAdicionalUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string incluirAdicional(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, string codProduto, Guid ideVendedor, int tipoAdicional, int qtdeAdicional, string obsAdicional, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.IncluirCombinadoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string incluirCombinado(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, string codProduto, Guid ideVendedor, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.CancelarItemUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string cancelarItem(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, Guid ideFuncionario, string macAddress, string hostName);

        /// <summary>
        /// The adjunct is identified by its own ideMovProdAdicional together with the ids of its
        /// item and movimento.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.RemoverAdicionalUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string removerAdicional(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, Guid ideMovProdAdicional, string macAddress, string hostName);

        /// <summary>
        /// obsItem travels in the URI, so the client must percent-encode characters such as &amp;
        /// or # in a note; unencoded, they split or cut the query string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.IncluirObsItemUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string incluirObsItem(Guid token, string droidVersion, Guid ideMovimento, Guid ideMovimentoProduto, string obsItem, string macAddress, string hostName);

        /// <summary>
        /// printItemAfterSelecao works on one item and staff member, while
        /// printItensAfterLeavingMesa needs only the movimento id.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.PrintItemAfterSelecaoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string printItemAfterSelecao(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideFuncionario, Guid ideMovimento);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.PrintItensAfterLeavingMesaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string printItensAfterLeavingMesa(Guid token, string droidVersion, Guid ideMovimento);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.SetMesaConferenciaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string setMesaConferencia(Guid token, string droidVersion, int numeroMesa, Guid ideVendedor, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.TotalizaMovimentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string totalizaMovimento(Guid token, string droidVersion, Guid ideMovimento);

        /// <summary>
        /// Takes the same numeroMesa and ideVendedor pair as setMesaConferencia, but without the
        /// device arguments.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.CancelaConferenciaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string cancelaConferencia(Guid token, string droidVersion, int numeroMesa, Guid ideVendedor);

        /// <summary>
        /// The ticket number comes first and the table second; disconnectComandaMesa needs only the
        /// ticket number.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.ConnectComandaMesaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string connectComandaMesa(Guid token, string droidVersion, int numeroComandaAssociar, int numeroMesa);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.DisconnectComandaMesaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string disconnectComandaMesa(Guid token, string droidVersion, int numeroComandaDesassociar);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.InformarQtdePessoasNaMesaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string informarQtdePessoasNaMesa(Guid token, string droidVersion, Guid ideMovimento, int qtdePessoas);

        /// <summary>
        /// Combines the inputs of informarQtdePessoasNaMesa and setMesaConferencia, but is keyed by
        /// numeroMesa, as setMesaConferencia is, rather than by ideMovimento.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.InformarQtdePessoasNaMesaAndSetConferenciaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string informarQtdePessoasNaMesaAndSetConferenciaMesa(Guid token, string droidVersion, int numeroMesa, int qtdePessoas, Guid ideVendedor);

        /// <summary>
        /// Each bool is bound from query text, which QueryStringConverter accepts as true or false
        /// (or 1 or 0); any other text fails before the method runs.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.PrintConferenciaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string printConferencia(Guid token, string droidVersion, Guid ideMovimento, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomatica, bool verificaImpressaoAutomaticaAoEntrarEmConferencia);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.JuntarMesaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string juntarMesa(Guid token, string droidVersion, int numeroMesaOrigem, int numeroMesa, Guid ideVendedor);

        /// <summary>
        /// efetivaSaida and desefetivaMovimento have identical signatures, so only their template
        /// constants tell the two routes apart.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.EfetivarSaidaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string efetivaSaida(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.DesefetivaMovimentoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string desefetivaMovimento(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, string macAddress, string hostName);

        /// <summary>
        /// dataInicial and dataFinal are plain strings, so WCF does no date parsing and they reach
        /// the method exactly as sent. skip, take and orderBy come from the query like every other
        /// filter.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.ListUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string list(Guid token, string droidVersion, Guid ideFuncionario, Guid ideCliente, int sequenciaInicial, int sequenciaFinal, int situacaoNfe, int situacaoMovimento, string dataInicial, string dataFinal, bool apenasUsuarioLogado, int skip, int take, string orderBy, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.VerificaPermissaoDesefetivacaoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string verificaPermissaoDesefetivacao(Guid token, string droidVersion, Guid ideFuncionario, string macAddress, string hostName);

        /// <summary>
        /// The route comes from EmiteNfceUriTemplate, not from the method name emitiNfce, so
        /// renaming the method leaves the URL unchanged.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.EmiteNfceUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string emitiNfce(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, bool isContingencia, bool envioAvulso, string macAddress, string hostName);

        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.ImprimeNfceUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string imprimiNfce(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomatica, string macAddress, string hostName);

        /// <summary>
        /// justificativaCancelamento is free text in the URI and needs percent-encoding, as obsItem
        /// does.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = MovimentoWsRequestConstant.CancelaNfceUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string cancelaNfce(Guid token, string droidVersion, Guid ideMovimento, Guid ideFuncionario, string justificativaCancelamento, string macAddress, string hostName);

        /// <summary>
        /// A POST with only scalar arguments: any not named in the template come from the JSON
        /// body. repetirItem and alterarQtdeProduto share one signature, so only their templates
        /// distinguish them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = MovimentoWsRequestConstant.RepetirItemUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string repetirItem(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = MovimentoWsRequestConstant.AlterarQtdeProdutoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string alterarQtdeProduto(Guid token, string droidVersion, Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde);
    }
}

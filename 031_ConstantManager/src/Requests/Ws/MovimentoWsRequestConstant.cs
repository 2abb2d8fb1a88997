/*
 * Holds the UriTemplate strings of the table-service movement calls, one per operation, each a
 * path followed by a query string. Every template starts with token and droidVersion, and several
 * add macAddress and hostName. A name in braces is matched to the operation's parameter of that
 * name, while the key before the equals sign is what the client sends, so changing either side
 * alone breaks the call. The order of keys in the query string does not matter for matching.
 */
namespace ConstantManager.Requests.Ws
{
    /// <summary>
    /// The paths and query keys of MovimentoWS.svc as the waiter app's client sends them. Where
    /// the client's key or path differs from the operation's name, the template joins the two:
    /// numeroComanda binds to numeroComandaAssociar/Desassociar, qtdePessoasNaMesa to qtdePessoas,
    /// and efetivarSaida, emiteNfce, imprimeNfce and informarQtdePessoasNaMesaAndSetConferencia
    /// reach efetivaSaida, emitiNfce, imprimiNfce and informarQtdePessoasNaMesaAndSetConferenciaMesa.
    /// </summary>
    public class MovimentoWsRequestConstant : WsRequestConstantBase
    {
        /// <summary>
        /// Finds the movement by table number alone; no employee or machine keys are sent.
        /// </summary>
        public const string GetMovimentoByMesaUriTemplate = "getMovimentoByMesa?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}";
        public const string GetMovimentoByIdeUriTemplate = "getMovimentoByIde?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}";
        /// <summary>
        /// A third way to reach one movement, by its sequencia value instead of its Ide.
        /// </summary>
        public const string GetMovimentoBySequenciaUriTemplate = "getMovimentoBySequencia?token={token}&droidVersion={droidVersion}&sequencia={sequencia}";
        /// <summary>
        /// The first item is addressed by numeroMesa, the later ones by ideMovimento; only this
        /// call carries qtdePessoasNaMesa and numeroMesaParaAssociar.
        /// </summary>
        public const string AddPrimeiroItemUriTemplate = "addPrimeiroItem?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}&codProduto={codProduto}&ideVendedor={ideVendedor}&qtde={qtde}&valorEtiqueta={valorEtiqueta}&qtdePessoasNaMesa={qtdePessoasNaMesa}&numeroMesaParaAssociar={numeroMesaParaAssociar}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}";
        /// <summary>
        /// Same item keys as addPrimeiroItem, minus the table data, with ideMovimento in place of
        /// numeroMesa.
        /// </summary>
        public const string AddDemaisItensUriTemplate = "addDemaisItens?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideVendedor={ideVendedor}&codProduto={codProduto}&qtde={qtde}&valorEtiqueta={valorEtiqueta}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}";
        public const string GetMovimentoProdutoUriTemplate = "getMovimentoProduto?token={token}&droidVersion={droidVersion}&ideMovimentoProduto={ideMovimentoProduto}&ideMovimento={ideMovimento}";
        /// <summary>
        /// Takes the same item, movement and tipoAdicional as incluirAdicional, without
        /// qtdeAdicional and obsAdicional.
        /// </summary>
        public const string ValidIncluirAdicionalUriTemplate = "validIncluirAdicional?token={token}&droidVersion={droidVersion}&ideMovimentoProduto={ideMovimentoProduto}&ideMovimento={ideMovimento}&tipoAdicional={tipoAdicional}";
        /// <summary>
        /// obsAdicional is free text in the query string, so the client must URL-encode it.
        /// </summary>
        public const string IncluirAdicionalUriTemplate = "incluirAdicional?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideMovimentoProduto={ideMovimentoProduto}&codProduto={codProduto}&ideVendedor={ideVendedor}&tipoAdicional={tipoAdicional}&qtdeAdicional={qtdeAdicional}&obsAdicional={obsAdicional}&macAddress={macAddress}&hostName={hostName}";
        public const string IncluirCombinadoUriTemplate = "incluirCombinado?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideMovimentoProduto={ideMovimentoProduto}&codProduto={codProduto}&ideVendedor={ideVendedor}&macAddress={macAddress}&hostName={hostName}";
        public const string CancelarItemUriTemplate = "cancelarItem?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideMovimentoProduto={ideMovimentoProduto}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}";
        /// <summary>
        /// Names the add-on to remove by ideMovProdAdicional, next to the item and movement it
        /// belongs to.
        /// </summary>
        public const string RemoverAdicionalUriTemplate = "removerAdicional?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideMovimentoProduto={ideMovimentoProduto}&ideMovProdAdicional={ideMovProdAdicional}&macAddress={macAddress}&hostName={hostName}";
        /// <summary>
        /// obsItem is free text in the URL and must be URL-encoded like obsAdicional.
        /// </summary>
        public const string IncluirObsItemUriTemplate = "incluirObsItem?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideMovimentoProduto={ideMovimentoProduto}&obsItem={obsItem}&macAddress={macAddress}&hostName={hostName}";
        public const string PrintItemAfterSelecaoUriTemplate = "printItemAfterSelecao?token={token}&droidVersion={droidVersion}&ideMovimentoProduto={ideMovimentoProduto}&ideFuncionario={ideFuncionario}&ideMovimento={ideMovimento}";
        /// <summary>
        /// Needs only the movement Ide besides the two common keys, as totalizaMovimento does.
        /// </summary>
        public const string PrintItensAfterLeavingMesaUriTemplate = "printItensAfterLeavingMesa?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}";
        public const string SetMesaConferenciaUriTemplate = "setMesaConferencia?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}&ideVendedor={ideVendedor}&macAddress={macAddress}&hostName={hostName}";
        public const string TotalizaMovimentoUriTemplate = "totalizaMovimento?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}";
        /// <summary>
        /// Same table and ideVendedor keys as setMesaConferencia, without macAddress and hostName.
        /// </summary>
        public const string CancelaConferenciaUriTemplate = "cancelaConferencia?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}&ideVendedor={ideVendedor}";
        public const string ConnectComandaMesaUriTemplate = "connectComandaMesa?token={token}&droidVersion={droidVersion}&numeroComanda={numeroComandaAssociar}&numeroMesa={numeroMesa}";
        public const string DisconnectComandaMesaUriTemplate = "disconnectComandaMesa?token={token}&droidVersion={droidVersion}&numeroComanda={numeroComandaDesassociar}";
        public const string InformarQtdePessoasNaMesaUriTemplate = "informarQtdePessoasNaMesa?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&qtdePessoasNaMesa={qtdePessoas}";
        public const string InformarQtdePessoasNaMesaAndSetConferenciaUriTemplate = "informarQtdePessoasNaMesaAndSetConferencia?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}&qtdePessoasNaMesa={qtdePessoas}&ideVendedor={ideVendedor}";
        /// <summary>
        /// Shares impressaoAvulsa, modeloDroid and verificaImpressaoAutomatica with imprimeNfce,
        /// but sends no employee or machine keys.
        /// </summary>
        public const string PrintConferenciaUriTemplate = "printConferencia?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&impressaoAvulsa={impressaoAvulsa}&modeloDroid={modeloDroid}&verificaImpressaoAutomatica={verificaImpressaoAutomatica}&verificaImpressaoAutomaticaAoEntrarEmConferencia={verificaImpressaoAutomaticaAoEntrarEmConferencia}";
        /// <summary>
        /// Takes two table numbers, numeroMesaOrigem and numeroMesa, plus ideVendedor.
        /// </summary>
        public const string JuntarMesaUriTemplate = "juntarMesa?token={token}&droidVersion={droidVersion}&numeroMesaOrigem={numeroMesaOrigem}&numeroMesa={numeroMesa}&ideVendedor={ideVendedor}";
        public const string EfetivarSaidaUriTemplate = "efetivarSaida?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}";
        /// <summary>
        /// Takes exactly the keys of efetivarSaida, so only the path separates the two operations.
        /// </summary>
        public const string DesefetivaMovimentoUriTemplate = "desefetivaMovimento?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}";
        /// <summary>
        /// The only template here with paging keys (skip, take, orderBy), next to filters by
        /// sequence range, date range, the two situations, client and the apenasUsuarioLogado flag.
        /// </summary>
        public const string ListUriTemplate = "list?token={token}&droidVersion={droidVersion}&ideFuncionario={ideFuncionario}&ideCliente={ideCliente}&sequenciaInicial={sequenciaInicial}&sequenciafinal={sequenciaFinal}&dataInicial={dataInicial}&dataFinal={dataFinal}&situacaoNfe={situacaoNfe}&situacaoMovimento={situacaoMovimento}&apenasUsuarioLogado={apenasUsuarioLogado}&skip={skip}&take={take}&orderBy={orderBy}&macAddress={macAddress}&hostName={hostName}";
        public const string VerificaPermissaoDesefetivacaoUriTemplate = "verificaPermissaoDesefetivacao?token={token}&droidVersion={droidVersion}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}";
        /// <summary>
        /// Adds two flags, isContingencia and envioAvulso, to the usual movement, employee and
        /// machine keys.
        /// </summary>
        public const string EmiteNfceUriTemplate = "emiteNfce?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideFuncionario={ideFuncionario}&macAddress={macAddress}&hostName={hostName}&isContingencia={isContingencia}&envioAvulso={envioAvulso}";
        /// <summary>
        /// justificativaCancelamento is free text in the URL and must be URL-encoded like obsItem.
        /// </summary>
        public const string CancelaNfceUriTemplate = "cancelaNfce?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideFuncionario={ideFuncionario}&justificativaCancelamento={justificativaCancelamento}&macAddress={macAddress}&hostName={hostName}";
        public const string ImprimeNfceUriTemplate = "imprimeNfce?token={token}&droidVersion={droidVersion}&ideMovimento={ideMovimento}&ideFuncionario={ideFuncionario}&modeloDroid={modeloDroid}&macAddress={macAddress}&hostName={hostName}&impressaoAvulsa={impressaoAvulsa}&verificaImpressaoAutomatica={verificaImpressaoAutomatica}";
        /// <summary>
        /// Shares its key set with alterarQtdeProduto below; the path alone selects the operation.
        /// </summary>
        public const string RepetirItemUriTemplate = "repetirItem?token={token}&droidVersion={droidVersion}&ideMovimentoProduto={ideMovimentoProduto}&ideMovimento={ideMovimento}&qtde={qtde}";
        public const string AlterarQtdeProdutoUriTemplate = "alterarQtdeProduto?token={token}&droidVersion={droidVersion}&ideMovimentoProduto={ideMovimentoProduto}&ideMovimento={ideMovimento}&qtde={qtde}";
    }
}

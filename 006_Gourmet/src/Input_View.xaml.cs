/*
 * A WPF UserControl for the Gourmet app that works as one input panel with many modes: search
 * grids for products, customers, suppliers and chart-of-accounts entries, client editing,
 * free-text observations, yes/no confirmations, discounts, customer credit payment, cash
 * withdrawal and table reservation. A caller chooses the mode through one of the setTipoInput
 * overloads or setInputForSearchProduto, which records it in Tipo (and TipoSearch for searches),
 * hides the other layouts and shows the one the mode needs. The sel* fields hold the current
 * selection for the caller to read afterwards. The static InfiniteSource objects and their backing
 * lists are shared by every instance of the control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using WpfKb.Controls;
using DevExpress.Data.Linq;
using BLL;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using Util.Exceptions;
using Entity.Models.View.ProdutoViewModel;
using Entity.Enumerators;
using System.Windows.Shell;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Entity.Models;
using WpfKb.LogicalKeys;
using Util.Extensions;
using Util;
using Entity.Parameter;
using System.Linq.Expressions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Gourmet.InputView;

namespace Gourmet
{
    public partial class Input_View : UserControl
    {
        /// <summary>
        /// Public read, private write; no setter call appears in the code here.
        /// </summary>
        public bool Permitido { get; private set; }
        private Principal principal;
        public Entity.Tela permissaoTela = new Tela();
        /// <summary>
        /// Permission state for the screen, starting as the Acessar permission type and not
        /// negated.
        /// </summary>
        private TipoPermissionEnumerator permissaoTipo = TipoPermissionEnumerator.Acessar;
        private bool permissaoNegativa = false;

        /// <summary>
        /// Set to true by the client edit overload, and by the search overload when the mode being
        /// replaced was SEARCH_CLIENTE_TO_DELIVERY.
        /// </summary>
        private bool enableUpdateCliente = false;

        /// <summary>
        /// Virtual observable collections for the search results of each search kind, so bound WPF
        /// controls see items being added or removed.
        /// </summary>
        public virtual ObservableCollection<Entity.ProdutoWrapper> produtos { get; set; }
        public virtual ObservableCollection<Entity.Cli_For> clientes { get; set; }
        public virtual ObservableCollection<Entity.Cli_For> fornecedores { get; set; }
        public virtual ObservableCollection<Entity.PlanoConta1> planos_conta { get; set; }
        /// <summary>
        /// The selection fields start as new empty entities rather than null. The edit overload can
        /// still put a caller's null in selCliente, which is why VERIFICA_OBS_CLIENTE checks it for
        /// null.
        /// </summary>
        public Entity.Funcionario selFuncionario = new Funcionario();
        public Entity.Funcionario selFuncionarioLiberou = new Funcionario();
        public Entity.Produto selProduto = new Produto();
        public Entity.Cli_For selCliente = new Cli_For();
        public Entity.Cli_For selFornecedor = new Cli_For();
        public Entity.Mesa selMesa = new Mesa();
        public Entity.MotivoCancelamento selMotivo = new MotivoCancelamento();
        public Entity.PlanoConta1 selPlanoConta = new PlanoConta1();
        /// <summary>
        /// Static, so the criteria text is shared by every Input_View instance, not kept per
        /// control.
        /// </summary>
        private static string searchCriteria = string.Empty;
        public int tipoAdicionalSelecionado = -1;
        /// <summary>
        /// Starts at SimNao.Null, before any yes/no answer has been given.
        /// </summary>
        public Util.Enumerators.SimNao simNaoInformado = Util.Enumerators.SimNao.Null;
        /// <summary>
        /// Created in the constructor only when Impressoras.balancaMarca is zero or greater;
        /// otherwise it stays null.
        /// </summary>
        private BalancaBLL balanca;
        public MesaReserva selMesaReserva = new MesaReserva();
        public bool isApelidoComandaOrigem = false;

        /// <summary>
        /// Both configs are loaded as field initializers, so they run on each construction before
        /// the constructor body. They use Login.get.Filial.Codigo, so a logged-in branch must exist
        /// before the control is created.
        /// </summary>
        public Entity.Configs.BuscaProdutosConfig buscaProdutosConfig = BLL.Configs.BuscaProdutoConfigBLL.get(Login.get.Filial.Codigo, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.GOURMET);
        public Entity.Configs.BuscaClienteConfig buscaClienteConfig = BLL.Configs.BuscaClienteConfigBLL.get(Login.get.Filial.Codigo);

        public bool imprimeItensComanda = false;

        /// <summary>
        /// Mode selector for the whole control. Each setTipoInput overload accepts only its own
        /// subset of these values and either ignores or rejects the rest.
        /// </summary>
        public enum TIPO_INPUT
        {
            SEARCH_PRODUTO,
            SEARCH_PRODUTO_COUVERT,
            SEARCH_CLIENTE,
            SEARCH_EDIT_CLIENTE_FOR_DELIVERY,
            SEARCH_CLIENTE_TO_DELIVERY,
            SEARCH_CLIENTE_GERAR_CREDITO,

            SEARCH_EDIT_FORNECEDOR,
            SEARCH_FORNECEDOR,

            SEARCH_EDIT_PLANO_CONTAS,
            SEARCH_PLANO_CONTAS,

            EDITAR_CLI_FOR,
            EDITAR_CLI_FOR_TO_DELIVERY,
            EDITAR_CLI_FOR_GERAR_CREDITO,

            INFORMA_OBS_ADICIONAL,
            INFORMA_OBS_MOVIMENTO,
            INFORMA_OBS_PEDIDO,
            INFORMA_OBS_PEDIDO_EM_ESPERA,
            INFORMA_OBS_PEDIDO_AO_FECHAR,
            INFORMA_OBS_PEDIDO_AO_RETORNAR_INICIO,
            INFORMA_OBS_PEDIDO_AO_BUSCAR_VENDA,
            InformaGarcom,
            JUSTIFICAR_CANCELAMENTO_NFCE,
            VERIFICA_OBS_CLIENTE,
            INFORMA_OBS_ITEM_KIT,

            SELECIONA_TIPO_ADICIONAL,
            CONFIRMA_CANCELAR_DELIVERY,
            APLICA_DESCONTO_ITEM,
            APLICA_DESC_ACRESC_MOVIMENTO,
            PAGAMENTO_CREDITO_CLIENTE,
            CancelarKit,
            RESERVA_MESA,
            LIBERA_RESERVA_MESA,
            RETIRADA_COM_CONTA,

            BuscaProduto,
            BuscarMovimentoComEncomenda,
            CADASTRAR_AREA_ENTREGA,
            CANCELAMENTO_COMISSAO_ITEM,
            CANCELAMENTO_COMISSAO_MOVIMENTO,
            CANCELAMENTO_RECEBIMENTO,
            CANCELAMENTO_TODOS_RECEBIMENTOS,
            ENTRADA_CAIXA,
            GERAR_CREDITO_CLIENTE,
            GERAR_TEF,
            INFORMA_DESCRICAO_RETIRADA_COM_CONTA,
            INFORMA_NUMERO_MESA_OU_COMANDA,
            INFORMA_NUMERO_MESA_OU_COMANDA_PARA_MOVER_ITENS_JUNTAR_MESAS,
            INFORMA_NUMERO_MESA_PARA_MESCLAR,
            INFORMA_OBSERVACAO_PARA_RESERVA_MESA,
            INFORMA_PESO_BALANCA,
            INFORMA_PESO_BALANCA_REPETIR_PRODUTO,
            INFORMA_QTDE_ADICIONAL,
            INFORMA_QTDE_PESSOAS,
            INFORMA_QTDE_PESSOAS_PARA_MOVER_ITENS,
            INFORMA_QTDE_PESSOAS_PARA_RECEBIMENTO,
            INFORMA_QTDE_PRODUTO,
            INFORMA_QTDE_REPETIR_PRODUTO,
            INFORMA_VALOR_FRETE,
            INFORMA_VALOR_PRODUTO,
            INFORMA_VALOR_RETIRADA_COM_CONTA,
            InformaPesoAlterarProduto,
            InformaQtdeAlterarProduto,
            LIBERA_ABRIR_GAVETA,
            LIBERA_ABRIR_MESA,
            LIBERA_ABRIR_MESA_SEARCH_COMANDA,
            LIBERA_ABRIR_PEDIDO,
            LIBERA_ACESSAR_PEDIDO_EM_ESPERA,
            LIBERA_ALTERAR_QTDE_ITEM,
            LIBERA_CANCELAMENTO_CFE,
            LIBERA_CANCELAMENTO_COMISSAO_ITEM,
            LIBERA_CANCELAMENTO_COMISSAO_MOVIMENTO,
            LIBERA_CANCELAMENTO_CONFERENCIA_MESA,
            LIBERA_CANCELAMENTO_CONFERENCIA_MESA_ASSOCIADA,
            LIBERA_CANCELAMENTO_DELIVERY,
            LIBERA_CANCELAMENTO_DELIVERY_TELA_GERENCIAR_DELIVERY,
            LIBERA_CANCELAMENTO_NFCE,
            LIBERA_CANCELAMENTO_QUALQUER_ITEM,
            LIBERA_CANCELAMENTO_RECEBIMENTO,
            LIBERA_CANCELAMENTO_TAXA_DELIVERY,
            LIBERA_CANCELAMENTO_TODOS_RECEBIMENTOS,
            LIBERA_CANCELAMENTO_ULTIMO_ITEM,
            LIBERA_CANCELAR_TRANSITO_DELIVERY,
            LIBERA_CONSULTAR_MOVIMENTOS,
            LIBERA_CONSULTA_NOTAS_EM_CONTINGENCIA,
            LIBERA_DESABILITAR_PRODUTO_COUVERT,
            LIBERA_DESEFETIVAR_MOVIMENTO,
            LIBERA_ENTRADA_CAIXA,
            LIBERA_FECHAMENTO_MESA_NAO_EFETIVADA,
            LIBERA_GERAR_CREDITO_CLIENTE,
            LIBERA_HABILITAR_PRODUTO_COUVERT,
            LIBERA_JUNTAR_MESAS,
            LIBERA_LIMPAR_TELA_PEDIDO,
            LIBERA_LIMPAR_TELA_PEDIDO_AO_BUSCAR_VENDA,
            LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_INICIO,
            LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_LANCAMENTO,
            LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_MESA,
            LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_PEDIDOS_ESPERA,
            LIBERA_MESA_ASSOCIADA_EM_CONFERENCIA,
            LIBERA_MESA_EM_CONFERENCIA,
            LIBERA_MOVER_ITENS,
            LIBERA_MOVER_PEDIDO_BALCAO_PARA_MESA,
            LIBERA_PERMISSAO_EDITAR_RESERVA_MESA,
            LIBERA_PERMISSAO_FINALIZAR_RESERVA_MESA,
            LIBERA_PERMISSAO_RESERVAR_MESA,
            LIBERA_REIMPRIMIR_ITEM,
            LIBERA_RESUMO_CAIXA,
            LIBERA_RETIRADA_CAIXA,
            LIBERA_RETIRADA_CAIXA_COM_CONTA,
            LOGIN,
            LiberaAbrirComandaVazia,
            LiberaFechamentoMesaNaoEfetivadaCancelaItem,
            LiberaFormaPagamentoCliente,
            LiberaLancaPrimeiroItem,
            LiberarMenuAdministrativoTef,
            LiberarReimprimirMesa,
            LiberarVenda,
            LoginWithCodigoAndNome,
            RECEBIMENTO_VALOR,
            RETIRADA_CAIXA,
            SOLICITA_VALOR_DELIVERY
        };

        /// <summary>
        /// One per instance. The credit-payment overload sets its spinEdit mask and value, and
        /// hideAllLayouts hides its txtCpfCnpj field.
        /// </summary>
        public TecladoLoginUI TecladoLogin = new TecladoLoginUI();

        /// <summary>
        /// Defaults to product search. The search overload reads the old value before it overwrites
        /// it.
        /// </summary>
        public TIPO_INPUT Tipo = TIPO_INPUT.SEARCH_PRODUTO;

        /// <summary>
        /// Which data set the search grid shows; it is used together with the SEARCH_* values of
        /// TIPO_INPUT.
        /// </summary>
        public enum TIPO_SEARCH { PRODUTOS, CLIENTES, FORNECEDORES, PLANO_CONTAS }

        public TIPO_SEARCH TipoSearch = TIPO_SEARCH.PRODUTOS;

        private const string ICONE_OPCOES = "/Resources/img/gourmet/calculator.png";
        private const string ICONE_USER = "/Resources/img/icons/user.png";

        /// <summary>
        /// Helper UIs for discount, TEF sending and customer credit; only their declarations appear
        /// here.
        /// </summary>
        private Desconto_PDV descontoUI;
        private SaidaUI_EnviarTEF saidaTEF;
        public Venda_RapidaUI_CreditoCliente credClienteUI;
        private bool estoqueComposicao = false;


        #region Grid Control principal de pesquisa

        /// <summary>
        /// Static DevExpress infinite sources that request rows through the fetch handlers as the
        /// grid scrolls. Being static, they and their lists and flags are shared by all instances.
        /// </summary>
        static InfiniteSource sourceProduto = new InfiniteSource((FetchRowsHandler)fetchRowsProduto);
        static List<Produto> issuesProdutos = new List<Produto>();
        static List<ProdutoPesquisaPadraoViewModel> issuesProdutosPadrao = new List<ProdutoPesquisaPadraoViewModel>();

        /// <summary>
        /// The result starts from the issuesProdutos list as it is (empty); each page is read
        /// into that list by fetchRowsProduto.
        /// </summary>
        static FetchRowsResult fetchRowsResultProduto = new FetchRowsResult(issuesProdutos.ToArray(), true);
        /// <summary>
        /// Static flag, shared like the source, that records whether the product grid has been
        /// loaded.
        /// </summary>
        static bool gridCarregadaProduto = false;

        static InfiniteSource sourceCliente = new InfiniteSource((FetchRowsHandler)fetchRowsCliente);
        static List<Cli_For> issuesCliente = new List<Cli_For>();
        static FetchRowsResult fetchRowsResultCliente = new FetchRowsResult(issuesCliente.ToArray(), true);
        static bool gridCarregadaCliente = false;
        static Cli_For.TIPO tipoCliente = Cli_For.TIPO.TODOS;

        /// <summary>
        /// Static timer, so all instances share one DispatcherTimer and its tick timing.
        /// </summary>
        static DispatcherTimer aTimer = new DispatcherTimer();
        /// <summary>
        /// Static product search config, shared across instances, while the client/supplier config
        /// below is per instance.
        /// </summary>
        static private Entity.Configs.Produto_Search_Config configTelaProd;
        private Entity.Configs.Cli_For_Search_Config configTelaCliFor;

        #endregion

        #region KeyBoard

        /// <summary>
        /// Key lists for the on-screen keyboards, filled by criaTeclados.
        /// </summary>
        private List<OnScreenKey> _allOnScreenKeys;
        private List<ILogicalKey> _allLogicalKeys;
        private List<ModifierKeyBase> _modifierKeys;

        #endregion

        private bool buttonResized = false;

        #region RESERVA DE MESA 

        private List<AreaEntrega> listAreaEntrega = new List<AreaEntrega>();
        private bool enableEdicaoAreaEntrega = false;
        /// <summary>
        /// Guid.Empty until setInputForSearchProduto stores the caller's default price table.
        /// </summary>
        private Guid tabelaPrecoIdeSelectedDefault = Guid.Empty;

        // The product search's state: its filters, the price tables of the grid and whether the
        // grid keeps its default columns (GridProdutoConfigBLL.configDefaultGrid sets it).
        private Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter();
        private List<TabelaPreco> tabelasPreco = new List<TabelaPreco>();
        private bool gridPadrao = true;

        /// <summary>
        /// Set from the first search overload's movimento argument on every call, even when that
        /// overload ignores the mode. It can become null because the parameter defaults to null.
        /// </summary>
        private Movimento selMov = new Movimento();

        #endregion


        public bool isPedido = false;

        public bool fecharLeitorDigital = false;

        /// <summary>
        /// Optional callbacks from the constructor, null when not supplied.
        /// </summary>
        private Action onConfirm = null;
        private Action onCancel = null;

        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Set once the TextEdit class handler has been registered.
        /// </summary>
        private static bool selecionaTextoRegistrado = false;

        /// <summary>
        /// incluiVirgula and incluiMais are passed on only to criaTeclados, which builds the
        /// on-screen keyboards.
        /// </summary>
        public Input_View(Principal principalWindow, bool incluiVirgula = false, bool incluiMais = false, Action onConfirm = null, Action onCancel = null)
        {
            // Must run first so the named XAML elements exist before the constructor body and
            // changeTheme use them.
            InitializeComponent();

            if (Impressoras.balancaMarca >= 0)
            {
                // The numeric arguments are passed to BalancaBLL as given.
                this.balanca = new BalancaBLL(StopBits.None, Handshake.None, 1500, 1500, true, false);
            }

            // Has to be assigned before changeTheme, because changeTheme ends with
            // principal.changeTheme and would meet a null window otherwise.
            this.principal = principalWindow;

            // Resets the selections from their field initializers so a new control starts with
            // empty customer and supplier entities.
            selCliente = new Cli_For();
            selFornecedor = new Cli_For();

            this.onConfirm = onConfirm;
            this.onCancel = onCancel;

            // Always starts in the WHITE theme; this changes the theme of the main window as well.
            changeTheme(Entity.Enumerators.Theme.WHITE);

            criaTeclados(incluiVirgula, incluiMais);

            setFieldsForSearchCliente();

            // Registered at class level for every TextEdit in the application, not just this
            // control, and only once for all Input_View instances; the handler selects the whole
            // text on focus.
            if (!selecionaTextoRegistrado)
            {
                // Set before the registration call, so this block runs once per process. Later
                // instances skip it even though they use the same handler.
                selecionaTextoRegistrado = true;
                // The sender is cast with as TextEdit. For example, focusing a TextEdit that holds
                // "123" selects characters 0 to 3.
                EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((sender, e) =>
                {
                    (sender as TextEdit).Select(0, (sender as TextEdit).Text.Length);
                }));
            }
        }

        //Ajusta o tema do programa
        private void changeTheme(Entity.Enumerators.Theme theme)
        {
            // The base PDV style dictionary is added before the theme skin. For keys found in
            // both, WPF uses the dictionary merged last, so the skin wins.
            string PDV_DEFAULT_CSS = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var themeInputUI = new ResourceDictionary();
            themeInputUI.Source = new Uri(PDV_DEFAULT_CSS, UriKind.RelativeOrAbsolute);

            // The skin file name comes from CommonVr.getThemeFileName for the given theme value.
            var themeToUse = "pack://application:,,,/Gourmet;component/Resources/styles/" + Entity.CommonVr.getThemeFileName(theme);
            var skinDic = new ResourceDictionary() { Source = new Uri(themeToUse, UriKind.RelativeOrAbsolute) };

            // Clearing first makes repeated theme changes replace the dictionaries instead of
            // stacking more of them.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(themeInputUI);
            this.Resources.MergedDictionaries.Add(skinDic);
            principal.changeTheme(theme);
        }

        /// <summary>
        /// Esconde todos os layouts na tela
        /// </summary>
        private void hideAllLayouts()
        {
            // Resets every mode's layouts, buttons and filters to Hidden. The show* helpers called
            // afterwards then reveal only what the new mode uses.
            layOnlyNumbers.Visibility = Visibility.Hidden;
            layTEF.Visibility = Visibility.Hidden;
            layAlphaOBS.Visibility = Visibility.Hidden;
            layAlphaSearch.Visibility = Visibility.Hidden;
            layTipoAdicional.Visibility = Visibility.Hidden;
            layDescAcresc.Visibility = Visibility.Hidden;
            layCreditoCliente.Visibility = Visibility.Hidden;
            layRetiradaCaixaComConta.Visibility = Visibility.Hidden;
            layReservaMesa.Visibility = Visibility.Hidden;

            //Esconde os botões
            btnSelecionar.Visibility = Visibility.Hidden;
            btnConfirmar.Visibility = Visibility.Hidden;
            btnLerPesoBalanca.Visibility = Visibility.Hidden;
            btnIgnorarCPF.Visibility = Visibility.Hidden;
            btnApagarObs.Visibility = Visibility.Hidden;
            btnSuperBusca.Visibility = System.Windows.Visibility.Hidden;
            btnEditar.Visibility = System.Windows.Visibility.Hidden;

            //Esconde filtro de tipo de CPF/CNPJ
            cbTipoCliente.Visibility = System.Windows.Visibility.Hidden;
            cbFields.Visibility = System.Windows.Visibility.Hidden;
            TecladoLogin.txtCpfCnpj.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Handles only the seven pure search modes. Any other value skips the whole block, so Tipo
        /// and the layout stay as they were. For example, INFORMA_QTDE_PRODUTO here only updates
        /// selMov.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput, TIPO_SEARCH tipoSearch, Entity.Movimento movimento = null)
        {
            selMov = movimento;
            if (tipoInput.Equals(TIPO_INPUT.SEARCH_PRODUTO) ||
                        tipoInput.Equals(TIPO_INPUT.SEARCH_PRODUTO_COUVERT) ||
                        tipoInput.Equals(TIPO_INPUT.SEARCH_CLIENTE) ||
                        tipoInput.Equals(TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY) ||
                        tipoInput.Equals(TIPO_INPUT.SEARCH_CLIENTE_GERAR_CREDITO) ||
                        tipoInput.Equals(TIPO_INPUT.SEARCH_FORNECEDOR) ||
                        tipoInput.Equals(TIPO_INPUT.SEARCH_PLANO_CONTAS))
            {
                // Checked before Tipo is overwritten. If the control was in
                // SEARCH_CLIENTE_TO_DELIVERY and the new call is SEARCH_PRODUTO,
                // enableUpdateCliente becomes true and then Tipo becomes SEARCH_PRODUTO.
                if (Tipo.Equals(TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY))
                { enableUpdateCliente = true; }

                Tipo = tipoInput;
                TipoSearch = tipoSearch;

                // Order of steps: the search layout (with grid) is shown, the null texts are set
                // and the grid is configured, and only then are data for the chosen search kind
                // loaded.
                showSearchLayout(true);
                setNullText();
                configureGrid();

                // CLIENTES always searches with the CLIENTE type, whichever customer search mode
                // was passed. Suppliers and chart of accounts share one show method.
                switch (TipoSearch)
                {
                    case TIPO_SEARCH.PRODUTOS:
                        showSearchProduto();
                        break;
                    case TIPO_SEARCH.CLIENTES:
                        showSearchCliente(Cli_For.TIPO.CLIENTE);
                        break;
                    case TIPO_SEARCH.FORNECEDORES:
                    case TIPO_SEARCH.PLANO_CONTAS:
                        showSearchFornecedorOuPlanoContas();
                        break;
                }

                // Runs last so the focus goes to the first row after the data source has been set.
                tableView1.MoveFirstRow();
            }
        }

        /// <summary>
        /// Unlike the mode-checked overloads, it accepts any tipoInput. The search parameter it
        /// stores has its TabelaPrecoIde replaced by the given default before the grid is
        /// configured.
        /// </summary>
        public void setInputForSearchProduto(TIPO_INPUT tipoInput, TIPO_SEARCH tipoSearch, SuperBuscaProdutoParameter superBuscaParameter, Guid tabelaPrecoIdeSelectedDefault)
        {
            this.tabelaPrecoIdeSelectedDefault = tabelaPrecoIdeSelectedDefault;

            Tipo = tipoInput;
            TipoSearch = tipoSearch;
            superBuscaProdutoParameter = superBuscaParameter;

            superBuscaProdutoParameter.TabelaPrecoIde = tabelaPrecoIdeSelectedDefault;

            showSearchLayout(true);
            setNullText();
            configureGrid();
            showSearchProduto();
            tableView1.MoveFirstRow();
        }

        /// <summary>
        /// Edit mode for one client: the search layout opens without its grid, and the usage, IE
        /// and client field sections start hidden. enableUpdateCliente is turned on. Other values
        /// are ignored without an exception.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput, TIPO_SEARCH tipoSearch, Cli_For cliente, bool enableEdicaoAreaEntrega)
        {
            if (tipoInput.Equals(TIPO_INPUT.SEARCH_EDIT_CLIENTE_FOR_DELIVERY) ||
                        tipoInput.Equals(TIPO_INPUT.EDITAR_CLI_FOR) ||
                        tipoInput.Equals(TIPO_INPUT.EDITAR_CLI_FOR_TO_DELIVERY) ||
                        tipoInput.Equals(TIPO_INPUT.EDITAR_CLI_FOR_GERAR_CREDITO))
            {

                this.enableEdicaoAreaEntrega = enableEdicaoAreaEntrega;

                selCliente = cliente;

                Tipo = tipoInput;
                TipoSearch = tipoSearch;

                // Passing false here, where the pure searches pass true, selects the layout
                // variant for editing.
                showSearchLayout(false);

                //Esconde o gridview
                layScroll.Visibility = Visibility.Hidden;

                setNullText();
                configureGrid();

                //Esconde para poder mostrar somente dependendo do caso
                layUsarComo.Visibility = Visibility.Hidden;
                cbTipo_IE.Visibility = Visibility.Hidden;
                showFieldsCliente(false);
                layCabecalhoCliente.Visibility = Visibility.Hidden;

                enableUpdateCliente = true;


                this.enableEdicaoAreaEntrega = enableEdicaoAreaEntrega;

                tableView1.MoveFirstRow();
            }
        }

        /// <summary>
        /// Accepts six text or confirmation modes and throws ExceptionFP for any other. The title
        /// is used as a question prefix, a user prompt or the observation caption, depending on the
        /// mode.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput, string titulo)
        {
            if (tipoInput.Equals(TIPO_INPUT.INFORMA_OBS_ADICIONAL) ||
                        tipoInput.Equals(TIPO_INPUT.JUSTIFICAR_CANCELAMENTO_NFCE) ||
                        tipoInput.Equals(TIPO_INPUT.VERIFICA_OBS_CLIENTE) ||
                        tipoInput.Equals(TIPO_INPUT.INFORMA_OBS_ITEM_KIT) ||
                        tipoInput.Equals(TIPO_INPUT.InformaGarcom) ||
                        tipoInput.Equals(TIPO_INPUT.CancelarKit)
                )
            {
                Tipo = tipoInput;

                hideAllLayouts();

                if (tipoInput.Equals(TIPO_INPUT.CancelarKit))
                {
                    // For a kit cancel, the title is followed by a newline and the fixed question,
                    // and the buttons read SIM and NÃO.
                    showOnlySimNao();
                    configSimNao(titulo + " \nDeseja cancelar o kit?", "SIM", "NÃO");
                }
                else if (tipoInput.Equals(TIPO_INPUT.InformaGarcom))
                {
                    Tipo = tipoInput;
                    hideAllLayouts();
                    showOnlyUser(titulo);
                }
                else
                {
                    if (tipoInput.Equals(TIPO_INPUT.VERIFICA_OBS_CLIENTE))
                    {
                        // Uses the current selection when it has an Ide; otherwise it falls back
                        // to the quick-sale view's customer. For example, a new empty Cli_For
                        // falls back, while a loaded customer keeps its own Obs.
                        selCliente = (selCliente == null || selCliente.Ide.isEmpty()) ? principal.vendaRapidaView.selCliente : selCliente;
                        txtObs.EditValue = selCliente.Obs;
                        configObsCliente(titulo);
                    }
                    else
                    {
                        showOnlyAlphaObs(titulo);

                        if (tipoInput.Equals(TIPO_INPUT.INFORMA_OBS_ADICIONAL) || tipoInput.Equals(TIPO_INPUT.INFORMA_OBS_ITEM_KIT))
                        {
                            //Removendo limite para obs de itens do kit.
                            txtObs.MaxLength = 0;
                        }
                    }

                    // Invoke waits until the delegate has run. Background priority puts the focus
                    // call after the queued layout and render work, once the newly shown txtObs
                    // can take focus.
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                    {
                        txtObs.Focus();
                    }));
                }
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");
        }

        /// <summary>
        /// Mode-checked like the other overloads, throwing ExceptionFP for a value not listed. It
        /// preloads existing text into txtObs after the layout is shown.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput, string titulo, string txtobs)
        {
            if (tipoInput == TIPO_INPUT.INFORMA_OBS_MOVIMENTO ||
                tipoInput == TIPO_INPUT.INFORMA_OBS_PEDIDO ||
                tipoInput == TIPO_INPUT.INFORMA_OBS_PEDIDO_EM_ESPERA ||
                tipoInput == TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_FECHAR ||
                tipoInput == TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_RETORNAR_INICIO ||
                tipoInput == TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_BUSCAR_VENDA)
            {
                Tipo = tipoInput;

                hideAllLayouts();
                showOnlyAlphaObs(titulo);

                txtObs.Text = txtobs;

                this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                {
                    txtObs.Focus();
                }));
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");
        }

        /// <summary>
        /// Modes that need no argument. Each calls hideAllLayouts before its own show helper; any
        /// other mode throws ExceptionFP.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput)
        {
            if (tipoInput.Equals(TIPO_INPUT.SELECIONA_TIPO_ADICIONAL) ||
                tipoInput.Equals(TIPO_INPUT.CONFIRMA_CANCELAR_DELIVERY) ||
                tipoInput.Equals(TIPO_INPUT.RETIRADA_COM_CONTA) ||
                tipoInput.Equals(TIPO_INPUT.RESERVA_MESA) ||
                tipoInput.Equals(TIPO_INPUT.LIBERA_RESERVA_MESA))
            {
                Tipo = tipoInput;

                hideAllLayouts();

                switch (Tipo)
                {
                    // The COM and SEM button labels stand for the add-on type, instead of SIM and
                    // NÃO.
                    case TIPO_INPUT.SELECIONA_TIPO_ADICIONAL:
                        showOnlySimNao();
                        configSimNao("Informe o tipo do adicional", "COM", "SEM");
                        break;
                    case TIPO_INPUT.CONFIRMA_CANCELAR_DELIVERY:
                        showOnlySimNao();
                        configSimNao("Deseja realmente cancelar o delivery dos movimentos selecionados?", "SIM", "NÃO");
                        break;
                    case TIPO_INPUT.RETIRADA_COM_CONTA:
                        showOnlyRetiradaComConta();

                        // The withdrawal and reservation modes replace the supplier and
                        // chart-of-accounts selections with new empty entities, so a previous pick
                        // is not carried into the new entry.
                        this.selFornecedor = new Cli_For();
                        this.selPlanoConta = new PlanoConta1();
                        break;
                    case TIPO_INPUT.RESERVA_MESA:
                        showOnlyReservaMesa(true, false);

                        this.selFornecedor = new Cli_For();
                        this.selPlanoConta = new PlanoConta1();
                        break;
                    case TIPO_INPUT.LIBERA_RESERVA_MESA:
                        // The same reservation layout as RESERVA_MESA, called with true as its
                        // second argument instead of false.
                        showOnlyReservaMesa(true, true);

                        this.selFornecedor = new Cli_For();
                        this.selPlanoConta = new PlanoConta1();
                        break;
                }
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");
        }

        /// <summary>
        /// Maps the two discount modes to their TipoDescontoAcrescimo value and passes the
        /// movement, item and alteraPreco flag through. Any other mode throws ExceptionFP. Layout
        /// handling is left to configDescAcresc.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput, Entity.Movimento mov, Entity.Movimento_Produto movProd, bool alteraPreco)
        {
            if (tipoInput.Equals(TIPO_INPUT.APLICA_DESCONTO_ITEM) ||
                        tipoInput.Equals(TIPO_INPUT.APLICA_DESC_ACRESC_MOVIMENTO))
            {
                Tipo = tipoInput;
                switch (Tipo)
                {
                    case TIPO_INPUT.APLICA_DESCONTO_ITEM:
                        configDescAcresc(mov, movProd, alteraPreco, TipoDescontoAcrescimo.DescontoItem);
                        break;
                    case TIPO_INPUT.APLICA_DESC_ACRESC_MOVIMENTO:
                        configDescAcresc(mov, movProd, alteraPreco, TipoDescontoAcrescimo.DescontoMovimento);
                        break;
                }
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");
        }
        /// <summary>
        /// Only PAGAMENTO_CREDITO_CLIENTE is accepted; any other mode throws ExceptionFP. The
        /// amount field is prepared before configPagamentoCreditoCliente runs.
        /// </summary>
        public void setTipoInput(TIPO_INPUT tipoInput, Entity.Movimento mov, decimal valorInicial= 0)
        {
            if (tipoInput.Equals(TIPO_INPUT.PAGAMENTO_CREDITO_CLIENTE))
            {
                Tipo = tipoInput;

                // The n2 mask formats the value as a number with two decimal places, and the field
                // starts at valorInicial, which is 0 unless the caller gives one.
                TecladoLogin.spinEdit.Mask = "n2";
                TecladoLogin.spinEdit.EditValue = valorInicial;

                switch (Tipo)
                {
                    case TIPO_INPUT.PAGAMENTO_CREDITO_CLIENTE:
                        configPagamentoCreditoCliente(mov);
                        break;
                }
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");
        }
    }
}

/*
 * Builds the whole configuration window in code. InitializeComponent fills a top-level tab control
 * with thirteen tabs from the CriarAba* builders, then docks a save/close footer and a status bar
 * below it. Each builder creates its controls, stores them in the fields declared here, wires
 * their events to handlers elsewhere in the class, and wraps the result with NovaAba. Placement
 * goes through Add, AddPesquisa and NovoLayout, so a control's position inside its parent is the
 * order in which it was added. All fields stay null until InitializeComponent runs, so the wired
 * handlers and any code reading these fields depend on that call coming first.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MibeVio.Configuracoes.Components;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Bridge
{
    public partial class Bridge_ConfigUI : DXWindow, IDisposable
    {
        #region [ Componentes ]

        /// <summary>
        /// Top-level tab strip. Its tab order is the order of the Items.Add calls in
        /// InitializeComponent, and it is the last child of the window's DockPanel.
        /// </summary>
        private DXTabControl tabMovimentar;
        private ComboBoxEdit cbxModoAbertura;
        private SpinEdit txtFilialCod;
        private LayoutItem lblFilialNome;
        /// <summary>
        /// Nested LayoutControl holding only txtQuestion and btnLiberar. Keeping it as a field lets
        /// both be handled as one block.
        /// </summary>
        private LayoutControl lycLiberacao;
        private PasswordBoxEdit txtQuestion;
        private Button btnLiberar;
        /// <summary>
        /// Nested vertical layout holding the integration URL boxes, one TextEdit per field below,
        /// added in the same order as they are declared.
        /// </summary>
        private LayoutControl lycIntegracoes;
        private TextEdit txtUrlIntegracaoCcmPedido;
        private TextEdit txtUrlMensageiroCcmPedido;
        private TextEdit txtUrlIntegracaoMercos;
        private TextEdit txtUrlBaseIntegracaoNuvemShop;
        private TextEdit txtUrlTokenIntegracaoNuvemShop;
        private TextEdit txtUrlIntegracaoImendes;
        private TextEdit txtUrlIntegracaoImendesV30;
        private TextEdit txtUrlIntegracaoSieg;
        private TextEdit txtUrlIntegracaoQuestor;
        private TextEdit txtUrlIntegracaoTelriBex;
        private CheckEdit chkAtivarBridge;
        /// <summary>
        /// Holds the Bridge settings that follow the activation box. It is a separate
        /// LayoutControl, so anything applied to it affects all of those settings at once.
        /// </summary>
        private LayoutControl llgCamposBridge;
        private ComboBoxEdit cbxModoSincronizacao;
        /// <summary>
        /// Group inside llgCamposBridge pairing the head-office code spin box with its name item.
        /// It follows cbxModoSincronizacao, whose SelectedIndexChanged handler is wired when the
        /// tab is built.
        /// </summary>
        private LayoutGroup lgMatriz;
        private SpinEdit txtMatrizCod;
        private LayoutItem lblMatrizNome;
        private SpinEdit txtIntervaloMinutos;
        private DateEdit txtDataSinc;
        /// <summary>
        /// Built with CheckedComboBoxStyleSettings, so several entries can be ticked at once.
        /// ValueMember "Value" makes the selected values come from each item's Value property
        /// rather than from the items themselves.
        /// </summary>
        private ComboBoxEdit cbTabelaSync;
        private Button btnAtivar;
        private Button btnResetar;

        private CheckEdit chkAtivarGalnoVia;
        private TextEdit txtPrivateTokenGalnoVia;
        private LayoutControl llgCamposGalnoVia;
        private SpinEdit txtIntervaloMinutosGalnoVia;
        /// <summary>
        /// Despite the TradeWeb in its name, it is a child of llgCamposGalnoVia, so anything
        /// applied to that panel applies to it too.
        /// </summary>
        private SpinEdit txtIntervalDiasTradeWeb;
        private DateEdit txtLastSyncGalnoVia;
        private ListBoxEdit listTabelaForSyncGalnoVia;

        private CheckEdit chkAtivarMultiNf;
        private LayoutControl llgCamposMultiNfe;
        private TextEdit txtIntervaloMinutosMultiNf;
        private CheckEdit chkAtivarMDe;
        private TextEdit txtIntervaloMinutosMDe;

        private CheckEdit chkAtivarTelriBex;
        private HyperlinkEdit hyperLinkTelriBex;
        private LayoutControl llgCamposTelriBex;
        private TextEdit txtIntervaloMinutosTelriBex;
        private DateEdit txtDataSyncTelriBex;
        private TextEdit txtTokenTelriBex;
        /// <summary>
        /// The LayoutItem wrapping cbxTabelaTelriBex.
        /// </summary>
        private LayoutItem llyTabelaTelriBex;
        private ComboBoxEdit cbxTabelaTelriBex;
        /// <summary>
        /// LayoutItem added right after llyTabelaTelriBex. No content is set on it during
        /// construction.
        /// </summary>
        private LayoutItem llyAvisoTelriBex;
        private LayoutGroup llyVendedorTelriBex;
        private ButtonEdit txtVendedorTelriBex;
        /// <summary>
        /// The single button inside txtVendedorTelriBex. AddPesquisa creates it and hands it back
        /// through an out parameter so that its Click can be wired separately from the edit box.
        /// </summary>
        private ButtonInfo searchVendedorTelriBex;
        /// <summary>
        /// Name item placed after the code box in llyVendedorTelriBex, with no content set during
        /// construction. The other __Nome items in this class follow the same pattern next to their
        /// own lookup boxes.
        /// </summary>
        private LayoutItem lblVendedorTelriBex__Nome;
        private LayoutGroup lgrOperacaoTelriBex;
        private ButtonEdit txtOperacaoTelriBex;
        private ButtonInfo searchOperacaoTelriBex;
        private LayoutItem lblOperacaoTelriBex__Nome;
        private ButtonEdit txtProdutoParteTelriBex;
        private ButtonInfo searchProdutoParteTelriBex;
        private LayoutItem lblProdutoParteTelriBex__Nome;
        private TextEdit txtFormaPgtoOnlineTelriBex;
        private TextEdit txtFormaPagamentoCreditoClienteTelriBex;
        private CheckEdit chkInativarProdutosSemEstoqueTelriBex;
        private CheckEdit chkImportarPedidosComoNaoEfetivadosTelriBex;

        /// <summary>
        /// Inner tab control that the iFood tab uses as its content, with the Configuração and
        /// Autorização sub-tabs. It is the only tab control nested inside tabMovimentar.
        /// </summary>
        private DXTabControl tabIFood;
        private CheckEdit chkAtivarIfood;
        private LayoutControl llgCamposIfood;
        private TextEdit txtIntervaloMinutosIfood;
        private DateEdit txtDataSyncIfood;
        private ComboBoxEdit cbTabelaPrecoIfood;
        private ButtonEdit txtFuncionarioIfood;
        private ButtonInfo searchFuncionarioIfood;
        private LayoutItem lblFuncionarioIfood__Nome;
        private ButtonEdit txtOperacaoIfood;
        private ButtonInfo searchOperacaoIfood;
        private LayoutItem lblOperacaoIfood__Nome;
        private ButtonEdit txtProdutoGenericoIfood;
        private ButtonInfo searchProdutoGenericoIfood;
        private LayoutItem lblProdutoGenericoIfood__Nome;
        /// <summary>
        /// These seven combos show each item's Descricao but set no ValueMember, so their edit
        /// value is the selected item object itself. The NuvemShop payment combos differ: they use
        /// Ide as the value.
        /// </summary>
        private ComboBoxEdit cbxIfoodOnline;
        private ComboBoxEdit cbxIfoodDinheiro;
        private ComboBoxEdit cbxIfoodCredito;
        private ComboBoxEdit cbxIfoodDebito;
        private ComboBoxEdit cbxIfoodPix;
        private ComboBoxEdit cbxIfoodOutros;
        private ComboBoxEdit cbxIfoodCupom;
        private Button btnObterAuthorizationCodeIFood;
        private TextEdit txtLinkAuthorizationCodeIFood;
        private HyperlinkEdit linkIFood;
        private TextEdit txtAuthorizationCodeIFood;
        private TextEdit txtIdLojaIFood;
        private LayoutGroup llgAuthorizationIFood;
        private Button btnAutorizarTokenIFood;
        private Button btnRemoverConfiguracaoIFood;
        private Label lblServicoAutorizadoIFood;
        /// <summary>
        /// Store grid on the iFood Autorização sub-tab. Its TableView and three columns are created
        /// and attached in CriarAbaIfood.
        /// </summary>
        private GridControl gridListLojasIFood;
        private TableView tableView1;
        private GridColumn colCodigo;
        private GridColumn colAuthorizationCodeIFood;
        private GridColumn colNomeLoja;

        private CheckEdit chkAtivarCcmPedido;
        private HyperlinkEdit hyperLinkCcm;
        private LayoutControl llgCamposCcmPedido;
        private TextEdit txtIntervaloMinutosCcmPedido;
        private DateEdit txtDataSyncCcmPedido;
        private TextEdit txtTokenCcmPedido;
        private LayoutItem llyTabela;
        private ComboBoxEdit cbxTabela;
        private LayoutItem llyAviso;
        private LayoutGroup llyVendedor;
        private ButtonEdit txtVendedorCcmPedido;
        private ButtonInfo searchVendedorCcmPedido;
        private LayoutItem lblVendedorCcmPedido__Nome;
        private LayoutGroup lgrOperacao;
        private ButtonEdit txtOperacaoCcmPedido;
        private ButtonInfo searchOperacaoCcmPedido;
        private LayoutItem lblOperacaoCcmPedido__Nome;
        private ButtonEdit txtProdutoParte;
        private ButtonInfo searchProdutoParte;
        private LayoutItem lblProdutoParte__Nome;
        private TextEdit txtFormaPgtoOnlineCcmPedido;
        private TextEdit txtFormaPagamentoCreditoClienteCcmPedido;

        private CheckEdit chkAtivarMercos;
        private LayoutControl llgCamposMercos;
        private TextEdit txtIntervaloSegundosMercos;
        private DateEdit txtDataSincMercos;

        private CheckEdit chkAtivarScanntech;
        private LayoutControl llgCamposScanntech;
        private TextEdit txtIdEmpresaScanntech;
        private SpinEdit txtIntervaloScanntech;
        private DateEdit txtDataSincScanntech;
        private ComboBoxEdit cbTabelaPromocao;
        private TextEdit txtUrlsScanntech;

        private CheckEdit chkAtivarNuvemShop;
        private LayoutControl llgCamposNuvemShop;
        /// <summary>
        /// Group holding the authorization code box and its link. It is the first child of
        /// llgCamposNuvemShop, so it follows that panel.
        /// </summary>
        private LayoutGroup llgAuthorizationCode;
        private TextEdit txtAuthorizationCode;
        private HyperlinkEdit link;
        private SpinEdit txtIntervaloMinutosNuvemShop;
        private DateEdit txtDataSincnuvemShop;
        private ButtonEdit txtFuncionarioNuvemShop;
        private ButtonInfo searchFuncionarioNuvemShop;
        private LayoutItem lblFuncionarioNuvemShop__Nome;
        private ButtonEdit txtOperacaoNuvemShop;
        private ButtonInfo searchOperacaoNuvemShop;
        private LayoutItem lblOperacaoNuvemShop__Nome;
        private ComboBoxEdit cbTabelaPrecoNuvemShop;
        private CheckEdit chkPermitirVenderSemEstoque;
        /// <summary>
        /// A plain WPF Label, not a DevExpress LayoutItem, as is lblServicoAutorizadoIFood on the
        /// iFood tab.
        /// </summary>
        private Label lblServicoAutorizado;
        private Button btnAutorizarNuvemShop;
        private Button btnResetarTokenNuvemShop;
        /// <summary>
        /// Each of these six combos sets ValueMember = "Ide", so its edit value is the Ide of the
        /// selected item, not the item object.
        /// </summary>
        private ComboBoxEdit cbxNuvemShopDinheiro;
        private ComboBoxEdit cbxNuvemShopCredito;
        private ComboBoxEdit cbxNuvemShopDebito;
        private ComboBoxEdit cbxNuvemContaBancaria;
        private ComboBoxEdit cbxNuvemBoleto;
        private ComboBoxEdit cbxNuvemOutros;

        private CheckEdit chkAtivarImendes;
        private HyperlinkEdit hyperLinkImendes;
        private LayoutControl llgCamposImendes;
        private ComboBoxEdit cbVersaoImendes;
        private ComboBoxEdit cbOperacaoVendaPadraoImendes;
        private ComboBoxEdit cbOperacaoCompraPadraoImendes;
        /// <summary>
        /// Vertical group with the iMendes fields from the two CFOP lookups down to the weekday
        /// boxes. It sits in llgCamposImendes after the version and default-operation combos.
        /// </summary>
        private LayoutGroup grpImendesV30;
        private ButtonEdit txtCfopVendaImendes;
        private ButtonInfo searchCfopVendaImendes;
        private LayoutItem lyiCfopVendaImendes__Nome;
        private ButtonEdit txtCfopCompraImendes;
        private ButtonInfo searchCfopCompraImendes;
        private LayoutItem lyiCfopCompraImendes__Nome;
        private ComboBoxEdit cbCaracteristicaTributariaDestinoImendes;
        private ComboBoxEdit cbCaracteristicaTributariaDestinoImendesCompra;
        private ComboBoxEdit cbFinalidadeDestinoImendes;
        private ComboBoxEdit cbFinalidadeDestinoImendesCompra;
        private SpinEdit txtLimiteItensImendes;
        private SpinEdit txtTimeout;
        private ComboBoxEdit cbUfImendes;
        private TextEdit txtIntervaloHorarioImendes;
        /// <summary>
        /// Seven weekday boxes, Sunday to Saturday, added in that order to one unnamed group that
        /// can only be reached through its parent's children.
        /// </summary>
        private CheckEdit chkIMendesDomingo;
        private CheckEdit chkIMendesSegunda;
        private CheckEdit chkIMendesTerca;
        private CheckEdit chkIMendesQuarta;
        private CheckEdit chkIMendesQuinta;
        private CheckEdit chkIMendesSexta;
        private CheckEdit chkIMendesSabado;

        private CheckEdit chkAtivarCalvaTro;
        private LayoutControl llcCamposCalvaTro;
        private SpinEdit txtIntervaloMinutosCalvaTro;
        private DateEdit txtDataSyncCalvaTro;
        private TextEdit txtCalvaTroHost;
        private TextEdit txtCalvaTroDatabase;
        private TextEdit txtCalvaTroUser;
        private PasswordBoxEdit txtCalvaTroPassword;
        private Button btnValidarConexaoCalvaTro;
        /// <summary>
        /// Picker components added directly to llcCamposCalvaTro between the connection-check
        /// button and the account lookups.
        /// </summary>
        private CaixaComponent compCaixaCalvaTro;
        /// <summary>
        /// Qualified with MibeVio.Components, while the other two components resolve through the
        /// using directive.
        /// </summary>
        private MibeVio.Components.FuncionarioComponent compFuncionarioCalvaTro;
        private PessoaComponent compCliForCalvaTro;
        private ButtonEdit txtPlanoContaRecebimentoCalvaTro;
        private ButtonInfo searchPlanoContaRecebimentoCalvaTro;
        private LayoutItem lblPlanoContaRecebimentoCalvaTro__Nome;
        private ButtonEdit txtPlanoContaPagamentoCalvaTro;
        private ButtonInfo searchPlanoContaPagamentoCalvaTro;
        private LayoutItem lblPlanoContaPagamentoCalvaTro__Nome;

        private CheckEdit chkAtivarBotXml;
        private LayoutControl llcCamposBotXml;
        private SpinEdit txtIntervaloMinutosBotXml;
        /// <summary>
        /// Bot list grid. Double-clicks and changes of the selected item are each wired to a
        /// handler in CriarAbaBotXml.
        /// </summary>
        private GridControl gridBotXml;
        /// <summary>
        /// Vertical group below gridBotXml. It holds the per-item settings, then the layBot
        /// sections, then, last, the Aplicar button.
        /// </summary>
        private LayoutGroup llgDetailBotXml;
        private DateEdit txtDataSyncBotXml;
        private ComboBoxEdit cbTipoBotXml;
        private ComboBoxEdit cbTipoData;
        private ComboBoxEdit cbBot_Periodo;
        /// <summary>
        /// Group holding txtBot_Periodo and the txtBotXmlDiasHoras label. It comes right after
        /// cbBot_Periodo, whose SelectedIndexChanged handler is wired.
        /// </summary>
        private LayoutGroup llgPeriodico;
        private SpinEdit txtBot_Periodo;
        /// <summary>
        /// Despite the txt prefix, this is a Label placed beside txtBot_Periodo in llgPeriodico.
        /// </summary>
        private Label txtBotXmlDiasHoras;
        private LayoutGroup llgPendecias;
        private SpinEdit txtVerificaPendenciasACada;
        private HyperlinkEdit hlkSaibaMaisCreditoCliente;
        private ComboBoxEdit cbBot_Comportamento;
        private LayoutControl layBot;
        private LayoutControl llcEnvioLegado;
        private TextEdit txtContador_Nome;
        private TextEdit txtContador_Email;
        private TextEdit txtContador_Email2;
        private TextEdit txtContador_Email3;
        private TextEdit txtContador_Email4;
        private TextEdit txtEmail;
        private TextEdit txtEmail_CC;
        /// <summary>
        /// Lookup that AddPesquisa places directly in llcEnvioLegado, so unlike the other lookups
        /// it has no wrapping group and no name item. Only its button's Click is wired.
        /// </summary>
        private ButtonEdit txtXmlPathBackup;
        private ButtonInfo searchPathBackup;
        private TextEdit txtXmlBackupUrl;
        private CheckEdit chkForcarEnvioLink;
        private CheckEdit chkEnviarSomenteRelatorioArquivo;
        private LayoutControl llcIntegracaoSieg;
        private LayoutItem llyBotXmlApiKeySieg;
        private TextEdit txtBotXmlApiKeySieg;
        private Button btnLoginSieg;
        private LayoutControl llcIntegracaoQuestor;
        private TextEdit txtBotXmlCnpjQuestor;
        private Button btnSolicitarAcessoQuestor;
        private ComboBoxEdit cbeAutorizadoTipoFisicaOuJuridica;
        /// <summary>
        /// Despite the lbl prefix, this is the LayoutItem whose Content is txtAutorizadoCnpj. It
        /// follows the same wrapping used for llyBotXmlApiKeySieg.
        /// </summary>
        private LayoutItem lblAutorizadoCnpj;
        private TextEdit txtAutorizadoCnpj;
        private Button btnAutorizadoInserir;
        private GridControl gridAutorizados;
        /// <summary>
        /// View assigned to gridAutorizados. The PreviewKeyDown handler is subscribed on the grid,
        /// not on this view.
        /// </summary>
        private TableView tableAutorizados;
        private TextEdit txtDominioChaveApiContador;
        private Button btnDominioValidarChaveContador;
        private TextEdit txtDominioChaveApiCliente;
        private CheckEdit chkDominoBoxE;
        private TextEdit txtMelleviaChaveApi;
        private CheckEdit chkEnviarSomenteRelatorioPortalContador;
        private Button btnAplicarBotXml;

        private CheckEdit chkAtivarCresceVendas;
        private LayoutControl llcCamposCresceVendas;
        private SpinEdit txtIntervaloMinutosCresceVendas;
        private DateEdit txtDataSyncCresceVendas;

        /// <summary>
        /// Footer controls sit in a right-aligned horizontal StackPanel, added as Salvar, the link,
        /// then Fechar, so they read in that order from left to right.
        /// </summary>
        private Button btnSalvar;
        private HyperlinkEdit hyperLinkBridge;
        private Button btnFechar;
        /// <summary>
        /// The only item of the bottom status bar. It is a plain WPF StatusBarItem.
        /// </summary>
        private System.Windows.Controls.Primitives.StatusBarItem bStatus;

        #endregion

        #region [ Layout ]

        /// <summary>
        /// Subscribes the window's KeyUp, builds the tabs in display order (Bridge, GalnoVia,
        /// MultiNF-e, TelriBex, iFood, CCM Pedido, Mercos, Scanntech, NuvemShop, iMendes, CalvaTro,
        /// Bot XML, CresceVendas), then assembles a DockPanel. The order of children there matters.
        /// The status bar is docked Bottom and added first, so it takes the lowest strip. The
        /// footer, docked Bottom next, sits just above it. tabMovimentar is added last with no
        /// dock, so with DockPanel's default LastChildFill it takes all remaining space. Adding
        /// another child after it would make that child fill instead.
        /// </summary>
        private void InitializeComponent()
        {
            KeyUp += DXWindow_KeyUp;

            tabMovimentar = new DXTabControl();
            tabMovimentar.Items.Add(CriarAbaBridge());
            tabMovimentar.Items.Add(CriarAbaGalnoVia());
            tabMovimentar.Items.Add(CriarAbaMultiNf());
            tabMovimentar.Items.Add(CriarAbaTelriBex());
            tabMovimentar.Items.Add(CriarAbaIfood());
            tabMovimentar.Items.Add(CriarAbaCcmPedido());
            tabMovimentar.Items.Add(CriarAbaMercos());
            tabMovimentar.Items.Add(CriarAbaScanntech());
            tabMovimentar.Items.Add(CriarAbaNuvemShop());
            tabMovimentar.Items.Add(CriarAbaImendes());
            tabMovimentar.Items.Add(CriarAbaCalvaTro());
            tabMovimentar.Items.Add(CriarAbaBotXml());
            tabMovimentar.Items.Add(CriarAbaCresceVendas());

            var rodape = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            btnSalvar = Add(rodape, new Button { Content = "Salvar" });
            btnSalvar.Click += btnSalvar_Click;
            hyperLinkBridge = Add(rodape, new HyperlinkEdit());
            btnFechar = Add(rodape, new Button { Content = "Fechar" });
            btnFechar.Click += btnFechar_Click;

            var barraStatus = new System.Windows.Controls.Primitives.StatusBar();
            bStatus = new System.Windows.Controls.Primitives.StatusBarItem();
            barraStatus.Items.Add(bStatus);

            var raiz = new DockPanel();
            DockPanel.SetDock(barraStatus, Dock.Bottom);
            raiz.Children.Add(barraStatus);
            DockPanel.SetDock(rodape, Dock.Bottom);
            raiz.Children.Add(rodape);
            raiz.Children.Add(tabMovimentar);

            Content = raiz;
        }

        /// <summary>
        /// Stacks, top to bottom: the opening-mode combo, the branch group, the Liberar block, the
        /// URL block, the activation box and the Bridge fields panel.
        /// </summary>
        private DXTabItem CriarAbaBridge()
        {
            var painel = NovoLayout();

            cbxModoAbertura = Add(painel, new ComboBoxEdit());

            // Pairs the branch code spin box with its name item. Only LostFocus is wired on the
            // code box, so its handler runs when focus leaves the box, not while the user types.
            var grupoFilial = Add(painel, new LayoutGroup());
            txtFilialCod = Add(grupoFilial, new SpinEdit());
            txtFilialCod.LostFocus += txtFilialCod_LostFocus;
            lblFilialNome = Add(grupoFilial, new LayoutItem());

            // Add takes any Panel, and a LayoutControl qualifies, which is why nested layouts are
            // placed the same way as single editors.
            lycLiberacao = Add(painel, new LayoutControl());
            txtQuestion = Add(lycLiberacao, new PasswordBoxEdit());
            btnLiberar = Add(lycLiberacao, new Button { Content = "Liberar" });
            btnLiberar.Click += btnLiberar_Click;

            // Built with NovoLayout, so unlike lycLiberacao, which is a plain new LayoutControl,
            // this block is set to Vertical explicitly.
            lycIntegracoes = Add(painel, NovoLayout());
            txtUrlIntegracaoCcmPedido = Add(lycIntegracoes, new TextEdit());
            txtUrlMensageiroCcmPedido = Add(lycIntegracoes, new TextEdit());
            txtUrlIntegracaoMercos = Add(lycIntegracoes, new TextEdit());
            txtUrlBaseIntegracaoNuvemShop = Add(lycIntegracoes, new TextEdit());
            txtUrlTokenIntegracaoNuvemShop = Add(lycIntegracoes, new TextEdit());
            txtUrlIntegracaoImendes = Add(lycIntegracoes, new TextEdit());
            txtUrlIntegracaoImendesV30 = Add(lycIntegracoes, new TextEdit());
            txtUrlIntegracaoSieg = Add(lycIntegracoes, new TextEdit());
            txtUrlIntegracaoQuestor = Add(lycIntegracoes, new TextEdit());
            txtUrlIntegracaoTelriBex = Add(lycIntegracoes, new TextEdit());

            // Checked and Unchecked go to two separate handlers. Any change to how activation
            // affects llgCamposBridge has to be made in both.
            chkAtivarBridge = Add(painel, new CheckEdit());
            chkAtivarBridge.Checked += ChkAtivarBridge_Checked;
            chkAtivarBridge.Unchecked += ChkAtivarBridge_Unchecked;

            llgCamposBridge = Add(painel, NovoLayout());
            cbxModoSincronizacao = Add(llgCamposBridge, new ComboBoxEdit());
            // Selecting a sync mode raises SelectedIndexChanged. The head-office group added next
            // is the part of this panel tied to that mode by position.
            cbxModoSincronizacao.SelectedIndexChanged += cbxModoSincronizacao_SelectedIndexChanged;
            lgMatriz = Add(llgCamposBridge, new LayoutGroup());
            txtMatrizCod = Add(lgMatriz, new SpinEdit());
            txtMatrizCod.LostFocus += txtMatrizCod_LostFocus;
            lblMatrizNome = Add(lgMatriz, new LayoutItem());
            txtIntervaloMinutos = Add(llgCamposBridge, new SpinEdit());
            txtDataSinc = Add(llgCamposBridge, new DateEdit());
            // Several sync tables can be ticked here. The value is read through each item's Value
            // property.
            cbTabelaSync = Add(llgCamposBridge, new ComboBoxEdit { StyleSettings = new CheckedComboBoxStyleSettings(), ValueMember = "Value" });
            // Ativar and Resetar are the last children of llgCamposBridge, so they appear beneath
            // the sync settings and belong to that panel.
            btnAtivar = Add(llgCamposBridge, new Button { Content = "Ativar" });
            btnAtivar.Click += btnAtivar_Click;
            btnResetar = Add(llgCamposBridge, new Button { Content = "Resetar" });
            btnResetar.Click += btnResetar_Click;

            return NovaAba("Bridge", painel);
        }

        /// <summary>
        /// The private token box is outside llgCamposGalnoVia, so it stays visible when that panel
        /// is hidden.
        /// </summary>
        private DXTabItem CriarAbaGalnoVia()
        {
            var painel = NovoLayout();

            chkAtivarGalnoVia = Add(painel, new CheckEdit());
            chkAtivarGalnoVia.Checked += chkAtivarGalnoVia_Checked;
            chkAtivarGalnoVia.Unchecked += chkAtivarGalnoVia_Unchecked;
            txtPrivateTokenGalnoVia = Add(painel, new TextEdit());

            // Holds the interval, TradeWeb days, last-sync date and table list. Activation and
            // token boxes stay outside it.
            llgCamposGalnoVia = Add(painel, NovoLayout());
            txtIntervaloMinutosGalnoVia = Add(llgCamposGalnoVia, new SpinEdit());
            txtIntervalDiasTradeWeb = Add(llgCamposGalnoVia, new SpinEdit());
            txtLastSyncGalnoVia = Add(llgCamposGalnoVia, new DateEdit());
            // A ListBoxEdit, not a combo like the table pickers on the other tabs. Its item source
            // and selection mode are not set here.
            listTabelaForSyncGalnoVia = Add(llgCamposGalnoVia, new ListBoxEdit());

            return NovaAba("GalnoVia", painel);
        }

        /// <summary>
        /// The tab header reads MultiNF-e, while the fields panel is named llgCamposMultiNfe. The
        /// MDe box and its interval live inside that panel.
        /// </summary>
        private DXTabItem CriarAbaMultiNf()
        {
            var painel = NovoLayout();

            chkAtivarMultiNf = Add(painel, new CheckEdit());
            chkAtivarMultiNf.Checked += ChkAtivarMultiNf_Checked;
            chkAtivarMultiNf.Unchecked += ChkAtivarMultiNf_Unchecked;

            llgCamposMultiNfe = Add(painel, NovoLayout());
            // Both intervals on this tab are TextEdits, not SpinEdits, so nothing here limits them
            // to numbers. Code reading them has to parse the text.
            txtIntervaloMinutosMultiNf = Add(llgCamposMultiNfe, new TextEdit());
            // chkAtivarMDe has no event wired here. Its state is only read, not reacted to, from
            // this builder.
            chkAtivarMDe = Add(llgCamposMultiNfe, new CheckEdit());
            txtIntervaloMinutosMDe = Add(llgCamposMultiNfe, new TextEdit());

            return NovaAba("MultiNF-e", painel);
        }

        /// <summary>
        /// Activation box and link at the top, then one fields panel with the sync settings, table
        /// picker, lookups for seller, operation and part product, payment texts and two behaviour
        /// check boxes.
        /// </summary>
        private DXTabItem CriarAbaTelriBex()
        {
            var painel = NovoLayout();

            chkAtivarTelriBex = Add(painel, new CheckEdit());
            chkAtivarTelriBex.Checked += ChkAtivarTelriBex_Checked;
            chkAtivarTelriBex.Unchecked += ChkAtivarTelriBex_Unchecked;
            hyperLinkTelriBex = Add(painel, new HyperlinkEdit());

            // Every TelriBex setting below the link is added to this panel, including the lookup
            // groups.
            llgCamposTelriBex = Add(painel, NovoLayout());
            // Like the MultiNF-e intervals, this is a TextEdit, so the entered text is not
            // restricted to numbers.
            txtIntervaloMinutosTelriBex = Add(llgCamposTelriBex, new TextEdit());
            txtDataSyncTelriBex = Add(llgCamposTelriBex, new DateEdit());
            txtTokenTelriBex = Add(llgCamposTelriBex, new TextEdit());

            // The combo is set as the LayoutItem's Content instead of being added to a panel,
            // because a LayoutItem holds a single child. Showing, hiding or relabelling it goes
            // through llyTabelaTelriBex.
            llyTabelaTelriBex = Add(llgCamposTelriBex, new LayoutItem());
            // Shows each item's Nome and sets no ValueMember, so the edit value is the selected
            // item object.
            cbxTabelaTelriBex = new ComboBoxEdit { DisplayMember = "Nome" };
            llyTabelaTelriBex.Content = cbxTabelaTelriBex;
            llyAvisoTelriBex = Add(llgCamposTelriBex, new LayoutItem());

            // Group holding the seller lookup and its name item. It is kept as a field, while the
            // product-part group further down is only a local.
            llyVendedorTelriBex = Add(llgCamposTelriBex, new LayoutGroup());
            txtVendedorTelriBex = AddPesquisa(llyVendedorTelriBex, out searchVendedorTelriBex);
            // PreviewKeyUp tunnels and fires on release, after the key-down has already reached
            // the editor. The iFood, NuvemShop, iMendes and CalvaTro lookups use PreviewKeyDown
            // instead, which runs before the editor handles the key.
            txtVendedorTelriBex.PreviewKeyUp += txtVendedorTelriBex_PreviewKeyUp;
            txtVendedorTelriBex.LostFocus += txtVendedorTelriBex_LostFocus;
            searchVendedorTelriBex.Click += searchVendedorTelriBex_Click;
            lblVendedorTelriBex__Nome = Add(llyVendedorTelriBex, new LayoutItem());

            lgrOperacaoTelriBex = Add(llgCamposTelriBex, new LayoutGroup());
            // Wired with the same three hooks as the seller lookup. Here LostFocus is subscribed
            // before PreviewKeyUp, but since they are different events, that order has no effect
            // on when each runs.
            txtOperacaoTelriBex = AddPesquisa(lgrOperacaoTelriBex, out searchOperacaoTelriBex);
            txtOperacaoTelriBex.LostFocus += txtOperacaoTelriBex_LostFocus;
            txtOperacaoTelriBex.PreviewKeyUp += txtOperacaoTelriBex_PreviewKeyUp;
            searchOperacaoTelriBex.Click += searchOperacaoTelriBex_Click;
            lblOperacaoTelriBex__Nome = Add(lgrOperacaoTelriBex, new LayoutItem());

            // grupoProdutoParte is a local, so this group can only be reached later through
            // llgCamposTelriBex.Children.
            var grupoProdutoParte = Add(llgCamposTelriBex, new LayoutGroup());
            txtProdutoParteTelriBex = AddPesquisa(grupoProdutoParte, out searchProdutoParteTelriBex);
            // These handler names drop the underscore used elsewhere
            // (txtProdutoParteTelriBexLostFocus), so searching for them needs this exact spelling.
            txtProdutoParteTelriBex.LostFocus += txtProdutoParteTelriBexLostFocus;
            txtProdutoParteTelriBex.PreviewKeyUp += txtProdutoParteTelriBexPreviewKeyUp;
            searchProdutoParteTelriBex.Click += searchProdutoParteTelriBexClick;
            lblProdutoParteTelriBex__Nome = Add(grupoProdutoParte, new LayoutItem());

            txtFormaPgtoOnlineTelriBex = Add(llgCamposTelriBex, new TextEdit());
            txtFormaPagamentoCreditoClienteTelriBex = Add(llgCamposTelriBex, new TextEdit());
            // These two check boxes are the last children of the panel and have no events wired.
            // Their values are only read.
            chkInativarProdutosSemEstoqueTelriBex = Add(llgCamposTelriBex, new CheckEdit());
            chkImportarPedidosComoNaoEfetivadosTelriBex = Add(llgCamposTelriBex, new CheckEdit());

            return NovaAba("TelriBex", painel);
        }

        /// <summary>
        /// The returned tab's content is tabIFood, not a layout. Settings live in the Configuração
        /// sub-tab and the token flow in Autorização, added in that order.
        /// </summary>
        private DXTabItem CriarAbaIfood()
        {
            tabIFood = new DXTabControl();

            var painelConfiguracao = NovoLayout();

            chkAtivarIfood = Add(painelConfiguracao, new CheckEdit());
            chkAtivarIfood.Checked += ChkAtivarIfood_Checked;
            chkAtivarIfood.Unchecked += ChkAtivarIfood_Unchecked;

            // Nested fields panel with the interval, sync date, price table, three lookups and
            // seven payment combos.
            llgCamposIfood = Add(painelConfiguracao, NovoLayout());
            // TextEdit interval, like TelriBex, unlike the SpinEdit intervals on GalnoVia,
            // NuvemShop, CalvaTro, Bot XML and CresceVendas.
            txtIntervaloMinutosIfood = Add(llgCamposIfood, new TextEdit());
            txtDataSyncIfood = Add(llgCamposIfood, new DateEdit());
            cbTabelaPrecoIfood = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Nome" });

            // Each lookup group is a local holding a ButtonEdit from AddPesquisa and a name item
            // after it. Only the ButtonEdit, its button and the name item are kept as fields.
            var grupoFuncionario = Add(llgCamposIfood, new LayoutGroup());
            txtFuncionarioIfood = AddPesquisa(grupoFuncionario, out searchFuncionarioIfood);
            txtFuncionarioIfood.LostFocus += txtFuncionarioIfood_LostFocus;
            // The iFood lookups hook PreviewKeyDown, so their handlers see a key before the editor
            // processes it.
            txtFuncionarioIfood.PreviewKeyDown += txtFuncionarioIfood_PreviewKeyDown;
            searchFuncionarioIfood.Click += searchFuncionarioIfood_Click;
            lblFuncionarioIfood__Nome = Add(grupoFuncionario, new LayoutItem());

            var grupoOperacao = Add(llgCamposIfood, new LayoutGroup());
            txtOperacaoIfood = AddPesquisa(grupoOperacao, out searchOperacaoIfood);
            txtOperacaoIfood.LostFocus += txtOperacaoIfood_LostFocus;
            txtOperacaoIfood.PreviewKeyDown += txtOperacaoIfood_PreviewKeyDown;
            searchOperacaoIfood.Click += searchOperacaoIfood_Click;
            lblOperacaoIfood__Nome = Add(grupoOperacao, new LayoutItem());

            var grupoProduto = Add(llgCamposIfood, new LayoutGroup());
            txtProdutoGenericoIfood = AddPesquisa(grupoProduto, out searchProdutoGenericoIfood);
            txtProdutoGenericoIfood.LostFocus += txtProdutoGenericoIfood_LostFocus;
            txtProdutoGenericoIfood.PreviewKeyDown += txtProdutoGenericoIfood_PreviewKeyDown;
            searchProdutoGenericoIfood.Click += searchProdutoGenericoIfood_Click;
            lblProdutoGenericoIfood__Nome = Add(grupoProduto, new LayoutItem());

            cbxIfoodOnline = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });
            cbxIfoodDinheiro = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });
            cbxIfoodCredito = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });
            cbxIfoodDebito = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });
            cbxIfoodPix = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });
            cbxIfoodOutros = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });
            cbxIfoodCupom = Add(llgCamposIfood, new ComboBoxEdit { DisplayMember = "Descricao" });

            // The first sub-tab is added before the authorization panel is built, so Configuração
            // is the first header in tabIFood.
            tabIFood.Items.Add(NovaAba("Configuração", painelConfiguracao));

            var painelAutorizacao = NovoLayout();

            btnObterAuthorizationCodeIFood = Add(painelAutorizacao, new Button { Content = "Obter código de autorização" });
            btnObterAuthorizationCodeIFood.Click += btnObterAuthorizationCodeIFood_Click;
            // Plain TextEdit for the authorization link, placed between the button that obtains
            // the code and the clickable link.
            txtLinkAuthorizationCodeIFood = Add(painelAutorizacao, new TextEdit());
            linkIFood = Add(painelAutorizacao, new HyperlinkEdit());
            // RequestNavigation is wired, so clicking linkIFood hands the navigation request to
            // that handler.
            linkIFood.RequestNavigation += linkIFood_RequestNavigation;
            txtAuthorizationCodeIFood = Add(painelAutorizacao, new TextEdit());
            txtIdLojaIFood = Add(painelAutorizacao, new TextEdit());

            // Groups Autorizar, Remover configuração and the status label so they sit together
            // above the store grid.
            llgAuthorizationIFood = Add(painelAutorizacao, new LayoutGroup());
            btnAutorizarTokenIFood = Add(llgAuthorizationIFood, new Button { Content = "Autorizar" });
            // The handler name btnAutorizarIFood_Click does not match the field name
            // btnAutorizarTokenIFood. Search by the handler name.
            btnAutorizarTokenIFood.Click += btnAutorizarIFood_Click;
            btnRemoverConfiguracaoIFood = Add(llgAuthorizationIFood, new Button { Content = "Remover configuração" });
            btnRemoverConfiguracaoIFood.Click += btnRemoverConfiguracaoIFood_Click;
            lblServicoAutorizadoIFood = Add(llgAuthorizationIFood, new Label());

            gridListLojasIFood = Add(painelAutorizacao, new GridControl());
            tableView1 = new TableView();
            // The view is assigned before the columns are added. The columns appear in add order:
            // code, authorization code, store name.
            gridListLojasIFood.View = tableView1;
            colCodigo = new GridColumn();
            colAuthorizationCodeIFood = new GridColumn();
            colNomeLoja = new GridColumn();
            gridListLojasIFood.Columns.Add(colCodigo);
            gridListLojasIFood.Columns.Add(colAuthorizationCodeIFood);
            gridListLojasIFood.Columns.Add(colNomeLoja);

            tabIFood.Items.Add(NovaAba("Autorização", painelAutorizacao));

            return NovaAba("iFood", tabIFood);
        }

        /// <summary>
        /// Mirrors the TelriBex tab except for its two trailing check boxes. The field names
        /// differ (llyTabela, lgrOperacao, txtProdutoParte), so an edit to one tab has to be
        /// repeated in the other by hand.
        /// </summary>
        private DXTabItem CriarAbaCcmPedido()
        {
            // Built with the same sequence and hook kinds as CriarAbaTelriBex, including
            // PreviewKeyUp on all three lookups.
            var painel = NovoLayout();

            chkAtivarCcmPedido = Add(painel, new CheckEdit());
            chkAtivarCcmPedido.Checked += ChkAtivarCcmPedido_Checked;
            chkAtivarCcmPedido.Unchecked += ChkAtivarCcmPedido_Unchecked;
            hyperLinkCcm = Add(painel, new HyperlinkEdit());

            llgCamposCcmPedido = Add(painel, NovoLayout());
            txtIntervaloMinutosCcmPedido = Add(llgCamposCcmPedido, new TextEdit());
            txtDataSyncCcmPedido = Add(llgCamposCcmPedido, new DateEdit());
            txtTokenCcmPedido = Add(llgCamposCcmPedido, new TextEdit());

            // Same wrapping as the TelriBex table: llyTabela is the placed element and cbxTabela
            // is its content.
            llyTabela = Add(llgCamposCcmPedido, new LayoutItem());
            // Shows each item's Nome. llyTabela, not this combo, is the child placed in
            // llgCamposCcmPedido.
            cbxTabela = new ComboBoxEdit { DisplayMember = "Nome" };
            llyTabela.Content = cbxTabela;
            llyAviso = Add(llgCamposCcmPedido, new LayoutItem());

            llyVendedor = Add(llgCamposCcmPedido, new LayoutGroup());
            txtVendedorCcmPedido = AddPesquisa(llyVendedor, out searchVendedorCcmPedido);
            txtVendedorCcmPedido.PreviewKeyUp += txtVendedorCcmPedido_PreviewKeyUp;
            txtVendedorCcmPedido.LostFocus += txtVendedorCcmPedido_LostFocus;
            searchVendedorCcmPedido.Click += searchVendedorCcmPedido_Click;
            lblVendedorCcmPedido__Nome = Add(llyVendedor, new LayoutItem());

            lgrOperacao = Add(llgCamposCcmPedido, new LayoutGroup());
            txtOperacaoCcmPedido = AddPesquisa(lgrOperacao, out searchOperacaoCcmPedido);
            txtOperacaoCcmPedido.LostFocus += txtOperacaoCcmPedido_LostFocus;
            txtOperacaoCcmPedido.PreviewKeyUp += txtOperacaoCcmPedido_PreviewKeyUp;
            searchOperacaoCcmPedido.Click += searchOperacaoCcmPedido_Click;
            lblOperacaoCcmPedido__Nome = Add(lgrOperacao, new LayoutItem());

            var grupoProdutoParte = Add(llgCamposCcmPedido, new LayoutGroup());
            // Field, group and handler names here carry no CcmPedido suffix (txtProdutoParte,
            // txtProdutoParteLostFocus). The TelriBex copies add a TelriBex suffix.
            txtProdutoParte = AddPesquisa(grupoProdutoParte, out searchProdutoParte);
            txtProdutoParte.LostFocus += txtProdutoParteLostFocus;
            txtProdutoParte.PreviewKeyUp += txtProdutoPartePreviewKeyUp;
            searchProdutoParte.Click += searchProdutoParteClick;
            lblProdutoParte__Nome = Add(grupoProdutoParte, new LayoutItem());

            // The two payment text boxes close this tab. It lacks the two behaviour check boxes
            // that follow them on TelriBex.
            txtFormaPgtoOnlineCcmPedido = Add(llgCamposCcmPedido, new TextEdit());
            txtFormaPagamentoCreditoClienteCcmPedido = Add(llgCamposCcmPedido, new TextEdit());

            return NovaAba("CCM Pedido", painel);
        }

        /// <summary>
        /// The smallest integration tab: an activation box and a panel with only an interval and a
        /// sync date.
        /// </summary>
        private DXTabItem CriarAbaMercos()
        {
            var painel = NovoLayout();

            chkAtivarMercos = Add(painel, new CheckEdit());
            chkAtivarMercos.Checked += chkAtivarMercos_Checked;
            chkAtivarMercos.Unchecked += chkAtivarMercos_Unchecked;

            llgCamposMercos = Add(painel, NovoLayout());
            // The interval is a TextEdit measured in seconds by its name, while the other tabs'
            // intervals are in minutes.
            txtIntervaloSegundosMercos = Add(llgCamposMercos, new TextEdit());
            txtDataSincMercos = Add(llgCamposMercos, new DateEdit());

            return NovaAba("Mercos", painel);
        }

        /// <summary>
        /// Activation box plus a panel with company id, interval, sync date, promotion table and a
        /// single URL text box.
        /// </summary>
        private DXTabItem CriarAbaScanntech()
        {
            var painel = NovoLayout();

            chkAtivarScanntech = Add(painel, new CheckEdit());
            chkAtivarScanntech.Checked += ChkAtivarScanntech_Checked;
            chkAtivarScanntech.Unchecked += ChkAtivarScanntech_Unchecked;

            llgCamposScanntech = Add(painel, NovoLayout());
            txtIdEmpresaScanntech = Add(llgCamposScanntech, new TextEdit());
            // The interval here is a SpinEdit, unlike the TextEdit on Mercos, so its value is
            // numeric.
            txtIntervaloScanntech = Add(llgCamposScanntech, new SpinEdit());
            txtDataSincScanntech = Add(llgCamposScanntech, new DateEdit());
            // Shows each item's Nome with no ValueMember, so the edit value is the selected table
            // object.
            cbTabelaPromocao = Add(llgCamposScanntech, new ComboBoxEdit { DisplayMember = "Nome" });
            txtUrlsScanntech = Add(llgCamposScanntech, new TextEdit());

            return NovaAba("Scanntech", painel);
        }

        /// <summary>
        /// Unlike iFood, everything including the authorization code and buttons lives in one
        /// fields panel, with no sub-tabs.
        /// </summary>
        private DXTabItem CriarAbaNuvemShop()
        {
            var painel = NovoLayout();

            chkAtivarNuvemShop = Add(painel, new CheckEdit());
            chkAtivarNuvemShop.Checked += ChkAtivarNuvemShop_Checked;
            chkAtivarNuvemShop.Unchecked += ChkAtivarNuvemShop_Unchecked;

            llgCamposNuvemShop = Add(painel, NovoLayout());

            // The authorization group is the first child of llgCamposNuvemShop, so any state
            // applied to that panel also reaches the code box and link.
            llgAuthorizationCode = Add(llgCamposNuvemShop, new LayoutGroup());
            txtAuthorizationCode = Add(llgAuthorizationCode, new TextEdit());
            // This HyperlinkEdit has no event wired, unlike linkIFood, so clicking it uses the
            // editor's own navigation behaviour.
            link = Add(llgAuthorizationCode, new HyperlinkEdit());

            txtIntervaloMinutosNuvemShop = Add(llgCamposNuvemShop, new SpinEdit());
            txtDataSincnuvemShop = Add(llgCamposNuvemShop, new DateEdit());

            var grupoFuncionario = Add(llgCamposNuvemShop, new LayoutGroup());
            txtFuncionarioNuvemShop = AddPesquisa(grupoFuncionario, out searchFuncionarioNuvemShop);
            txtFuncionarioNuvemShop.LostFocus += txtFuncionarioNuvemShop_LostFocus;
            // NuvemShop lookups use PreviewKeyDown, like iFood.
            txtFuncionarioNuvemShop.PreviewKeyDown += txtFuncionarioNuvemShop_PreviewKeyDown;
            searchFuncionarioNuvemShop.Click += searchFuncionarioNuvemShop_Click;
            lblFuncionarioNuvemShop__Nome = Add(grupoFuncionario, new LayoutItem());

            var grupoOperacao = Add(llgCamposNuvemShop, new LayoutGroup());
            txtOperacaoNuvemShop = AddPesquisa(grupoOperacao, out searchOperacaoNuvemShop);
            txtOperacaoNuvemShop.LostFocus += txtOperacaoNuvemShop_LostFocus;
            txtOperacaoNuvemShop.PreviewKeyDown += txtOperacaoNuvemShop_PreviewKeyDown;
            searchOperacaoNuvemShop.Click += searchOperacaoNuvemShop_Click;
            lblOperacaoNuvemShop__Nome = Add(grupoOperacao, new LayoutItem());

            cbTabelaPrecoNuvemShop = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Nome" });
            chkPermitirVenderSemEstoque = Add(llgCamposNuvemShop, new CheckEdit());
            // Status label placed just above the Autorizar and Resetar token buttons.
            lblServicoAutorizado = Add(llgCamposNuvemShop, new Label());
            btnAutorizarNuvemShop = Add(llgCamposNuvemShop, new Button { Content = "Autorizar" });
            btnAutorizarNuvemShop.Click += BtnAutorizarNuvemShop_Click;
            btnResetarTokenNuvemShop = Add(llgCamposNuvemShop, new Button { Content = "Resetar token" });
            btnResetarTokenNuvemShop.Click += BtnResetarTokenNuvemShop_Click;

            // Six payment combos with Descricao shown and Ide as value, so saving them stores Ide
            // values, not the item objects used by the iFood combos.
            cbxNuvemShopDinheiro = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Descricao", ValueMember = "Ide" });
            cbxNuvemShopCredito = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Descricao", ValueMember = "Ide" });
            cbxNuvemShopDebito = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Descricao", ValueMember = "Ide" });
            cbxNuvemContaBancaria = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Descricao", ValueMember = "Ide" });
            cbxNuvemBoleto = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Descricao", ValueMember = "Ide" });
            cbxNuvemOutros = Add(llgCamposNuvemShop, new ComboBoxEdit { DisplayMember = "Descricao", ValueMember = "Ide" });

            return NovaAba("NuvemShop", painel);
        }

        /// <summary>
        /// Activation box and link, then a fields panel: version combo, two default-operation
        /// combos, and the vertical grpImendesV30 with the CFOP lookups, tax combos, limits, state
        /// picker, time range and weekdays.
        /// </summary>
        private DXTabItem CriarAbaImendes()
        {
            var painel = NovoLayout();

            chkAtivarImendes = Add(painel, new CheckEdit());
            chkAtivarImendes.Checked += chkAtivarImendes_Checked;
            chkAtivarImendes.Unchecked += chkAtivarImendes_Unchecked;
            hyperLinkImendes = Add(painel, new HyperlinkEdit());

            llgCamposImendes = Add(painel, NovoLayout());
            cbVersaoImendes = Add(llgCamposImendes, new ComboBoxEdit());
            // The version combo's SelectedIndexChanged is the only selection hook on this tab.
            // grpImendesV30 is kept as a field so the handler can reach that whole group.
            cbVersaoImendes.SelectedIndexChanged += cbVersaoImendes_SelectedIndexChanged;
            cbOperacaoVendaPadraoImendes = Add(llgCamposImendes, new ComboBoxEdit());
            cbOperacaoCompraPadraoImendes = Add(llgCamposImendes, new ComboBoxEdit());

            // Set to Vertical explicitly, as is llgDetailBotXml. The other LayoutGroups in this
            // class keep the control's default orientation.
            grpImendesV30 = Add(llgCamposImendes, new LayoutGroup { Orientation = Orientation.Vertical });

            var grupoCfopVenda = Add(grpImendesV30, new LayoutGroup());
            txtCfopVendaImendes = AddPesquisa(grupoCfopVenda, out searchCfopVendaImendes);
            txtCfopVendaImendes.LostFocus += txtCfopVendaImendes_LostFocus;
            txtCfopVendaImendes.PreviewKeyDown += txtCfopVendaImendes_PreviewKeyDown;
            searchCfopVendaImendes.Click += searchCfopVendaImendes_Click;
            lyiCfopVendaImendes__Nome = Add(grupoCfopVenda, new LayoutItem());

            var grupoCfopCompra = Add(grpImendesV30, new LayoutGroup());
            txtCfopCompraImendes = AddPesquisa(grupoCfopCompra, out searchCfopCompraImendes);
            txtCfopCompraImendes.LostFocus += txtCfopCompraImendes_LostFocus;
            txtCfopCompraImendes.PreviewKeyDown += txtCfopCompraImendes_PreviewKeyDown;
            searchCfopCompraImendes.Click += searchCfopCompraImendes_Click;
            lyiCfopCompraImendes__Nome = Add(grupoCfopCompra, new LayoutItem());

            cbCaracteristicaTributariaDestinoImendes = Add(grpImendesV30, new ComboBoxEdit());
            cbCaracteristicaTributariaDestinoImendesCompra = Add(grpImendesV30, new ComboBoxEdit());
            cbFinalidadeDestinoImendes = Add(grpImendesV30, new ComboBoxEdit());
            cbFinalidadeDestinoImendesCompra = Add(grpImendesV30, new ComboBoxEdit());
            txtLimiteItensImendes = Add(grpImendesV30, new SpinEdit());
            txtTimeout = Add(grpImendesV30, new SpinEdit());
            // Checked style with no ValueMember, so several states can be ticked, and the selected
            // values are the items themselves.
            cbUfImendes = Add(grpImendesV30, new ComboBoxEdit { StyleSettings = new CheckedComboBoxStyleSettings() });
            // Time range is free text in a TextEdit, so any format check is left to the code
            // reading it.
            txtIntervaloHorarioImendes = Add(grpImendesV30, new TextEdit());

            // Weekday boxes with no events wired. Their checked state is only read.
            var grupoDias = Add(grpImendesV30, new LayoutGroup());
            chkIMendesDomingo = Add(grupoDias, new CheckEdit());
            chkIMendesSegunda = Add(grupoDias, new CheckEdit());
            chkIMendesTerca = Add(grupoDias, new CheckEdit());
            chkIMendesQuarta = Add(grupoDias, new CheckEdit());
            chkIMendesQuinta = Add(grupoDias, new CheckEdit());
            chkIMendesSexta = Add(grupoDias, new CheckEdit());
            chkIMendesSabado = Add(grupoDias, new CheckEdit());

            return NovaAba("iMendes", painel);
        }

        /// <summary>
        /// The activation box uses a single EditValueChanged handler instead of a Checked/Unchecked
        /// pair, so that handler has to read the new value to tell on from off.
        /// </summary>
        private DXTabItem CriarAbaCalvaTro()
        {
            var painel = NovoLayout();

            chkAtivarCalvaTro = Add(painel, new CheckEdit());
            chkAtivarCalvaTro.EditValueChanged += chkAtivarCalvaTro_EditValueChanged;

            llcCamposCalvaTro = Add(painel, NovoLayout());
            txtIntervaloMinutosCalvaTro = Add(llcCamposCalvaTro, new SpinEdit());
            txtDataSyncCalvaTro = Add(llcCamposCalvaTro, new DateEdit());
            txtCalvaTroHost = Add(llcCamposCalvaTro, new TextEdit());
            txtCalvaTroDatabase = Add(llcCamposCalvaTro, new TextEdit());
            txtCalvaTroUser = Add(llcCamposCalvaTro, new TextEdit());
            // Password box for the CalvaTro connection, placed before the Validar conexão button
            // that acts on the host, database, user and password above it.
            txtCalvaTroPassword = Add(llcCamposCalvaTro, new PasswordBoxEdit());
            btnValidarConexaoCalvaTro = Add(llcCamposCalvaTro, new Button { Content = "Validar conexão" });
            btnValidarConexaoCalvaTro.Click += btnValidarConexaoCalvaTro_Click;

            // Component controls are added like any other element. The order caixa, funcionário,
            // cliente/fornecedor is their vertical order in the panel.
            compCaixaCalvaTro = Add(llcCamposCalvaTro, new CaixaComponent());
            compFuncionarioCalvaTro = Add(llcCamposCalvaTro, new MibeVio.Components.FuncionarioComponent());
            compCliForCalvaTro = Add(llcCamposCalvaTro, new PessoaComponent());

            // Receipt and payment account lookups follow the component pickers. Each uses
            // PreviewKeyDown, LostFocus and the button Click.
            var grupoRecebimento = Add(llcCamposCalvaTro, new LayoutGroup());
            txtPlanoContaRecebimentoCalvaTro = AddPesquisa(grupoRecebimento, out searchPlanoContaRecebimentoCalvaTro);
            txtPlanoContaRecebimentoCalvaTro.LostFocus += txtPlanoContaRecebimentoCalvaTro_LostFocus;
            txtPlanoContaRecebimentoCalvaTro.PreviewKeyDown += txtPlanoContaRecebimentoCalvaTro_PreviewKeyDown;
            searchPlanoContaRecebimentoCalvaTro.Click += searchPlanoContaRecebimentoCalvaTro_Click;
            lblPlanoContaRecebimentoCalvaTro__Nome = Add(grupoRecebimento, new LayoutItem());

            var grupoPagamento = Add(llcCamposCalvaTro, new LayoutGroup());
            txtPlanoContaPagamentoCalvaTro = AddPesquisa(grupoPagamento, out searchPlanoContaPagamentoCalvaTro);
            txtPlanoContaPagamentoCalvaTro.LostFocus += txtPlanoContaPagamentoCalvaTro_LostFocus;
            txtPlanoContaPagamentoCalvaTro.PreviewKeyDown += txtPlanoContaPagamentoCalvaTro_PreviewKeyDown;
            searchPlanoContaPagamentoCalvaTro.Click += searchPlanoContaPagamentoCalvaTro_Click;
            lblPlanoContaPagamentoCalvaTro__Nome = Add(grupoPagamento, new LayoutItem());

            return NovaAba("CalvaTro", painel);
        }

        /// <summary>
        /// Activation box plus one panel: interval, bot grid, then a vertical detail group with the
        /// per-item settings, the layBot sections and the Aplicar button.
        /// </summary>
        private DXTabItem CriarAbaBotXml()
        {
            var painel = NovoLayout();

            chkAtivarBotXml = Add(painel, new CheckEdit());
            // Single EditValueChanged handler for activation, like CalvaTro.
            chkAtivarBotXml.EditValueChanged += chkAtivarBotXml_EditValueChanged;

            llcCamposBotXml = Add(painel, NovoLayout());
            txtIntervaloMinutosBotXml = Add(llcCamposBotXml, new SpinEdit());
            gridBotXml = Add(llcCamposBotXml, new GridControl());
            // Double-click and SelectedItemChanged are both wired, so selecting a row and
            // double-clicking it reach two different handlers.
            gridBotXml.MouseDoubleClick += gridBotXml_MouseDoubleClick;
            gridBotXml.SelectedItemChanged += gridBotXml_SelectedItemChanged;

            llgDetailBotXml = Add(llcCamposBotXml, new LayoutGroup { Orientation = Orientation.Vertical });
            txtDataSyncBotXml = Add(llgDetailBotXml, new DateEdit());
            // Checked-style combo hooked on EditValueChanged, not SelectedIndexChanged, because
            // ticking entries changes the edit value.
            cbTipoBotXml = Add(llgDetailBotXml, new ComboBoxEdit { StyleSettings = new CheckedComboBoxStyleSettings() });
            cbTipoBotXml.EditValueChanged += cbTipoBotXml_EditValueChanged;
            cbTipoData = Add(llgDetailBotXml, new ComboBoxEdit());
            cbBot_Periodo = Add(llgDetailBotXml, new ComboBoxEdit());
            // The period combo's SelectedIndexChanged is the hook next to llgPeriodico. The group
            // comes right after it.
            cbBot_Periodo.SelectedIndexChanged += cbBot_Periodo_SelectedIndexChanged;

            llgPeriodico = Add(llgDetailBotXml, new LayoutGroup());
            txtBot_Periodo = Add(llgPeriodico, new SpinEdit());
            txtBotXmlDiasHoras = Add(llgPeriodico, new Label());

            // Group holding only the pending-check interval spin box, kept as a field so it can be
            // reached as one block.
            llgPendecias = Add(llgDetailBotXml, new LayoutGroup());
            txtVerificaPendenciasACada = Add(llgPendecias, new SpinEdit());

            hlkSaibaMaisCreditoCliente = Add(llgDetailBotXml, new HyperlinkEdit());
            // The behaviour combo has no event wired and sits right before the layBot sections.
            cbBot_Comportamento = Add(llgDetailBotXml, new ComboBoxEdit());

            // layBot holds five sibling sections (legacy e-mail, Sieg, Questor, the grupoDominio
            // keys and the grupoMellevia key) plus one check box. Each section is its own
            // LayoutControl so it can be shown alone. grupoDominio and grupoMellevia are locals,
            // however, and can only be reached through layBot.Children.
            layBot = Add(llgDetailBotXml, NovoLayout());

            // First layBot section: contact name, four contact e-mail boxes, e-mail and CC, backup
            // path lookup, backup URL and two sending-option check boxes.
            llcEnvioLegado = Add(layBot, NovoLayout());
            txtContador_Nome = Add(llcEnvioLegado, new TextEdit());
            txtContador_Email = Add(llcEnvioLegado, new TextEdit());
            txtContador_Email2 = Add(llcEnvioLegado, new TextEdit());
            txtContador_Email3 = Add(llcEnvioLegado, new TextEdit());
            txtContador_Email4 = Add(llcEnvioLegado, new TextEdit());
            txtEmail = Add(llcEnvioLegado, new TextEdit());
            txtEmail_CC = Add(llcEnvioLegado, new TextEdit());
            // The path lookup goes straight into llcEnvioLegado with no group, and only the
            // button's Click is wired to SearchPathBackup_Click.
            txtXmlPathBackup = AddPesquisa(llcEnvioLegado, out searchPathBackup);
            searchPathBackup.Click += SearchPathBackup_Click;
            txtXmlBackupUrl = Add(llcEnvioLegado, new TextEdit());
            chkForcarEnvioLink = Add(llcEnvioLegado, new CheckEdit());
            chkEnviarSomenteRelatorioArquivo = Add(llcEnvioLegado, new CheckEdit());

            llcIntegracaoSieg = Add(layBot, NovoLayout());
            // The API key box is wrapped in llyBotXmlApiKeySieg the same way as the table combos
            // on TelriBex and CCM Pedido, so the key is shown, hidden or relabelled through that
            // item.
            llyBotXmlApiKeySieg = Add(llcIntegracaoSieg, new LayoutItem());
            txtBotXmlApiKeySieg = new TextEdit();
            llyBotXmlApiKeySieg.Content = txtBotXmlApiKeySieg;
            btnLoginSieg = Add(llcIntegracaoSieg, new Button { Content = "Login" });
            btnLoginSieg.Click += btnLoginSieg_Click;

            // Questor section: CNPJ box, access-request button, person-type combo, the wrapped
            // CNPJ box for authorized parties, the Inserir button and the authorized-parties grid,
            // in that order.
            llcIntegracaoQuestor = Add(layBot, NovoLayout());
            txtBotXmlCnpjQuestor = Add(llcIntegracaoQuestor, new TextEdit());
            btnSolicitarAcessoQuestor = Add(llcIntegracaoQuestor, new Button { Content = "Solicitar acesso" });
            btnSolicitarAcessoQuestor.Click += btnSolicitarAcessoQuestor_Click;
            cbeAutorizadoTipoFisicaOuJuridica = Add(llcIntegracaoQuestor, new ComboBoxEdit());
            // Changing the person type raises SelectedIndexChanged. lblAutorizadoCnpj, added next,
            // is the wrapper around the CNPJ box that this choice sits beside.
            cbeAutorizadoTipoFisicaOuJuridica.SelectedIndexChanged += cbeAutorizadoTipoFisicaOuJuridica_SelectedIndexChanged;
            lblAutorizadoCnpj = Add(llcIntegracaoQuestor, new LayoutItem());
            txtAutorizadoCnpj = new TextEdit();
            lblAutorizadoCnpj.Content = txtAutorizadoCnpj;
            btnAutorizadoInserir = Add(llcIntegracaoQuestor, new Button { Content = "Inserir" });
            btnAutorizadoInserir.Click += btnAutorizadoInserir_Click;
            gridAutorizados = Add(llcIntegracaoQuestor, new GridControl());
            // PreviewKeyDown on the grid sees keys before the grid handles them, so that handler
            // can act on keys pressed over the authorized-parties list.
            gridAutorizados.PreviewKeyDown += gridAutorizados_PreviewKeyDown;
            tableAutorizados = new TableView();
            gridAutorizados.View = tableAutorizados;

            var grupoDominio = Add(layBot, NovoLayout());
            txtDominioChaveApiContador = Add(grupoDominio, new TextEdit());
            // The Validar chave button sits between the contador key box and the cliente key box.
            // Only the button has a handler.
            btnDominioValidarChaveContador = Add(grupoDominio, new Button { Content = "Validar chave" });
            btnDominioValidarChaveContador.Click += btnDominioValidarChaveContador_Click;
            txtDominioChaveApiCliente = Add(grupoDominio, new TextEdit());
            chkDominoBoxE = Add(grupoDominio, new CheckEdit());

            var grupoMellevia = Add(layBot, NovoLayout());
            txtMelleviaChaveApi = Add(grupoMellevia, new TextEdit());

            // This check box is added straight to layBot after the sections, so it is outside all
            // of them and stays visible when any one section is hidden.
            chkEnviarSomenteRelatorioPortalContador = Add(layBot, new CheckEdit());

            // Aplicar is added to llgDetailBotXml after layBot, not inside it, so it stays below
            // every section and outside whatever is applied to layBot.
            btnAplicarBotXml = Add(llgDetailBotXml, new Button { Content = "Aplicar" });
            btnAplicarBotXml.Click += btnAplicarBotXml_Click;

            return NovaAba("Bot XML", painel);
        }

        /// <summary>
        /// Activation box plus a panel with only an interval spin box and a sync date.
        /// </summary>
        private DXTabItem CriarAbaCresceVendas()
        {
            var painel = NovoLayout();

            chkAtivarCresceVendas = Add(painel, new CheckEdit());
            // Same single EditValueChanged pattern as CalvaTro and Bot XML.
            chkAtivarCresceVendas.EditValueChanged += chkAtivarCresceVendas_EditValueChanged;

            llcCamposCresceVendas = Add(painel, NovoLayout());
            txtIntervaloMinutosCresceVendas = Add(llcCamposCresceVendas, new SpinEdit());
            txtDataSyncCresceVendas = Add(llcCamposCresceVendas, new DateEdit());

            return NovaAba("CresceVendas", painel);
        }

        #endregion

        #region [ Auxiliares - Layout ]

        /// <summary>
        /// Adds the element to parent.Children and returns the same instance with its static type
        /// kept. This lets each creation, placement and field assignment happen in one expression.
        /// Children are stacked in call order, so reordering Add calls reorders the screen.
        /// </summary>
        private static T Add<T>(Panel parent, T element) where T : UIElement
        {
            parent.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Creates a ButtonEdit with one ButtonInfo in its Buttons, adds the edit to parent and
        /// returns it. The button comes back through the out parameter because callers wire its
        /// Click apart from the edit's own events. The name item is added by the caller afterwards,
        /// so it always follows the box.
        /// </summary>
        private static ButtonEdit AddPesquisa(Panel parent, out ButtonInfo pesquisa)
        {
            pesquisa = new ButtonInfo();
            var edit = new ButtonEdit();
            edit.Buttons.Add(pesquisa);
            parent.Children.Add(edit);
            return edit;
        }

        /// <summary>
        /// Returns a new LayoutControl set to Vertical. Every tab panel and every nested fields
        /// block here is built this way, except lycLiberacao.
        /// </summary>
        private static LayoutControl NovoLayout()
        {
            return new LayoutControl { Orientation = Orientation.Vertical };
        }

        /// <summary>
        /// Wraps content in a DXTabItem with the given header. The header text is what the user
        /// sees on the tab, such as "CCM Pedido" or "Bot XML".
        /// </summary>
        private static DXTabItem NovaAba(string titulo, UIElement conteudo)
        {
            return new DXTabItem { Header = titulo, Content = conteudo };
        }

        #endregion
    }
}

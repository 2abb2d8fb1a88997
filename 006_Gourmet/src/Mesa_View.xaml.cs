/*
 * Drives a WPF screen for restaurant tables (mesas), tabs (comandas) and a management-options
 * panel, with the Principal host handling navigation, messages, themes and input prompts. Button
 * clicks and key presses go to call* methods, which check a permission through
 * PermissionValidatorBLL and then either act at once or ask principal for a user-and-password
 * prompt. Visible areas are switched by hiding every group or navigation button first and then
 * showing the ones for the chosen mode, so fillBotoes and the showGrp* methods must run together.
 * Cash-entry, withdrawal and credit methods read funcLiberacao, so the matching call* method must
 * set it before principal's input prompt is opened. Shared state includes lst_Mesa, which the open
 * and closed filters reuse without reloading, selObject, and the static modoAberturaComanda flag,
 * which applies to the next tab opening only.
 */
using BLL;
using BLL.Tef;
using BLL.WinSpool;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using MibeVio.Comercial;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.CaixaUIs.PDVsUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Util.Extensions;
using Util.Enumerators;
using Entity.Parameter;
using Gourmet.InputView;
using MibeVio.Comercial.SaidaUIs;
using DevExpress.Xpf.Editors;
using static Entity.Mesa;
using BLL.Configs;
using MibeVio.Comercial.RelatorioUIs.PdvGerencialUIs;
using MibeVio.Financeiro.RecebiveisUIs;
using Entity.Models.Input.PedidoInputModels;
using Theme = Entity.Enumerators.Theme;
using GourmetEnumerators = Entity.Enumerators.GourmetEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    public partial class Mesa_View : UserControl
    {
        /// <summary>
        /// Host window: every message, navigation step, theme change and input prompt on this
        /// screen goes through it.
        /// </summary>
        public Principal principal;
        /// <summary>
        /// Employee who authorised the pending cash, credit or couvert operation. A Codigo of 0
        /// means none is set. entradaCaixa, retiradaCaixa and gerarCreditoCliente reset it to an
        /// empty Funcionario once they succeed.
        /// </summary>
        public Funcionario funcLiberacao;
        
        /// <summary>
        /// Open cash session loaded by callFechamentoCaixa and read by callRelatorioFechamento to
        /// print the closing ticket, so it must be loaded before that report is requested.
        /// </summary>
        private Financeiro_Caixa_Mov caixa_Mov;

        /// <summary>
        /// Kept as a field so the search dialog's outcome (openVenda, efetuarCancelamento,
        /// parameter, cellSelected) can be read after ShowDialog returns.
        /// </summary>
        public Busca_VendaUI buscaVendaUI;
        /// <summary>
        /// Set by btnCarneRapido_Click when the user lacks the permission and password-by-barcode
        /// is not configured.
        /// </summary>
        public LiberarPermissaoUI liberarPermissao;

        /// <summary>
        /// Selects which navigation buttons fillBotoes shows. OPCOES shows none of them beyond what
        /// hideAllButtons leaves.
        /// </summary>
        public enum COMPORTAMENTO_BOTOES
        {
            MESAS,
            COMANDAS,
            OPCOES
        }

        /// <summary>
        /// Tables loaded by callListaMesas. callMesasAbertasFechadas filters this list in memory,
        /// so the open and closed filters show the state as of the last full load.
        /// </summary>
        public List<MesaWrapper> lst_Mesa = new List<MesaWrapper>();
        /// <summary>
        /// Table or tab last chosen by a tile click, the typed code, or the comandas grid. It is
        /// passed on to principal.callVendaRapidaUI.
        /// </summary>
        public Mesa selObject = new Mesa();

        /// <summary>
        /// Both dimensions are set to the same configured button size in the constructor.
        /// </summary>
        public double ImageWidth { get; set; }
        public double ImageHeight { get; set; }
        /// <summary>
        /// Step passed to scrollUp and scrollDown for both the table grid viewer and the map
        /// viewer.
        /// </summary>
        private double rangeScrollMesas = 320;
        /// <summary>
        /// Passed to App.resizeSimpleButtons on every Loaded event and replaced with its return
        /// value.
        /// </summary>
        public bool buttonResized = false;
        /// <summary>
        /// Delays the comanda search while the user types. It is created on the first edit and
        /// reused afterwards.
        /// </summary>
        private DispatcherTimer timerSearchComanda;
        /// <summary>
        /// Static, so it is shared by every instance. btnAbrirComanda_Click sets APELIDO_CARD
        /// before the selection prompt opens, and abreMesaOuComandaInformada resets it to
        /// ADD_ITEM_IN_CARD in its finally block, so the nickname mode covers one opening only.
        /// </summary>
        public static int modoAberturaComanda = GourmetEnumerators.ModoAberturaComandaEnumerator.ADD_ITEM_IN_CARD.toInt();

        /// <summary>
        /// A Progress&lt;bool&gt; raises ProgressChanged on the synchronization context that was
        /// current when it was created, which here is the one active while this control is built.
        /// The constructor attaches the TEF input handler to it.
        /// </summary>
        private Progress<bool> showTefProgress = new Progress<bool>();
        /// <summary>
        /// Carries showTefProgress into TransacaoAdministrativaTefBLL.efetuar for the TEF
        /// administrative menu.
        /// </summary>
        TefProgressoParameter tefProgressoParameter = new TefProgressoParameter();
        /// <summary>
        /// Builds the view, hands the header labels to principal, clears any old message, and wires
        /// the TEF progress reporting before anything can call callMenuAdminitrativoTef.
        /// </summary>
        public Mesa_View(Principal principal)
        {
            InitializeComponent();
            this.principal = principal;
            // principal fills the partner phone and name labels of this view's header.
            principal.configHeaderViews(this.lblPartnerTelefone, this.lblPartnerNome);
            principal.clearResult();
            // The handler must be attached here, before the progress object is placed in the
            // parameter, so that reports from the TEF flow reach the input display.
            showTefProgress.ProgressChanged += SaidaUI_EnviarTEF.ProgressoShowInput_ProgressChanged;
            tefProgressoParameter.ProgressoShowInput = showTefProgress;
            // A configured size of 80 gives ImageWidth and ImageHeight both 80.
            ImageHeight = ImageWidth = Entity.Login.@get.Gourmet.TamanhoBotoesSistema;
        }

        /// <summary>
        /// tipoConfig picks the setting that decides the first panel.
        /// TIPO_CONFIG_FOR_DISPLAY_TELA_MESA uses the default table type: COMANDA opens tabs and
        /// anything else opens the table grid. Any other tipoConfig uses AposEfetivar:
        /// APOS_EFETIVAR_CHAMA_TELA_MESAS_COMANDAS opens tabs and anything else opens tables.
        /// Neither path opens the map.
        /// </summary>
        public void initializeWindow(int tipoConfig)
        {
            App.valCurrentUserActive();
            if (tipoConfig.Equals(GourmetEnumerators.TipoConfigForDisplayTelaMesaEnumerator.TIPO_CONFIG_FOR_DISPLAY_TELA_MESA.toInt()))
            {
                if (Entity.Login.@get.Gourmet.TipoMesa_Padrao.Equals(Mesa.TIPO_MESA.COMANDA.toInt()))
                    callComandas();
                else
                    callMesas(false);
            }
            else
            {
                if (Entity.Login.@get.Gourmet.AposEfetivar.Equals(Entity.Configs.Gourmet_Config.APOS_EFETIVAR.APOS_EFETIVAR_CHAMA_TELA_MESAS_COMANDAS.toInt()))
                    callComandas();
                else
                    callMesas(false);
            }
            // Runs after the panel is chosen so that the cash, config, couvert, TEF and delivery
            // buttons reflect the current permissions and settings.
            this.habilitaBtns();
            principal.clearResult();
            // Focus is queued at Background priority so it runs after the visibility changes above
            // are processed. btnNovoPedido has just been made visible by fillBotoes, and a
            // collapsed element cannot take focus.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background
                  , new Action(() =>
                  {
                      btnNovoPedido.Focus();
                  }));
        }

        /// <summary>
        /// mapa true shows the map layout and false shows the tile grid. The group is shown first,
        /// the list is reloaded, and then the buttons are set so that the layout-switch button
        /// points to the other layout.
        /// </summary>
        public void callMesas(bool mapa)
        {
            if (mapa)
                showGrpMapa();
            else
                showGrpMesas();
            // Reloads lst_Mesa from MesaBLL each time, so switching layouts always shows fresh
            // data.
            callListaMesas(mapa);
            fillBotoes(COMPORTAMENTO_BOTOES.MESAS, mapa);
        }
        /// <summary>
        /// Shows the tabs panel, reloads its grid, and sets the buttons that belong to the tabs
        /// view.
        /// </summary>
        public void callComandas()
        {
            showGrpComandas();
            updateListComandas();
            fillBotoes(COMPORTAMENTO_BOTOES.COMANDAS);
        }
        /// <summary>
        /// Shows the bottom status bar with the step text. App.DoEvents is called so the new text
        /// can be drawn before the caller moves on.
        /// </summary>
        public void setStatusExportXML(string passo)
        {
            llcBot.Visibility = Visibility.Visible;
            lblStatus.Content = passo;
            App.DoEvents();
        }
        public void hideStatusExportXML()
        {
            llcBot.Visibility = Visibility.Collapsed;
        }

        #region EVENTOS

        /// <summary>
        /// Collapses only the navigation buttons listed here. The cash, config and TEF buttons are
        /// not included, so their visibility comes only from the habilita* methods.
        /// </summary>
        private void hideAllButtons()
        {
            btnMapa.Visibility = btnAbrirComandaVazia.Visibility = btnMesas.Visibility = btnComandas.Visibility = btnTodasMesas.Visibility =
                btnMesasAbertas.Visibility = btnMesasFechadas.Visibility = btnHabilitarCouvert.Visibility = btnDesabilitarCouvert.Visibility =
                btnOpcoesGerenciais.Visibility = btnNovoPedido.Visibility = btnMonitorDelivery.Visibility = btnVoltar.Visibility = Visibility.Collapsed; ;
        }

        /// <summary>
        /// Always starts from hideAllButtons, so any button a case does not set stays collapsed.
        /// mapa matters only for MESAS.
        /// </summary>
        private void fillBotoes(COMPORTAMENTO_BOTOES comportamento, bool mapa = false)
        {
            hideAllButtons();
            switch (comportamento)
            {
                case COMPORTAMENTO_BOTOES.MESAS:
                    btnComandas.Visibility = btnTodasMesas.Visibility = btnMesasAbertas.Visibility = btnMesasFechadas.Visibility =
                        btnOpcoesGerenciais.Visibility = btnNovoPedido.Visibility = btnVoltar.Visibility = Visibility.Visible;          
                    // Couvert and delivery buttons are re-evaluated here because hideAllButtons
                    // has just collapsed both of them.
                    habilitaBtnCouvert();
                    habilitaBtnMonitorDelivery();
                    fillBotoesMesa(mapa);
                    break;
                // Tabs view: btnMesas and btnMapa are both shown so the user can go to either
                // table layout. The open and closed filters are left hidden because they act only
                // on tables.
                case COMPORTAMENTO_BOTOES.COMANDAS:
                    btnMesas.Visibility = btnMapa.Visibility = btnAbrirComandaVazia.Visibility = btnOpcoesGerenciais.Visibility = btnNovoPedido.Visibility =
                        btnVoltar.Visibility = Visibility.Visible;
                    habilitaBtnCouvert();
                    habilitaBtnMonitorDelivery();
                    break;
                // Options panel: every navigation button stays collapsed, including btnVoltar. The
                // way back is btnClose_Click, which calls initializeWindow.
                case COMPORTAMENTO_BOTOES.OPCOES:

                    break;
                default:
                    break;
            }


        }
        /// <summary>
        /// Shows the button for the layout that is not current. With the map visible (mapa true)
        /// only btnMesas is shown, otherwise only btnMapa.
        /// </summary>
        private void fillBotoesMesa(bool mapa)
        {
            btnMesas.Visibility = Visibility.Collapsed;
            btnMapa.Visibility = Visibility.Collapsed;
            if (mapa)
                btnMesas.Visibility = Visibility.Visible;
            else
                btnMapa.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Refreshes every permission- or setting-driven button outside the navigation bar.
        /// </summary>
        private void habilitaBtns()
        {
            habilitaBtnConfig();
            habilitaBtnsCaixa();
            habilitaBtnCouvert();
            habilitaBtnTefAdministrativo();
            habilitaBtnMonitorDelivery();
        }

        /// <summary>
        /// Habilita o botão de configuração
        /// </summary>
        private void habilitaBtnConfig()
        {
            // The config button is shown only when the logged user may access the Gourmet config
            // screen.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Config_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Login.@get.User))
                btnConfig.Visibility = Visibility.Collapsed;
            else
                btnConfig.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Shown only when delivery is active in the Gourmet settings.
        /// </summary>
        private void habilitaBtnMonitorDelivery()
            => btnMonitorDelivery.Visibility = Entity.Login.@get.Gourmet.Delivery_Ativo
                                                                            ? Visibility.Visible
                                                                            : Visibility.Collapsed;

        #region GRUPOS
        /// <summary>
        /// Collapses every group, title and scroll area so the showGrp* methods can reveal exactly
        /// one panel.
        /// </summary>
        private void hideAllGroups()
        {
            grpOpcoes.Visibility =
                grpMesas.Visibility =
                grpComandas.Visibility =
                txtTituloOpcoes.Visibility =
                txtTituloMesas.Visibility =
                txtTituloComandas.Visibility =
                grpScrollMesas.Visibility =
                grpScrollComandas.Visibility =
                grpScrollMapa.Visibility = Visibility.Collapsed;               
        }
        /// <summary>
        /// Map layout: uses the same grpMesas group and title as the grid but a different scroll
        /// area. The PDV theme is applied before the groups are switched.
        /// </summary>
        private void showGrpMapa()
        {
            changeTheme(Theme.PDV);
            hideAllGroups();
            grpMesas.Visibility = Visibility.Visible;
            grpScrollMapa.Visibility = Visibility.Visible;
            txtTituloMesas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Tile-grid layout for tables, with the PDV theme.
        /// </summary>
        private void showGrpMesas()
        {
            changeTheme(Theme.PDV);
            hideAllGroups();
            grpMesas.Visibility = Visibility.Visible;
            grpScrollMesas.Visibility = Visibility.Visible;
            txtTituloMesas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Tabs panel with the PDV theme. It uses its own group, title and scroll area.
        /// </summary>
        private void showGrpComandas()
        {
            changeTheme(Theme.PDV);
            hideAllGroups();
            grpComandas.Visibility = Visibility.Visible;
            grpScrollComandas.Visibility = Visibility.Visible;
            txtTituloComandas.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Only the options panel switches back to the DEFAULT theme.
        /// </summary>
        private void showGrpOpcoes()
        {
            changeTheme(Theme.DEFAULT);
            hideAllGroups();
            grpOpcoes.Visibility = Visibility.Visible;
            txtTituloOpcoes.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// GERAR CRÉDITO
        /// </summary>
        private void validGerarCreditoCliente(Financeiro_Caixa_Mov cx_Aberto)
        {
            // Throws ExceptionFP when no authorising employee is set (Codigo 0) or when the user
            // has no open cash session (Ide equal to the empty Guid).
            if (funcLiberacao.Codigo.Equals(0))
                throw new Util.Exceptions.ExceptionFP("Informe o responsável pela geração de crédito");

            // new Guid() is Guid.Empty, which is the value of Ide when getCaixaAbertoByUsuario
            // finds no open session.
            if (cx_Aberto.Ide.Equals(new Guid()))
                throw new Util.Exceptions.ExceptionFP("É necessário abrir o caixa do usuário");
        }

        /// <summary>
        /// ENTRADA CAIXA E RETIRADA CAIXA
        /// </summary>
        private void validEntrada_RetradaCaixa(decimal valor, Financeiro_Caixa_Mov cx_Aberto)
        {
            // Only a value of exactly zero is rejected here; the sign of the value is not checked.
            // The same check serves both entradaCaixa and retiradaCaixa.
            if (valor.Equals(0))
                throw new Util.Exceptions.ExceptionFP("Informe o valor da entrada do caixa");

            if (cx_Aberto.Ide.Equals(new Guid()))
                throw new Util.Exceptions.ExceptionFP("É necessário abrir o caixa do usuário para efetuar a movimentação");
        }

        /// <summary>
        /// Sets the open-cash, close-cash and quick-carnê buttons. Any failure is shown as a
        /// message instead of being thrown.
        /// </summary>
        private void habilitaBtnsCaixa()
        {
            try
            {
                // When this check returns false, both open and close buttons are hidden. Otherwise
                // their visibility follows whether the user has an open cash session.
                if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Recebimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null))
                {
                    btnAbreCaixa.Visibility = btnFechaCaixa.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Financeiro_Caixa_Mov caixa = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User);
                    // An open session (non-empty Ide) shows close and quick-carnê. The open button
                    // is set from the close button's visibility, so exactly one of open or close
                    // is visible.
                    btnFechaCaixa.Visibility = btnCarneRapido.Visibility = caixa.Ide.isNotEmpty().toVisibility();
                    btnAbreCaixa.Visibility = (btnFechaCaixa.Visibility.Equals(Visibility.Collapsed)).toVisibility();
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getCompleteExceptionMessage());
            }
        }

        /// <summary>
        /// Shows the opening dialog modally and changes state only when it returns true. Cancelling
        /// leaves the stored session and the buttons untouched.
        /// </summary>
        public void callAberturaCaixa()
        {
            try
            {
                AberturaCaixa abertura = new AberturaCaixa(Entity.Login.@get.User, Entity.Login.@get.Gourmet.ModoTouch);
                abertura.ShowDialog();
                // DialogResult is a bool?, so it is checked for a value before being read.
                if (abertura.DialogResult.HasValue && abertura.DialogResult.Value)
                {
                    // The newly opened session is stored on the login context so later cash
                    // operations and reports use it.
                    Entity.Login.@get.CaixaMov = abertura.selObject;
                    btnAbreCaixa.Visibility = Visibility.Collapsed;
                    btnCarneRapido.Visibility = btnFechaCaixa.Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// valPermissao is called without using its result, so it can stop the closing only by
        /// throwing. That exception reaches the caller, which here is btnFechaCaixa_Click.
        /// </summary>
        public void callFechamentoCaixa()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Fechamento_Caixa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                // Stored in the field because callRelatorioFechamento prints from caixa_Mov.Ide.
                caixa_Mov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User);
                FechamentoCaixaUI f = new FechamentoCaixaUI(caixa_Mov, touch: Entity.Login.@get.Gourmet.ModoTouch);
                f.ShowDialog();

                // Follow-up steps run only when the closing dialog confirms.
                if (f.DialogResult.HasValue && f.DialogResult.Value)
                {
                    try
                    {
                        // The session's cash balance is reset as soon as the closing is confirmed.
                        Entity.Login.@get.SaldoDinheiroCaixa = 0;

                        if (f.imprimir)
                            callRelatorioFechamento();

                        // The drawer is opened after the optional report and before the optional
                        // e-mail.
                        Driver.AcionaGavetaNF();

                        if (f.selObject.CaixaObj.EnviarEmailFechamento)
                            Financeiro_Caixa_MovBLL.enviaEmailFechamento(caixa_Mov);
                    }
                    catch (Exception ex)
                    {
                        // A failure in printing, drawer or e-mail is only displayed, because the
                        // closing has already been confirmed.
                        principal.setResult(ex.getCompleteExceptionMessage());
                    }
                    finally
                    {
                        // Runs even when a follow-up step failed, so the login context drops the
                        // closed session and the buttons return to the closed-cash state.
                        Entity.Login.@get.CaixaMov = new Financeiro_Caixa_Mov();
                        btnAbreCaixa.Visibility = Visibility.Visible;
                        btnCarneRapido.Visibility = btnFechaCaixa.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Needs caixa_Mov to be loaded by callFechamentoCaixa first. A missing permission or a
        /// print error is shown as a message, so the rest of the closing still runs.
        /// </summary>
        private void callRelatorioFechamento()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.RelatorioResumoCaixaPdvGourmetNoFechamento
                  , PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

                TicketBLL.printTermica_FechamentoCaixa(caixa_Mov.Ide);

            }
            catch (Exception e)
            {
                principal.setResult(e);
            }
        }

        /// <summary>
        /// Only records the authorising employee and opens principal's amount prompt. The cash
        /// movement itself happens in entradaCaixa, which reads funcLiberacao.
        /// </summary>
        public void callEntradaCaixa(Funcionario funcionario)
        {
            try
            {
                this.funcLiberacao = funcionario;
                principal.callInputEntradaCaixa();
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Records the authoriser for retiradaCaixa and opens principal's withdrawal prompt.
        /// </summary>
        public void callRetiradaCaixa(Funcionario f)
        {
            try
            {
                this.funcLiberacao = f;
                principal.callInputRetiradaCaixa();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Records the authoriser and opens principal's withdrawal-with-bill prompt, whose data
        /// goes to retiradaCaixaComContaPaga.
        /// </summary>
        public void callRetiradaCaixaComContaPaga(Funcionario f)
        {
            try
            {
                funcLiberacao = f;
                principal.callInputRetiradaComConta();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Records the authoriser and opens principal's client search for gerarCreditoCliente.
        /// </summary>
        public void callGerarCreditoCliente(Funcionario f)
        {
            try
            {
                this.funcLiberacao = f;
                principal.callInputSearchClienteGerarCredito();
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Loads the user's open session, validates authoriser and session, creates the credit
        /// through Financeiro_ContaBLL, and logs it with the authoriser and session Ide. If any
        /// step throws, the reset at the end does not run and funcLiberacao keeps the same
        /// authoriser.
        /// </summary>
        public void gerarCreditoCliente(decimal valor, Cli_For cliente)
        {
            Financeiro_Caixa_Mov cx_Aberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User);
            validGerarCreditoCliente(cx_Aberto);

            Financeiro_ContaBLL.gerarCreditoCliente(funcLiberacao, valor, cliente, cx_Aberto.CaixaObj, cx_Aberto);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, "Gerar crédito cliente", Tela.Gerar_Credito_Via_Entrada_PDV, funcLiberacao, cx_Aberto.Ide);

            funcLiberacao = new Funcionario();
        }

        /// <summary>
        /// Credits the open session of the logged user with a fixed history text. Zero or no open
        /// session throws before anything is written.
        /// </summary>
        public void entradaCaixa(decimal valor)
        {
            Financeiro_Caixa_Mov cx_Aberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User);
            validEntrada_RetradaCaixa(valor, cx_Aberto);

            string historico = "Crédito caixa";

            Financeiro_Caixa_MovBLL.creditarTransaction(cx_Aberto, Entity.Login.@get.User, valor, historico, true, false);

            funcLiberacao = new Funcionario();
        }

        /// <summary>
        /// Uses the stored authoriser when one is set and falls back to the logged user when Codigo
        /// is 0. For example, an empty funcLiberacao makes the logged user the one recorded on the
        /// withdrawal.
        /// </summary>
        public void retiradaCaixa(decimal valor)
        {
            Funcionario funcionarioLiberacao = funcLiberacao.Codigo.Equals(0) ? Entity.Login.@get.User : funcLiberacao;
            Financeiro_Caixa_Mov cx_Aberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User);
            validEntrada_RetradaCaixa(valor, cx_Aberto);

            // The withdrawal is recorded as a SAIDA movement on the logged user's open session.
            Financeiro_CaixaBLL.aplicarMovimentacaoTransaction(valor, Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.SAIDA, funcionarioLiberacao, cx_Aberto, true, "");

            funcLiberacao = new Funcionario();
        }

        /// <summary>
        /// Unlike retiradaCaixa, this neither runs validEntrada_RetradaCaixa nor reads or resets
        /// funcLiberacao; the logged user is passed as the operator.
        /// </summary>
        public void retiradaCaixaComContaPaga(Cli_For fornecedor, PlanoConta1 planoConta, string descricao, decimal valor)
        {
            try
            {
                Financeiro_Caixa_Mov cx_Aberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User);
                Financeiro_CaixaBLL.efetuarRetiradaComContaPagaTransaction(cx_Aberto, fornecedor, cx_Aberto.CaixaObj, planoConta, descricao, valor
                    , Entity.Login.@get.User, true);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Prints directly when the user has the report permission. Otherwise principal asks for
        /// another user's credentials with the LIBERA_RESUMO_CAIXA input type.
        /// </summary>
        private void callResumoCaixa()
        {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.RelatorioResumoCaixaPdvGourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar,
                Entity.Login.@get.User))
                Financeiro_Caixa_MovBLL.printResumoCaixa(Entity.Login.@get.User);
            else
                principal.callInputUserAndPassword("Resumo de caixa", Input_View.TIPO_INPUT.LIBERA_RESUMO_CAIXA, Tela.RelatorioResumoCaixaPdvGourmet
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
        }

        /// <summary>
        /// Reloads the tabs grid for the configured sectors with no number filter. It clears the
        /// selection so callEnterMesa cannot act on a row from the old list, and errors are shown
        /// instead of thrown.
        /// </summary>
        public void updateListComandas()
        {
            try
            {
                gridControl.ItemsSource = MesaBLL.listMesasComandasViewModel(Entity.Login.@get.Gourmet.Setores
                    , tipoFiltro: FILTRO_TIPO_MESA.FILTRO_TIPO_MESA_COMANDA);
                gridControl.UnselectAll();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Filters the loaded lst_Mesa without reloading. abertas true keeps status ABERTA. false
        /// keeps everything that is neither ABERTA nor RESERVADA, so a reserved table appears in
        /// neither filter and only in the full list.
        /// </summary>
        private void callMesasAbertasFechadas(bool mapa, bool abertas)
        {
            try
            {
                Func<MesaWrapper, bool> selFunc;
                if (abertas)
                    selFunc = i => (i.StatusMesa == (int)Entity.Movimento_Mesa.STATUS_MESA.ABERTA);
                else
                    selFunc = i => ((i.StatusMesa != (int)Entity.Movimento_Mesa.STATUS_MESA.ABERTA && i.StatusMesa != (int)Entity.Movimento_Mesa.STATUS_MESA.RESERVADA));

                // mapa picks the items control of the map or of the grid, and the viewer is
                // scrolled to the top so the filtered list starts at its first item.
                if (mapa)
                {
                    icMov_MesaMap.ItemsSource = lst_Mesa.Where(selFunc).ToList();
                    srvMesaMap.ScrollToTop();
                }
                else
                {
                    icMov_Mesa.ItemsSource = lst_Mesa.Where(selFunc).ToList();
                    srvMesa.ScrollToTop();
                }

            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Hides both viewers, reloads lst_Mesa for the configured sectors (tables only), then
        /// shows and fills only the viewer for the chosen layout.
        /// </summary>
        private void callListaMesas(bool mapa)
        {
            try
            {
                srvMesa.Visibility = srvMesaMap.Visibility = Visibility.Collapsed;
                lst_Mesa = MesaBLL.listMesasComandas(Entity.Login.@get.Gourmet.Setores, tipoFiltro: FILTRO_TIPO_MESA.FILTRO_TIPO_MESA_MESA);

                if (mapa)
                {
                    grpScrollMapa.Visibility = srvMesaMap.Visibility = Visibility.Visible;
                    icMov_MesaMap.ItemsSource = lst_Mesa;
                    srvMesaMap.ScrollToTop();
                }
                else
                {
                    grpScrollMesas.Visibility = srvMesa.Visibility = Visibility.Visible;
                    icMov_Mesa.ItemsSource = lst_Mesa;
                    srvMesa.ScrollToTop();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the table or tab whose code was typed in principal's login keypad. It can first
        /// print the items of the current sale, and it always resets modoAberturaComanda when it
        /// ends.
        /// </summary>
        public void abreMesaOuComandaInformada(bool imprimeItensComanda)
        {
            try
            {
                // Prints only when all of these hold: the caller asks for it, a current sale
                // exists, that sale is tied to a real table (non-empty Ide), and automatic item
                // printing is set to AoFecharPedido.
                if (imprimeItensComanda && principal.vendaRapidaView.selObject != null && !principal.vendaRapidaView.selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty) && Entity.Login.@get.Gourmet.ImprimeItemAuto.Equals((int)TipoImpressaoAutomaticaItem.AoFecharPedido))
                    MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(
                        principal.vendaRapidaView.selObject, Entity.Login.@get.Gourmet.AreasImpressao, false);

                int codMesa;
                int codBarras;
                // A 13-character entry is read as a barcode: Substring(3, 9) drops the first three
                // and the last character. For example "1230000004259" gives "000000425" and so
                // code 425. Any other length, or a middle part that does not parse, uses the
                // keypad's integer value.
                if (principal.inputView.TecladoLogin.spinEdit.DisplayText != null
                        && principal.inputView.TecladoLogin.spinEdit.DisplayText.ToString().Length.Equals(13)
                        && int.TryParse(principal.inputView.TecladoLogin.spinEdit.DisplayText.Substring(3, (principal.inputView.TecladoLogin.spinEdit.DisplayText.Length - 4))
                            .ToString(), out codBarras))
                    codMesa = codBarras;
                else
                    codMesa = principal.inputView.TecladoLogin.spinEdit.getIntValue();

                // Fetches the table by code with the current opening mode; any validation failure
                // reaches the catch and is shown.
                selObject = MesaBLL.getAndValidMesa(codMesa, modoAberturaComanda);

                // In nickname mode the table is marked as open without products and the nickname
                // screen is shown. Otherwise the sale screen opens for it.
                if(modoAberturaComanda.Equals(GourmetEnumerators.ModoAberturaComandaEnumerator.APELIDO_CARD.toInt()))
                {
                    MesaBLL.updateAbertoSemProdutos(selObject, true);
                    new ApelidoComandaUI(principal, selObject);
                }
                else
                    principal.callVendaRapidaUI(selObject);
            }
            catch (Exception ex) { principal.setResult(ex); }
            finally
            {
                // Runs even after an error, so a failed nickname opening does not leave the next
                // typed code in nickname mode.
                modoAberturaComanda = GourmetEnumerators.ModoAberturaComandaEnumerator.ADD_ITEM_IN_CARD.toInt();
            }

        }

        /// <summary>
        /// The authoriser is stored before validation, so it is set even when validation throws
        /// because no couvert product is active.
        /// </summary>
        public void callDesabilitaCouvert(Funcionario f)
        {
            this.funcLiberacao = f;
            try
            {
                validaDesabilitarCouvert();
                desabilitaCouvert();
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// The authoriser is stored first because both habilitaCouvert and the product search path
        /// use it. A declined replacement question ends the method without changes.
        /// </summary>
        public void callHabilitaCouvert(Funcionario f)
        {
            this.funcLiberacao = f;
            try
            {
                if (validaHabilitarCouvert())
                {
                    // Zero couvert products throws, one is enabled at once, and two or more open
                    // principal's product search to choose.
                    List<Produto> produtoCouvert = BLL.ProdutoBLL.listProdutoCouvert().ToList();
                    if (produtoCouvert.Count.Equals(0))
                        throw new Util.Exceptions.ExceptionFP("Não existem produtos configurados para serem usados como Couvert");

                    if (produtoCouvert.Count.Equals(1))
                        habilitaCouvert(produtoCouvert.First());
                    else
                        principal.callInputSearchProdutoCouvert();

                    // Recorded after either path, including when only the product search was
                    // opened.
                    AnalyticsBLL.saveAnalytics(Entity.Tela.Habilita_Couvert_Gourmet);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Habilita o botão de Couvert
        /// </summary>
        private void habilitaBtnCouvert()
        {
            // No active couvert product shows the enable button; an active one shows the disable
            // button instead. Exactly one of the two is visible.
            if (StringExtension.isEmpty(Entity.Login.@get.Gourmet.Produto_Couvert_Ativo))
            {
                btnHabilitarCouvert.Visibility = Visibility.Visible;
                btnDesabilitarCouvert.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnHabilitarCouvert.Visibility = Visibility.Collapsed;
                btnDesabilitarCouvert.Visibility = Visibility.Visible;
            }
        }

        private bool validaHabilitarCouvert()
        {
            // The active product is reloaded into the login config first, so the check reflects
            // the stored value and not a stale copy.
            Entity.Login.@get.Gourmet.Produto_Couvert_Ativo = Gourmet_ConfigBLL.getProduto_Couvert_Ativo();
            // With a product already active, the user must confirm replacing it. The answer
            // becomes the return value.
            if (Entity.Login.@get.Gourmet.Produto_Couvert_Ativo.isNotEmpty())
                return principal.callMensagemYesNo("O produto " + Entity.Login.@get.Gourmet.Produto_Couvert_Ativo + " está ativo para o Couvert. Deseja substituí-lo?");

            return true;
        }

        public void habilitaCouvert(Produto produto)
        {
            // Sets up the couvert with the given product and the stored authoriser, reports the
            // product code, and refreshes the enable and disable buttons.
            Movimento_MesaBLL.setupCouvert(produto, funcLiberacao);
            principal.setResult("A cobrança de couvert do produto " + produto.Codigo + " foi habilitada com sucesso!");
            habilitaBtnCouvert();
        }

        private void validaDesabilitarCouvert()
        {
            // Uses the login config's value, so it throws when no couvert product is recorded as
            // active there.
            if (StringExtension.isEmpty(Entity.Login.@get.Gourmet.Produto_Couvert_Ativo))
                throw new Util.Exceptions.ExceptionFP("A cobrança de couvert não está ativa no momento.");
        }


        public void desabilitaCouvert()
        {
            // Disables the couvert with the stored authoriser, reports success, and refreshes the
            // buttons.
            Movimento_MesaBLL.desabilitaProdutoCouvert(funcLiberacao);
            principal.setResult("A cobrança de couvert foi desabilitada com sucesso!");
            habilitaBtnCouvert();
        }

        #endregion

        #region Clonando botões

        /// <summary>
        /// Habilita o botão administrativo TEF
        /// </summary>
        private void habilitaBtnTefAdministrativo()
            => btnTefAdministrativo.Visibility = Entity.Login.@get.Filial.Ativar_TEF
            ? Visibility.Visible
            : Visibility.Collapsed;

        //Define o botão abrir gaveta.
        public void callAbrirGaveta()
        {
            try
            {
                // The drawer opens at once for a user with the permission. Otherwise principal
                // asks for credentials with LIBERA_ABRIR_GAVETA. Errors are written straight into
                // principal.bResult.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Permite_Abrir_Gaveta_PDV, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    abrirGaveta(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Abrir gaveta", Input_View.TIPO_INPUT.LIBERA_ABRIR_GAVETA, Tela.Permite_Abrir_Gaveta_PDV
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        public void abrirGaveta(Funcionario f)
        {
            try
            {
                // The log entry, with the employee who allowed it, is written before the drawer is
                // triggered.
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, "Gaveta Aberta.", Tela.Permite_Abrir_Gaveta_PDV, f);
                Driver.AcionaGavetaNF();
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the NFC-e sales search for the user's open session. Depending on the result it
        /// opens the chosen sale or cancels its note through principal's sale view.
        /// </summary>
        public void buscaVendas()
        {
            try
            {
                // The sale view is created when missing because the cancellation branch calls
                // methods on it directly.
                if (principal.vendaRapidaView == null)
                    principal.vendaRapidaView = new Venda_RapidaUI(principal);

                // The contingency flag passed in comes from principal, so the search runs in the
                // same mode as the rest of the screen.
                buscaVendaUI = new Busca_VendaUI(BLL.Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Entity.Login.@get.User), 1
                    , false, Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.TipoBuscaVendasEnumerator.NFC_E
                        , in_ModoContingencia: principal.modoContingencia());

                buscaVendaUI.Owner = this.principal;
                buscaVendaUI.ShowDialog();

                // A sale chosen for opening switches to the PDV theme and opens it by the Guid
                // parsed from the selected cell.
                if (buscaVendaUI.openVenda)
                {
                    changeTheme(Theme.PDV);
                    principal.callVendaRapidaUI(Guid.Parse(buscaVendaUI.cellSelected));
                }
                else if (buscaVendaUI.efetuarCancelamento)
                {
                    // Cancellation is sent by note model: NFCe and CFe have their own cancel
                    // routines, and any other model throws ExceptionFP.
                    if (buscaVendaUI.parameter.ModeloNf.Equals(Movimento_NFe.MODELO.NFCe))
                        principal.vendaRapidaView.cancelaNfceByBuscaVenda();
                    else if (buscaVendaUI.parameter.ModeloNf.Equals(Movimento_NFe.MODELO.CFe))
                        principal.vendaRapidaView.cancelaCfeByBuscaVenda();
                    else
                        throw new Util.Exceptions.ExceptionFP("Não definido o modelo de nota");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => callVoltar();

        /// <summary>
        /// Goes to the waiter selection when the config asks for a waiter, otherwise back to login.
        /// Both Esc and btnVoltar use it.
        /// </summary>
        private void callVoltar()
        {
            if (Entity.Login.@get.Gourmet.SolicitaGarcom)
                principal.callSelecaoGarcom();
            else
                principal.callLogin();
        }

        private void btnBuscarVendas_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callBuscarVendas();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Runs the search directly for a user with the permission, otherwise asks for credentials.
        /// The finally block puts the sale view's barcode box back into its input state unless it
        /// already has focus.
        /// </summary>
        public void callBuscarVendas()
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.BuscaVendas, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Login.@get.User))
                    buscaVendas();
                else
                    principal.callInputUserAndPassword("Consultar Movimentos", Input_View.TIPO_INPUT.LIBERA_CONSULTAR_MOVIMENTOS, Tela.BuscaVendas
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (principal.vendaRapidaView != null && !principal.vendaRapidaView.classifcMercView.txtBarCode.IsFocused)
                    principal.vendaRapidaView.setTxtBarCode(false, true, true, false, true);
            }
        }

        /// <summary>
        /// Only ExceptionFP is caught here, so any other exception reaches the caller.
        /// btnRelatoriosGerenciais_Click does not catch it.
        /// </summary>
        public void callRelatoriosGerenciais()
        {
            try
            {
                GerencialRelatorioUI gerencialUI = new GerencialRelatorioUI(Entity.Login.@get.CaixaMov, Entity.Keys.TIPO.PDV);
                gerencialUI.ShowDialog();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }

        }

        /// <summary>
        /// Reloads all tables and stays in the current layout: the map when its viewer is visible,
        /// otherwise the grid.
        /// </summary>
        private void btnTodas_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callListaMesas(srvMesaMap.Visibility.Equals(Visibility.Visible));
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }

        }

        /// <summary>
        /// Applies the open filter to whichever layout is showing: the grid when srvMesa is
        /// visible, the map otherwise.
        /// </summary>
        private void btnAberta_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (srvMesa.Visibility.Equals(Visibility.Visible))
                    callMesasAbertasFechadas(false, true);
                else
                    callMesasAbertasFechadas(true, true);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Applies the closed filter, which leaves out open and reserved tables, to the layout that
        /// is showing.
        /// </summary>
        private void btnFechada_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (srvMesa.Visibility.Equals(Visibility.Visible))
                    callMesasAbertasFechadas(false, false);
                else
                    callMesasAbertasFechadas(true, false);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }

        }

        /// <summary>
        /// The sender is a Tile whose Content is the MesaWrapper bound to it. An already open table
        /// goes straight to the sale screen; a closed one first needs permission to open tables.
        /// </summary>
        private void btnMesa_Click(object sender, EventArgs e)
        {
            principal.clearResult();
            try
            {
                selObject = ((MesaWrapper)((Tile)sender).Content).Mesa;

                if (!Movimento_MesaBLL.verificaMesaAberta(selObject))
                {

                    // When this check returns false, principal asks for credentials with
                    // LIBERA_ABRIR_MESA before the table can be opened.
                    if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null))
                        principal.callVendaRapidaUI(selObject);
                    else
                        principal.callInputUserAndPassword("Abrir Mesa", Input_View.TIPO_INPUT.LIBERA_ABRIR_MESA, Tela.Nao_Permite_Abrir_Mesa
                            , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true);

                }
                else
                    principal.callVendaRapidaUI(selObject);

            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Exceptions from callFechamentoCaixa, including a missing permission, end here and are
        /// shown.
        /// </summary>
        private void btnFechaCaixa_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callFechamentoCaixa();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Exceptions thrown by the opening dialog are shown here.
        /// </summary>
        private void btnAbreCaixa_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callAberturaCaixa();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        private void btnBuscarEncomendas_Click(object sender, RoutedEventArgs e)
            => callBuscarEncomendas();

        /// <summary>
        /// Opens the movement search dialog and, on confirmation, opens the chosen movement in the
        /// sale screen under the PDV theme. The finally block restores the sale view's barcode box
        /// as in callBuscarVendas.
        /// </summary>
        public void callBuscarEncomendas()
        {
            try
            {
                BuscarMovimentoUI encomendaUI = new BuscarMovimentoUI(new BuscaMovimentoViewModel(), false, "", false, true, false, false);
                encomendaUI.Owner = this.principal;

                if (encomendaUI.ShowDialog().Value)
                {
                    changeTheme(Theme.PDV);
                    principal.callVendaRapidaUI(encomendaUI.movimentoSelected.Ide, false, false);
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                if (principal.vendaRapidaView != null && !principal.vendaRapidaView.classifcMercView.txtBarCode.IsFocused)
                    principal.vendaRapidaView.setTxtBarCode(false, true, true, false, true);
            }
        }

        /// <summary>
        /// Goes to login directly, without the waiter-selection check that callVoltar makes.
        /// </summary>
        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            principal.callLogin();
        }

        /// <summary>
        /// Switches tables to the map layout, with a full reload and a button refresh.
        /// </summary>
        private void btnMapa_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callMesas(true);
               
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Scrolls the table grid by the fixed rangeScrollMesas step.
        /// </summary>
        private void btnMesasUp_Click(object sender, RoutedEventArgs e)
        {
            srvMesa.scrollUp(rangeScrollMesas);
        }

        private void btnMesasDown_Click(object sender, RoutedEventArgs e)
        {
            srvMesa.scrollDown(rangeScrollMesas);
        }

        #region EVENTOS BOTOES GRUPO OPCOES

        /// <summary>
        /// Switches tables to the tile-grid layout, with a full reload.
        /// </summary>
        private void btnMesas_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callMesas(false);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// The permission is checked here with the logged user; without it, principal's credential
        /// prompt takes over with LIBERA_HABILITAR_PRODUTO_COUVERT.
        /// </summary>
        private void btnHabilitarCouvert_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Habilita_Couvert_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callHabilitaCouvert(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Habilitar cobrança de Couvert", Input_View.TIPO_INPUT.LIBERA_HABILITAR_PRODUTO_COUVERT, Tela.Habilita_Couvert_Gourmet
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Checks the disable permission for the logged user or asks for credentials.
        /// </summary>
        private void btnDesabilitarCouvert_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Desabilita_Couvert_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callDesabilitaCouvert(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Desabilitar cobrança de Couvert", Input_View.TIPO_INPUT.LIBERA_DESABILITAR_PRODUTO_COUVERT, Tela.Desabilita_Couvert_Gourmet
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
            // Runs after the try as well, so the couvert buttons are refreshed even when disabling
            // failed or is waiting for credentials.
            habilitaBtnCouvert();
        }

        private void btnOpcoesGerenciais_Click(object sender, RoutedEventArgs e)
            => callOpcoesGerencias();

        /// <summary>
        /// Shows the options panel under the DEFAULT theme with every navigation button collapsed.
        /// </summary>
        public void callOpcoesGerencias()
        {
            showGrpOpcoes();
            fillBotoes(COMPORTAMENTO_BOTOES.OPCOES);
        }



        #endregion

        /// <summary>
        /// The config dialog is disposed by the using block. A true DialogResult makes principal
        /// apply the new configuration.
        /// </summary>
        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                using (Gourmet_ConfigUI g = new Gourmet_ConfigUI()) 
                { 
                    g.Owner = this.principal;
                    g.ShowDialog();
                    if (g.DialogResult.Value)
                        principal.setConfig();
                }
            }
            catch (Exception erro)
            {
                principal.setResult(erro);
            }
        }

        /// <summary>
        /// Leaves the options panel by rebuilding the screen from the default table type, just as
        /// on first display.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            initializeWindow(GourmetEnumerators.TipoConfigForDisplayTelaMesaEnumerator.TIPO_CONFIG_FOR_DISPLAY_TELA_MESA.toInt());
        }

        private void btnNovoPedido_Click(object sender, RoutedEventArgs e) => callNovoPedido();

        /// <summary>
        /// Opens an empty sale. When the check returns false, principal asks for credentials with
        /// LIBERA_ABRIR_PEDIDO first.
        /// </summary>
        public void callNovoPedido()
        {
            if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Pedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null))
                principal.callVendaRapidaUI(false);
            else
                principal.callInputUserAndPassword("Abrir Pedido", Input_View.TIPO_INPUT.LIBERA_ABRIR_PEDIDO, Tela.Nao_Permite_Abrir_Pedido
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true);
        }

        private void btnComandas_Click(object sender, RoutedEventArgs e)
        {
            callComandas();
        }

        private void btnMapaUp_Click(object sender, RoutedEventArgs e)
        {
            srvMesaMap.scrollUp(this.rangeScrollMesas);
        }

        private void btnMapaDown_Click(object sender, RoutedEventArgs e)
        {
            srvMesaMap.scrollDown(this.rangeScrollMesas);
        }

        /// <summary>
        /// The tabs grid scrolls by 7 rather than by rangeScrollMesas.
        /// </summary>
        private void btnComandasDown_Click(object sender, RoutedEventArgs e)
        {
            tableView1.scrollDown(7);
        }

        private void btnComandasUp_Click(object sender, RoutedEventArgs e)
        {
            tableView1.scrollUp(7);
        }

        /// <summary>
        /// Checks the cash-entry permission for the logged user or asks for credentials. Errors go
        /// straight into principal.bResult rather than through setResult.
        /// </summary>
        private void btnEntradaCaixa_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Creditar_Caixa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callEntradaCaixa(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Efetuar entrada de caixa", Input_View.TIPO_INPUT.LIBERA_ENTRADA_CAIXA, Tela.Creditar_Caixa
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Plain withdrawal. It shares the Retirada_Caixa permission with the withdrawal-with-bill
        /// button but uses its own input type.
        /// </summary>
        private void btnRetiradaCaixa_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Retirada_Caixa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callRetiradaCaixa(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Efetuar retirada de caixa", Input_View.TIPO_INPUT.LIBERA_RETIRADA_CAIXA, Tela.Retirada_Caixa
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Withdrawal paid as a bill. Same permission as the plain withdrawal, but the
        /// LIBERA_RETIRADA_CAIXA_COM_CONTA input type.
        /// </summary>
        private void btnRetiradaComConta_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Retirada_Caixa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callRetiradaCaixaComContaPaga(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Efetuar retirada de caixa", Input_View.TIPO_INPUT.LIBERA_RETIRADA_CAIXA_COM_CONTA, Tela.Retirada_Caixa
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Checks the permission to generate client credit for the logged user or asks for
        /// credentials.
        /// </summary>
        private void btnGerarCredito_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Gerar_Credito_Via_Entrada_PDV, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callGerarCreditoCliente(Entity.Login.@get.User);
                else
                    principal.callInputUserAndPassword("Gerar crédito para cliente", Input_View.TIPO_INPUT.LIBERA_GERAR_CREDITO_CLIENTE, Tela.Gerar_Credito_Via_Entrada_PDV
                    , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnAbrirGaveta_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callAbrirGaveta();
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnMonitorDelivery_Click(object sender, RoutedEventArgs e)
            => callMonitorDelivery();

        /// <summary>
        /// With the MONITOR_DELIVERY behaviour set, the delivery monitor opens. Any other value
        /// opens the sale screen with true passed in.
        /// </summary>
        private void callMonitorDelivery()
        {
            principal.clearResult();
            try
            {
                if (Entity.Login.@get.Gourmet.ComportamentoGerenciarDelivery.Equals(Entity.Configs.Gourmet_Config.COMPORTAMENTO_GERENCIAR_DELIVERY.MONITOR_DELIVERY.toInt()))
                    principal.callMonitorDelivery();
                else
                    principal.callVendaRapidaUI(true);
            }
            catch (Exception ex)
            { 
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Errors from the summary print or the credential prompt are shown.
        /// </summary>
        private void btnResumoCaixa_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callResumoCaixa();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        private void btnRelatoriosGerenciais_Click(object sender, RoutedEventArgs e)
        {
            callRelatoriosGerenciais();
        }

        /// <summary>
        /// Clicking the tables title opens principal's table-or-tab selection prompt.
        /// </summary>
        private void txtTituloMesas_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            principal.clearResult();
            try
            {
                principal.callInputSelecaoMesaOuComanda(0, false);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Same selection prompt as the tables title, reached from the tabs title.
        /// </summary>
        private void txtTituloComandas_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            principal.clearResult();
            try
            {
                principal.callInputSelecaoMesaOuComanda(0, false);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// F5 opens a new order, F12 the options panel, Esc goes back. Alt+M is read from SystemKey
        /// because WPF reports Alt combinations as Key.System. Ctrl+Alt+K opens delivery only while
        /// its button is visible.
        /// </summary>
        private void UserControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.F5))
                callNovoPedido();
            else if (e.Key.Equals(System.Windows.Input.Key.F12))
                callOpcoesGerencias();
            else if (e.Key.Equals(System.Windows.Input.Key.Escape))
                callVoltar();
            else if (e.SystemKey.Equals(System.Windows.Input.Key.M) && System.Windows.Input.Keyboard.Modifiers.Equals(System.Windows.Input.ModifierKeys.Alt))
            {
                principal.clearResult();
                principal.callInputSelecaoMesaOuComanda(0, false);
            }
            else if (e.Key.Equals(System.Windows.Input.Key.K) && e.KeyboardDevice.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control)
                && btnMonitorDelivery.Visibility.Equals(Visibility.Visible))
            {
                // Marked handled so the key combination stops here after opening delivery.
                e.Handled = true;
                callMonitorDelivery();
            }
        }

        /// <summary>
        /// Rebuilds this control's merged dictionaries as the default PDV style followed by the
        /// chosen theme file. Later merged dictionaries win on duplicate keys, so the theme
        /// overrides the defaults. principal then switches its own theme.
        /// </summary>
        private void changeTheme(Theme theme)
        {
            // Define o caminho relativo usando o URI com pack://application:,,,/ para referenciar o projeto
            string defaultResourcePath = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary defaultTheme = new ResourceDictionary() { Source = new Uri(defaultResourcePath, UriKind.RelativeOrAbsolute) };

            string resourcePath = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            ResourceDictionary themeResource = new ResourceDictionary() { Source = new Uri(resourcePath, UriKind.RelativeOrAbsolute) };

            //REMOVE DICIONARIOS
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(defaultTheme);
            this.Resources.MergedDictionaries.Add(themeResource);

            principal.changeTheme(theme);
        }

        #region CONTINGÊNCIA
        private void btnContingencia_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                callContingencia();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Here valPermissao's return value decides the branch: true opens the contingency notes,
        /// false asks for credentials.
        /// </summary>
        public void callContingencia()
        {
            try
            {
                if (PermissionValidatorBLL.valPermissao(Tela.Enviar_Contingencia_NFCe, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    principal.callTelaNotasContingencia();
                else
                    principal.callInputUserAndPassword("Acessar notas em contingência", Input_View.TIPO_INPUT.LIBERA_CONSULTA_NOTAS_EM_CONTINGENCIA
                        , Tela.Enviar_Contingencia_NFCe, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// principal switches the contingency mode on or off; any error is shown.
        /// </summary>
        private void btnModoContingencia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();
                principal.toggleModoContingencia();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }
        #endregion

        /// <summary>
        /// Prints the check sheets for the tables and shows any error.
        /// </summary>
        private void btnPrintConferencias_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();

                Movimento_MesaBLL.printConferenciaMesas();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Resizes the buttons once per load and focuses the tables viewer or the tabs grid,
        /// depending on the default table type.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.buttonResized = App.resizeSimpleButtons(this, buttonResized);

            if (Entity.Login.@get.Gourmet.TipoMesa_Padrao.Equals(Mesa.TIPO_MESA.MESA.toInt()))
                srvMesa.Focus();
            else
                tableView1.Focus();
        }

        /// <summary>
        /// When this check returns false, principal asks for credentials before the TEF
        /// administrative menu opens.
        /// </summary>
        private void btnTefAdministrativo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAbrirMenuAdministrativo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User))
                    callMenuAdminitrativoTef();
                else
                    principal.callInputUserAndPassword("Menu administrativo TEF", Input_View.TIPO_INPUT.LiberarMenuAdministrativoTef, Tela.NaoPermiteAbrirMenuAdministrativo
                        , PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true);
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Runs the TEF administrative transaction with the progress parameter wired in the
        /// constructor.
        /// </summary>
        public void callMenuAdminitrativoTef()
          => TransacaoAdministrativaTefBLL.efetuar(tefProgressoParameter);

        /// <summary>
        /// With the permission the quick carnê opens at once. Otherwise either a barcode-password
        /// dialog, when UsarSenhaBarras is set, or a LiberarPermissaoUI is used to authorise it.
        /// </summary>
        private void btnCarneRapido_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Carne_Rapido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Login.@get.User))
                    callCarneRapido();
                else
                {
                    if (Entity.Login.@get.Gourmet.UsarSenhaBarras)
                    {
                        Venda_RapidaUI_ExigeSenha senha = new Venda_RapidaUI_ExigeSenha(Tela.Carne_Rapido, false, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                        senha.ShowDialog();
                        // The carnê opens only when the password dialog reports the entry as
                        // valid.
                        if (senha.blnValidado)
                            callCarneRapido();
                    }
                    else
                        liberarPermissao = new LiberarPermissaoUI(principal, this, "Carnê rápido", Tela.Carne_Rapido,
                            PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, false
                            , LiberarPermissaoUI.RETORNAR_PARA.INPUT_VIEW_PAI);
                }


            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// Opens the quick carnê dialog for PDV, owned by principal.
        /// </summary>
        public void callCarneRapido()
        {
            Recebiveis_CarneRapidoUI crUI = new Recebiveis_CarneRapidoUI(Entity.Keys.TIPO.PDV);
            crUI.Owner = this.principal;
            crUI.ShowDialog();
        }

        /// <summary>
        /// Every edit of the search box goes through the search timer instead of querying at once.
        /// The method has no await, so it runs synchronously.
        /// </summary>
        private async void txtBuscaComanda_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            callSearchComandas();
        }

        /// <summary>
        /// Creates and starts the timer on the first edit only, with a 300 ms interval.
        /// </summary>
        private void setTimerSearchComanda()
        {
            if (timerSearchComanda == null)
            {
                timerSearchComanda = new DispatcherTimer();
                timerSearchComanda.Interval = TimeSpan.FromMilliseconds(300);
                timerSearchComanda.Tick += new EventHandler(timerComandaTick);
                timerSearchComanda.Start();
            }
        }

        /// <summary>
        /// Errors from the search are shown instead of being thrown out of the timer tick.
        /// </summary>
        private void timerComandaTick(Object source, EventArgs e)
        {
            try
            {
                searchComandas();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// The timer is stopped first so one pause in typing triggers one search. The grid is
        /// reloaded filtered by the typed number, and the selection is cleared.
        /// </summary>
        private void searchComandas()
        {
            timerSearchComanda.Stop();
            gridControl.ItemsSource = MesaBLL.listMesasComandasViewModel(Entity.Login.@get.Gourmet.Setores, numeroMesa: txtBuscaComanda.getStringValue()
                                                                            , tipoFiltro: FILTRO_TIPO_MESA.FILTRO_TIPO_MESA_COMANDA);
            gridControl.UnselectAll();
        }
       
        /// <summary>
        /// Later edits call restart on the existing timer instead of creating a new one.
        /// </summary>
        private void callSearchComandas()
        {
            if (timerSearchComanda != null)
                timerSearchComanda.restart();
            else
                setTimerSearchComanda();
        }

        /// <summary>
        /// A double-click opens the selected tab; any error, such as no selected row, is shown.
        /// </summary>
        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            { callEnterMesa(); }
            catch (Exception ex) { principal.setResult(ex); }
        }

        private void txtBuscaComanda_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Entity.Login.@get.Gourmet.ModoTouch)
                CommonVr.startVirtualKeyboard();
        }

        /// <summary>
        /// Enter in the grid opens the selected tab in the same way as a double-click.
        /// </summary>
        private void gridControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                    callEnterMesa();
            }
            catch (Exception ex) { principal.setResult(ex); }
        }

        /// <summary>
        /// Acts only while the grid is on screen. It reads the Ide of the selected row, loads that
        /// table from MesaBLL, and opens it in the sale screen.
        /// </summary>
        private void callEnterMesa()
        {
            if (gridControl.IsVisible)
            {
                Guid idMovimento = tableView1.Grid.getIdeFromSelectedItemAndValidateRow();
                selObject = MesaBLL.get(idMovimento);
                principal.callVendaRapidaUI(selObject);
            }
        }

        /// <summary>
        /// Puts the next opening into nickname mode and then asks for the code.
        /// abreMesaOuComandaInformada reads this mode and resets it.
        /// </summary>
        private void btnAbrirComanda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                modoAberturaComanda = GourmetEnumerators.ModoAberturaComandaEnumerator.APELIDO_CARD.toInt();
                principal.callInputSelecaoMesaOuComanda(0, false);
            }
            catch (Exception ex)
            {
                principal.bResult.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// valPermissao throws when the Pix withdrawal is not allowed, so the screen is created
        /// only after that check passes.
        /// </summary>
        private void btnPixSaque_Click(object sender, RoutedEventArgs e)
        {
            principal.clearResult();
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.PermiteRealizarPixSaque, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                new InputView.PixSaqueUI(principal);
            }
            catch (Exception ex)
            {
                principal.bResult.setExceptionMessage(ex);
            }
        }
    }
}

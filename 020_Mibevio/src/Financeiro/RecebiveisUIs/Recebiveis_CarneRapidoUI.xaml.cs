/*
 * Runs a quick-receipt window for one client's open receivable accounts. Choosing a client calls
 * fillGrid, which loads that client's open receivables into the grid. Selecting rows, or typing an
 * amount that selectRows turns into a selection from the top, keeps the to-receive and remaining
 * totals in step. The cash, card, Pix, TEF and advanced actions each validate through isValidForm
 * and post the selected rows through Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction,
 * then reload the grid and print a ticket. Shared fields hold the search filters, the chosen
 * client, the defaults read from the screen config at startup and the atuPagar flag that keeps
 * selection events from overwriting a typed amount.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.CRM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entity;
using System.Windows.Controls;
using Entity.Enumerators;
using System.Windows.Controls.Primitives;
using Entity.Enumerators.OperacaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Windows.Media.Animation;
using Entity.Enumerators.ProdutoEnumerators;
using Util.Extensions;
using Util.CustomClasses;
using Entity.Configs;
using Entity.Enumerators.FinanceiroContaEnumerators;
using static Entity.AdministradoraCartao;
using Entity.Enumerators.FormaPagamentoEnumerators;
using Util;
using Util.Exceptions;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;
using CaixaMovEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Interaction logic for Recebiveis_CarneRapidoUI.xaml
    /// </summary>
    public partial class Recebiveis_CarneRapidoUI : ThemedWindow

    {

        /// <summary>
        /// Employee filter passed to the list query and to the advanced search. The quick search
        /// and the all-accounts search reset it to a new Funcionario.
        /// </summary>
        private Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Sequence filter for the list query. The quick search and the all-accounts search reset
        /// it to 0, and the advanced search can set it.
        /// </summary>
        private int selSequencia;
        private Cli_For selCliente = new Cli_For();
        private Funcionario selVendedor = new Funcionario();
        /// <summary>
        /// The list bound to the grid and summed for the total. fillGrid replaces it, callSearchIde
        /// appends to it, and clearForm empties it.
        /// </summary>
        List<Financeiro_Conta> linq = new List<Financeiro_Conta>();
        /// <summary>
        /// Snapshot of the selected rows taken at the start of each quick receipt. It is passed by
        /// ref to the receipt transaction, and the list that comes back is the one printed on the
        /// ticket.
        /// </summary>
        private List<Financeiro_Conta> listContasSelecionadas = new List<Financeiro_Conta>();
        /// <summary>
        /// The routine the window was opened for. It picks the client search window kind, decides
        /// whether TEF checks overdue accounts, and is handed to the link and advanced-receipt
        /// windows.
        /// </summary>
        Keys.TIPO tipoKey = Keys.TIPO.FormRoutine;

        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the TextEdit class handler below is registered once for the whole process,
        /// however many times this window opens.
        /// </summary>
        private static bool selectAllRegistrado;

        /// <summary>
        /// Replaced in initializeWindow by the saved screen config. It supplies the default card,
        /// Pix, account plan, branch and cashier, the print copies, the reparcel rule and the
        /// electronic receipt settings.
        /// </summary>
        Recebiveis_CarneRapido_Config configTela = new Recebiveis_CarneRapido_Config();

        /* Configuração CARTÃO */
        AdministradoraCartao selAdminCartao = new AdministradoraCartao();
        /// <summary>
        /// Sum of getValor_Final_Calculado over the selected rows. updateTotalReceber recomputes it
        /// while atuPagar is true, and selectRows sets it to its running total. isValidForm and the
        /// reparcel calculation compare the typed amount against it.
        /// </summary>
        private decimal dcmContasSelecionadas = decimal.Zero;
        /// <summary>
        /// While false, selection changes leave txtReceber alone, so the amount the user typed
        /// survives the selection that selectRows makes from it.
        /// </summary>
        private bool atuPagar = true;
        AdministradoraCartao selAdminPix = new AdministradoraCartao();

        /// <summary>
        /// One Pix line reused by every Pix receipt made in this window. efetivaRapidoPix
        /// overwrites its fields each time.
        /// </summary>
        Movimento_Financeiro selPix = new Movimento_Financeiro();

        private Caixa selCaixa = new Caixa();
        private PlanoConta1 selPlano_Conta = new PlanoConta1();

        private Financeiro_Conta selFinanceiro_Conta = new Financeiro_Conta();
        /// <summary>
        /// Set by callLiberarPassword to the user returned by the password dialog.
        /// </summary>
        private Funcionario userLiberou;
        private Filial selFilial = new Filial();

        /// <summary>
        /// The due-date and issue-date filters start at 1 January 1900. callBuscaTodos puts both
        /// due bounds back to that date, and callBuscaRapida keeps the start there and moves the
        /// end to today.
        /// </summary>
        private DateTime dtmVencIN = new DateTime(1900, 1, 1);
        private DateTime dtmVencFN = new DateTime(1900, 1, 1);
        private DateTime dtmEmiIN = new DateTime(1900, 1, 1);
        private DateTime dtmEmiFN = new DateTime(1900, 1, 1);
        /// <summary>
        /// New for each quick receipt and passed by ref to the transaction. The filled-in result is
        /// what the receipt ticket prints.
        /// </summary>
        private Financeiro_Caixa financeiroCaixa;

        /// <summary>
        /// Defaults to the FormRoutine type when the caller passes none.
        /// </summary>
        public Recebiveis_CarneRapidoUI(Keys.TIPO tipo = Keys.TIPO.FormRoutine)
        {
            initializeWindow(tipo);
        }

        /// <summary>
        /// The theme is applied before InitializeComponent so the controls are built with it. The
        /// BLL calls that load the defaults come after changeToBridge, so in bridge mode they go
        /// through the bridge. Any exception switches back to local and is rethrown, so the
        /// constructor fails and no half-built window is left open.
        /// </summary>
        private void initializeWindow(Keys.TIPO tipo)
        {
            try
            {
                ThemeManager.SetThemeName(this, Login.get.User.getTheme());
                InitializeComponent();
                // The active-user check is skipped in bridge mode.
                if (!Login.get.ModoBridge) App.valCurrentUserActive(tipo, Keys.TIPO_SERIAL.None);
                // Refuses to open when the logged-in session has a cashier movement Ide and the
                // BLL reports that movement for the Aberto filter.
                if (Login.get.CaixaMov.Ide.isNotEmpty() && BLL.Financeiro_Caixa_MovBLL.isCloseCaixaMov(Login.get.CaixaMov.Ide, CaixaMovEnumerators.FiltrarCaixa.Aberto)) throw new ExceptionFP("Não tem caixa aberto!");
                this.tipoKey = tipo;
                // Initialises TEF through the sales window's static setup before any TEF receipt
                // can be made here.
                MibeVio.Comercial.SaidaUI.inicializaTef();
                this.changeToBridge();

                // Records that the user opened this screen.
                BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Carne_Rapido.logAcessou(), Tela.Carne_Rapido, false);

                configTela = BLL.Configs.Recebiveis_CarneRapido_ConfigBLL.get();
                selAdminCartao = BLL.AdministradoraCartaoBLL.get(configTela.CartaoPadrao, AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos);
                selAdminPix = BLL.AdministradoraCartaoBLL.get(configTela.PixPadrao, AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos);
                selPlano_Conta = BLL.PlanoConta1BLL.get(configTela.PlanoPadrao);
                // Takes the cashier of the current user's open cashier session.
                selCaixa = BLL.Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, CaixaMovEnumerators.FiltrarCaixa.Aberto).CaixaObj;
                selFilial = BLL.FilialBLL.get(configTela.FilialPadrao, false);

                // The cashier comes from the open session first, then the user's own default
                // cashier, then the screen config. For example, if the session gives Codigo 0 and
                // the user's CaixaPadrao has Codigo 3, cashier 3 is used; if both are 0, the
                // config's CaixaPadrao is loaded.
                if (this.selCaixa.Codigo.isZero() && Login.get.User.CaixaPadrao.Codigo.isGreaterThanZero())
                    this.selCaixa = Login.get.User.CaixaPadrao;
                else if (this.selCaixa.Codigo.isZero())
                    this.selCaixa = BLL.CaixaBLL.get(configTela.CaixaPadrao);

                // The TEF ribbon button is shown only when the config enables TEF.
                biTef.IsVisible = (configTela.UtilizarTef);

                txtCliente.Focus();

                // This class handler applies to every DevExpress TextEdit in the application, not
                // only this window, and it is added only the first time the window opens. Select-all
                // is deferred so it runs after the click places the caret.
                if (!selectAllRegistrado)
                {
                    selectAllRegistrado = true;
                    System.Windows.EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) =>
                    {
                        ((DevExpress.Xpf.Editors.TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((DevExpress.Xpf.Editors.TextEdit)s).SelectAll));
                    }));
                }
            }
            catch (System.Exception)
            {
                // Undoes the bridge switch made above before the exception leaves the constructor.
                this.changeToLocal();
                throw;
            }
        }

        /// <summary>
        /// Switches to the bridge when bridge mode is on, and shows the server-online image.
        /// </summary>
        private void changeToBridge()
        {
            BLL.BridgeBLL.changeToBridgeIfBridgeOn();
            fillImagesBridge(true);
        }

        private void changeToLocal()
        {
            BLL.BridgeBLL.changeToLocalIfBridgeOn();
        }

        /// <summary>
        /// Does nothing outside bridge mode. In bridge mode, true shows the online image and false
        /// shows the offline one.
        /// </summary>
        public void fillImagesBridge(bool online)
        {
            if (Login.get.ModoBridge)
            {
                if (online)
                {
                    this.imgServerOn.Visibility = Visibility.Visible;
                    this.imgServerOff.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.imgServerOn.Visibility = Visibility.Hidden;
                    this.imgServerOff.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The client must be loaded, and its code must still equal the typed text. For example,
        /// with selCliente.Codigo 15 and txtCliente showing "16", this throws until the client is
        /// reloaded by pressing Enter or leaving the field.
        /// </summary>
        private void validBuscaForm()
        {
            if (selCliente.Codigo == 0 || selCliente.Codigo.ToString() != txtCliente.Text)
                throw new ExceptionFP("Informe um cliente");
        }

        /// <summary>
        /// Ribbon handlers in this window share one pattern: an ExceptionFP goes to the status bar,
        /// and any other exception is shown in a message box.
        /// </summary>
        private void biBuscaRapida_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.callBuscaRapida();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// A quick search keeps the issue-date and branch filters. It clears sequence and employee,
        /// and limits due dates to 1 January 1900 through today, so only accounts due up to today
        /// are listed.
        /// </summary>
        private void callBuscaRapida()
        {
            validBuscaForm();

            selSequencia = 0;
            selFuncionario = new Funcionario();
            dtmVencIN = new DateTime(1900, 1, 1);
            dtmVencFN = DateTime.Now.Date;

            // Refreshes the loan warning before the list reloads.
            verificaEmprestimoAberto();
            fillGrid();
        }

        /// <summary>
        /// Queries only when a client Ide is set. Otherwise the current list is kept and only the
        /// totals are recomputed. A refused-connection failure in bridge mode switches the status
        /// image to offline before the exception is rethrown to the caller.
        /// </summary>
        private void fillGrid()
        {
            try
            {
                if (selCliente.Ide.isNotEmpty())
                {
                    // Asks for open receivables only, using the current client, date, employee,
                    // sequence and branch filters.
                    linq = BLL.Financeiro_ContaBLL.listRecebiveisCarneRapido(
                        dtmVencIN,
                        dtmVencFN,
                        Financeiro_Conta.TIPO.Recebivel.toStringDescription(),
                        Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                        this.selCliente.Ide,
                        this.dtmEmiIN,
                        this.dtmEmiFN,
                        this.selFuncionario.Ide,
                        this.selSequencia,
                        this.selFilial.Codigo);

                    gridControl.ItemsSource = linq;

                    // Shows a "no accounts" message on an empty result and clears the status bar
                    // otherwise.
                    bStatus.Content = !linq.Any() ? "Não foram encontradas contas" : string.Empty;
                }

                // Runs whether or not a query was made, so the selection is always cleared and the
                // totals reflect the list.
                atuGrid();
                fillImagesBridge(true);
            }
            catch (Exception e)
            {
                // Matches the text of the refused-connection message to tell when the bridge
                // server is unreachable.
                if (Login.get.ModoBridge && e.getExceptionMessage().Contains("O computador remoto recusou a conexão de rede"))
                    fillImagesBridge(false);
                throw e;
            }
        }

        /// <summary>
        /// Refreshes the grid, clears the selection and sets the total to the sum of every row in
        /// the list. It then recomputes the to-receive and remaining boxes.
        /// </summary>
        private void atuGrid()
        {
            gridControl.RefreshData();
            gridControl.UnselectAll();
            txtTotal.EditValue = linq.Sum(x => x.getValor_Final_Calculado);
            updateTotalReceber();
        }

        /// <summary>
        /// When atuPagar is true, the to-receive box becomes the sum of the selected rows. The
        /// remaining box is always total minus to-receive, read from the displayed texts. For
        /// example, with a total of 300 and selected rows of 100 and 50, to-receive is 150 and
        /// remaining is 150. While selectRows runs, only the remaining box changes.
        /// </summary>
        private void updateTotalReceber()
        {
            if (this.atuPagar)
            {
                this.dcmContasSelecionadas = default(decimal);
                foreach (int selectedRowHandle in gridControl.GetSelectedRowHandles())
                {
                    Financeiro_Conta financeiro_Conta = (Financeiro_Conta)gridControl.GetRow(selectedRowHandle);
                    dcmContasSelecionadas = dcmContasSelecionadas + financeiro_Conta.getValor_Final_Calculado;
                }
                if (txtReceber != null) txtReceber.EditValue = dcmContasSelecionadas;
            }
            if (txtFalta != null) txtFalta.EditValue = App.getDecimalTextBox(txtTotal.DisplayText) - App.getDecimalTextBox(txtReceber.DisplayText);
        }

        /// <summary>
        /// With rows selected, remaining is the selected sum minus the typed amount. For example,
        /// 120 selected and 100 typed gives 20. With nothing selected, remaining is the sum of all
        /// rows in the list, not the total minus the typed amount as in updateTotalReceber.
        /// </summary>
        private void atuTotalFalta()
        {
            decimal decimalValue = decimal.Zero;
            foreach (int selectedRowHandle in gridControl.GetSelectedRowHandles())
            {
                Financeiro_Conta financeiro_Conta = (Financeiro_Conta)gridControl.GetRow(selectedRowHandle);
                decimalValue = decimalValue + financeiro_Conta.getValor_Final_Calculado;
            }
            if (txtFalta != null) txtFalta.EditValue = decimalValue > decimal.Zero ? decimalValue - txtReceber.getDecimalValue() : linq.Sum(x => x.getValor_Final_Calculado);
        }


        /// <summary>
        /// Adds one account found by the search dialog to the grid. The account must have an Ide,
        /// and it must belong to the current client when a client is already chosen. Its client
        /// becomes the window's client, it is refused if already listed, and it is appended and
        /// selected so it counts in the totals. Errors go to the status bar.
        /// </summary>
        public void callSearchIde()
        {
            try
            {


                // Moves focus to the window itself, so the field being edited loses focus and its
                // LostFocus handler runs before the search dialog opens.
                acceptLastFocusedElement();
                bStatus.Content = String.Empty;

                Recebiveis_CarneRapidoUI_Search rec_RecebSearchUI = new Recebiveis_CarneRapidoUI_Search(this) { Owner = this };
                if (rec_RecebSearchUI.ShowDialog() == true)
                {
                    if (rec_RecebSearchUI.selObj.Ide.Equals(Guid.Empty))
                        throw new ExceptionFP("Ide não existe.");

                    // An empty client Ide means no client is chosen yet, so any account is
                    // accepted and sets the client.
                    if (!selCliente.Ide.Equals(Guid.Empty) && !selCliente.Ide.Equals(rec_RecebSearchUI.selObj.Cliente.Ide))
                        throw new ExceptionFP("Conta não pertence ao cliente selecionado");

                    this.selFinanceiro_Conta = rec_RecebSearchUI.selObj;
                    this.selCliente = rec_RecebSearchUI.selObj.Cliente;

                    // The client fields are filled before the duplicate check, so they show the
                    // account's client even when the account is then refused.
                    this.fillCliente();

                    if (this.linq.Any(i => i.Ide.Equals(rec_RecebSearchUI.selObj.Ide)))
                        throw new ExceptionFP("Conta já adicionada");

                    this.linq.Add(rec_RecebSearchUI.selObj);
                    this.gridControl.ItemsSource = linq;
                    this.gridControl.RefreshData();
                    txtTotal.EditValue = linq.Sum(x => x.getValor_Final_Calculado);

                    // Looks for the new account among the visible rows and selects it. The
                    // selection change updates the to-receive box through updateTotalReceber.
                    for (int i = 0; i < this.gridControl.VisibleRowCount; i++)
                    {
                        Financeiro_Conta financeiro_Conta = (Financeiro_Conta)this.gridControl.GetRow(i);
                        if (financeiro_Conta.Ide.Equals(rec_RecebSearchUI.selObj.Ide))
                            this.gridControl.SelectItem(i);
                    }

                    this.atuTotalFalta();
                }

            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
            finally
            {
                // Closes any splash screen still showing, whatever the outcome.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }

        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }

        private void biImprimirContas_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = String.Empty;
            try
            {
                callPrintContas();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biCancelarJuros_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = String.Empty;
            try
            {
                callCancelarJurosEDesc();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biAlterarJuros_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = String.Empty;
            try
            {
                callAlterarJurosEDesc();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void biBuscaTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = String.Empty;
            try
            {
                this.callBuscaTodos();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same as the quick search except that both due-date bounds go back to 1 January 1900.
        /// </summary>
        private void callBuscaTodos()
        {
            try
            {

                validBuscaForm();

                selSequencia = 0;
                selFuncionario = new Funcionario();
                dtmVencIN = new DateTime(1900, 1, 1);
                dtmVencFN = new DateTime(1900, 1, 1);

                this.verificaEmprestimoAberto();
                fillGrid();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        private void biBuscaAvancada_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.abrirBuscaAvancada();
        }

        /// <summary>
        /// Opens the advanced search seeded with every current filter. On OK it copies all of them
        /// back, including client and branch. fillCliente runs before validBuscaForm so the client
        /// text matches the code being checked. It then refreshes the loan warning and reloads the
        /// grid. Any error goes to the status bar.
        /// </summary>
        public void abrirBuscaAvancada()
        {
            try
            {
                using (Recebiveis_CarneRapidoUI_SuperBusca superBus = new Recebiveis_CarneRapidoUI_SuperBusca(selCliente.Ide,
                    dtmVencIN, dtmVencFN, dtmEmiIN, dtmEmiFN, selFuncionario.Ide, selSequencia, selFilial.Codigo))
                {
                    if (superBus.ShowDialog().Value)
                    {
                        this.selSequencia = superBus.selSequencia;
                        this.selFuncionario = superBus.selFuncionario;
                        this.selCliente = superBus.selCliente;
                        this.selFilial = superBus.selFilial;
                        this.fillCliente();
                        this.dtmVencIN = superBus.dtmVencIN;
                        this.dtmVencFN = superBus.dtmVencFN;
                        this.dtmEmiIN = superBus.dtmEmiIN;
                        this.dtmEmiFN = superBus.dtmEmiFN;

                        validBuscaForm();

                        this.verificaEmprestimoAberto();
                        fillGrid();
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Recebiveis_CarneRapidoUI_Config pagamentoUI = new Recebiveis_CarneRapidoUI_Config();
                pagamentoUI.ShowDialog();

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biDinheiro_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.efetivaRapidoDinheiro();
        }

        private void biCartao_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.efetivaRapidoCartao();
        }
        private void biPix_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.efetivaRapidoPix();
        }

        private void biFinanceiro_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callRecebimentoAvancado();
        }

        private void biSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callMarcarTodos();
        }

        private void biUnselectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callDesmarcarTodos();
        }

        /// <summary>
        /// Needs exactly one selected row, and opens the link window for that account using the
        /// routine type.
        /// </summary>
        private void biOrigem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {

                this.validSelectedRow();

                using (Financeiro_ContaUI_Link link = new Financeiro_ContaUI_Link((Financeiro_Conta)this.gridControl.GetRow(gridControl.GetSelectedRowHandles()[0]), tipoKey))
                {
                    link.ShowDialog();
                }
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Checks run in this order and the first failure is thrown. At least one row must be
        /// selected, the cashier and account plan must have codes, the typed amount must be
        /// positive, a client must be chosen, the amount must not exceed the selected total, and
        /// the branch must have a receivable print layout.
        /// </summary>
        void isValidForm()
        {
            validAnyRowSelected();

            if (selCaixa.Codigo == 0)
                throw new ExceptionFP("Caixa padrão é obrigatório");
            if (selPlano_Conta.Codigo == 0)
                throw new ExceptionFP("Plano de contas padrão é obrigatório");
            if (App.getDecimalTextBox(txtReceber.DisplayText) <= decimal.Zero)
                throw new ExceptionFP("Valor a pagar deve ser informado");
            if (selCliente.Codigo == 0)
                throw new ExceptionFP("Informe um cliente");

            // The selected total is rounded to two places away from zero first. For example,
            // 100.005 becomes 100.01, so typing 100.01 passes and 100.02 fails.
            if (txtReceber.getDecimalValue() - Math.Round(dcmContasSelecionadas, 2, MidpointRounding.AwayFromZero) > decimal.Zero)
                throw new ExceptionFP("Valor a receber é maior que o total de contas");

            // When the config forbids reparcelling, an amount below the selected total, after the
            // rounding applied here, is refused. The amount must then match the selected total.
            if (configTela.Nao_Permite_Reparcelar && (dcmContasSelecionadas.getRound(2, Util.Enumerators.TipoArredondamento.Inteiro) - txtReceber.getDecimalValue()).isGreaterThanZero())
                throw new ExceptionFP("Não é permitido reparcelar contas. Informe um valor igual as contas selecionadas");

            if (Login.get.Filial.LayoutImpressaoRecebivel.Ide.isEmpty())
                throw new ExceptionFP("É necessário informar o modelo de layout para impressão de recebíveis (Cadastro de filial - Aba financeiro).");
        }

        /// <summary>
        /// Cash receipt, bound to F6 and, with the change dialog, to F12. It repeats the steps of
        /// inicializaRecebimentoRapido inline, posts the amount as cash, prints, and opens the cash
        /// drawer. Errors go to the status bar.
        /// </summary>
        void efetivaRapidoDinheiro(bool comTroco = false)
        {
            try
            {
                App.ShowSplashScreen(this);
                bStatus.Content = string.Empty;
                isValidForm();
                BLL.BridgeBLL.changeToBridgeIfBridgeOn();


                this.financeiroCaixa = new Financeiro_Caixa();
                // Fresh objects for each receipt, so nothing from a previous receipt is carried
                // into the ref arguments.
                this.listContasSelecionadas = new List<Financeiro_Conta>();

                foreach (int selectedRowHandle in gridControl.GetSelectedRowHandles())
                    this.listContasSelecionadas.Add((Financeiro_Conta)this.gridControl.GetRow(selectedRowHandle));

                // If every selected row has the same seller code, that seller is used; otherwise
                // the logged-in user is. For example, codes 4 and 4 give seller 4, while 4 and 7
                // give the current user. isValidForm has already required a selected row, so First
                // has an element.
                selVendedor = this.listContasSelecionadas.All(x => x.Vendedor.Codigo.Equals(this.listContasSelecionadas.First().Vendedor.Codigo)) ? this.listContasSelecionadas.First().Vendedor : Login.get.User;

                decimal valorRecebido;
                // With change, the splash is closed while the change dialog is open and reopened
                // afterwards. Cancelling the dialog aborts with a status message. The amount
                // posted is still the value in txtReceber.
                if (comTroco)
                    using (MibeVio.Comercial.SaidaUIs.Venda_Rapida_RecebDinheiroUI recebDinheiro = new MibeVio.Comercial.SaidaUIs.Venda_Rapida_RecebDinheiroUI(this.txtReceber.getDecimalValue()))
                    { if (DXSplashScreen.IsActive) DXSplashScreen.Close(); if (recebDinheiro.ShowDialog().Value) { valorRecebido = this.txtReceber.getDecimalValue(); DXSplashScreen.Show<SplashScreen_View>(); } else throw new ExceptionFP("Recebimento cancelado"); }
                else
                    valorRecebido = txtReceber.getDecimalValue();

                // Only the cash amount and the reparcel lines vary here. The reparcel lines come
                // from the selected total against the typed amount, and the card and other lists
                // are empty.
                BLL.Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(
                    ref listContasSelecionadas,
                    ref financeiroCaixa,
                    false,
                    decimal.Zero,
                    new ContaBancaria(),
                    Tool.getDefaultDateTime(),
                    decimal.Zero,
                    decimal.Zero,
                    new List<Movimento_Financeiro>(),
                    new List<Movimento_Financeiro>(),
                    BLL.Movimento_FinanceiroBLL.getReparcelamento(configTela, this.dcmContasSelecionadas, this.txtReceber.getDecimalValue(), this.listContasSelecionadas),
                    this.selCliente,
                    this.selVendedor,
                    this.selPlano_Conta,
                    this.selCaixa,
                    DateTime.Now,
                    valorRecebido,
                    decimal.Zero,
                    decimal.Zero,
                    new Movimento_Financeiro(),
                    null);

                // The drawer opens only after the receipt is saved and printed. A drawer failure
                // is shown in the status bar and does not undo the receipt.
                this.finalizaRecebimentoRapido(listContasSelecionadas, financeiroCaixa);
                callAbrirGaveta();
            }
            catch (Exception ex)
            {
                if (Login.get.ModoBridge && ex.getExceptionMessage().Contains("O computador remoto recusou a conexão de rede"))
                    fillImagesBridge(false);
                bStatus.Content = ex.getExceptionMessage();
            }
            finally { if (DXSplashScreen.IsActive) DXSplashScreen.Close(); BLL.BridgeBLL.changeToBridgeIfBridgeOn(); }
        }




        /// <summary>
        /// Card receipt, bound to F7. It builds one credit line for the whole typed amount with the
        /// default card administrator, one installment and today's due date, then posts it through
        /// the same transaction as cash.
        /// </summary>
        void efetivaRapidoCartao()
        {
            try
            {
                this.inicializaRecebimentoRapido();

                List<Movimento_Financeiro> lstCartao = new List<Movimento_Financeiro>()
                {
                    new Movimento_Financeiro()
                    {
                        Filial = Login.get.Filial.Codigo,
                        Linha = 1,
                        Total_Linhas = 1,
                        Vencimento = DateTime.Now.Date,
                        Valor = txtReceber.getDecimalValue(),
                        Tipo = Financeiro_Conta.TIPO.Credito.toStringDescription(),
                        AdministradoraCartao = selAdminCartao,
                        Cartao_Qtde = 1
                    }
                };

                Movimento movimentoRecebimento = new Movimento();

                // When the config allows electronic receipts, a movement is created for the card
                // line before the receipt is posted. The line is then tied to that movement, so
                // the transaction and the NFC-e screen can use it.
                if (configTela.isValidRecebimentoEletronico())
                {
                    //Criar Fatura
                    movimentoRecebimento = BLL.MovimentoBLL.criaMovimentoForRecebimentoEletronico(configTela.OperacaoRecebimentoEletronico, configTela.ProdutoReferenteRecebimentoEletronico, this.selCliente, lstCartao);
                    lstCartao.ForEach(i => i.MovimentoGeradoPorRecebimento__Ide = movimentoRecebimento.Ide);
                }



                BLL.Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(
                    ref listContasSelecionadas,
                    ref financeiroCaixa,
                    false,
                    decimal.Zero,
                    new ContaBancaria(),
                    Tool.getDefaultDateTime(),
                    decimal.Zero,
                    decimal.Zero,
                    new List<Movimento_Financeiro>(),
                    lstCartao,
                    BLL.Movimento_FinanceiroBLL.getReparcelamento(configTela, this.dcmContasSelecionadas, this.txtReceber.getDecimalValue(), this.listContasSelecionadas),
                    this.selCliente,
                    this.selVendedor,
                    this.selPlano_Conta,
                    this.selCaixa,
                    DateTime.Now,
                    decimal.Zero,
                    decimal.Zero,
                    decimal.Zero,
                    new Movimento_Financeiro(),
                    movimentoRecebimento);

                // The NFC-e screen opens only when a movement was created above, because a new
                // Movimento without an Ide is skipped.
                this.finalizaRecebimentoRapido(listContasSelecionadas, financeiroCaixa);
                showTelaEnvioNfceIfMovimentoIsValid(movimentoRecebimento);
            }
            catch (Exception ex)
            {
                if (Login.get.ModoBridge && ex.getExceptionMessage().Contains("O computador remoto recusou a conexão de rede"))
                    fillImagesBridge(false);
                bStatus.Content = ex.getExceptionMessage();
            }
            finally { CommonVr.hideSplashScreen(); BLL.BridgeBLL.changeToBridgeIfBridgeOn(); }
        }

        /// <summary>
        /// Pix receipt, bound to F8. It fills the shared selPix line with the whole amount and the
        /// default Pix administrator, and passes it in the single Pix argument rather than in the
        /// card list.
        /// </summary>
        void efetivaRapidoPix()
        {
            try
            {
                this.inicializaRecebimentoRapido();

                this.selPix.Filial = Login.get.Filial.Codigo;
                this.selPix.Linha = 1;
                this.selPix.Total_Linhas = 1;
                this.selPix.Vencimento = DateTime.Now.Date;
                this.selPix.Valor = txtReceber.getDecimalValue();
                this.selPix.Tipo = Financeiro_Conta.TIPO.Pix.toStringDescription();
                this.selPix.AdministradoraCartao = selAdminPix;

                Movimento movimentoRecebimento = new Movimento();

                if (configTela.isValidRecebimentoEletronico())
                {
                    //Criar Fatura
                    movimentoRecebimento = BLL.MovimentoBLL.criaMovimentoForRecebimentoEletronico(configTela.OperacaoRecebimentoEletronico, configTela.ProdutoReferenteRecebimentoEletronico, this.selCliente, new List<Movimento_Financeiro>() { selPix });
                    // The movement link is written onto selPix only when an electronic receipt
                    // movement is created.
                    this.selPix.MovimentoGeradoPorRecebimento__Ide = movimentoRecebimento.Ide;
                }

                BLL.Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(
                ref listContasSelecionadas,
                ref financeiroCaixa,
                false,
                decimal.Zero,
                new ContaBancaria(),
                Tool.getDefaultDateTime(),
                decimal.Zero,
                decimal.Zero,
                new List<Movimento_Financeiro>(),
                new List<Movimento_Financeiro>(),
                BLL.Movimento_FinanceiroBLL.getReparcelamento(configTela, this.dcmContasSelecionadas, this.txtReceber.getDecimalValue(), this.listContasSelecionadas),
                this.selCliente,
                this.selVendedor,
                this.selPlano_Conta,
                this.selCaixa,
                DateTime.Now,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                this.selPix,
                movimentoRecebimento);

                this.finalizaRecebimentoRapido(listContasSelecionadas, financeiroCaixa);
                showTelaEnvioNfceIfMovimentoIsValid(movimentoRecebimento);
            }
            catch (Exception ex)
            {
                if (Login.get.ModoBridge && ex.getExceptionMessage().Contains("O computador remoto recusou a conexão de rede"))
                    fillImagesBridge(false);
                bStatus.Content = ex.getExceptionMessage();
            }
            finally { CommonVr.hideSplashScreen(); BLL.BridgeBLL.changeToBridgeIfBridgeOn(); }
        }


        /// <summary>
        /// TEF receipt for a chosen payment form. A Pix administrator makes it a Pix line in the
        /// Pix argument, with one installment and an empty card list. Otherwise it is a credit line
        /// in the card list, with the form's maximum installment count. The terminal charge happens
        /// before anything is saved.
        /// </summary>
        void efetivaRapidoTef(FormaPagamento formaPagamento)
        {
            // The charge approved at the terminal while its receipt is not yet saved.
            Movimento_Financeiro cartaoCobrado = null;
            try
            {
                this.inicializaRecebimentoRapido();

                Movimento_Financeiro cartao = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = DateTime.Now.Date,
                    Valor = txtReceber.getDecimalValue(),
                    Tipo = formaPagamento.AdministradoraCartao.Pix ? Financeiro_Conta.TIPO.Pix.toStringDescription() : Financeiro_Conta.TIPO.Credito.toStringDescription(),
                    AdministradoraCartao = formaPagamento.AdministradoraCartao,
                    Cartao_Qtde = formaPagamento.AdministradoraCartao.Pix ? 1 : formaPagamento.getParcelaQtdeMax,
                    Forma_Pagamento = formaPagamento
                };

                // A Pix charge is kept out of the card list so it is posted only once, through the
                // Pix argument.
                List<Movimento_Financeiro> lstCartao = cartao.AdministradoraCartao.Pix ? new List<Movimento_Financeiro>() : new List<Movimento_Financeiro>() { cartao };


                Movimento_Financeiro cartaoPix = cartao.AdministradoraCartao.Pix ? cartao : new Movimento_Financeiro();

                // Does nothing when the branch has no TEF configured, and the receipt then
                // proceeds without a terminal charge.
                enviarTef(cartao, formaPagamento);
                cartaoCobrado = cartao;

                Movimento movimentoRecebimento = new Movimento();

                if (configTela.isValidRecebimentoEletronico())
                {
                    //Criar Fatura
                    List<Movimento_Financeiro> lstCartao2 = new List<Movimento_Financeiro>() { cartao };
                    movimentoRecebimento = BLL.MovimentoBLL.criaMovimentoForRecebimentoEletronico(configTela.OperacaoRecebimentoEletronico, configTela.ProdutoReferenteRecebimentoEletronico, this.selCliente, lstCartao2);
                    lstCartao2.ForEach(i => i.MovimentoGeradoPorRecebimento__Ide = movimentoRecebimento.Ide);
                }



                BLL.Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(
                    ref listContasSelecionadas,
                    ref financeiroCaixa,
                    false,
                    decimal.Zero,
                    new ContaBancaria(),
                    Tool.getDefaultDateTime(),
                    decimal.Zero,
                    decimal.Zero,
                    new List<Movimento_Financeiro>(),
                    lstCartao,
                    BLL.Movimento_FinanceiroBLL.getReparcelamento(configTela, this.dcmContasSelecionadas, this.txtReceber.getDecimalValue(), this.listContasSelecionadas),
                    this.selCliente,
                    this.selVendedor,
                    this.selPlano_Conta,
                    this.selCaixa,
                    DateTime.Now,
                    decimal.Zero,
                    decimal.Zero,
                    decimal.Zero,
                    cartaoPix,
                    movimentoRecebimento);
                // Cleared once the receipt is stored, so a later print or NFC-e failure does not
                // cancel the approved charge.
                cartaoCobrado = null;

                // Passes the terminal movement and the form's copy count, so the TEF slip prints
                // after the receipt ticket.
                this.finalizaRecebimentoRapido(listContasSelecionadas, financeiroCaixa, cartao.Movimento_TEF, formaPagamento.ViasTef);
                showTelaEnvioNfceIfMovimentoIsValid(movimentoRecebimento);

            }
            catch (Exception ex)
            {
                if (Login.get.ModoBridge && ex.getExceptionMessage().Contains("O computador remoto recusou a conexão de rede"))
                    fillImagesBridge(false);
                bStatus.Content = ex.getExceptionMessage();
                // A receipt that failed after the terminal approved the charge undoes that charge.
                // Nothing of it was stored, so the financial line is not saved either.
                if (cartaoCobrado?.Movimento_TEF.Ide.isNotEmpty() == true) BLL.Tef.CancelamentoVendaTefBLL.cancelarTEF(cartaoCobrado, false);
            }
            finally { if (DXSplashScreen.IsActive) DXSplashScreen.Close(); }
        }

        /// <summary>
        /// Shared preparation for card, Pix and TEF receipts, and it must run before their payment
        /// lines are built. It shows the splash, clears the status, validates the form, switches to
        /// the bridge, creates a fresh cashier record, snapshots the selected rows and picks the
        /// seller. For example, rows whose sellers differ fall back to the logged-in user.
        /// </summary>
        private void inicializaRecebimentoRapido()
        {
            App.ShowSplashScreen(this);
            bStatus.Content = string.Empty;
            isValidForm();
            BLL.BridgeBLL.changeToBridgeIfBridgeOn();


            this.financeiroCaixa = new Financeiro_Caixa();
            this.listContasSelecionadas = new List<Financeiro_Conta>();

            foreach (int selectedRowHandle in gridControl.GetSelectedRowHandles())
                this.listContasSelecionadas.Add((Financeiro_Conta)this.gridControl.GetRow(selectedRowHandle));

            selVendedor = this.listContasSelecionadas.All(x => x.Vendedor.Codigo.Equals(this.listContasSelecionadas.First().Vendedor.Codigo)) ? this.listContasSelecionadas.First().Vendedor : Login.get.User;
        }

        /// <summary>
        /// An integrated POS branch charges through the POS dialog; any other configured branch
        /// uses the PC TEF dialog.
        /// </summary>
        private void enviarTef(Movimento_Financeiro cartao, FormaPagamento formaPagamento)
        {
            if (Login.get.Filial.isTefConfigurado())
                if (Login.get.Filial.isTefPosPc())
                    callPosIntegrado(cartao);
                else
                    callTef(cartao, formaPagamento);
        }

        /// <summary>
        /// Checks overdue accounts only when the window was opened as SaidaRapida, reading that
        /// flag from the PDV config cast to Saida_Config. A dialog that returns false aborts with
        /// the TEF status text.
        /// </summary>
        private void callTef(Movimento_Financeiro cartao, FormaPagamento formaPagamento)
        {
            bool verificarContasVencidas = tipoKey.Equals(Keys.TIPO.SaidaRapida) ? ((Saida_Config)Login.get.PDV).VerificarContasVencidas : false;
            SaidaUI_EnviarTEF enviar = new SaidaUI_EnviarTEF(new Movimento(), formaPagamento, cartao.Valor, Movimento_Financeiro.TIPO.INVALIDO, verificarContasVencidas, true, 0, false, false, cartao);

            Window win = App.criaWindow(enviar, this);
            if (!win.ShowDialog().Value)
                throw new ExceptionFP("Operação de TEF não autorizada." + Environment.NewLine + enviar.strStatus);
        }

        /// <summary>
        /// The splash is hidden while the POS dialog is open. On cancel, the exception the dialog
        /// recorded is thrown; on success, the splash comes back for the rest of the receipt.
        /// </summary>
        private void callPosIntegrado(Movimento_Financeiro cartao)
        {
            CommonVr.hideSplashScreen();
            Comercial.SaidaUIs.PagamentoPosIntegradoUI pagamentoPosIntegradoUI = new Comercial.SaidaUIs.PagamentoPosIntegradoUI(cartao, selCaixa, selCliente) { Owner = this };
            if (!pagamentoPosIntegradoUI.ShowDialog().Value)
                throw pagamentoPosIntegradoUI.exception;
            DXSplashScreen.Show<SplashScreen_View>();
        }

        /// <summary>
        /// Reloads the grid, which queries open accounts only, then prints the receipt ticket with
        /// the configured copies. The TEF slip is printed only when a terminal movement is passed
        /// in.
        /// </summary>
        private void finalizaRecebimentoRapido(List<Financeiro_Conta> listContas, Financeiro_Caixa financeiroCaixa, Movimento_TEF movimentoTef = null, int viasTef = 0)
        {
            fillImagesBridge(true);
            this.fillGrid();
            if (DXSplashScreen.IsActive)
                DXSplashScreen.SetState("Imprimindo comprovante...");
            BLL.TicketBLL.printTicketRecebivel(financeiroCaixa, listContas, this.selCliente, decimal.Zero, configTela.Numero_Vias_Impressao, false, null);

            if (movimentoTef != null)
                BLL.Tef.PrintTefBLL.printTEF(movimentoTef, viasTef, true);
        }

        /// <summary>
        /// Every selection change, including the ones selectRows makes, goes through
        /// updateTotalReceber, which respects atuPagar.
        /// </summary>
        private void gridControl_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            updateTotalReceber();
        }

        /// <summary>
        /// Selects rows from the top until their sum covers the typed amount, and unselects the
        /// rest. For example, with 150 typed and rows of 100, 80 and 50: 100 is selected, 80 is
        /// selected because 180 overshoots 150 by only 30, and 50 is unselected because 180 already
        /// covers 150. To-receive stays 150, and atuTotalFalta shows 180 − 150 = 30.
        /// </summary>
        private void selectRows()
        {
            // Keeps the selection changes below from replacing the typed amount with the selected
            // sum.
            atuPagar = false;
            decimal txbValue = App.getDecimalTextBox(txtReceber.DisplayText);
            // The amount shown, as the loop below compares it (an empty field's EditValue is null).
            if (txbValue > decimal.Zero)
            {
                decimal totalSelected = default(decimal);

                for (int i = 0; i < gridControl.VisibleRowCount; i++)
                {
                    if (totalSelected < txbValue)
                    {
                        Financeiro_Conta financeiro_Conta = (Financeiro_Conta)gridControl.GetRow(i);
                        decimal valueFocus = financeiro_Conta.getValor_Final_Calculado;
                        totalSelected = totalSelected + valueFocus;
                        // Holds the running total, including the row that overshoots. isValidForm
                        // and the reparcel calculation compare the typed amount against it.
                        dcmContasSelecionadas = totalSelected;
                        if (totalSelected <= txbValue)
                        {
                            gridControl.SelectItem(i);
                        }
                        else
                        {
                            if ((totalSelected - txbValue) < valueFocus)
                                gridControl.SelectItem(i);
                            else
                                gridControl.UnselectItem(i);
                        }
                    }
                    else
                    {
                        gridControl.UnselectItem(i);
                    }
                }
            }
            else
            {
                // A zero or empty amount clears the whole selection.
                gridControl.UnselectAll();
            }

            atuPagar = true;
            // Recomputes the remaining box from the new selection and the typed amount.
            atuTotalFalta();
        }

        /// <summary>
        /// Both the lost-focus and the key-up handlers rebuild the selection from the typed amount.
        /// The finally block restores atuPagar even when selectRows throws part way.
        /// </summary>
        private void txtReceber_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.selectRows();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
            finally
            {
                atuPagar = true;
            }
        }

        private void txtReceber_KeyUp(object sender, KeyEventArgs e)
        {

            try
            {
                this.selectRows();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
            finally
            {
                atuPagar = true;
            }
        }

        /// <summary>
        /// Requires exactly one selected row. It throws a plain Exception, so its callers show the
        /// message in a message box rather than the status bar.
        /// </summary>
        private void validSelectedRow()
        {
            if (this.tableView1.Grid.GetSelectedRowHandles().Length == 0)
                throw new System.Exception("Selecione um registro.");
            if (this.tableView1.Grid.GetSelectedRowHandles().Length > 1)
                throw new System.Exception("Selecione apenas um registro");
        }

        /// <summary>
        /// Shows the client's code and name. A zero code clears the text and lets the user type;
        /// any other code locks the field until the form is cleared. The credit label is then
        /// refreshed.
        /// </summary>
        private void fillCliente()
        {

            this.txtCliente.EditValue = selCliente.Codigo.ToString();
            lblCliente__Nome.Label = selCliente.Nome;

            if (this.selCliente.Codigo.isZero())
            {
                txtCliente.Text = string.Empty;
                txtCliente.IsEnabled = true;
            }
            else
                txtCliente.IsEnabled = false;

            this.habilitaLabelCreditoCliente();
        }

        /// <summary>
        /// The client search window kind follows the routine type: SaidaRapida uses SAIDAS,
        /// EntradaRapida uses PADRAO, and anything else uses CRM_VIEW. A chosen client reloads the
        /// grid.
        /// </summary>
        private void callSearchCliente(string start_filtro)
        {
            Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH windows;

            if (this.tipoKey.Equals(Keys.TIPO.SaidaRapida))
                windows = Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS;
            else if (this.tipoKey.Equals(Keys.TIPO.EntradaRapida))
                windows = Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO;
            else
                windows = Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW;

            using (Cliente_SearchUI cliSearchUI = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.Cliente, windows))
            {
                cliSearchUI.ShowDialog();
                // Closing the search without a choice keeps the current client.
                if (cliSearchUI.selectedObject.Ide.isEmpty())
                    return;
                selCliente = cliSearchUI.selectedObject;
                this.fillCliente();
                this.fillGrid();
            }
        }

        /// <summary>
        /// Window shortcuts: F6 cash, F7 card, F8 Pix, F9 TEF, F12 cash with change, F5 clear,
        /// Ctrl+F account search, F10 select all, F11 unselect all, Enter advanced receipt, and Esc
        /// close.
        /// </summary>
        private void DXRibbonWindow_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key.Equals(Key.F6))
            {
                this.efetivaRapidoDinheiro();
            }
            else if (e.Key.Equals(Key.F7))
            {
                this.efetivaRapidoCartao();
            }
            else if (e.Key.Equals(Key.F8))
            {
                this.efetivaRapidoPix();
            }
            else if (e.Key.Equals(Key.F9))
            {
                this.callEmiteTef();
            }
            else if (e.Key.Equals(Key.F12))
            {
                this.efetivaRapidoDinheiro(true);
            }
            else if (e.Key.Equals(Key.F5))
            {
                this.clearForm();
            }
            else if (e.Key.Equals(Key.F) && Keyboard.Modifiers.Equals(ModifierKeys.Control))
            {
                e.Handled = true;
                this.callSearchIde();
            }
            else if (e.SystemKey.Equals(Key.F10))
            {
                e.Handled = true;
                this.callMarcarTodos();
            }
            else if (e.Key.Equals(Key.F11))
            {
                this.callDesmarcarTodos();
            }
            else if (e.Key.Equals(Key.Return))
            {
                this.callRecebimentoAvancado();
            }
            else if (e.Key.Equals(Key.Escape))
            {
                this.Close();
            }
        }

        private void biLocalizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callSearchIde();
        }

        /// <summary>
        /// Makes the window the focused element of its own focus scope, which takes focus away from
        /// the current editor.
        /// </summary>
        private void acceptLastFocusedElement()
        {
            FocusManager.SetFocusedElement(this, this);
        }

        /// <summary>
        /// Resets the client, sequence and due dates and empties the grid and loan warning. The
        /// employee, issue-date and branch filters are kept.
        /// </summary>
        private void clearForm()
        {
            try
            {
                selSequencia = 0;
                selCliente = new Cli_For();
                dtmVencIN = Tool.getDefaultDateTime();
                dtmVencFN = Tool.getDefaultDateTime();
                this.fillCliente();
                linq = new List<Financeiro_Conta>();
                gridControl.ItemsSource = linq;
                this.atuGrid();
                this.habilitaLabelCreditoCliente();
                txtCliente.Focus();
                gbEmprestimo.Visibility = Visibility.Hidden;
                lblEmprestimo.Label = String.Empty;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Returns the connection to local when the window closes.
        /// </summary>
        private void DXRibbonWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                this.changeToLocal();
            }
            catch (Exception)
            {
                this.changeToLocal();
                throw;
            }
        }

        /// <summary>
        /// Loads the client by the numeric code typed in the field, then refreshes the client
        /// labels and the loan warning.
        /// </summary>
        private void callFillCliente()
        {
            selCliente = BLL.Cli_ForBLL.get(txtCliente.getLongValue());
            fillCliente();
            this.verificaEmprestimoAberto();
        }

        /// <summary>
        /// Runs only when the config asks for it. It sums the client's open loan-entry movements at
        /// the chosen branch, or at the config's default branch when the branch code is 0, and
        /// shows the warning box with that amount when it is above zero.
        /// </summary>
        private void verificaEmprestimoAberto()
        {
            if (configTela.VerificaEmprestimoEmAberto)
            {
                decimal emprestimoEmAberto = BLL.MovimentoEmprestimoBLL.getSomatorioMovimentoProdutoComEmprestimoAberto(Operacao.TIPO.ENTRADA_POR_EMPRESTIMO, this.selCliente.Ide, selFilial.Codigo.isZero() ? configTela.FilialPadrao : selFilial.Codigo);
                gbEmprestimo.Visibility = emprestimoEmAberto.isGreaterThanZero().toVisibility(false);
                lblEmprestimo.Label = emprestimoEmAberto.toCurrencyString();
            }
        }

        /// <summary>
        /// Down opens the client search. Enter loads the typed client, runs the quick search and
        /// moves focus off the field.
        /// </summary>
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                {
                    this.callSearchCliente(txtCliente.Text);
                }
                else if (e.Key.Equals(Key.Return))
                {
                    e.Handled = true;
                    callFillCliente();
                    this.callBuscaRapida();
                    acceptLastFocusedElement();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Leaving the field reloads the client and the grid. This also happens right after Enter,
        /// because Enter moves focus away.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callFillCliente();
                fillImagesBridge(true);
                fillGrid();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (Login.get.ModoBridge && ex.getExceptionMessage().Contains("O computador remoto recusou a conexão de rede"))
                    fillImagesBridge(false);
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchCliente(this.txtCliente.Text);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Shows the client's available credit when it is above zero and hides the label otherwise.
        /// The second argument is true only outside bridge mode.
        /// </summary>
        private void habilitaLabelCreditoCliente()
        {
            decimal credito = BLL.Financeiro_ContaBLL.getTotalCreditoServer(this.selCliente, !Login.get.ModoBridge);

            if (credito.isGreaterThanZero())
            {
                llyCredito.Visibility = Visibility.Visible;
                lblCliente__Credito.Label = credito.toCurrencyString();
                return;
            }
            llyCredito.Visibility = Visibility.Hidden;
            lblCliente__Credito.Label = string.Empty;
        }

        private void validAnyRowSelected()
        {
            if (gridControl.GetSelectedRowHandles().Length == 0)
                throw new ExceptionFP("Selecione ao menos uma conta");
        }

        /// <summary>
        /// Returns true when no row is selected. It throws when the grid has no visible rows at
        /// all.
        /// </summary>
        private bool checkAnyRowSelected()
        {
            if (gridControl.VisibleRowCount.Equals(0))
                throw new ExceptionFP("Nenhum registro encontrado");

            return gridControl.GetSelectedRowHandles().Length.Equals(0);
        }

        /// <summary>
        /// Runs the interest and discount change under the current user's permission. Without it, a
        /// password release is asked for, and nothing happens if the release fails.
        /// </summary>
        private void callAlterarJurosEDesc()
        {
            this.validAnyRowSelected();

            if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Alterar_Juros, TipoPermissionEnumerator.Permitir, Login.get.User))
                this.alteraJurosEDesc(Login.get.User);
            else if (callLiberarPassword(Tela.Alterar_Juros, TipoPermissionEnumerator.Permitir))
                this.alteraJurosEDesc(this.userLiberou);
        }

        /// <summary>
        /// Opens the interest and discount dialog for the selected accounts. On OK the grid is
        /// rebound to the same list, and its selection and totals are reset by atuGrid.
        /// </summary>
        private void alteraJurosEDesc(Funcionario func)
        {
            RecebiveisCarneRapidoUIDescontoJuros recebiveisCarneRapidoUIDescontoJuros = new RecebiveisCarneRapidoUIDescontoJuros(selecionaContas()) { Topmost = true };
            if (recebiveisCarneRapidoUIDescontoJuros.ShowDialog().Value)
            {
                gridControl.ItemsSource = linq;
                atuGrid();
            }
        }

        /// <summary>
        /// Same permission-or-release pattern as the interest change, for cancelling interest and
        /// discounts.
        /// </summary>
        private void callCancelarJurosEDesc()
        {
            try
            {
                this.validAnyRowSelected();

                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Juros, TipoPermissionEnumerator.Permitir, Login.get.User))
                    this.cancelaJurosEDesc(Login.get.User);
                else if (callLiberarPassword(Tela.Cancelar_Juros, TipoPermissionEnumerator.Permitir))
                    this.cancelaJurosEDesc(this.userLiberou);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Cancels interest and discounts on the selected accounts through the BLL, then refreshes
        /// the grid and totals.
        /// </summary>
        private void cancelaJurosEDesc(Funcionario f)
        {
            try
            {
                BLL.Financeiro_ContaBLL.cancelarJurosEDescontos(selecionaContas());

                gridControl.ItemsSource = linq;
                atuGrid();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// With nothing selected, every row is selected for the print and unselected again in
        /// finally. A selection the user made is left as it was.
        /// </summary>
        private void callPrintContas()
        {
            bool isSelectedAll = false;

            try
            {
                if (checkAnyRowSelected())
                {
                    isSelectedAll = true;
                    gridControl.SelectAll();
                }

                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Imprimir_Contas, TipoPermissionEnumerator.Permitir, Login.get.User))
                    this.imprimeContas(Login.get.User);
                else if (callLiberarPassword(Tela.Imprimir_Contas, TipoPermissionEnumerator.Permitir))
                    this.imprimeContas(this.userLiberou);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (isSelectedAll) gridControl.UnselectAll();
            }
        }

        private void DXRibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // F5 is also caught in the preview phase, so it clears the form even when a child
            // control would handle the key.
            if (e.Key == Key.F5)
                this.clearForm();
        }

        private void biTef_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callEmiteTef();
        }

        /// <summary>
        /// The payment form comes from a search dialog. Only a form with an Ide that isTef accepts
        /// starts a TEF receipt; closing the dialog without one ends in the "no payment form"
        /// status message.
        /// </summary>
        private void callEmiteTef()
        {
            try
            {
                this.validAnyRowSelected();


                using (MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs.FormaPagamentoUISearch formaPagamentoUISearch = new FomaPagamentoUIs.FormaPagamentoUISearch(string.Empty, true, FiltrarCartaoPixEnumerator.Todos))
                {
                    formaPagamentoUISearch.ShowDialog();
                    FormaPagamento formaPagamento = formaPagamentoUISearch.selectedObject;

                    if (formaPagamento.Ide.isNotEmpty() && formaPagamento.isTef())
                    {
                        efetivaRapidoTef(formaPagamento);
                    }
                    else
                        throw new ExceptionFP("Não foi selecionado uma forma de pagamento para o TEF.");
                }

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Requires selected rows, loads the label layout named by the config, and builds a
        /// CarnePrint from the BLL-filled list of the selected accounts.
        /// </summary>
        private void biEtiquetaCarne_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                gridControl.validSelectedRows();
                EtiquetaReport etiquetaNormalReport = BLL.EtiquetaReportBLL.get(configTela.LayoutCarne__Ide);
                CarnePrint carnePrint = new CarnePrint(BLL.Financeiro_ContaBLL.fillList(selecionaContas()), etiquetaNormalReport);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the screen's help page in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://help.example/publico/post/carne-rapido/48239ad4-010f-4175-b274-d28414d582f0");
        }

        private void imprimeContas(Funcionario user)
        {
            BLL.TicketBLL.printContas(this.selecionaContas());
        }

        /// <summary>
        /// Returns the selected rows in the order the grid reports their handles.
        /// </summary>
        private List<Financeiro_Conta> selecionaContas()
        {
            try
            {
                List<Financeiro_Conta> lstFin_Conta = new List<Financeiro_Conta>();
                foreach (int selectedRowHandle in gridControl.GetSelectedRowHandles())
                    lstFin_Conta.Add((Financeiro_Conta)this.gridControl.GetRow(selectedRowHandle));

                return lstFin_Conta;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Se usar senha de barras no PDV
        ///     caso ação seja permitida o callback TRUE e insere na variavel userLiberou
        ///     caso contrário o retorno será FALSE
        /// </summary>
        /// <param name="telaPermissao">Chave para validar permissão na TELA</param>
        /// <param name="tipoPermissionEnumerator">Usado para tipo da permissão de usuário</param>
        /// <param name="validaPermissaoNegativa">Caso TRUE utiliza permissão negativa para sugerir uma senha</param>
        /// <returns>
        ///     TRUE
        ///     FALSE
        /// </returns>
        public bool callLiberarPassword(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            try
            {
                bool blnSuccess = false;
                if (Login.get.PDV != null && Login.get.PDV.UsarSenhaBarras)
                {
                    Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha venda_RapidaUI_ExigeSenha = new Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa) { Owner = this };
                    venda_RapidaUI_ExigeSenha.ShowDialog();
                    blnSuccess = venda_RapidaUI_ExigeSenha.blnValidado;
                    this.userLiberou = venda_RapidaUI_ExigeSenha.userLiberou;
                }
                else
                {
                    Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser expandOptionUI = new Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa) { Owner = this };
                    expandOptionUI.ShowDialog();
                    blnSuccess = expandOptionUI.blnValidado;
                    this.userLiberou = expandOptionUI.userLiberou;
                }
                return blnSuccess;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears the status bar, then opens the cash drawer for the current user. A failure is
        /// only shown in the status bar.
        /// </summary>
        public void callAbrirGaveta()
        {
            Extensions.resetContent(bStatus);
            try
            {
                BLL.CommonBLL.openGaveta(Login.get.User);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Hides the splash first so the NFC-e dialog is not covered. It returns when no movement
        /// was created, which happens when electronic receipts are off, and passes the config's
        /// no-print flag otherwise.
        /// </summary>
        private void showTelaEnvioNfceIfMovimentoIsValid(Movimento movimento)
        {
            try
            {
                CommonVr.hideSplashScreen();

                if (movimento == null || movimento.Ide.isEmpty()) return;

                new SaidaUI_EnviarNFe(movimento, true, configTela.NaoImprimirNfceRecebimentoAutomatico, false, false, false, false, false, false, false).ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void callMarcarTodos()
        {
            try
            {
                gridControl.SelectAll();
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        private void callDesmarcarTodos()
        {
            try
            {
                gridControl.UnselectAll();
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        /// <summary>
        /// Hands the selected accounts to the full receipt window. On OK it refreshes the credit
        /// label if credit was used, reloads the grid, prints the ticket with the change amount,
        /// and prints a credit slip when the change was kept as client credit.
        /// </summary>
        private void callRecebimentoAvancado()
        {
            try
            {
                bStatus.resetContent();
                isValidForm();
                BLL.BridgeBLL.changeToBridgeIfBridgeOn();

                decimal decimalValue = this.dcmContasSelecionadas - txtReceber.getDecimalValue();
                // Only a warning: a typed amount below the selected total is allowed here, and the
                // difference can be reparcelled in the receipt window.
                if (decimalValue.isGreaterThanZero()) MessageBox.Show("O valor informado para recebimento é menor que o valor das contas, você pode reparcelar a diferença na guia de parcelamento");
                // With atuPagar true, this resets the to-receive box to the full selected sum
                // before the receipt window opens.
                updateTotalReceber();

                List<Financeiro_Conta> listFinancConta = gridControl.getListSelectedItens<Financeiro_Conta>();

                using (Recebiveis_ManutencaoUI recebiveisUI = new Recebiveis_ManutencaoUI(listFinancConta, this.configTela, tipoKey, configTela.PlanoConta1Padrao))
                {
                    if (recebiveisUI.ShowDialog().Value)
                    {
                        if (recebiveisUI.pagoComCredito)
                            habilitaLabelCreditoCliente();

                        fillGrid();
                        BLL.TicketBLL.printTicketRecebivel(recebiveisUI.financeiroCaixa, listFinancConta, this.selCliente, recebiveisUI.Troco, configTela.Numero_Vias_Impressao, false, null);

                        if (recebiveisUI.blnTrocoCredito)
                            BLL.Financeiro_ContaBLL.imprimirCreditoCliente(BLL.Financeiro_ContaBLL.getCreditoClienteFromFinanceiroCaixa(recebiveisUI.financeiroCaixa.Ide));
                    }
                }
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
            finally { BLL.BridgeBLL.changeToBridgeIfBridgeOn(); }
        }
    }
}

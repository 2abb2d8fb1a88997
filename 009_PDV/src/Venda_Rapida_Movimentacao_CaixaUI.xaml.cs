/*
 * A point-of-sale dialog that records a cash movement for the open till: a cash entry, a plain
 * withdrawal, a withdrawal that also creates a paid bill, a customer credit, or a Pix cash-out.
 * The constructor's entrada flag picks the layout: entry mode shows the description and Pix
 * buttons, and withdrawal mode shows the feature buttons. Buttons, shortcut keys and Enter in the
 * description box all go through confirmForm, which validates the form and dispatches to one
 * business-layer transaction by movement type. A successful call sets DialogResult, which closes
 * the window, but the Closing handler can cancel that close while the PDV's cash-withdrawal limit
 * blocks withdrawal windows.
 */
using BLL;
using MibeVio;
using MibeVio.Comercial;
using MibeVio.CRM;
using MibeVio.Financeiro;
using MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs;
using Entity;
using Entity.Configs;
using Entity.Factory;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Entity.Configs.Cli_For_Search_Config;
using DevExpress.Xpf.WindowsUI;
using static Entity.Tela;
using Util.Extensions;
using Util.Exceptions;
using Util;
using static Entity.Keys;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;
using FiltrarCaixa = Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa;
using FiltrarCartaoPixEnumerator = Entity.Enumerators.FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator;

namespace PDV
{
    /// <summary>
    /// Venda_Rapida_Movimentacao_CaixaUI.xaml
    /// </summary>
    public partial class Venda_Rapida_Movimentacao_CaixaUI : DevExpress.Xpf.Core.DXWindow, IDisposable
    {
        public decimal dcmRecebido = 0;
        public Financeiro_CaixaWrapper.TipoMovimentacaoCaixa tipoMovimentacao;
        /// <summary>
        /// Chosen once by the constructor, it decides which layout configTela shows and which
        /// movement type Confirm, F2 and Enter map to.
        /// </summary>
        bool entrada = false;
        public string descricao;
        /// <summary>
        /// Starts as an empty Cli_For whose Codigo of 0 means no supplier; validGerarConta rejects
        /// that value.
        /// </summary>
        public Cli_For selFornecedor = new Cli_For();
        /// <summary>
        /// Same convention as selFornecedor: a Codigo of 0 means no account plan is chosen.
        /// </summary>
        public PlanoConta1 selPlano_Conta = new PlanoConta1();
        Venda_RapidaUI vendaRapidaUI;
        public bool imprimir = true;

        Funcionario funcionarioLiberou = new Funcionario();
        private Caixa caixa = new Caixa();
        private Movimento movimento = new Movimento();
        /// <summary>
        /// Set only by ativaPixSaque, and reset by configBotoes; while true, Confirm, F2 and Enter
        /// route to PIX_SAQUE instead of ENTRADA or RETIRADA_COM_CONTA.
        /// </summary>
        private bool pixSaque = false;

        public Venda_Rapida_Movimentacao_CaixaUI(bool entrada, Funcionario funcionarioLiberou, Caixa caixa, Movimento movimento, Venda_RapidaUI vendaRapidaUI)
        {
            InitializeComponent();
            this.vendaRapidaUI = vendaRapidaUI;

            // The print checkbox can only be unticked by a user with the matching permission;
            // without it the control is disabled and keeps its XAML default.
            chkImprimir.IsEnabled = PermissionValidatorBLL.valPermissaoBool(Tela.DesmarcarOpçãoImprimirPDV, TipoPermissionEnumerator.Permitir);
            atualizaSaldo();
            this.entrada = entrada;
            this.funcionarioLiberou = funcionarioLiberou;
            this.caixa = caixa;
            this.movimento = movimento;
            // configBotoes ends by calling configTela, so it must run after entrada is assigned or
            // the layout would always use the withdrawal branch.
            configBotoes();
        }

        /// <summary>
        /// Shows the user's last cash balance only with the permission to see it; without it the
        /// balance row is collapsed. Closing calls this again when the withdrawal limit blocks a
        /// close.
        /// </summary>
        void atualizaSaldo()
        {
            if (PermissionValidatorBLL.valPermissaoBool(PodeVerSaldoNoFechamentoCaixa, TipoPermissionEnumerator.Permitir))
            {
                liSaldoDinheiro.Visibility = Visibility.Visible;
                txtSaldoDinheiro.EditValue = Financeiro_CaixaBLL.getUltimoSaldoDinheiroCaixaUsuario();
            }
            else
            {
                liSaldoDinheiro.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Each button gets a ButtonsPDV with its label, the shortcut text shown to the user
        /// (handled in DXWindow_KeyUp) and an image path. It then clears the Pix flag and lays the
        /// screen out.
        /// </summary>
        void configBotoes()
        {
            btnRetirada.Content = new ButtonsPDV
            {
                Descricao = "Enviar para caixa destino",
                Shortcut = "F3",
                getUriImagemTipo = "/Resources/img/pdv/airplane.png"
            };
            btnRetiradaComConta.Content = new ButtonsPDV
            {
                Descricao = "Gerar Conta",
                Shortcut = "CTRL + G",
                getUriImagemTipo = "/Resources/img/pdv/auction.png"
            };
            btnGerarCredito.Content = new ButtonsPDV
            {
                Descricao = "Gerar crédito cliente",
                Shortcut = "CTRL + L",
                getUriImagemTipo = "/Resources/img/pdv/user-plus.png"
            };

            btnRetiradaPixSaque.Content = new ButtonsPDV
            {
                Descricao = "Pix saque",
                Shortcut = "CTRL + P",
                getUriImagemTipo = "/Resources/img/pdv/8.png"
            };


            pixSaque = false;

            configTela();
        }

        void configTela()
        {
            // Every optional section is collapsed first so the branches below only need to reveal
            // what their mode uses.
            layBtnFeatures.Visibility = layBtnActions.Visibility = layInfoEntrada.Visibility = liValorCreditadoPixSaque.Visibility = Visibility.Collapsed;
            if (entrada)
            {
                layBtnActions.Visibility = liDescricao.Visibility = layBtnPixSaque.Visibility = Visibility.Visible;
            }
            else
            {
                layBtnFeatures.Visibility = Visibility.Visible;
                btnRetiradaPixSaque.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Validation throws ExceptionFP before any transaction runs, so a failed check leaves the
        /// till untouched and the window open. RETIRADA and ENTRADA share one BLL call that takes
        /// the type as an argument.
        /// </summary>
        void confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa tipo)
        {
            validForm();

            if (tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA_COM_CONTA))
            {
                // Only the bill-generating withdrawal needs description, supplier and account
                // plan; other types may leave them blank.
                validGerarConta();
            }

            if (tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA) ||
                tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.ENTRADA))
            {
                Financeiro_CaixaBLL.aplicarMovimentacaoTransaction(txtValorTotal.getDecimalValue(), tipo, funcionarioLiberou, Login.get.CaixaMov, chkImprimir.IsChecked.Value, txtDescricao.getStringValue());
            }
            else if (tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA_COM_CONTA))
            {
                Financeiro_CaixaBLL.efetuarRetiradaComContaPagaTransaction(Login.get.CaixaMov, selFornecedor, caixa, selPlano_Conta, txtDescricao.getStringValue(), txtValorTotal.getDecimalValue(), funcionarioLiberou, chkImprimir.IsChecked.Value);
            }
            else if (tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.GERAR_CREDITO) &&
                (PermissionValidatorBLL.valPermissaoBool(Gerar_Credito_Via_Entrada_PDV, TipoPermissionEnumerator.Permitir) ||
                vendaRapidaUI.callLiberarPassword(Gerar_Credito_Via_Entrada_PDV, TipoPermissionEnumerator.Permitir, false, false, "")))
            {
                Financeiro_ContaBLL.gerarCreditoCliente(funcionarioLiberou, txtValorTotal.getDecimalValue(), movimento.Cli_For, caixa, Login.get.CaixaMov, chkImprimir.IsChecked.Value, txtDescricao.getStringValue());
            }
            else if (tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.GERAR_CREDITO))
            {
                return;
            }
            else if (tipo.Equals(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.PIX_SAQUE))
            {
                callPixSaque();
            }

            // Reached only when no branch threw or returned; setting it closes the dialog and
            // reports success to the caller.
            DialogResult = true;
        }

        /// <summary>
        /// Checks run in field order, and the first missing field receives focus before the
        /// exception is thrown, so the user lands on the field to fix.
        /// </summary>
        private void validGerarConta()
        {
            if (string.IsNullOrEmpty(txtDescricao.Text))
            {
                txtDescricao.Focus();
                throw new ExceptionFP("Descrição é obrigatório");
            }

            if (selFornecedor.Codigo.Equals(0))
            {
                txtFornecedor.Focus();
                throw new ExceptionFP("Fornecedor é obrigatório");
            }

            if (selPlano_Conta.Codigo.Equals(0))
            {
                txtPlano.Focus();
                throw new ExceptionFP("Plano de Contas é obrigatório");
            }
        }

        void validForm()
        {
            // Zero or negative amounts are rejected for every movement type, Pix included.
            if (txtValorTotal.getDecimalValue() <= 0)
                throw new ExceptionFP("Valor deve ser maior que zero");

            // Refuses any movement when the logged-in till movement is already closed for the PDV
            // filter.
            if (Financeiro_Caixa_MovBLL.isCloseCaixaMov(Login.get.CaixaMov.Ide, FiltrarCaixa.PDV))
                throw new ExceptionFP("Não tem caixa aberto!");
        }

        /// <summary>
        /// Does not save anything: it swaps the feature buttons for the supplier and plan fields
        /// and the Confirm button. The later Confirm, with entrada and pixSaque both false, then
        /// sends RETIRADA_COM_CONTA.
        /// </summary>
        void callRetiradaComConta()
        {
            try
            {
                layBtnFeatures.Visibility = Visibility.Collapsed;
                layInfoEntrada.Visibility = layBtnActions.Visibility = Visibility.Visible;
            }
            catch (Exception) { throw; }
        }

        #region Metodos do DIALOG
        private void btnRetirada_Click(object sender, EventArgs e)
        {
            try
            {
                confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA);
            }
            catch (ExceptionFP ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Warning, true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Error, true);
            }
        }

        private void btnRetiradaComConta_Click(object sender, EventArgs e)
        {
            try
            {
                callRetiradaComConta();
            }
            catch (ExceptionFP ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Warning, true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Error, true);
            }
        }

        private void btnGerarCredito_Click(object sender, EventArgs e)
        {
            try
            {
                confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.GERAR_CREDITO);
            }
            catch (ExceptionFP ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Warning, true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Error, true);
            }
        }

        private void btnPixSaque_Click(object sender, EventArgs e) => ativaPixSaque();

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mapping: entry mode without Pix gives ENTRADA, an active Pix cash-out gives
                // PIX_SAQUE, and withdrawal mode gives RETIRADA_COM_CONTA, because Confirm is only
                // visible there after Gerar Conta.
                if (entrada && !pixSaque)
                {
                    confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.ENTRADA);
                }
                else if (pixSaque)
                {
                    confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.PIX_SAQUE);
                }
                else
                {
                    confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA_COM_CONTA);
                }
            }
            catch (ExceptionFP ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Warning, true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Error, true);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void Dispose()
        {
        }

        #endregion

        #region KeyUps

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtValorTotal.Focus();
        }
        /// <summary>
        /// Shortcuts only fire when the section holding their button is visible, so each key
        /// matches what is on screen. Unlike the button handlers, all failures here, ExceptionFP
        /// included, show as error boxes.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Escape))
                {
                    Close();
                }
                else if (e.Key == Key.F2 && layBtnActions.Visibility.Equals(Visibility.Visible))
                {
                    if (entrada && !pixSaque)
                    {
                        confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.ENTRADA);
                    }
                    else if (pixSaque)
                    {
                        confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.PIX_SAQUE);
                    }
                    else
                    {
                        confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA_COM_CONTA);
                    }
                }
                else if (e.Key == Key.F3 && layBtnFeatures.Visibility.Equals(Visibility.Visible))
                {
                    confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA);
                }
                else if (e.Key == Key.G &&
                    Keyboard.Modifiers == ModifierKeys.Control &&
                    layBtnFeatures.Visibility.Equals(Visibility.Visible))
                {
                    callRetiradaComConta();
                }
                else if (e.Key == Key.L &&
                    Keyboard.Modifiers == ModifierKeys.Control &&
                    layBtnFeatures.Visibility.Equals(Visibility.Visible))
                {
                    confirmForm(Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.GERAR_CREDITO);
                }
                else if (e.Key.Equals(Key.P)
                    && Keyboard.Modifiers.Equals(ModifierKeys.Control)
                    && layBtnPixSaque.Visibility.Equals(Visibility.Visible))
                {
                    ativaPixSaque();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), System.Windows.MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Enter in the amount box moves on to the description instead of confirming.
        /// </summary>
        private void txtValorTotal_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Enter))
                {
                    txtDescricao.focusAndSelectAll();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Enter in the Pix credited-amount box only moves focus to Confirm, so the user still
        /// confirms explicitly.
        /// </summary>
        private void txtValorCreditado_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Enter))
                {
                    btnConfirmar.Focus();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion

        #region SearchTextBox

        #region Fornecedor

        /// <summary>
        /// The Down arrow opens the supplier search, just like the search button.
        /// </summary>
        private void txtFornecedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                callSearchFornecedor(txtFornecedor.Text);
        }

        private void searchFornecedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchFornecedor(txtFornecedor.Text);
        }

        /// <summary>
        /// Resolves the typed code into a supplier and checks access to that person. On any failure
        /// the selection becomes an empty Cli_For, so a bad code later fails validGerarConta as
        /// missing.
        /// </summary>
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selFornecedor = Cli_ForBLL.get(txtFornecedor.getLongValue());
                Cli_ForBLL.isValidAcessarPessoa(selFornecedor);
                fillFornecedor();
            }
            catch (Exception ex)
            {
                selFornecedor = new Cli_For();
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// A Codigo of 0 would otherwise display as "0"; the box is cleared so an unset supplier
        /// looks empty.
        /// </summary>
        void fillFornecedor()
        {
            txtFornecedor.Text = selFornecedor.Codigo.ToString();
            lblCliente__Nome.Label = selFornecedor.Nome;
            if (selFornecedor.Codigo.Equals(0))
                txtFornecedor.Text = string.Empty;
        }

        /// <summary>
        /// Only suppliers are offered. Cancelling the search clears any earlier selection rather
        /// than keeping it.
        /// </summary>
        void callSearchFornecedor(string start_filtro)
        {
            try
            {
                Cliente_SearchUI form = new Cliente_SearchUI(new Cli_For(), new Movimento(), false, false, Cli_For.TIPO.FORNECEDOR, WINDOWS_CLI_FOR_SEARCH.PADRAO, false, null);
                form.Owner = this;
                bool ok = form.ShowDialog().Value;
                if (ok)
                {
                    selFornecedor = form.selectedObject;
                }
                else
                {
                    selFornecedor = new Cli_For();
                }
                fillFornecedor();
            }
            catch (Exception) { throw; }
        }
        #endregion

        #region plano conta

        void fillPlano()
        {
            txtPlano.Text = selPlano_Conta.Codigo.ToString();
            lblPlano__Nome.Label = selPlano_Conta.Nome;
            if (selPlano_Conta.Codigo.Equals(0))
                txtPlano.Text = string.Empty;
        }

        /// <summary>
        /// Only outgoing (SAIDA) account plans for the PDV are offered. The result is taken
        /// whatever way the dialog closed, and fillPlano shows it.
        /// </summary>
        void callSearchPlano(string start_filtro)
        {
            using (PlanoConta1UISearch form = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.SAIDA, Keys.TIPO.PDV))
            {
                form.ShowDialog();
                selPlano_Conta = form.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                callSearchPlano(txtPlano.Text);
        }
        /// <summary>
        /// Empty or non-numeric text gives an empty plan; a numeric code is looked up among
        /// outgoing plans only. For example, "12a" fails TryParse and clears the selection.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtPlano.Text))
            {
                if (int.TryParse(txtPlano.Text, out _))
                    selPlano_Conta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), Entity.PlanoConta3.TIPO.SAIDA);
                else
                    selPlano_Conta = new PlanoConta1();
            }
            else
            {
                selPlano_Conta = new PlanoConta1();
            }

            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }
        #endregion

        #endregion

        #region Auxiliares
        /// <summary>
        /// With okOnly the box has an OK button and returns true when OK is pressed; otherwise
        /// Yes/No returns true only for Yes. Every caller here uses okOnly true.
        /// </summary>
        public bool mensagemPdv(string msg, MessageBoxImage img = MessageBoxImage.None, bool okOnly = false)
        {
            MessageBoxResult ret;
            if (okOnly)
            {
                ret = WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, msg, MessageBoxButton.OK, img, MessageBoxResult.None);
            }
            else
            {
                ret = WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, msg, MessageBoxButton.YesNo, img, MessageBoxResult.None);
            }
            // Example: okOnly false and the user picks No gives ret No, so the result is false.
            return okOnly == false ? ret == MessageBoxResult.Yes : ret == MessageBoxResult.OK;
        }
        #endregion

        /// <summary>
        /// While the bill fields are visible, Enter moves on to the supplier box. In entry mode
        /// Enter confirms at once, as Pix or entry by the flag. A plain withdrawal ignores Enter
        /// here.
        /// </summary>
        private void txtDescricao_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Enter) && layInfoEntrada.Visibility.Equals(Visibility.Visible))
                {
                    txtFornecedor.focusAndSelectAll();
                }
                else if (e.Key.Equals(Key.Enter) && entrada)
                {
                    confirmForm(pixSaque ? Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.PIX_SAQUE : Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.ENTRADA);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Runs on every close attempt, including the one caused by setting DialogResult. A PDV
        /// with the withdrawal limit blocked cannot close a withdrawal window: the balance is
        /// refreshed, the amount zeroed, the close cancelled and the reason shown in the status
        /// bar.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                bStatus.resetContent();

                if (Login.get.isPdv() && Login.get.PDV.isBloquearSangriaAtingida() && !entrada)
                {
                    atualizaSaldo();
                    txtValorTotal.EditValue = 0M;
                    e.Cancel = true;
                    // Thrown only to reach the catch below, which writes the message to the status
                    // bar instead of a message box.
                    throw new ExceptionFP("Limite de saldo em dinheiro no caixa atingido");
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Needs both amounts nonzero and the credited amount at least the debited amount. For
        /// example, debited 100 with credited 98 is rejected, while credited 105 passes. These
        /// checks throw a plain Exception, which the caller shows as an error.
        /// </summary>
        void callPixSaque()
        {
            try
            {
                if (txtValorTotal.getDecimalValue().isZero() || txtValorCreditado.getDecimalValue().isZero())
                    throw new Exception("É obrigatório informar o valor do pix saque");

                if (txtValorCreditado.getDecimalValue() < txtValorTotal.getDecimalValue())
                    throw new Exception("Valor creditado menor que valor debitado do pix saque");

                Movimento_Financeiro movimentoFinanceiro = new Movimento_Financeiro();

                FormaPagamento formaPagamentoSelected = new FormaPagamento();

                // Only cash-terms card or Pix payment methods are listed. The TEF step runs only
                // when the chosen method has an Ide and is TEF; otherwise the transaction below
                // gets an empty Movimento_Financeiro.
                using (FormaPagamentoUISearch formSearch = new FormaPagamentoUISearch(string.Empty, true, FiltrarCartaoPixEnumerator.AVISTA))
                {
                    formSearch.ShowDialog();
                    formaPagamentoSelected = formSearch.selectedObject;

                    if (formaPagamentoSelected.Ide.isNotEmpty() && formaPagamentoSelected.isTef())
                    {
                        // The electronic record is built for the credited amount with today's
                        // date, not for the debited amount.
                        movimentoFinanceiro = MovimentoFinanceiroFactory.createMovimentoFinanceiroPix(
                            txtValorCreditado.getDecimalValue(),
                            formaPagamentoSelected.AdministradoraCartao,
                            DateTime.Now.Date,
                            1);

                        SaidaUI_EnviarTEF tefForm = new SaidaUI_EnviarTEF(movimento, formaPagamentoSelected,
                        txtValorCreditado.getDecimalValue(), Movimento_Financeiro.TIPO.SANGRIA_PIX_ELETRONICO, false, true, 0M,
                        chkImprimir.IsChecked.Value, false, movimentoFinanceiro, true);

                        Window win = MibeVio.App.criaWindow(tefForm, this);

                        // A refused or cancelled TEF window aborts before the till transaction,
                        // and the TEF status text is added to the message.
                        if (!win.ShowDialog().Value)
                            throw new ExceptionFP("Operação de TEF não autorizada." + Environment.NewLine + tefForm.strStatus);
                    }
                }

                // The cash-out is recorded against the PDV's default customer with both amounts
                // and the card administrator of the chosen method.
                BLL.Financeiro_Caixa_MovBLL.pixSaqueTransaction(Login.get.CaixaMov,
                                                                funcionarioLiberou,
                                                                txtValorCreditado.getDecimalValue(),
                                                                txtValorTotal.getDecimalValue(),
                                                                txtDescricao.getStringValue(),
                                                                movimentoFinanceiro,
                                                                Cli_ForBLL.get(Login.get.PDV.ClientePadrao),
                                                                formaPagamentoSelected.AdministradoraCartao,
                                                                chkImprimir.IsChecked.Value);
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
                throw;
            }
        }
        /// <summary>
        /// If the permission check throws, the error box appears and the layout and flag stay
        /// unchanged. Otherwise the Pix button hides, the credited field appears prefilled with the
        /// current total, and only permitted users may edit it.
        /// </summary>
        void ativaPixSaque()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(PermiteRealizarPixSaque, TipoPermissionEnumerator.Permitir, null);

                layBtnPixSaque.Visibility = Visibility.Collapsed;
                liValorCreditadoPixSaque.Visibility = Visibility.Visible;
                txtValorCreditado.EditValue = txtValorTotal.getDecimalValue();
                txtValorCreditado.IsEnabled = PermissionValidatorBLL.valPermissaoBool(PermiteAlterarValorCreditadoPixSaque, TipoPermissionEnumerator.Permitir);

                pixSaque = true;
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Error, true);
            }
        }
    }
}

/*
 * Opens a cash register: the user picks a register, enters the opening float and an optional note,
 * and confirms with their password before the opening is recorded. The constructor preselects the
 * user's default register and reads the expected float from the last movement saved on this
 * machine's MAC address, which `defineTela` and `valid` both depend on. `confirmForm` revalidates
 * the password, checks the balance rules, fills `selObject`, optionally zeroes pending back-office
 * values in the same transaction as the opening, then prints a receipt and opens the drawer.
 * Callers read `selObject` and `abrirConfiguracoes` after the dialog closes.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Financeiro.CaixaUIs.CommonUIs;
using MibeVio.KeyboardsUIs;

namespace MibeVio.Financeiro.CaixaUIs
{
    public partial class AberturaCaixa : DXWindow
    {
        /// <summary>
        /// Expected opening float, taken from `FundoProximaAbertura`; zero means there is no
        /// expectation, so `valid` skips the balance comparison and `defineTela` leaves the
        /// expected field hidden.
        /// </summary>
        private decimal fundoAberturaEsperada = 0;

        /// <summary>
        /// Filled only inside `confirmForm`, just before saving, so its values are meaningful only
        /// after `DialogResult` comes back true from a real opening.
        /// </summary>
        public Financeiro_Caixa_Mov selObject;
        /// <summary>
        /// Set only by `callConfigurar`, which also returns `DialogResult` true, so callers must
        /// test this flag to tell a settings request from an actual opening.
        /// </summary>
        public bool abrirConfiguracoes;

        private Funcionario user;
        private Caixa selCaixa;
        private bool modoTouch;

        public AberturaCaixa(Funcionario user, bool touch = false, bool showConfig = false)
        {
            InitializeComponent();
            // Without the permission the checkbox keeps whatever state the XAML gives it and the
            // user cannot change it.
            chkImprimir.IsEnabled = PermissionValidatorBLL.valPermissaoBool(Tela.DesmarcarOpçãoImprimirPDV);

            selObject = new Financeiro_Caixa_Mov();
            this.user = user;
            modoTouch = touch;

            layVisualizaObs.Visibility = System.Windows.Visibility.Collapsed;

            // Must run before the focus choice below, because it is what disables `layCaixa` when
            // the user has a default register.
            this.iniciaInfoCaixa();
            this.abrirConfiguracoes = false;

            btnConfig.Visibility = showConfig ? Visibility.Visible : Visibility.Collapsed;

            // Must be read before `defineTela`, which shows and prefills this value.
            fundoAberturaEsperada = Financeiro_Caixa_MovBLL.getLastByMachineMac(Login.get.Machine_Mac).FundoProximaAbertura;

            defineTela();

            if (layCaixa.IsEnabled)
                txtCaixa.Focus();
            else
                txtValorTotal.Focus();
        }

        /// <summary>
        /// A nonzero `Caixa_Padrao` means the user is bound to a register, so it is filled in and
        /// the register field is locked.
        /// </summary>
        private void iniciaInfoCaixa()
        {
            if (user.Caixa_Padrao != 0)
            {
                selCaixa = user.CaixaPadrao;

                fillCaixa();

                layCaixa.IsEnabled = false;
                txtValorTotal.Focus();
            }

            txtCaixa.Focus();
        }

        /// <summary>
        /// A register with code 0 stands for "none selected", so the code box is cleared instead of
        /// showing "0"; the note field is shown only for registers that allow notes.
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;

            if (selCaixa.Codigo == 0)
                txtCaixa.Text = string.Empty;

            layVisualizaObs.Visibility = selCaixa.VisualizaObservacao.toVisibility();
        }

        /// <summary>
        /// Any exception from these steps is shown in the status bar and leaves the dialog open;
        /// the splash screen is hidden in `finally` whether or not it was shown.
        /// </summary>
        private void confirmForm()
        {
            try
            {
                // The password is checked again here, since the field can change after the confirm
                // button was enabled.
                validaSenha();

                decimal saldoInicial = txtValorTotal.getDecimalValue();

                this.valid(saldoInicial);

                selObject.FundoAberturaAtual = saldoInicial;
                selObject.FundoAberturaEsperada = fundoAberturaEsperada;
                selObject.FilialObj = Login.get.copyFilial;
                selObject.CaixaObj = selCaixa;
                selObject.Abertura_UsuarioObj = Login.get.copyUser;
                selObject.Abertura = DateTime.Now;
                selObject.Mov_Caixa = Financeiro_Caixa_MovBLL.nextMov_Caixa();
                selObject.MachineName = Login.get.Machine_Name;
                selObject.SaveMachineMac = Login.get.Machine_Mac;

                // True when the register has pending values from back-office movements; in that
                // case the opening is validated against them before the user is asked anything.
                bool needsZerar = Financeiro_Caixa_MovBLL.needsZerarCaixa(selObject);

                if (needsZerar)
                    Financeiro_Caixa_MovBLL.isValidToOpen(selObject, saldoInicial);

                // Answering No does nothing further: no save happens and the dialog stays open.
                if (!needsZerar || MessageBox.Show("Existem valores pendentes de movimentos realizados no retaguarda neste caixa." +
                           " Deseja zerar esses valores antes da abertura?", "Zerar caixa", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                {
                    // The permission check for zeroing applies only when there is something to
                    // zero.
                    if (needsZerar)
                        PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteZerarCaixaRetarguardaAbertura, TipoPermissionEnumerator.Permitir);

                    DXSplashScreen.Show<MibeVio.SplashScreen_View>();

                    // Zeroing, when needed, and the opening are done by one call, so the flag
                    // decides whether the zeroing step runs.
                    Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(needsZerar, selObject, saldoInicial, txtObs.getStringValue());

                    // The opening is already saved at this point, so printing or drawer errors are
                    // only reported and do not stop `DialogResult` from being set.
                    try
                    {
                        if (chkImprimir.IsChecked.Value)
                            TicketBLL.printTermica_ComprovanteFundoTroco(selObject, selObject.Abertura_UsuarioObj, saldoInicial);

                        BLL.WinSpool.Driver.AcionaGavetaNF();
                    }
                    catch (Exception ex)
                    {
                        bStatus.Content = "Erro ao imprimir: " + ex.getExceptionMessage();
                    }

                    base.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Rules in order: a register is required; then, if an expected float exists and the
        /// entered value differs (for example, expected 100.00 and entered 90.00), the user needs
        /// the permission or a supervisor password; an expected value of 0 accepts any amount. The
        /// negative permission check runs last.
        /// </summary>
        private void valid(decimal saldoInicial)
        {
            if (selCaixa.Codigo.isZero())
                throw new ExceptionFP("O caixa é obrigatório.");

            if (!saldoInicial.Equals(fundoAberturaEsperada) && fundoAberturaEsperada.isNotZero() &&
                !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAbrirCaixaComSaldoDiferenteDoEsperado, TipoPermissionEnumerator.Permitir) &&
                !this.callLiberarSenhaAberturaDivergente(Tela.PermiteAbrirCaixaComSaldoDiferenteDoEsperado))
                throw new ExceptionFP("Saldo inicial diferente do esperado");

            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPodeAbrirCaixaPdv, TipoPermissionEnumerator.Permitir);
        }

        /// <summary>
        /// With the permission and a nonzero expectation, both the read-only expected field and the
        /// input start at the expected value, so an unchanged entry passes `valid`.
        /// </summary>
        private void defineTela()
        {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.PermiteVisualizarValorEsperadoNaAbertura) && fundoAberturaEsperada.isNotZero())
            {
                llyValorEsperado.Visibility = Visibility.Visible;
                txtValorEsperado.EditValue = txtValorTotal.EditValue = fundoAberturaEsperada;
            }
        }

        /// <summary>
        /// Opens the sales password dialog for the given screen permission and returns whether it
        /// validated.
        /// </summary>
        public bool callLiberarSenhaAberturaDivergente(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser uiExigeSenhaU = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
            uiExigeSenhaU.ShowDialog();
            return uiExigeSenhaU.blnValidado;
        }

        /// <summary>
        /// The search result is assigned whatever the dialog returns, and `fillCaixa` then shows or
        /// clears it based on its code.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search q = new CaixaUI_Search(start_filtro))
            {
                bool? resultOpen = q.ShowDialog();
                this.selCaixa = q.selectedObject;

                fillCaixa();
            }
        }

        /// <summary>
        /// Empty or non-numeric input, such as "12a", resets to an empty `Caixa` (code 0) and
        /// clears both the code and the name.
        /// </summary>
        private void buscaCaixa()
        {
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                int codigo;

                if (int.TryParse(txtCaixa.Text, out codigo))
                {
                    // A lookup that yields code 0 also clears the code box.
                    this.selCaixa = CaixaBLL.get(txtCaixa.getIntValue());

                    lblCaixa__Nome.Label = selCaixa.Nome;

                    if (selCaixa.Codigo == 0)
                        txtCaixa.Text = string.Empty;
                }
                else
                {
                    this.selCaixa = new Caixa();

                    lblCaixa__Nome.Label = string.Empty;
                    txtCaixa.Text = string.Empty;
                }
            }
            else
            {
                this.selCaixa = new Caixa();

                lblCaixa__Nome.Label = string.Empty;
                txtCaixa.Text = string.Empty;
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this.callSearchCaixa(this.txtCaixa.Text);
            }
        }

        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            this.buscaCaixa();
            // Runs after the lookup so the note field visibility follows the newly selected
            // register.
            this.fillCaixa();
        }

        private void txtSenha_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                    validaSenha();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Compares the stored `CryptoSenha` with the typed password without regard to case; a
        /// match enables and focuses Confirm, a mismatch selects the text and throws.
        /// </summary>
        private void validaSenha()
        {
            if (this.user.CryptoSenha.ToUpper().Equals(this.txtSenha.Password.ToUpper()))
            {
                btnConfirmar.IsEnabled = true;
                btnConfirmar.Focus();
                bStatus.Content = string.Empty;
            }
            else
            {
                txtSenha.SelectAll();
                throw new Exception("A senha está incorreta");
            }
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 confirms only once the password has enabled the button.
            if ((e.Key == Key.F2) && (btnConfirmar.IsEnabled == true))
                confirmForm();
            else if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchCaixa(this.txtCaixa.Text);
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = false;
            base.Close();
        }

        private void txtCaixa_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) && (!txtCaixa.Text.Equals(string.Empty)))
            {
                txtValorTotal.Focus();
            }
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            callConfigurar();
        }

        /// <summary>
        /// Public so callers can request the settings path; it closes the dialog with
        /// `DialogResult` true and `abrirConfiguracoes` set.
        /// </summary>
        public void callConfigurar()
        {
            this.abrirConfiguracoes = true;
            this.DialogResult = true;
            this.Close();
        }

        private void txtCaixa_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            callTecladoVirtual();
        }

        private void txtValorTotal_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            callTecladoNumerico();
        }

        private void txtSenha_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            callTecladoSenha();
        }

        #region Acciones dos botões Touch
        /// <summary>
        /// The touch helpers do nothing unless the window was opened in touch mode.
        /// </summary>
        private void callTecladoVirtual()
        {
            try
            {
                if (modoTouch)
                    CommonVr.startVirtualKeyboard();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callTecladoNumerico()
        {
            if (modoTouch)
            {
                Teclado_Numerico tecladoNumerico = new Teclado_Numerico("n2");

                tecladoNumerico.ShowDialog();

                // The value is copied only when the keypad returned true.
                if (tecladoNumerico.DialogResult == true)
                    txtValorTotal.EditValue = tecladoNumerico.Valor;
            }
        }

        private void callTecladoSenha()
        {
            if (modoTouch)
            {
                Teclado_Password q = new Teclado_Password();
                q.ShowDialog();

                if (q.DialogResult == true)
                {
                    // The password is validated right away; errors go to a message box rather than
                    // the status bar.
                    txtSenha.Text = q.password;

                    try
                    {
                        validaSenha();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.getExceptionMessage());
                    }
                }
            }
        }
        #endregion

        private void btiDinheiro_Click(object sender, RoutedEventArgs e)
        {
            callCalcularCampo();
        }

        /// <summary>
        /// A confirmed money count replaces the opening value with the counted total; this is
        /// reached from the button or from F3.
        /// </summary>
        private void callCalcularCampo()
        {
            try
            {
                using (MibeVio.Financeiro.CaixaUIs.CommonUIs.ContagemDinheiroUI q = new MibeVio.Financeiro.CaixaUIs.CommonUIs.ContagemDinheiroUI() { Owner = this })
                {
                    if (q.ShowDialog().Value)
                    {
                        txtValorTotal.EditValue = q.getValorTotal();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void txtValorTotal_KeyUp(object sender, KeyEventArgs e)
        {
            // Return moves to the note field only when the register shows it; otherwise it goes to
            // the password field.
            if (e.Key.Equals(Key.Return))
                if (selCaixa.VisualizaObservacao)
                    txtObs.Focus();
                else
                    txtSenha.Focus();
            else if (e.Key.Equals(Key.F3))
                callCalcularCampo();
        }

        private void txtObservacao_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                txtSenha.Focus();
        }

        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            // The handler is attached only after first render, so key releases before then do not
            // move focus or open the money counter.
            txtValorTotal.KeyUp += txtValorTotal_KeyUp;
        }
    }
}

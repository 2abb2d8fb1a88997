/*
 * Closes a cash register session (a Financeiro_Caixa_Mov). It loads the register and the user who
 * opened the session, and shows or hides each payment-kind row according to the register's
 * settings. It also shows the current balances when the user has the permission for them. The
 * operator enters the counted amounts by typing, with touch keypads or with counting dialogs, and
 * Enter moves between fields. The opening user's password must match before the confirm button is
 * enabled. Confirming sends every amount, the note and the next-opening balance to the closing
 * transaction and returns DialogResult true, with the print choice in imprimir.
 */
#region Usings/NameSpaces

using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Printing;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using System.Windows.Threading;
using System.Windows.Interop;
using Util.Extensions;
using WpfKb.Controls;
using System.Data;
using System.Windows;
using System;
using WinSpool = BLL.WinSpool;
using MibeVio.Financeiro.CaixaUIs.CommonUIs;
using MibeVio.KeyboardsUIs;

#endregion

namespace MibeVio.Financeiro.CaixaUIs.PDVsUIs
{
    public partial class FechamentoCaixaUI : ThemedWindow
    {
        #region Vars

        /// <summary>
        /// The session being closed. The constructor sets it, and it is passed unchanged to the
        /// closing transaction.
        /// </summary>
        public Entity.Financeiro_Caixa_Mov selObject;
        /// <summary>
        /// Loaded from selObject.Caixa. Its Confere flags decide which rows appear, and its other
        /// flags drive the next-opening balance rules.
        /// </summary>
        Entity.Caixa             selCaixa;
        /// <summary>
        /// The user who opened the session. validaSenha compares the typed password against this
        /// user's stored password.
        /// </summary>
        Entity.Funcionario        selUser;
        /// <summary>
        /// When true, clicking a field opens an on-screen keypad instead of relying on the physical
        /// keyboard.
        /// </summary>
        bool modoTouch;
        /// <summary>
        /// Read by the caller after the dialog closes. confirmForm overwrites it from chkImprimir
        /// only after the transaction succeeds, so a failed close leaves the old value.
        /// </summary>
        public bool imprimir = true;

        #endregion

        #region Construtores

        /// <summary>
        /// The order matters. selCaixa must be loaded before fillCaixa and defineTela read it, and
        /// defineTela must run before setaFocoFirstTxtVisivel because the focus choice depends on
        /// the visibility set there.
        /// </summary>
        public FechamentoCaixaUI(Entity.Financeiro_Caixa_Mov obj, bool touch = false)
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            // Only users holding this permission can toggle the print checkbox. For everyone else
            // it is disabled.
            chkImprimir.IsEnabled = PermissionValidatorBLL.valPermissaoBool(Tela.DesmarcarOpçãoImprimirPDV, TipoPermissionEnumerator.Permitir);

            selObject = obj;
            selCaixa  = CaixaBLL.get(selObject.Caixa);
            selUser   = FuncionarioBLL.get(selObject.Abertura_Usuario__Ide);
            modoTouch = touch;

            fillCaixa();
            defineTela();
            setaFocoFirstTxtVisivel();
            // This runs outside any try block, so an exception thrown here propagates out of the
            // constructor and the window is never shown.
            CaixaBLL.isvalidFecharCaixa(selCaixa);
            
            WinSpool.Driver.AcionaGavetaNF();
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Shows the register code and name. The balance group is made visible and filled only when
        /// the user may see balances; otherwise it is collapsed.
        /// </summary>
        void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;

            if (PermissionValidatorBLL.valPermissaoBool(Tela.PodeVerSaldoNoFechamentoCaixa, TipoPermissionEnumerator.Permitir))
            {
                lygDisponivel.Visibility = System.Windows.Visibility.Visible;
                // Fetches the latest balance for this session's Ide, with one value per payment
                // kind. Each value is copied into its matching display field below.
                SaldoFinalCaixaMovViewModel saldoCaixaMov = Financeiro_CaixaBLL.getUltimoSaldoByCaixaMov(selObject.Ide, false);

                txtVisualizaDinheiro.EditValue = saldoCaixaMov.Dinheiro;
                txtVisualizaCheque.EditValue = saldoCaixaMov.Cheque;
                txtVisualizaCartaoCred.EditValue = saldoCaixaMov.Cartao_Credito;
                txtVisualizaCartaoDeb.EditValue = saldoCaixaMov.Cartao_Debito;
                txtVisualizaCarteira.EditValue = saldoCaixaMov.Parcelamento_Carteira;
                txtVisualizaCarne.EditValue = saldoCaixaMov.Parcelamento_Carne;
                txtVisualizaBoleto.EditValue = saldoCaixaMov.Parcelamento_Boleto;
                txtVisualizaOutros.EditValue = saldoCaixaMov.Outros;
                txtVisualizaPix.EditValue = saldoCaixaMov.Pix;
                txtVisualizaCartaoVoucher.EditValue = saldoCaixaMov.CartaoVoucher;
                txtVisualizaContaBancaria.EditValue = saldoCaixaMov.ContaBancaria;
            }
            else
                lygDisponivel.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Each payment kind has an entry row (layX) and a display row (layVisualizaX), and both
        /// are driven by the same register flag. Card and bank-account rows are only ever collapsed
        /// here, never set visible, so when their flag is true they keep whatever visibility they
        /// already had.
        /// </summary>
        void defineTela()
        {
            layDinheiro.Visibility = 
            layVisualizaDinheiro.Visibility = selCaixa.Confere_Dinheiro.toVisibility();

            layCheque.Visibility =
            layVisualizaCheque.Visibility = selCaixa.Confere_Cheque.toVisibility();

            // One flag covers three payment kinds (credit, debit and voucher cards) in both the
            // entry group and the display group.
            if(!selCaixa.Confere_Cartao)
                layCartaoCred.Visibility =
                layCartaoDeb.Visibility =
                layCartaoVoucher.Visibility =
                layVisualizaCartaoCred.Visibility =
                layVisualizaCartaoVoucher.Visibility =
                layVisualizaCartaoDeb.Visibility = Visibility.Collapsed;

            layBoleto.Visibility =
            layVisualizaBoleto.Visibility = selCaixa.Confere_Parcelamento_Boleto.toVisibility();

            layCarne.Visibility =
            layVisualizaCarne.Visibility = selCaixa.Confere_Parcelamento_Carne.toVisibility();

            layCarteira.Visibility =
            layVisualizaCarteira.Visibility = selCaixa.Confere_Parcelamento_Carteira.toVisibility();

            layOutros.Visibility =
            layVisualizaOutros.Visibility = selCaixa.Confere_Outros.toVisibility();

            layPix.Visibility =
            layVisualizaPix.Visibility = selCaixa.ConferePix.toVisibility();

            laySaldoProximaAbertura.Visibility = selCaixa.InformarSaldoParaProximaAbertura.toVisibility();

            layVisualizaObs.Visibility = selCaixa.VisualizaObservacao.toVisibility();


            if (!selCaixa.ConfereContaBancaria)
                layContaBancaria.Visibility =
                layVisualizaContaBancaria.Visibility = Visibility.Collapsed;

            // When the register requires the next-opening balance to equal the counted cash, this
            // field is locked, and txtDinheiro_LostFocus fills it instead.
            laySaldoProximaAbertura.IsEnabled = !selCaixa.ConferenciaDinheiroIgualSaldoProximaAbertura;
        }

        /// <summary>
        /// validaSenha runs again first, so F2 or the button cannot commit if the password field
        /// has changed since it was checked. A mismatch throws before the transaction runs. The
        /// splash is hidden in finally on both success and failure. Any exception keeps the dialog
        /// open and puts its message in bStatus.
        /// </summary>
        void confirmForm()
        {
            try
            {
                validaSenha();
                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen, (SplashScreenOwner)null, SplashScreenClosingMode.Default);
                // The arguments are positional and must stay in the transaction's parameter order.
                // Amounts from hidden rows are still read and sent through getDecimalValue.
                Financeiro_Caixa_MovBLL.fechamentoCaixaTransaction(selObject, 
                    txtDinheiro.getDecimalValue(), 
                    txtCheque.getDecimalValue(), 
                    txtCartaoCred.getDecimalValue(),
                    txtCartaoDeb.getDecimalValue(), 
                    txtBoleto.getDecimalValue(),
                    txtCarteira.getDecimalValue(),
                    txtCarne.getDecimalValue(),
                    txtOutros.getDecimalValue(),
                    txtPix.getDecimalValue(),
                    txtCartaoVoucher.getDecimalValue(),
                    txtContaBancaria.getDecimalValue(),
                    txtObs.getStringValue(),
                    txtSaldoProximaAbertura.getDecimalValue());

                imprimir = (bool)chkImprimir.IsChecked;

                // Setting DialogResult on a window shown with ShowDialog closes it and returns
                // true to the caller.
                DialogResult = true;
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
            finally { CommonVr.hideSplashScreen(); }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmForm();

        /// <summary>
        /// Focuses the first visible entry row, checking in this order: cash, cheque, credit,
        /// debit, boleto, carnê, carteira, outros, pix, voucher, bank account. If none is visible,
        /// no field gets focus.
        /// </summary>
        void setaFocoFirstTxtVisivel()
        {
            if (layDinheiro.Visibility.Equals(Visibility.Visible))
                txtDinheiro.focusAndSelectAll();

            else if (layCheque.Visibility.Equals(Visibility.Visible))
                txtCheque.focusAndSelectAll();

            else if (layCartaoCred.Visibility.Equals(Visibility.Visible))
                txtCartaoCred.focusAndSelectAll();

            else if (layCartaoDeb.Visibility.Equals(Visibility.Visible))
                txtCartaoDeb.focusAndSelectAll();

            else if (layBoleto.Visibility.Equals(Visibility.Visible))
                txtBoleto.focusAndSelectAll();

            else if (layCarne.Visibility.Equals(Visibility.Visible))
                txtCarne.focusAndSelectAll();

            else if (layCarteira.Visibility.Equals(Visibility.Visible))
                txtCarteira.focusAndSelectAll();

            else if (layOutros.Visibility.Equals(Visibility.Visible))
                txtOutros.focusAndSelectAll();

            else if (layPix.Visibility.Equals(Visibility.Visible))
                txtPix.focusAndSelectAll();

            else if (layCartaoVoucher.Visibility.Equals(Visibility.Visible))
                txtCartaoVoucher.focusAndSelectAll();

            else if (layContaBancaria.Visibility.Equals(Visibility.Visible))
                txtContaBancaria.focusAndSelectAll();
        }
        /// <summary>
        /// On Enter, scans layValores children in child order and focuses the first visible
        /// ButtonEdit whose TabIndex is greater than the sender's. The result depends on child
        /// order: with the sender at 2 and children ordered 4 then 3, the field at 4 wins. When no
        /// later field exists, focus goes to the observation box if it is visible, otherwise to the
        /// password. F3 opens the counting dialog for the sender.
        /// </summary>
        void mudaFocoValores(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    foreach (System.Windows.UIElement LayoutItem in layValores.Children)
                    {
                        DevExpress.Xpf.LayoutControl.LayoutItem l;

                        // The type checks are exact, so subclasses of LayoutItem or LayoutGroup
                        // are skipped. For a group, its second child is taken as the item holding
                        // the editor, and a failed cast there is caught and shown in bStatus.
                        if (LayoutItem.GetType().Equals(typeof(DevExpress.Xpf.LayoutControl.LayoutItem)))
                            l = (DevExpress.Xpf.LayoutControl.LayoutItem)LayoutItem;
                        else if (LayoutItem.GetType().Equals(typeof(LayoutGroup)))
                            l = (DevExpress.Xpf.LayoutControl.LayoutItem)((LayoutGroup)LayoutItem).Children[1];
                        else
                            continue;

                        if (l.IsVisible && l.Content.GetType() == typeof(ButtonEdit))
                        {
                            ButtonEdit c = (ButtonEdit)l.Content;
                            if (
                                    (ButtonEdit)sender != c &&
                                    c.TabIndex > ((ButtonEdit)sender).TabIndex
                                )
                            {
                                c.focusAndSelectAll();
                                return;
                            }
                        }
                    }

                    if (txtObs.IsVisible) txtObs.Focus();
                    else txtSenha.Focus();
                }
                else if (e.Key.Equals(System.Windows.Input.Key.F3))
                    callCalcularCampo(sender, e);
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// Used by the next-opening balance field. Enter skips the value scan and goes straight to
        /// the observation box or the password, and F3 still opens counting.
        /// </summary>
        void mudaFocoSenhaOrConfirmar(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    if (txtObs.IsVisible) txtObs.Focus();
                    else txtSenha.Focus();
                }
                else if (e.Key.Equals(System.Windows.Input.Key.F3))
                    callCalcularCampo(sender, e);
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// Pressing Enter in the password field validates it. On a mismatch, validaSenha throws and
        /// the message goes to bStatus.
        /// </summary>
        void txtSenha_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == System.Windows.Input.Key.Return)
                    validaSenha();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// Compares the stored CryptoSenha with the typed password, ignoring case on both. On a
        /// match it enables and focuses confirm and clears the status. On a mismatch it selects the
        /// typed text so the user can retype, then throws, and each caller decides how to show the
        /// message.
        /// </summary>
        void validaSenha()
        {
            if (selUser.CryptoSenha.ToUpper().Equals(txtSenha.Password.ToUpper()))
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

        void txtDinheiro_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtCheque_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtCartaoDeb_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtCartaoCred_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtBoleto_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtCarne_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtCarteira_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtOutros_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtSaldoProximaAbertura_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoSenhaOrConfirmar(sender, e);
        void txtPix_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtCartaoVoucher_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);
        void txtContaBancaria_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) => mudaFocoValores(sender, e);

        /// <summary>
        /// If the layout's actual height is under 290, the window height becomes 590; otherwise the
        /// height is unchanged.
        /// </summary>
        void DXWindow_Loaded(object sender, RoutedEventArgs e) => 
            Height = layTela.ActualHeight < 290.0 ? 590.0 : Height;

        /// <summary>
        /// Starts the system virtual keyboard, but only in touch mode. Errors go to bStatus.
        /// </summary>
        void callTecladoVirtual()
        {
            try
            {
                if (modoTouch)
                    CommonVr.startVirtualKeyboard();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// Opens the numeric keypad with the "n2" format in touch mode. The field is written only
        /// when the keypad returns true, so cancelling leaves the old value. Outside touch mode the
        /// click does nothing.
        /// </summary>
        void callTecladoNumerico(ButtonEdit sender)
        {
            if (modoTouch)
            {
                Teclado_Numerico teclado = new Teclado_Numerico("n2") { Owner = this };
                teclado.ShowDialog();
                if (teclado.DialogResult.HasValue && teclado.DialogResult.Value)
                    sender.EditValue = teclado.Valor;
            }
        }
        /// <summary>
        /// In touch mode the password comes from the keypad and is validated at once. A mismatch
        /// appears in a message box rather than in bStatus.
        /// </summary>
        void callTecladoSenha()
        {
            if (modoTouch)
            {
                Teclado_Password tecladoSenha = new Teclado_Password() { Owner = this };
                tecladoSenha.ShowDialog();
                if (tecladoSenha.DialogResult.HasValue && tecladoSenha.DialogResult.Value)
                {
                    txtSenha.Text = tecladoSenha.password;
                    try { validaSenha(); }
                    catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
                }
            }
        }

        void txtSenha_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoSenha();
        void txtDinheiro_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtCheque_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtCartao_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtBoleto_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtCarne_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtCarteira_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtOutros_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtProximaAbertura_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtPix_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);
        void txtContaBancaria_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => callTecladoNumerico((ButtonEdit)sender);

        /// <summary>
        /// The sender is either the ButtonEdit itself (from F3) or a Button whose DataContext is a
        /// ButtonInfo (from the editor's embedded button). The cash field and btiDinheiro count
        /// money into the cash field. The next-opening field and btiProximaAbertura count money
        /// into that balance. Every other sender uses the other-payment counting dialog.
        /// </summary>
        void callCalcularCampo(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender.GetType() == typeof(ButtonEdit) && ((ButtonEdit)sender).Name.Equals("txtDinheiro"))
                    || (sender.GetType() == typeof(System.Windows.Controls.Button) && ((ButtonInfo)((System.Windows.Controls.Button)sender).DataContext).Name.Equals("btiDinheiro")))
                {
                    callContagemDinheiro();
                }
                else if
                    (
                    (sender.GetType() == typeof(ButtonEdit) && ((ButtonEdit)sender).Name.Equals("txtSaldoProximaAbertura"))
                    ||
                    (sender.GetType() == typeof(System.Windows.Controls.Button) && ((ButtonInfo)((System.Windows.Controls.Button)sender).DataContext).Name.Equals("btiProximaAbertura"))
                    )
                {
                    callContagemDinheiro(true);
                }
                else
                    callContagemOutrasForma(sender);
            }
            catch (Exception ex) { bStatus.Content = ex.getCompleteExceptionMessage(); }
        }
        /// <summary>
        /// The result is written only when the dialog returns true. isSaldoProximaAbertura picks
        /// the target field: the next-opening balance or cash.
        /// </summary>
        void callContagemDinheiro(bool isSaldoProximaAbertura = false)
        {
            using (ContagemDinheiroUI v = new ContagemDinheiroUI())
            {
                v.Owner = this;
                if ((bool)v.ShowDialog())
                    if (isSaldoProximaAbertura)
                        txtSaldoProximaAbertura.EditValue = v.getValorTotal();
                    else
                        txtDinheiro.EditValue = v.getValorTotal();
            }
        }
        void callContagemOutrasForma(object sender)
        {
            using (ContagemOutraFormaUI v = new ContagemOutraFormaUI())
            {
                v.Owner = this;
                if ((bool)v.ShowDialog())
                {
                    // A direct ButtonEdit sender gets the total itself. For a button click, the
                    // owning editor is found through the ButtonInfo's OwnerEdit attached property.
                    if (sender.GetType() == typeof(ButtonEdit))
                        ((ButtonEdit)sender).EditValue = v.getValorTotal();
                    else
                        ((ButtonEdit)((ButtonInfo)((System.Windows.Controls.Button)sender).DataContext).GetValue(BaseEdit.OwnerEditProperty)).EditValue = v.getValorTotal();
                }
            }
        }

        //CALL'S
        void calc_Click(object sender, RoutedEventArgs e) => callCalcularCampo(sender, e);
        /// <summary>
        /// F2 confirms only while the confirm button is enabled, which means only after a matching
        /// password. Escape cancels and closes the dialog.
        /// </summary>
        void ThemedWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.F2) && btnConfirmar.IsEnabled)
                confirmForm();
            else if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                DialogResult = false;
                Close();
            }
        }
        /// <summary>
        /// Rejects any value beyond ±9,999,999 before it is applied. For example, typing 10000000
        /// cancels the change and the field keeps its previous value.
        /// </summary>
        void txt_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            decimal _valor = e.NewValue.ToString().toDecimal();
            if (_valor > 9999999M || _valor < -9999999M)
            {
                e.IsCancel = true;
                e.Handled = true;
            }
        }
        /// <summary>
        /// When the register ties the next-opening balance to the counted cash, leaving the cash
        /// field copies its value across. For example, 150.00 typed as cash also sets the
        /// next-opening balance to 150.00.
        /// </summary>
        void txtDinheiro_LostFocus(object sender, RoutedEventArgs e)
        {
            if (selCaixa.ConferenciaDinheiroIgualSaldoProximaAbertura)
                txtSaldoProximaAbertura.EditValue = txtDinheiro.getDecimalValue();
        }
        /// <summary>
        /// Enter in the observation box moves focus to the password, the last step before
        /// confirming.
        /// </summary>
        void txtObservacao_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Return))
                txtSenha.Focus();
        }
        #endregion
    }
}

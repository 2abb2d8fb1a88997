/*
 * Closes a cash-register movement by showing the system's last balance for each payment type next
 * to the amounts the operator counted, then sending the counted amounts and a note to
 * Financeiro_CaixaBLL-backed Financeiro_Caixa_MovBLL.fechamentoCaixaTransaction. The constructor
 * checks two access permissions, logs the access, loads the register and the opening employee,
 * then fills the form. Confirmation comes from the Confirmar button or F2; on success the window
 * closes and the parent query window is refreshed. Calculator buttons open counting dialogs that
 * write totals into the counted fields, and an already closed movement stays editable only with a
 * write permission.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using MibeVio.Financeiro.CaixaUIs.CommonUIs;

namespace MibeVio.Financeiro.CaixaUIs
{
    public partial class CaixaUI_Fechamento : ThemedWindow
    {
        /// <summary>
        /// Movement being closed; its Ide keys the balance lookup and its Confere_* values prefill
        /// the counted fields.
        /// </summary>
        public Entity.Financeiro_Caixa_Mov selObject;
        private Entity.Caixa selCaixa;
        /// <summary>
        /// Employee who opened the movement, looked up by Abertura_Usuario__Ide.
        /// </summary>
        private Entity.Funcionario selUser;
        /// <summary>
        /// Query window whose callBuscaRapida is called after a successful close.
        /// </summary>
        private Caixa_ConsultaUI formPai;
        public CaixaUI_Fechamento(Entity.Financeiro_Caixa_Mov obj, Caixa_ConsultaUI formPai)
        {
            InitializeComponent();
            // Access is checked for both the closing screen and closing from the open-registers
            // listing.
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Fechamento_Caixa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.FechamentoCaixaPeloCaixasAbertos, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.Fechamento_Caixa.logAcessou(), Entity.Tela.Fechamento_Caixa);
            this.formPai = formPai;
            selObject = obj;
            // selCaixa has to be loaded before fillCaixa, which reads its Codigo and Nome.
            selCaixa = BLL.CaixaBLL.get(selObject.Caixa);
            selUser = BLL.FuncionarioBLL.get(selObject.Abertura_Usuario__Ide);
            fillCaixa();
            fillForm();
            txtCaixa.Focus();
        }
        #region "Procedures Default"
        /// <summary>
        /// Shows the register's code and name and disables the code field; also reused after the
        /// search dialog returns.
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            txtCaixa.IsEnabled = false;
        }
        private void confirmForm()
        {
            try
            {
                // The splash stays up during the transaction and is hidden in finally, on success
                // or failure.
                DXSplashScreen.Show<SplashScreen_View>();
                // Arguments are positional decimals, so their order must match the method's
                // parameters; a swap would still compile.
                BLL.Financeiro_Caixa_MovBLL.fechamentoCaixaTransaction(selObject,
                                                                                 txtConfDinheiro.getDecimalValue(),
                                                                                 txtConfCheque.getDecimalValue(),
                                                                                 txtConfCartaoCredito.getDecimalValue(),
                                                                                 txtConfCartaoDebito.getDecimalValue(),
                                                                                 txtConfBoleto.getDecimalValue(),
                                                                                 txtConfCarteira.getDecimalValue(),
                                                                                 txtConfCarne.getDecimalValue(),
                                                                                 txtConfOutros.getDecimalValue(),
                                                                                 txtConferirPix.getDecimalValue(),
                                                                                 txtConferirCartaoVoucher.getDecimalValue(),
                                                                                 txtConferirContaBancaria.getDecimalValue(),
                                                                                 txtObs.getStringValue(),
                                                                                 0);
                // Close runs before callBuscaRapida, so the parent refresh happens after this
                // window is gone.
                bStatus.Content = "Caixa fechado com sucesso";
                Close();
                formPai.callBuscaRapida();
            }
            catch (Exception ex)
            {
                // On failure the window stays open with the message, so the operator can correct
                // values and retry.
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }
        /// <summary>
        /// Left-hand fields get the expected balance from getUltimoSaldoByCaixaMov; the
        /// Conf/Conferir fields get the counted values already stored on the movement.
        /// </summary>
        private void fillForm()
        {
            var caixaViewModelMov = BLL.Financeiro_CaixaBLL.getUltimoSaldoByCaixaMov(selObject.Ide, true);
            txtDinheiro.EditValue = caixaViewModelMov.Dinheiro;
            txtCheque.EditValue = caixaViewModelMov.Cheque;
            txtCartaoCredito.EditValue = caixaViewModelMov.Cartao_Credito;
            txtCartaoDebito.EditValue = caixaViewModelMov.Cartao_Debito;
            txtBoleto.EditValue = caixaViewModelMov.Parcelamento_Boleto;
            txtCarne.EditValue = caixaViewModelMov.Parcelamento_Carne;
            txtCarteira.EditValue = caixaViewModelMov.Parcelamento_Carteira;
            txtOutros.EditValue = caixaViewModelMov.Outros;
            txtPix.EditValue = caixaViewModelMov.Pix; 
            txtCartaoVoucher.EditValue = caixaViewModelMov.CartaoVoucher;
            txtContaBancaria.EditValue = caixaViewModelMov.ContaBancaria;
            txtConfDinheiro.EditValue = selObject.Confere_Dinheiro;
            txtConfCheque.EditValue = selObject.Confere_Cheque;
            txtConfCartaoCredito.EditValue = selObject.Confere_Cartao_Credito;
            txtConfCartaoDebito.EditValue = selObject.Confere_Cartao_Debito;
            txtConfBoleto.EditValue = selObject.Confere_Parcelamento_Boleto;
            txtConfCarne.EditValue = selObject.Confere_Parcelamento_Carne;
            txtConfCarteira.EditValue = selObject.Confere_Parcelamento_Carteira;
            txtConfOutros.EditValue = selObject.Confere_Outros;
            txtConferirPix.EditValue = selObject.ConferePix;
            txtConferirCartaoVoucher.EditValue = selObject.ConfereCartaoVoucher;
            txtConferirContaBancaria.EditValue = selObject.ConfereContaBancaria;
            txtObs.EditValue = selObject.Observacao;

            // For a closed movement, the note and Confirmar follow the result of the
            // PermiteAlterarFechamentoCaixa write check, and the chained assignment copies that
            // same value to every counted field; an open movement keeps the fields as the designer
            // set them.
            if(selObject.isFechado())
            {   
                txtObs.IsEnabled = btnConfirmar.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.PermiteAlterarFechamentoCaixa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                txtConferirContaBancaria.IsEnabled = txtConferirCartaoVoucher.IsEnabled = txtConferirPix.IsEnabled = txtConfOutros.IsEnabled = txtConfCarteira.IsEnabled = txtConfCarne.IsEnabled = txtConfBoleto.IsEnabled = txtConfCartaoDebito.IsEnabled = txtConfCartaoCredito.IsEnabled = txtConfCheque.IsEnabled = txtConfDinheiro.IsEnabled = txtObs.IsEnabled;
            }
        }
        #endregion
        #region "Events"
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
        }
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 only confirms while selCaixa.Codigo is not 0, unlike the Confirmar button, which has
            // no such check.
            if (e.Key == Key.F2 && selCaixa.Codigo != 0)
                confirmForm();
            else if (e.Key == Key.Escape)
                Close();
        }
        /// <summary>
        /// Numeric text loads that register, e.g. "12" calls CaixaBLL.get(12), sets the name label,
        /// moves focus to txtDinheiro and enables Confirmar; if the loaded register's Codigo is 0
        /// the text is cleared, though the label still shows its Nome. Non-numeric or empty text
        /// resets selCaixa to a new Caixa and clears both label and text.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCaixa.DisplayText))
            {
                int value;
                if (int.TryParse(txtCaixa.Text, out value))
                {
                    selCaixa = BLL.CaixaBLL.get(int.Parse(txtCaixa.Text));
                    lblCaixa__Nome.Label = selCaixa.Nome;
                    txtDinheiro.Focus();
                    btnConfirmar.IsEnabled = true;
                    if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
                }
                else
                {
                    selCaixa = new Entity.Caixa();
                    lblCaixa__Nome.Label = string.Empty;
                    txtCaixa.Text = string.Empty;
                }
            }
            else
            {
                selCaixa = new Entity.Caixa();
                lblCaixa__Nome.Label = string.Empty;
                txtCaixa.Text = string.Empty;
            }
        }
        /// <summary>
        /// Down arrow opens the register search, prefilled with the current text.
        /// </summary>
        private void txtCaixa_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCaixa(txtCaixa.Text);
            }
        }
        /// <summary>
        /// selectedObject is assigned whatever the dialog result is, then fillCaixa shows its code
        /// and name.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (var form = new CaixaUI_Search(start_filtro))
            {
                var result = form.ShowDialog();
                selCaixa = form.selectedObject;
                fillCaixa();
            }
        }
        /// <summary>
        /// Cancels any edit whose value falls outside -9,999,999..9,999,999; typing 10000000 is
        /// rejected and the previous value stays.
        /// </summary>
        private void txt_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            var value = ((object)e.NewValue).ToString().toDecimal();
            if (value > 9999999 || value < -9999999)
            {
                e.IsCancel = true;
                e.Handled = true;
            }
        }
        /// <summary>
        /// The sender is either the ButtonEdit itself or a Button inside one of its ButtonInfo
        /// entries; in the latter case the Button's DataContext is the ButtonInfo, and
        /// BaseEdit.OwnerEditProperty leads back to the editor that gets the total. Nothing is
        /// written unless the dialog returns true.
        /// </summary>
        private void callContagemOutrasForma(object sender)
        {
            using (var form = new ContagemOutraFormaUI() { Owner = this })
            {
                if ((bool)form.ShowDialog())
                {
                    if (!sender.GetType().Equals(typeof(ButtonEdit)))
                        ((ButtonEdit)((DevExpress.Xpf.Editors.ButtonInfo)((System.Windows.Controls.Button)sender).DataContext).GetValue(BaseEdit.OwnerEditProperty)).EditValue = form.getValorTotal();
                    else
                        ((ButtonEdit)sender).EditValue = form.getValorTotal();
                }
            }
        }
        /// <summary>
        /// Cash counting only ever writes to txtConfDinheiro.
        /// </summary>
        private void callContagemDinheiro()
        {
            using (var form = new ContagemDinheiroUI() { Owner = this })
            {
                if ((bool)form.ShowDialog())
                {
                    this.txtConfDinheiro.EditValue = form.getValorTotal();
                }
            }
        }
        private void callCalcularCampo(object sender, RoutedEventArgs e)
        {
            try
            {
                // && binds tighter than ||, so this picks the cash dialog when the sender is the
                // txtConfDinheiro editor or a Button whose ButtonInfo is named btiDinheiro;
                // everything else goes to the generic counting dialog.
                if (sender.GetType().Equals(typeof(ButtonEdit)) && ((ButtonEdit)sender).Name.Equals("txtConfDinheiro") || sender.GetType().Equals(typeof(System.Windows.Controls.Button)) && ((DevExpress.Xpf.Editors.ButtonInfo)((System.Windows.Controls.Button)sender).DataContext).Name.Equals("btiDinheiro"))
                    callContagemDinheiro();
                else
                    callContagemOutrasForma(sender);
            }
            catch (Exception ex)
            {
                // Errors from the casts or the dialogs are shown in the status bar instead of
                // propagating.
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Calculator buttons and editors share this handler; routing by sender happens in
        /// callCalcularCampo.
        /// </summary>
        private void calc_Click(object sender, RoutedEventArgs e)
        {
            callCalcularCampo(sender, e);
        }
        #endregion
    }
}

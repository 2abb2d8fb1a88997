/*
 * Edits one bank account: code, name, agency and account with their check digits, the inactive
 * flag, the bank and the wallet grid. Both constructors run initializeWindow (session, mode and
 * permission checks, then the access log) and clearForm; the editing one then loads the given
 * account through fillForm. selectedObject is the record the form writes into: saveForm copies
 * every field into it, saves it, locks the code and asks the list view to refresh. Typing an
 * existing code, picking a bank or pressing F5 replaces or changes selectedObject, and whether
 * txtCodigo is enabled marks whether the record is still new.
 */
using BLL;
using Entity;
using Entity.Cnab;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaBancariaUIs
{
    /// <summary>
    /// Register of a bank account (a new one of the login branch) with its wallets (the agreement,
    /// layout and slip messages that boletos and CNAB files read); a save refreshes the list it was
    /// opened from.
    /// </summary>
    public partial class ContaBancariaUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// Replaced by clearForm, fillForm and the code lookup; the wallet grid is bound to its
        /// Carteiras list, so the grid must be rebound after each replacement.
        /// </summary>
        public ContaBancaria selectedObject;
        /// <summary>
        /// Used only through ?. in saveForm, so a null view just skips the refresh.
        /// </summary>
        private ContaBancariaView winView;

        public void Dispose()
        {

        }

        public ContaBancariaUI(ContaBancariaView view)
        {
            this.winView = view;
            this.initializeWindow();
            this.clearForm();
        }

        /// <summary>
        /// clearForm runs before the account is set, so every control starts blank and focus is
        /// already on the code box before fillForm fills the fields.
        /// </summary>
        public ContaBancariaUI(ContaBancaria contaBancaria, ContaBancariaView view)
        {
            this.winView = view;
            this.initializeWindow();
            this.clearForm();
            this.selectedObject = contaBancaria;
            this.fillForm();
        }

        private void initializeWindow()
        {
            // InitializeComponent must come first, because the combo box filled on the next line
            // exists only after it.
            InitializeComponent();
            // Each layout becomes an anonymous item with Valor holding the enum's int and Nome its
            // name, e.g. Nome "Cnab240" for Cnab240.
            this.cbLayoutCnab.ItemsSource = new[] { CnabRemessa.LayoutCnab.Cnab240, CnabRemessa.LayoutCnab.Cnab400 }.Select(i => new { Valor = i.toInt(), Nome = i.ToString() }).ToList();

            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.MIBEVIO);
            CommonBLL.verifBlockedByModoBridge();

            PermissionValidatorBLL.valPermissao(Tela.ContaBancaria, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            // The log call comes after valPermissao, so it runs only once that check has returned.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.ContaBancaria.logAcessou(), Tela.ContaBancaria);
        }

        private void clearForm()
        {
            // A fresh entity gives the grid an empty Carteiras list and leaves Codigo at zero,
            // which fillForm treats as a new record.
            this.selectedObject = new ContaBancaria();
            this.txtCodigo.EditValue = string.Empty;
            // Re-enabled because loading or saving a record disables it; txtCodigo_LostFocus and
            // newCodigo_Click act only while the box is enabled.
            this.txtCodigo.IsEnabled = true;
            this.txtNome.EditValue = string.Empty;
            this.txtAgencia.EditValue = string.Empty;
            this.txtAgenciaDigito.EditValue = string.Empty;
            this.txtConta.EditValue = string.Empty;
            this.txtContaDigito.EditValue = string.Empty;
            this.chkInativo.IsChecked = false;
            this.fillBanco();
            this.gridCarteiras.ItemsSource = this.selectedObject.Carteiras;
            this.bStatus.Content = string.Empty;
            this.txtCodigo.focusAndSelectAll();
        }

        /// <summary>
        /// F2 and Salvar pass true and close after a successful save; F3 and the save-and-continue
        /// item keep the window open on the saved record.
        /// </summary>
        private void saveForm(bool fecharAoSair = false)
        {
            try
            {
                // The save permission is checked on every save, apart from the access permission
                // checked in initializeWindow.
                PermissionValidatorBLL.valPermissao(Tela.ContaBancaria, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                // An account whose branch code is zero takes the logged-in branch; a loaded
                // account keeps its own.
                if (this.selectedObject.Filial.Codigo.isZero()) this.selectedObject.Filial = Login.get.Filial;
                this.selectedObject.Codigo = this.txtCodigo.getIntValue();
                this.selectedObject.Nome = this.txtNome.getStringValue();
                this.selectedObject.Agencia = this.txtAgencia.getStringValue();
                this.selectedObject.AgenciaDigito = this.txtAgenciaDigito.getStringValue();
                this.selectedObject.Conta = this.txtConta.getStringValue();
                this.selectedObject.ContaDigito = this.txtContaDigito.getStringValue();
                // IsChecked is a nullable bool, so the indeterminate state counts as not inactive.
                this.selectedObject.Inativo = this.chkInativo.IsChecked == true;

                // saveTransaction receives the whole entity, including the Carteiras list the grid
                // edits, and the grid is refreshed afterwards to show that list as the save left
                // it.
                ContaBancariaBLL.saveTransaction(this.selectedObject);
                this.gridCarteiras.RefreshData();

                // Once saved, the code is locked so the record is not retyped into another code;
                // Novo or F5 unlocks it through clearForm.
                this.txtCodigo.IsEnabled = false;
                this.bStatus.Content = "Gravado.";
                this.winView?.updateLinq();

                if (fecharAoSair)
                    this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillForm()
        {
            // Code zero means a new record, so the form is left as clearForm set it.
            if (this.selectedObject == null || this.selectedObject.Codigo.isZero())
            {
                this.selectedObject = this.selectedObject ?? new ContaBancaria();
                return;
            }

            this.txtCodigo.EditValue = this.selectedObject.Codigo.emptyIfZero();
            // Disabling the code box keeps txtCodigo_LostFocus from looking it up again and keeps
            // newCodigo_Click from overwriting it.
            this.txtCodigo.IsEnabled = false;
            this.txtNome.EditValue = this.selectedObject.Nome;
            this.txtAgencia.EditValue = this.selectedObject.Agencia;
            this.txtAgenciaDigito.EditValue = this.selectedObject.AgenciaDigito;
            this.txtConta.EditValue = this.selectedObject.Conta;
            this.txtContaDigito.EditValue = this.selectedObject.ContaDigito;
            this.chkInativo.IsChecked = this.selectedObject.Inativo;
            this.fillBanco();
            // Rebound to the loaded account's list, because clearForm bound the grid to the
            // discarded empty one.
            this.gridCarteiras.ItemsSource = this.selectedObject.Carteiras;
        }

        private void fillBanco()
        {
            // A bank code of zero shows as an empty box, and the label then shows the empty bank's
            // Nome.
            this.txtBanco.EditValue = this.selectedObject.Banco.Codigo.emptyIfZero();
            this.lblBanco__Nome.Label = this.selectedObject.Banco.Nome;
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Typing an existing code loads that account of the branch.
                if (this.txtCodigo.IsEnabled && this.txtCodigo.DisplayText.isNotEmpty())
                {
                    // A null result leaves the form and selectedObject as they are, so typing a
                    // code that doesn't exist keeps editing a new account under that code.
                    ContaBancaria conta = ContaBancariaBLL.get(this.txtCodigo.DisplayText.toInt(), false);
                    if (conta != null)
                    {
                        this.selectedObject = conta;
                        // fillForm disables the code box, so the lookup does not fire again for
                        // the loaded record.
                        this.fillForm();
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtCodigo.IsEnabled)
            {
                // This only fills the box; selectedObject.Codigo takes the value when saveForm
                // runs.
                this.txtCodigo.EditValue = ContaBancariaBLL.nextCodigo().ToString();
                this.txtNome.Focus();
            }
        }

        private void callSearchBanco(string filtro)
        {
            using (BancoUISearch ui = new BancoUISearch(filtro))
            {
                ui.ShowDialog();
                // A null bancoSelecionado becomes an empty Banco, so closing the search without a
                // choice also clears any bank set before.
                this.selectedObject.Banco = ui.bancoSelecionado ?? new Banco();
                this.fillBanco();
            }
        }

        private void txtBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down in the bank box opens the search with the typed text as its filter.
            if (e.Key.Equals(Key.Down))
                this.callSearchBanco(this.txtBanco.DisplayText);
        }

        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty text and a code BancoBLL.get doesn't find both end as an empty Banco, which
            // clears the code box and the name label.
            this.selectedObject.Banco = (this.txtBanco.DisplayText.isEmpty() ? null : BancoBLL.get(this.txtBanco.DisplayText.toInt())) ?? new Banco();
            this.fillBanco();
        }

        private void searchBanco_Click(object sender, RoutedEventArgs e) => this.callSearchBanco(this.txtBanco.DisplayText);

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // The window's KeyUp also receives keys from the controls inside it: F2 saves and
            // closes, F3 saves and stays open, and F5 starts a new record.
            if (e.Key.Equals(Key.F2))
                this.saveForm(true);
            else if (e.Key.Equals(Key.F3))
                this.saveForm();
            else if (e.Key.Equals(Key.F5))
                this.clearForm();
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.clearForm();

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm();

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm(true);
    }
}

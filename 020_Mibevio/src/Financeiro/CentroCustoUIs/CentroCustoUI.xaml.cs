/*
 * Edits one cost centre (CentroCusto). Both constructors first check the active user, call
 * CommonBLL.verifBlockedByModoBridge, check the Gravar permission on Tela.CentroCusto and log the
 * access. Only then do they fill the form. centroCusto holds the record being edited. saveForm
 * copies the code, name, inactive flag and the current time into it, saves it with
 * CentroCustoBLL.saveTransaction and reloads it by Ide. Leaving the code box loads the stored cost
 * centre with that code. F2 saves and closes, F3 saves and stays open, and F5 clears the form.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Util.Extensions;
using Entity;
using BLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Windows.Input;

namespace MibeVio.Financeiro.CentroCustoUIs {
    public partial class CentroCustoUI : ThemedWindow, IDisposable {
        /// <summary>
        /// The record on screen. clearForm replaces it with a new CentroCusto, and each save
        /// replaces it with the stored copy.
        /// </summary>
        public Entity.CentroCusto centroCusto;

        public void Dispose() {}

        #region Forms and Fill
        public CentroCustoUI() {
            initializeWindow();
            centroCusto = new Entity.CentroCusto();
            fillForm(centroCusto);
        }
        public CentroCustoUI(Entity.CentroCusto obj){
            initializeWindow();
            // Assigned after initializeWindow because its clearForm replaces centroCusto.
            centroCusto = obj;
            fillForm(centroCusto);
        }

        /// <summary>
        /// If any check throws, the exception leaves the constructor, so the window is never
        /// created.
        /// </summary>
        private void initializeWindow() {
            InitializeComponent();
            App.valCurrentUserActive();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.CentroCusto, TipoPermissionEnumerator.Gravar);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.CentroCusto.logAcessou(), Tela.CentroCusto);
            clearForm();
        }

        private void clearForm() {
            centroCusto = new Entity.CentroCusto();
            bStatus.resetContent();
            txtCodigo.EditValue = string.Empty;
            // The code box becomes editable again so a new code can be typed or suggested.
            txtCodigo.IsEnabled = true;
            txtNome.EditValue = string.Empty;
            chkInativo.IsChecked = false;
			txtCodigo.Focus();
        }

        private void saveForm(Boolean close) {
            try {
                centroCusto.Ide = centroCusto.Ide;
                centroCusto.Codigo = txtCodigo.getIntValue();
                centroCusto.Nome = txtNome.getStringValue();
                // An unset (null) checkbox counts as active.
                centroCusto.Inativo = chkInativo.IsChecked == true;
                // Each save stamps the local time of the change.
                centroCusto.DataAlteracao = DateTime.Now;
                CentroCustoBLL.saveTransaction(centroCusto);
                // Locking the code after a save makes later saves update this same record.
                txtCodigo.IsEnabled = false;
                bStatus.Content="Gravado.";
                // Reloads by Ide, so the form now works on the stored copy.
                centroCusto = CentroCustoBLL.get(centroCusto.Ide);
                if (close) Close();
            } catch (Exception ex) {
                // A failed validation or save shows its message and leaves the window open.
                bStatus.Content= ex.getExceptionMessage();
            }
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e) {
            saveForm(true);
        }

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e) {
            saveForm(false);
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e) {
            clearForm();
        }

		private void fillForm(Entity.CentroCusto selObject) {
            // A zero code means a new record, so the blank form stays as it is. Otherwise the
            // record is always reloaded by its code.
            if (selObject.Codigo.isNotZero()) {
                Entity.CentroCusto obj = CentroCustoBLL.get(selObject.Codigo);
                txtCodigo.EditValue=obj.Codigo.ToString();
                txtNome.EditValue=obj.Nome;
                chkInativo.IsChecked = obj.Inativo;
                txtCodigo.IsEnabled=false;
            }
        }

		private void fillForm() {
            // Runs only when the code box shows text, which is then read as an int code.
            if (txtCodigo.DisplayText.isNotEmpty()) {
                Entity.CentroCusto obj = CentroCustoBLL.get(txtCodigo.DisplayText.toInt());
                fillForm(obj);
            }
        }
        #endregion

        #region Events
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e) {
			fillForm();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e) {
            // Only while the code is editable, so the code of a loaded or saved record is never
            // replaced.
            if (txtCodigo.IsEnabled){
                txtCodigo.Text=BLL.CentroCustoBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 clears it.
            if (e.Key.Equals(Key.F2)) {
                saveForm(true);
            } else if (e.Key.Equals(Key.F3)) {
                saveForm(false);
            } else if (e.Key.Equals(Key.F5)) {
                clearForm();
            }
        }

        #endregion
    }
}

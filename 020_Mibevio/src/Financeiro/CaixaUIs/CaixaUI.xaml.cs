/*
 * Edits one cash register (Caixa). Both constructors first check the active user, call
 * CommonBLL.verifBlockedByModoBridge, check the Gravar permission on Tela.Caixa and log the
 * access. Only then do they fill the form. selObj holds the record being edited. saveForm copies
 * the code, name and inactive flag into it, saves it with CaixaBLL.saveTransaction and reloads it
 * by Ide. Leaving the code box loads the stored record with that code. F2 saves and closes, F3
 * saves and stays open, and F5 clears the form.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Util.Extensions;
using Entity;
using BLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Windows.Input;

namespace MibeVio.Financeiro.CaixaUIs {
    public partial class CaixaUI : ThemedWindow, IDisposable {
        /// <summary>
        /// The record on screen. clearForm replaces it with a new Caixa, and each save replaces it
        /// with the stored copy.
        /// </summary>
        public Entity.Caixa selObj;

        public void Dispose() {}

        #region Forms and Fill
        public CaixaUI() {
            initializeWindow();
            selObj = new Entity.Caixa();
            fillForm(selObj);
        }
        public CaixaUI(Entity.Caixa obj){
            initializeWindow();
            // Assigned after initializeWindow because its clearForm replaces selObj.
            selObj = obj;
            fillForm(selObj);
        }

        /// <summary>
        /// If any check throws, the exception leaves the constructor, so the window is never
        /// created.
        /// </summary>
        private void initializeWindow() {
            InitializeComponent();
            App.valCurrentUserActive();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.Caixa, TipoPermissionEnumerator.Gravar);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Caixa.logAcessou(), Tela.Caixa);
            clearForm();
        }

        private void clearForm() {
            selObj = new Entity.Caixa();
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
                selObj.Ide = selObj.Ide;
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Nome = txtNome.getStringValue();
                // An unset (null) checkbox counts as active.
                selObj.Inativo = chkInativo.IsChecked == true;
                CaixaBLL.saveTransaction(selObj);
                // Locking the code after a save makes later saves update this same record.
                txtCodigo.IsEnabled = false;
                bStatus.Content="Gravado.";
                // Reloads the record by Ide and keeps the saved object if the lookup returns null.
                selObj = CaixaBLL.get(selObj.Ide) ?? selObj;
                if (close) Close();
            } catch (Exception ex) {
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

		private void fillForm(Entity.Caixa selObject) {
            // A zero code means a new record, so the blank form stays as it is.
            if (selObject.Codigo.isNotZero()) {
                // A stored register is reloaded by Codigo. A clone comes without Ide and with a code not yet stored, so it is shown as given.
                Entity.Caixa obj = selObject.Ide.isEmpty() ? selObject : CaixaBLL.get(selObject.Codigo);
                txtCodigo.EditValue=obj.Codigo.ToString();
                txtNome.EditValue=obj.Nome;
                chkInativo.IsChecked = obj.Inativo;
                txtCodigo.IsEnabled=false;
            }
        }

		private void fillForm() {
            if (txtCodigo.DisplayText.isNotEmpty()) {
                // An unknown code gives a new Caixa, which then goes through the same zero-code
                // check.
                Entity.Caixa obj = CaixaBLL.get(txtCodigo.DisplayText.toInt()) ?? new Entity.Caixa();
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
                txtCodigo.Text=BLL.CaixaBLL.nextCodigo().ToString();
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

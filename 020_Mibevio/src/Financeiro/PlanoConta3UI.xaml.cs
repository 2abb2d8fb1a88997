/*
 * Edits one level-3 account (PlanoConta3): its code, its name and a type chosen from the
 * PlanoConta3.TIPO values in cbTipo. Opening the window checks the active user, calls
 * CommonBLL.verifBlockedByModoBridge, validates the Gravar permission and logs the access.
 * clearForm then resets the record and the fields, which is why the constructor assigns a passed
 * record only afterwards. Leaving the code field loads a stored record by code. saveForm copies
 * the fields into planoConta3, saves it and reloads it by Ide.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Util.Extensions;
using Entity;
using BLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Windows.Input;

namespace MibeVio.Financeiro {
    public partial class PlanoConta3UI : ThemedWindow, IDisposable {
        /// <summary>
        /// Record under edit. It is replaced by clearForm, by a code lookup hit and by the reload
        /// after a save.
        /// </summary>
        public Entity.PlanoConta3 planoConta3;

        public void Dispose() {}

        #region Forms and Fill
        public PlanoConta3UI() {
            initializeWindow();
            planoConta3 = new Entity.PlanoConta3();
            fillForm(planoConta3);
        }
        public PlanoConta3UI(Entity.PlanoConta3 obj){
            initializeWindow();
            // Must follow initializeWindow, whose clearForm replaces planoConta3 with an empty
            // record.
            planoConta3 = obj;
            fillForm(planoConta3);
        }

        private void initializeWindow() {
            InitializeComponent();
            cbTipo.fillByEnum<PlanoConta3.TIPO>(true);
            App.valCurrentUserActive();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.PlanoConta3, TipoPermissionEnumerator.Gravar);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.PlanoConta3.logAcessou(), Tela.PlanoConta3);
            clearForm();
        }

        private void clearForm() {
            planoConta3 = new Entity.PlanoConta3();
            bStatus.resetContent();
            txtCodigo.EditValue = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.EditValue = string.Empty;
            // An index of -1 leaves no type selected.
            cbTipo.SelectedIndex = -1;
			txtCodigo.Focus();
        }

        /// <summary>
        /// The type is stored as the integer value of the selected enum item. After saving, the
        /// code field is locked and the reloaded record becomes planoConta3, so a later save works
        /// on it. Failures keep the window open with the message in bStatus.
        /// </summary>
        private void saveForm(Boolean close) {
            try {
                planoConta3.Ide = planoConta3.Ide;
                planoConta3.Codigo = txtCodigo.getIntValue();
                planoConta3.Nome = txtNome.getStringValue();
                planoConta3.Tipo = cbTipo.getIntValue(true);
                planoConta3.DataAlteracao = DateTime.Now;
                PlanoConta3BLL.saveTransaction(planoConta3);
                txtCodigo.IsEnabled = false;
                bStatus.Content="Gravado.";
                planoConta3 = PlanoConta3BLL.get(planoConta3.Ide);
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

		/// <summary>
		/// Runs only for a record with a nonzero code. It reads the record again by code, selects
		/// the combo item whose integer value matches Tipo and locks the code field; planoConta3
		/// itself is not changed here.
		/// </summary>
		private void fillForm(Entity.PlanoConta3 selObject) {
            if (selObject.Codigo.isNotZero()) {
                Entity.PlanoConta3 obj = PlanoConta3BLL.get(selObject.Codigo);
                txtCodigo.EditValue=obj.Codigo.ToString();
                txtNome.EditValue=obj.Nome;
                cbTipo.selectIndexFromIntValue(obj.Tipo);
                txtCodigo.IsEnabled=false;
            }
        }

		/// <summary>
		/// A code with no stored record gives Codigo zero, so planoConta3 and the fields stay as
		/// they were. A hit replaces planoConta3 and fills the form.
		/// </summary>
		private void fillForm() {
            if (txtCodigo.DisplayText.isNotEmpty()) {
                Entity.PlanoConta3 obj = PlanoConta3BLL.get(txtCodigo.DisplayText.toInt());
                if (obj.Codigo.isNotZero()) planoConta3 = obj;
                fillForm(obj);
            }
        }
        #endregion

        #region Events
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e) {
			fillForm();
        }

        /// <summary>
        /// The next code is offered only while the code field is unlocked, that is, before a record
        /// has been loaded or saved.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e) {
            if (txtCodigo.IsEnabled){
                txtCodigo.Text=BLL.PlanoConta3BLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and keeps the window open, F5 clears the form.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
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

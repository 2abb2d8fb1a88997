/*
 * Form window for creating or editing second-level chart-of-account records (PlanoConta2) and
 * linking each one to a PlanoConta3 parent. Both constructors run initializeWindow, which checks
 * the active user, the bridge-mode block and write permission, logs the access and clears the form
 * before anything is shown. Typing a code and leaving the field loads an existing record. The
 * Plano3 field finds its parent by code or through a PlanoConta3UISearch dialog. saveForm copies
 * the fields into planoConta2, saves it, locks the code and reloads the saved record. F2 saves and
 * closes, F3 saves and stays open, and F5 clears the form.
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
    public partial class PlanoConta2UI : ThemedWindow {
        public Entity.PlanoConta2 planoConta2;

        public void Dispose() {}

        #region Forms and Fill
        public PlanoConta2UI() {
            initializeWindow();
            planoConta2 = new Entity.PlanoConta2();
            fillForm(planoConta2);
        }
        /// <summary>
        /// Keeps obj as the entity to save, but fillForm redisplays the record that getTipo loads
        /// for obj.Codigo.
        /// </summary>
        public PlanoConta2UI(Entity.PlanoConta2 obj){
            initializeWindow();
            planoConta2 = obj;
            fillForm(planoConta2);
        }

        private void initializeWindow() {
            InitializeComponent();
            App.valCurrentUserActive();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.PlanoConta2, TipoPermissionEnumerator.Gravar);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.PlanoConta2.logAcessou(), Tela.PlanoConta2);
            clearForm();
        }

        /// <summary>
        /// Replaces the entity being edited, so the next save starts from a new object with the
        /// code field editable again.
        /// </summary>
        private void clearForm() {
            planoConta2 = new Entity.PlanoConta2();
            bStatus.resetContent();
            txtCodigo.EditValue = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.EditValue = string.Empty;
            txtPlano3.EditValue = string.Empty;
            lblPlano3__Nome.Label = string.Empty;
			txtCodigo.Focus();
        }

        private void saveForm(Boolean close) {
            try {
                planoConta2.Ide = planoConta2.Ide;
                // Only code and name are copied from the form; the PlanoConta3 parent is set
                // directly on the entity by the Plano3 handlers.
                planoConta2.Codigo = txtCodigo.getIntValue();
                planoConta2.Nome = txtNome.getStringValue();
                planoConta2.DataAlteracao = DateTime.Now;
                PlanoConta2BLL.saveTransaction(planoConta2);
                // Reached only when saveTransaction did not throw; after a failure the window
                // stays open showing the error.
                txtCodigo.IsEnabled = false;
                bStatus.Content="Gravado.";
                // Reloads by Ide so later edits work on the record as it was stored.
                planoConta2 = PlanoConta2BLL.get(planoConta2.Ide);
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
		/// A zero Codigo leaves the form as it is; otherwise the fields show the record fetched
		/// again by code, and the code field is locked.
		/// </summary>
		private void fillForm(Entity.PlanoConta2 selObject) {
            if (selObject.Codigo.isNotZero()) {
                Entity.PlanoConta2 obj = PlanoConta2BLL.getTipo(selObject.Codigo);
                txtCodigo.EditValue=obj.Codigo.ToString();
                txtNome.EditValue=obj.Nome;
                txtPlano3.EditValue=obj.PlanoConta3.Codigo.ToString();
                lblPlano3__Nome.Label=obj.PlanoConta3.Nome;
                txtCodigo.IsEnabled=false;
            }
        }

		/// <summary>
		/// Typing 7 and leaving the field: if getTipo finds code 7, it becomes the entity being
		/// edited and the form is filled; if getTipo returns a zero Codigo, the current entity and
		/// the typed code are kept.
		/// </summary>
		private void fillForm() {
            if (txtCodigo.DisplayText.isNotEmpty()) {
                Entity.PlanoConta2 obj = PlanoConta2BLL.getTipo(txtCodigo.DisplayText.toInt());
                if (obj.Codigo.isNotZero()) planoConta2 = obj;
                fillForm(obj);
            }
        }
        #endregion

        #region Events
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e) {
			fillForm();
        }

        /// <summary>
        /// Works only while the code field is editable, so a loaded or saved record keeps its code.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e) {
            if (txtCodigo.IsEnabled){
                txtCodigo.Text=BLL.PlanoConta2BLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.F2)) {
                saveForm(true);
            } else if (e.Key.Equals(Key.F3)) {
                saveForm(false);
            } else if (e.Key.Equals(Key.F5)) {
                clearForm();
            }
        }

        private void fillPlano3() {
            // emptyIfZero leaves the field blank when no parent is set.
            txtPlano3.EditValue= planoConta2.PlanoConta3.Codigo.emptyIfZero();
            lblPlano3__Nome.Label = planoConta2.PlanoConta3.Nome;
        }

        /// <summary>
        /// The dialog is modal; whatever selObject holds when it closes replaces the parent, then
        /// the parent's code and name are redisplayed.
        /// </summary>
        private void callSearchPlano3(string start_filtro) {
            using (PlanoConta3UISearch window = new PlanoConta3UISearch(start_filtro)) {
                window.ShowDialog();
                planoConta2.PlanoConta3 = window.selObject;
                fillPlano3();
            }
        }

        /// <summary>
        /// The Down arrow opens the search, starting from the text already typed.
        /// </summary>
        private void txtPlano3_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down)) {
                callSearchPlano3(txtPlano3.DisplayText);
            }
        }

        /// <summary>
        /// Leaving the field looks up the typed code and replaces any parent chosen earlier.
        /// </summary>
        private void txtPlano3_LostFocus(object sender, RoutedEventArgs e) {
            planoConta2.PlanoConta3 = PlanoConta3BLL.get(txtPlano3.DisplayText.toInt());
            fillPlano3();
        }

        private void searchPlano3_Click(object sender, RoutedEventArgs e) {
            callSearchPlano3(txtPlano3.Text);
        }
        #endregion
    }
}

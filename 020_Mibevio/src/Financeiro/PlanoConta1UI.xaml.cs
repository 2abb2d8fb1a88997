/*
 * Edits one level-1 chart-of-accounts record (PlanoConta1) in a window that, before anything is
 * shown, checks the active user, calls CommonBLL.verifBlockedByModoBridge, validates the Gravar
 * permission and logs the access. The record lives in planoConta. Typing a code and leaving the
 * field loads an existing record through fillForm. The level-2 link is set separately, by the
 * txtPlano2 lookup or by the search dialog. saveForm copies the code and name into the record,
 * saves it and reloads it. clearForm resets both the record and the fields, so it must run before
 * any record is assigned.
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
    public partial class PlanoConta1UI : ThemedWindow, IDisposable {
        /// <summary>
        /// Record being edited. It is replaced by clearForm, by a successful code lookup and by the
        /// reload after each save; its PlanoConta2 is the link that gets saved.
        /// </summary>
        public Entity.PlanoConta1 planoConta;

        public void Dispose() {}

        #region Forms and Fill
        public PlanoConta1UI() {
            initializeWindow();
            planoConta = new Entity.PlanoConta1();
            fillForm(planoConta);
        }
        public PlanoConta1UI(Entity.PlanoConta1 obj){
            initializeWindow();
            // Assigned after initializeWindow, because clearForm inside it replaces planoConta
            // with a new empty record.
            planoConta = obj;
            fillForm(planoConta);
        }

        private void initializeWindow() {
            InitializeComponent();
            App.valCurrentUserActive();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.PlanoConta1, TipoPermissionEnumerator.Gravar);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.PlanoConta1.logAcessou(), Tela.PlanoConta1);
            clearForm();
        }

        private void clearForm() {
            planoConta = new Entity.PlanoConta1();
            bStatus.resetContent();
            txtCodigo.EditValue = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.EditValue = string.Empty;
            txtPlano2.EditValue = string.Empty;
            lblPlano2__Nome.Label = string.Empty;
			txtCodigo.Focus();
        }

        /// <summary>
        /// Only the code and name are read from the fields; the level-2 link comes from
        /// planoConta.PlanoConta2 as set by the lookup events, not from txtPlano2's text. After
        /// saveTransaction the code field is locked and the record is reloaded by Ide, so a later
        /// save sends the reloaded record. Any exception leaves the window open with its message in
        /// bStatus.
        /// </summary>
        private void saveForm(Boolean close) {
            try {
                planoConta.Ide = planoConta.Ide;
                planoConta.Codigo = txtCodigo.getIntValue();
                planoConta.Nome = txtNome.getStringValue();
                planoConta.DataAlteracao = DateTime.Now;
                PlanoConta1BLL.saveTransaction(planoConta);
                txtCodigo.IsEnabled = false;
                bStatus.Content="Gravado.";
                planoConta = PlanoConta1BLL.get(planoConta.Ide);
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
		/// Fills the fields only for a record with a nonzero code, reading it again with its
		/// level-2 join so the level-2 code and name can be shown. It does not change planoConta,
		/// and the locked code field marks a loaded record.
		/// </summary>
		private void fillForm(Entity.PlanoConta1 selObject) {
            if (selObject.Codigo.isNotZero()) {
                Entity.PlanoConta1 obj = PlanoConta1BLL.getFullJoin(selObject.Codigo);
                txtCodigo.EditValue=obj.Codigo.ToString();
                txtNome.EditValue=obj.Nome;
                txtPlano2.EditValue=obj.PlanoConta2.Codigo.ToString();
                lblPlano2__Nome.Label=obj.PlanoConta2.Nome;
                txtCodigo.IsEnabled=false;
            }
        }

		/// <summary>
		/// Looks up whatever code was typed. A hit (nonzero Codigo) becomes planoConta and fills
		/// the form; a miss leaves planoConta and the fields as they are. Example: typing 15 when
		/// 15 is stored loads it and locks the code field.
		/// </summary>
		private void fillForm() {
            if (txtCodigo.DisplayText.isNotEmpty()) {
                Entity.PlanoConta1 obj = PlanoConta1BLL.getFullJoin(txtCodigo.DisplayText.toInt());
                if (obj.Codigo.isNotZero()) planoConta = obj;
                fillForm(obj);
            }
        }
        #endregion

        #region Events
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e) {
			fillForm();
        }

        /// <summary>
        /// Offers the next code only while the code field is still editable, that is, before a
        /// record has been loaded or saved.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e) {
            if (txtCodigo.IsEnabled){
                txtCodigo.Text=BLL.PlanoConta1BLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and stays open, F5 clears.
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

        private void fillPlano2() {
            txtPlano2.EditValue= planoConta.PlanoConta2.Codigo.emptyIfZero();
            lblPlano2__Nome.Label = planoConta.PlanoConta2.Nome;
        }

        private void callSearchPlano2(string start_filtro) {
            using (PlanoConta2UISearch window = new PlanoConta2UISearch(start_filtro)) {
                window.ShowDialog();
                // The search dialog's selObject is an empty PlanoConta2 when it closes without a
                // choice, so cancelling replaces any previous link with an empty one.
                planoConta.PlanoConta2 = window.selObject;
                fillPlano2();
            }
        }

        private void txtPlano2_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down)) {
                callSearchPlano2(txtPlano2.DisplayText);
            }
        }

        /// <summary>
        /// Runs on every focus loss, so the link follows the code in the box; whatever the lookup
        /// returns replaces planoConta.PlanoConta2.
        /// </summary>
        private void txtPlano2_LostFocus(object sender, RoutedEventArgs e) {
            planoConta.PlanoConta2 = PlanoConta2BLL.get(txtPlano2.DisplayText.toInt());
            fillPlano2();
        }

        private void searchPlano2_Click(object sender, RoutedEventArgs e) {
            callSearchPlano2(txtPlano2.Text);
        }
        #endregion
    }
}

/*
 * Edit window for a country, with its code, name and country-code fields. It opens empty to add a
 * country, with a stored country to edit it, or standalone from another register. Every
 * constructor runs initializeWindow (active-user, mode-block and write-permission checks, access
 * log, cleared form) before setting selectedObject and, for a stored country, filling the fields.
 * saveForm writes the fields onto selectedObject, saves it through PaisBLL, reloads it and
 * refreshes the list view when there is one.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Util.Extensions;
using Entity;
using BLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Windows.Input;

namespace MibeVio.CRM.PaisesUIs {
    public partial class PaisUI : ThemedWindow, IDisposable {
        public Entity.Pais selectedObject;
        private Pais_View winView;
        /// <summary>
        /// True only from the standalone constructor. There, any save closes the window, including
        /// save-and-continue.
        /// </summary>
        private bool fecharAoGravar;

        public void Dispose() {}

        #region Forms and Fill
        public PaisUI(Pais_View view) {
            winView = view;
            initializeWindow();
            selectedObject = new Entity.Pais();
            fillForm(selectedObject);
        }
        public PaisUI(Entity.Pais obj, Pais_View view){
            winView = view;
            initializeWindow();
            selectedObject = obj;
            fillForm(selectedObject);
        }

        /// <summary>
        /// Opened from another register to add a country: a save closes the window, and the
        /// caller reads selectedObject.
        /// </summary>
        public PaisUI(bool close) {
            fecharAoGravar = close;
            initializeWindow();
            selectedObject = new Entity.Pais();
            fillForm(selectedObject);
        }

        private void initializeWindow() {
            // Runs first because clearForm sets the controls it creates.
            InitializeComponent();
            App.valCurrentUserActive();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.Pais, TipoPermissionEnumerator.Gravar);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Pais.logAcessou(), Tela.Pais);
            clearForm();
        }

        private void clearForm() {
            selectedObject = new Entity.Pais();
            bStatus.resetContent();
            txtCodigo.EditValue = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.EditValue = string.Empty;
            txtCodigoPais.EditValue = string.Empty;
			txtCodigo.Focus();
        }

        private void saveForm(Boolean close) {
            try {
                selectedObject.Ide = selectedObject.Ide;
                // The fields are read from the controls on each save. Data_Alteracao takes the
                // local time of the save.
                selectedObject.Codigo = txtCodigo.getIntValue();
                selectedObject.Nome = txtNome.getStringValue();
                selectedObject.Codigo__Pais = txtCodigoPais.getStringValue();
                selectedObject.Data_Alteracao = DateTime.Now;
                PaisBLL.saveTransaction(selectedObject);
                txtCodigo.IsEnabled = false;
                bStatus.Content="Gravado.";
                // Reloaded by Ide so later saves in this window work on the stored record. The
                // code field is already locked at this point.
                selectedObject = PaisBLL.get(selectedObject.Ide);
                winView?.updateLinq();
                if (close || fecharAoGravar) Close();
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

		private void fillForm(Entity.Pais selObject) {
            // A zero code means a new country, so the cleared fields stay as they are. A stored
            // country is read again by its code, and its code field is locked.
            if (selObject.Codigo.isNotZero()) {
                Entity.Pais obj = PaisBLL.get(selObject.Codigo);
                txtCodigo.EditValue=obj.Codigo.ToString();
                txtNome.EditValue=obj.Nome;
                txtCodigoPais.EditValue = obj.Codigo__Pais;
                txtCodigo.IsEnabled=false;
            }
        }

		private void fillForm() {
            // When the code field loses focus, a typed code loads that country into the fields.
            // Empty text does nothing.
            if (txtCodigo.DisplayText.isNotEmpty()) {
                Entity.Pais obj = PaisBLL.get(txtCodigo.DisplayText.toInt());
                fillForm(obj);
            }
        }
        #endregion

        #region Events
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e) {
			fillForm();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e) {
            // Acts only while the code is editable, so a stored country keeps its code. Focus then
            // moves to the name.
            if (txtCodigo.IsEnabled){
                txtCodigo.Text=BLL.PaisBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
            // F2 saves and closes, F3 saves and stays open, and F5 clears the form, matching the
            // three buttons.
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

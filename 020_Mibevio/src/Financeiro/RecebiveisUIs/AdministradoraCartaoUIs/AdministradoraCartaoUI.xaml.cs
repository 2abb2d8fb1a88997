/*
 * Edits one card administrator: code, name, credit or debit type, days, fee, and the Pix and
 * inactive flags. The window opens blank or with a record. Every constructor runs
 * initializeWindow, which fills the type list, then checks the active user, the bridge block and
 * the access permission and logs the access; any of these throwing aborts the window. Leaving the
 * code box loads the record of the typed code into selectedObject and the form. saveForm checks
 * the write permission, copies the form back into selectedObject and saves. F2 saves and closes,
 * F3 saves and stays, F5 clears.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs
{
    public partial class AdministradoraCartaoUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// The record on screen; clearForm and txtCodigo_LostFocus replace it, and saveForm writes
        /// into it.
        /// </summary>
        public Entity.AdministradoraCartao selectedObject;

        public void Dispose()
        {

        }

        public AdministradoraCartaoUI()
        {
            this.selectedObject = new Entity.AdministradoraCartao();
            this.initializeWindow();
            // clearForm creates another empty object, replacing the one made above.
            this.clearForm();
        }

        public AdministradoraCartaoUI(Entity.AdministradoraCartao administradoraCartao)
        {
            // InitializeComponent runs inside initializeWindow, so the controls exist before
            // fillForm fills them.
            this.initializeWindow();
            this.selectedObject = administradoraCartao;
            this.fillForm();
        }

        private void initializeWindow()
        {
            InitializeComponent();
            // Each item's Value is the enum description that saveForm stores in Tipo and that
            // fillForm matches with selectIndexFromStringValue; Text is only shown.
            this.cbTipo.Items.AddRange(new[]
            {
                new Util.CustomClasses.ItemCombobox { Value = AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription(), Text = "Crédito" },
                new Util.CustomClasses.ItemCombobox { Value = AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription(), Text = "Débito" }
            });

            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.MIBEVIO);
            CommonBLL.verifBlockedByModoBridge();

            PermissionValidatorBLL.valPermissao(Tela.AdministradoraCartao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.AdministradoraCartao.logAcessou(), Tela.AdministradoraCartao);
        }

        private void clearForm()
        {
            this.selectedObject = new Entity.AdministradoraCartao();
            this.txtCodigo.EditValue = string.Empty;
            this.txtCodigo.IsEnabled = true;
            this.txtNome.EditValue = string.Empty;
            this.cbTipo.SelectedIndex = 0;
            this.txtDias.EditValue = 0;
            this.txtTaxa.EditValue = 0;
            this.chkPix.IsChecked = false;
            this.chkInativo.IsChecked = false;
            this.bStatus.Content = string.Empty;
            this.txtCodigo.focusAndSelectAll();
        }

        private void saveForm(bool fecharAoSair = false)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.AdministradoraCartao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                // selectedObject is changed field by field before the save, so a failed save
                // leaves it holding the form's values.
                this.selectedObject.Codigo = this.txtCodigo.getIntValue();
                this.selectedObject.Nome = this.txtNome.getStringValue();
                this.selectedObject.Tipo = this.cbTipo.getStringValue();
                this.selectedObject.Dias = this.txtDias.getIntValue();
                this.selectedObject.Taxa = this.txtTaxa.getDecimalValue();
                this.selectedObject.Pix = this.chkPix.IsChecked == true;
                this.selectedObject.Inativo = this.chkInativo.IsChecked == true;

                AdministradoraCartaoBLL.save(this.selectedObject);

                // The code stays locked after a save until clearForm unlocks it, so later saves
                // from this form keep the same Codigo.
                this.txtCodigo.IsEnabled = false;
                this.bStatus.Content = "Gravado.";

                if (fecharAoSair)
                    this.Close();
            }
            catch (Exception ex)
            {
                // On failure the message is shown and the window stays open, even when closing was
                // asked for.
                this.bStatus.Content = ex.Message;
            }
        }

        private void fillForm()
        {
            // A zero code means there is nothing to show, and the form keeps its current values.
            if (this.selectedObject.Codigo.isZero())
                return;

            this.txtCodigo.EditValue = this.selectedObject.Codigo.emptyIfZero();
            // Reached only with a non-zero code, so this always locks the code box.
            this.txtCodigo.IsEnabled = this.selectedObject.Codigo.isZero();

            this.txtNome.EditValue = this.selectedObject.Nome;
            this.cbTipo.selectIndexFromStringValue(this.selectedObject.Tipo);
            this.txtDias.EditValue = this.selectedObject.Dias;
            this.txtTaxa.EditValue = this.selectedObject.Taxa;
            this.chkPix.IsChecked = this.selectedObject.Pix;
            this.chkInativo.IsChecked = this.selectedObject.Inativo;
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Whatever get returns for the typed code replaces selectedObject; when its Codigo
                // is zero, fillForm leaves the form unchanged.
                this.selectedObject = AdministradoraCartaoBLL.get(this.txtCodigo.getIntValue());
                this.fillForm();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                this.saveForm(true);
            else if (e.Key.Equals(Key.F3))
                this.saveForm();
            else if (e.Key.Equals(Key.F5))
                this.clearForm();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // Only a form whose code can still be edited gets a new number, so a loaded or saved
            // record keeps its code.
            if (this.txtCodigo.IsEnabled)
            {
                this.txtCodigo.EditValue = AdministradoraCartaoBLL.nextCodigo().ToString();
                this.txtNome.Focus();
            }
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.clearForm();

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm();

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm(true);
    }
}

/*
 * Edits one TipoVariacao record, its code and name, in a window that either starts blank or starts
 * from an entity passed in. Setup runs the user, bridge-mode and permission checks, logs the
 * access and then resets the form. The window holds a single tipoVariacao entity: typing a code
 * and leaving the field replaces it with the stored record, and saving copies the fields into it
 * and hands it to TipoVariacaoBLL. Save errors are shown in the status bar instead of closing the
 * window.
 */
namespace MibeVio.Estoque.VarianteUIs
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Ribbon;
    using Entity;
    using Util.Exceptions;
    using BLL;
    using Util;
    using Util.Extensions;
    using Entity.Enumerators.PermissionValidatorEnumerators;

    public partial class TipoVariacaoUI : ThemedWindow
    {
        private TipoVariacao tipoVariacao = new TipoVariacao();

        public TipoVariacaoUI()
        {
            initializeWindow();
        }

        public TipoVariacaoUI(TipoVariacao tipoVariacao)
        {
            initializeWindow();
            // Must come after initializeWindow, because clearForm inside it replaces tipoVariacao
            // with a new entity and would discard the one passed in.
            this.tipoVariacao = tipoVariacao;
            fillForm();
            // fillForm never touches IsEnabled, so the code of an existing record is locked here
            // explicitly.
            txtCodigo.IsEnabled = false;
        }

        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive();
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.TipoVariacao, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.TipoVariacao.logAcessou(), Tela.TipoVariacao, false);
            clearForm();
        }

        private void clearForm()
        {
            this.txtNome.EditValue = string.Empty;
            this.bStatus.Content = string.Empty;

            this.txtCodigo.IsEnabled = true;
            this.txtCodigo.EditValue = string.Empty;
            // A fresh entity means the next save no longer works on the record loaded or saved
            // before.
            this.tipoVariacao = new TipoVariacao();
            this.txtCodigo.focusAndSelectAll();
        }

        private void saveForm(bool close)
        {
            try
            {
                tipoVariacao.Codigo = txtCodigo.getIntValue();
                tipoVariacao.Nome = txtNome.getStringValue();
                TipoVariacaoBLL.saveComLogTransaction(tipoVariacao);

                this.bStatus.Content = "Gravado.";
                // After a save the entity is kept, so F3 followed by more edits saves the same
                // object again; the code is locked so it cannot be retyped under it.
                this.txtCodigo.IsEnabled = false;

                if (close)
                    this.Close();
            }
            catch (Exception ex)
            {
                // Any failure, from parsing the fields or from the BLL call, lands here and leaves
                // the window open with the full exception text.
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillForm()
        {
            // An entity without Ide leaves the fields as typed, e.g. a name entered before an
            // unknown code was looked up.
            if (this.tipoVariacao.Ide.isEmpty())
                return;

            this.txtCodigo.EditValue = this.tipoVariacao.Codigo.emptyIfZero();
            this.txtNome.EditValue = this.tipoVariacao.Nome;
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and stays open, F5 starts a new record.
            if (e.Key.Equals(Key.F2))
                this.saveForm(true);
            else if (e.Key.Equals(Key.F3))
                this.saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => saveForm(true);

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => saveForm(false);

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();

        private void newCodigo_Click(object sender, RoutedEventArgs e) => fillNewCodigo();

        private void fillNewCodigo()
        {
            this.txtCodigo.EditValue = TipoVariacaoBLL.getNextCodigo();
            this.txtNome.focusAndSelectAll();
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // The held entity is replaced by whatever the lookup returns; if that has an empty Ide
            // the code stays editable and fillForm leaves the fields as they are.
            this.tipoVariacao = TipoVariacaoBLL.get(this.txtCodigo.getIntValue());
            this.txtCodigo.IsEnabled = this.tipoVariacao.Ide.isEmpty();
            this.fillForm();
        }
    }
}

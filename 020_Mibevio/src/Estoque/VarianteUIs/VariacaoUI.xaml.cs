/*
 * Edits one Variacao record, its code, name and linked TipoVariacao, with the same check, log and
 * reset setup as the other entry windows. The held variacao entity is replaced when a code is
 * looked up, and its TipoVariacao is set either by typing a type code or by choosing one in
 * TipoVariacaoUISearch. Saving copies code and name into the entity, and the type is already on
 * it. Once the entity has an Ide, the code field, type field and type search button are locked.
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

    public partial class VariacaoUI : ThemedWindow
    {
        private Variacao variacao = new Variacao();

        public VariacaoUI()
        {
            initializeWindow();
        }

        public VariacaoUI(Variacao variacao)
        {
            initializeWindow();
            // Assigned after initializeWindow because clearForm there replaces variacao.
            this.variacao = variacao;
            fillForm();
            txtCodigo.IsEnabled = false;
            // The type fields stay editable only when the passed entity has no type with an Ide,
            // overriding whatever fillForm set.
            txtTipoVariacao.IsEnabled =
                searchTipoVariacao_Relacionado.IsEnabled = variacao.TipoVariacao.Ide.isEmpty();
        }

        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive();
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Variacao, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Variacao.logAcessou(), Tela.Variacao, false);
            clearForm();
        }

        private void clearForm()
        {
            this.txtCodigo.EditValue = string.Empty;
            this.txtTipoVariacao.EditValue = string.Empty;
            this.lblTipoVariacao.Label = string.Empty;
            this.txtNome.EditValue = string.Empty;
            this.bStatus.Content = string.Empty;
            this.variacao = new Variacao();

            this.txtCodigo.IsEnabled = true;
            this.txtTipoVariacao.IsEnabled = true;
            this.searchTipoVariacao_Relacionado.IsEnabled = true;
            this.txtCodigo.focusAndSelectAll();
        }

        private void saveForm(bool close)
        {
            try
            {
                variacao.Codigo = txtCodigo.getIntValue();
                variacao.Nome = txtNome.getStringValue();
                // TipoVariacao is not read from the form here; it must already have been set on
                // the entity by fillTipoProduto or callSearchTipoVariacao.
                VariacaoBLL.saveComLogTransaction(variacao);

                this.bStatus.Content = "Gravado.";
                // Refilling locks code and type fields when the saved entity now carries an Ide.
                this.fillForm();

                if (close)
                    this.Close();
            }
            catch (Exception ex)
            {
                // Unlike TipoVariacaoUI, the status bar gets getExceptionMessage and not the
                // complete message.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillForm()
        {
            // This window skips filling on a zero Codigo, not on an empty Ide, so a lookup that
            // returns no code leaves the fields and their enabled state unchanged.
            if (this.variacao.Codigo.isZero())
                return;

            this.txtNome.EditValue = this.variacao.Nome;
            this.txtCodigo.EditValue = this.variacao.Codigo;
            this.txtTipoVariacao.EditValue = this.variacao.TipoVariacao.Codigo.emptyIfZero();
            this.lblTipoVariacao.Label = this.variacao.TipoVariacao.Nome;

            // Code, type field and search button are enabled together only while the entity has no
            // Ide.
            this.txtCodigo.IsEnabled =
                txtTipoVariacao.IsEnabled =
                searchTipoVariacao_Relacionado.IsEnabled = variacao.Ide.isEmpty();
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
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

        private void txtTipoVariacao_LostFocus(object sender, RoutedEventArgs e) => fillTipoProduto();

        private void txtTipoVariacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down opens the search dialog, while Return or Tab resolve the typed code at once.
            if (e.Key.Equals(Key.Down))
                callSearchTipoVariacao();
            else if (e.Key.Equals(Key.Return))
                fillTipoProduto();
            else if (e.Key.Equals(Key.Tab))
                fillTipoProduto();
        }

        private void searchTipoVariacao_Relacionado_Click(object sender, RoutedEventArgs e) => callSearchTipoVariacao();

        private void fillTipoProduto()
        {
            // Whatever the typed code resolves to becomes the linked type, and the field is
            // rewritten from it.
            variacao.TipoVariacao = TipoVariacaoBLL.get(this.txtTipoVariacao.getIntValue());
            this.txtTipoVariacao.EditValue = this.variacao.TipoVariacao.Codigo.emptyIfZero();
            this.lblTipoVariacao.Label = this.variacao.TipoVariacao.Nome;
        }

        public void callSearchTipoVariacao()
        {
            // The typed text becomes the dialog's starting filter; the using block relies on
            // TipoVariacaoUISearch implementing IDisposable.
            using (TipoVariacaoUISearch frm = new TipoVariacaoUISearch(this.txtTipoVariacao.getStringValue()))
            {
                // Only a dialog closed with DialogResult true replaces the linked type; cancelling
                // keeps the previous one.
                if (frm.ShowDialog().Value)
                    this.variacao.TipoVariacao = frm.tipoVariacao;
            }

            // The fields are refreshed from the entity in both cases, so a cancelled search
            // restores the display of the current link.
            this.txtTipoVariacao.EditValue = this.variacao.TipoVariacao.Codigo.emptyIfZero();
            this.lblTipoVariacao.Label = this.variacao.TipoVariacao.Nome;
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e) => fillNewCodigo();

        private void fillNewCodigo()
        {
            this.txtCodigo.EditValue = VariacaoBLL.getLastCodigo();
            // After a code is filled in, focus jumps to the type field, the next input this form
            // expects.
            this.txtTipoVariacao.focusAndSelectAll();
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the code field swaps the held entity for the stored one, so values typed
            // before for another record are dropped if the lookup finds a code.
            this.variacao = VariacaoBLL.get(this.txtCodigo.getIntValue());
            this.fillForm();
        }
    }
}

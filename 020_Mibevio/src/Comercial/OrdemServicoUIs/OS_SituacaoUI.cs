/*
 * Edits one service-order status (name, order, abbreviation, colour and inactive flag) and saves
 * it through OS_SituacaoBLL.saveTransaction. One constructor opens a blank record, the other fills
 * the editors from an existing one; both run the permission check and access logging first. When
 * the window closes, the parent list view, if any, is asked to refresh its grid. F2, F3, F5 and
 * the toolbar map to save-and-close, save-and-stay and clear.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;

namespace MibeVio.Comercial.OrdemServicoUIs
{
     public partial class OS_SituacaoUI : ThemedWindow {

        /// <summary>
        /// Parent list to refresh on close; when it is null, closing refreshes nothing.
        /// </summary>
        OS_Situacao_View formPai;
        OS_Situacao selObject = new OS_Situacao();

        public OS_SituacaoUI(OS_Situacao_View formPai) {
            initializeWindow(formPai);
            this.selObject = new OS_Situacao();
        }

        /// <summary>
        /// The passed record is assigned after initializeWindow because clearForm inside it
        /// replaces selObject with a new empty one; in the other order the record would be lost.
        /// </summary>
        public OS_SituacaoUI(OS_Situacao o, OS_Situacao_View formPai) {
            initializeWindow(formPai);
            this.selObject = o;
            fillForm();
        }

        #region [ LOAD ]
        private void fillForm() {
            try {
                txtNome.EditValue = selObject.Nome;
                txtOrdem.EditValue = selObject.Ordem;
                txtSigla.EditValue = selObject.Sigla;
                chkInativo.IsChecked = selObject.Inativo;

                // The stored colour text is parsed by WPF's ColorConverter, which accepts the
                // "#AARRGGBB" form that Color.ToString produces in saveForm; an empty value leaves
                // the editor as clearForm set it.
                if (!string.IsNullOrEmpty(selObject.Cor)) {
                    var convertFromString = System.Windows.Media.ColorConverter.ConvertFromString(selObject.Cor);
                    if(convertFromString != null)
                        colorEdit.Color = (System.Windows.Media.Color)convertFromString;
                }
            }
            catch (Exception) {
                throw;
            }
        }

        void initializeWindow(OS_Situacao_View formPai) {
            App.valCurrentUserActive();
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Situacao_OS);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Situacao_OS.logAcessou(), Entity.Tela.Situacao_OS);
            
            this.formPai = formPai;
            clearForm();
        }
        #endregion

        #region [ ACTIONS ]
        /// <summary>
        /// Replacing selObject means that after clearing, the next save hands saveTransaction a new
        /// record instead of the one that was being edited.
        /// </summary>
        void clearForm() {
            bStatus.resetContent();

            this.selObject = new OS_Situacao();
            this.txtNome.Text = string.Empty;
            this.colorEdit.EditValue = null;
            this.txtOrdem.EditValue = 0;
            this.txtSigla.Text = string.Empty;
            this.chkInativo.IsChecked = false;

            this.txtNome.Focus();
        }

        void saveForm(bool close) {
            try {
                // Focus moves to the save item before any value is read; if focus cannot be taken,
                // the save stops with an ExceptionFP whose message goes to the status bar.
                if (!this.biSalvar.Focus()) {
                    throw new ExceptionFP("Registro inválido");
                }

                this.selObject.Nome = txtNome.DisplayText;
                this.selObject.Ordem = txtOrdem.getIntValue();
                this.selObject.Sigla = txtSigla.DisplayText;
                // If the colour editor was cleared, an empty value is stored.
                this.selObject.Cor = colorEdit.EditValue == null ? string.Empty : colorEdit.Color.ToString();
                this.selObject.Inativo = chkInativo.IsChecked.Value;

                // The status text is set only after saveTransaction returns; with close, the
                // window then closes and win_Closed refreshes the parent.
                BLL.OS_SituacaoBLL.saveTransaction(this.selObject);

                this.bStatus.Content = "Gravado.";

                if (close) {
                    base.Close();
                }
            }
            catch (ExceptionFP ex) {
                // ExceptionFP messages go to the status bar, any other exception is shown in a
                // message box, and in both cases the window stays open.
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }
        #endregion

        #region [ EVENTS ]
        private void btnGravar_Click(object sender, RoutedEventArgs e) {
            saveForm(true);
        }
        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e) {
            saveForm(false);
        }
        private void btnLimpar_Click(object sender, RoutedEventArgs e) {
            clearForm();
        }
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }
        private void win_Closed(object sender, EventArgs e) {
            if (this.formPai != null)
                this.formPai.updateGrid();
        }
        private void colorEdit_ColorChanged(object sender, RoutedEventArgs e) {
            try {
            }
            catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        #endregion

        #region ToolBar

        #region biNovo
        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();

        #endregion

        #region biSalvarContinue
        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => saveForm(false);
        #endregion

        #region biSalvar
        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => saveForm(true);

        #endregion

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/situacao-ordem-de-servico/bae0ba41-54ae-4aa7-9c14-407a96784da4");
        #endregion
    }
}

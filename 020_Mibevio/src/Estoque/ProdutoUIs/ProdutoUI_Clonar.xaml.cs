/*
 * Clones an existing product under a new product code, optionally with new manufacturer codes, a
 * new EAN and its composition. The constructor checks the active user, permission and access log,
 * clears the form, then loads the product configuration and the original product and pre-fills its
 * manufacturer codes and EAN. Saving checks the code is unused, chooses the next free code when
 * the field is locked and blank, and runs the clone transaction. Outside bridge mode it then opens
 * the full product editor on the clone. Closing the window in any way refreshes the parent grid
 * when one was given.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Lógica interna para ProdutoUI_Clonar.xaml
    /// </summary>
    public partial class ProdutoUI_Clonar : IDisposable
    {
        /// <summary>
        /// Starts as the original product and is replaced by the editor's object after a successful
        /// save outside bridge mode.
        /// </summary>
        public Produto selProduto;
        Produto_View formPai;
        ProdutoConfig config;
        public void Dispose() { }

        public Guid ideProdutoOriginal = Guid.Empty;
        public Guid ideProdutoClonado = Guid.Empty;
        public ProdutoUI_Clonar(Guid ideProduto, Produto_View pai = null)
        {
            // Runs before the Guid check, so the access validation and log entry happen even when
            // ideProduto is empty.
            this.initializeWindow();
            formPai = pai;
            if (ideProduto.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Não foi possível identificar o produto selecionado.");
            config = BLL.Configs.ProdutoConfigBLL.get();
            ideProdutoOriginal = ideProduto;
            selProduto = BLL.ProdutoBLL.getOnlyProduto(ideProduto);
            // Filled after clearForm, so these copied values replace the blanks it set.
            txtCodigo_Fabricante1.EditValue = selProduto.Codigo_Fabricante1;
            txtCodigo_Fabricante2.Text = selProduto.Codigo_Fabricante2;
            txtCodigo_EAN.Text = selProduto.Codigo_EAN;
            // When the configuration locks product codes the field is disabled, and saving then
            // takes the next code from the BLL.
            txtCodigo.IsEnabled = !config.BloquearCodProduto;
            chkClonarComposicao.IsChecked = true;
            // Hidden for products that are neither fabricated nor desagregado, but it stays
            // checked, and its value is still passed to the clone call.
            chkClonarComposicao.Visibility = selProduto.Fabricado || selProduto.Desagregado ? Visibility.Visible : Visibility.Collapsed;
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            // Must run before clearForm, which writes to controls created here.
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ProdutoClonar);
            BLL.LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.ProdutoClonar.logAcessou(), Tela.ProdutoClonar);
            this.clearForm();
        }

        // Setar valores iniciais do formulario
        private void clearForm()
        {
            this.txtCodigo.Text = String.Empty;
            this.txtCodigo_Fabricante1.Text = String.Empty;
            this.txtCodigo_Fabricante2.Text = String.Empty;
            this.txtCodigo_EAN.Text = String.Empty;
            this.bStatus.Content = String.Empty;
            this.txtCodigo.Focus();
        }

        private void saveFormTransaction(bool close)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                // Runs before the code is chosen, so with a locked blank field it checks the blank
                // text, not the generated code.
                this.validCodigo();
                // Example: lock on and field blank gives nextCodigo(); any other case uses the
                // field's text as typed.
                var codigo = config.BloquearCodProduto && txtCodigo.Text.isEmpty() ? BLL.ProdutoBLL.nextCodigo().ToString() : this.txtCodigo.Text;
                BLL.ProdutoBLL.cloneProdutoTransaction(ideProdutoOriginal, codigo, 
                    this.txtCodigo_Fabricante1.Text, this.txtCodigo_Fabricante2.Text, this.txtCodigo_EAN.Text, 
                    chkClonarComposicao.IsChecked.Value, config);

                // In bridge mode the editor is not opened and the window closes right after
                // cloning.
                if (!Entity.Login.get.ModoBridge)
                {
                    // The clone is reloaded by its new code with prices marked as not altered,
                    // then edited modally.
                    ProdutoUI objFormTransaction = new ProdutoUI(BLL.ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(codigo));
                    objFormTransaction.ShowDialog();
                    selProduto = objFormTransaction.obj;
                }
                // Reached only on success; any exception leaves the window open with its message
                // in the status bar.
                this.Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
        }
        private void btnGravar_Click(object sender, RoutedEventArgs e) => this.saveFormTransaction(true);

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves as the save button does; F3 closes without saving.
            if (e.Key.Equals(Key.F2))
                saveFormTransaction(true);
            else if (e.Key.Equals(Key.F3))
                this.Close();
        }
        private void win_Closed(object sender, EventArgs e)
        {
            // Closed fires for cancel as well as save, so the parent grid is refreshed either way.
            if (formPai != null)
                formPai.updateGrid();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // Honours the code lock: a disabled field is not given a generated code.
            if (txtCodigo.IsEnabled)
                txtCodigo.Text = BLL.ProdutoBLL.nextCodigo().ToString();
        }

        private void newCodigo_Fabricante1_Click(object sender, RoutedEventArgs e) => this.txtCodigo_Fabricante1.Text = BLL.ProdutoBLL.nextCodigo_Fabricante1().ToString();
        private void newCodigo_Fabricante2_Click(object sender, RoutedEventArgs e) => this.txtCodigo_Fabricante2.Text = BLL.ProdutoBLL.nextCodigo_Fabricante2().ToString();
        /// <summary>
        /// The EAN kind comes from the configuration, cast to the product's EAN type enum.
        /// </summary>
        private void newCodigo_EAN_Click(object sender, RoutedEventArgs e) => this.txtCodigo_EAN.EditValue = BLL.ProdutoBLL.nextCodigo_EAN((Produto.TIPO_CODIGO_EAN)config.TipoEan);

        private void txtCodigo_EAN_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtCodigo_EAN.DisplayText.isNotEmpty())
            {
                // A duplicate EAN only triggers a warning naming the other product's code; it does
                // not block saving.
                var code = BLL.ProdutoBLL.checkEanDuplicado(this.txtCodigo.DisplayText, this.txtCodigo_EAN.DisplayText);
                if (code.isNotEmpty())
                    System.Windows.MessageBox.Show("Já existe um produto cadastrado com esse EAN. Produto: " + code);
            }
        }

        private void validCodigo()
        {
            // Throws ExceptionFP, which both callers show in the status bar.
            if (BLL.ProdutoBLL.valExists(this.txtCodigo.Text))
                throw new Util.Exceptions.ExceptionFP("Código de produto já existente.");
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears any earlier message so a code that is now valid leaves the status bar
                // empty.
                this.bStatus.Content = String.Empty;
                this.validCodigo();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
        }
    }
}

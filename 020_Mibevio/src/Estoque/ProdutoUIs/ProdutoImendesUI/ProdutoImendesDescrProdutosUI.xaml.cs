/*
 * Searches through ImendesBLL for codes that match a product description and links the
 * double-clicked result to the Produto passed in. The search box starts filled with the product's
 * Nome, and either Enter or the button runs the lookup, with a splash screen shown for the length
 * of the call. Double-clicking a row copies the row's "id" into produto.ProdutoImendes and saves
 * that record. The status bar then shows either a success message or the error.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using System.Windows.Input;
using ApiImendes;
using Entity;
using Util.Extensions;


namespace MibeVio.Estoque.ProdutoUIs.ProdutoImendesUI
{
    public partial class ProdutoImendesDescrProdutosUI : ThemedWindow
    {
        private Produto produto;
        public ProdutoImendesDescrProdutosUI(Produto produto)
        {
            InitializeComponent();
            App.valCurrentUserActive();
            this.produto = produto;
            txtSearch_Nome.EditValue = produto.Nome;
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return)) imendesFindCodByDescricaoProduto();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => imendesFindCodByDescricaoProduto();

        private void imendesFindCodByDescricaoProduto()
        {
            try
            {
                bStatus.Content = string.Empty;
                App.initializeSplashScreen("API iMendes");
                // Searches with the box's current text, so the user can change the prefilled
                // product name before searching.
                gridControl.ItemsSource = BLL.Imendes.ImendesBLL.imendesFindCodByDescricaoProduto(txtSearch_Nome.Text);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }

        }
        private void tableView1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Entity.Extensions.resetContent(bStatus);
                // This check comes before any field is changed, so a double-click with no row
                // selected leaves produto.ProdutoImendes untouched and only shows the error.
                Entity.Extensions.validRegistroSelecionado(gridControl);

                // método de salvar início =============================================================
                produto.ProdutoImendes.IdImendes = Entity.Extensions.getStringValueFromSelectedItem(gridControl, "id").toInt();
                // Keeps the existing Ide when the record already has one, so choosing a code again
                // updates that record instead of creating another one.
                produto.ProdutoImendes.Ide = produto.ProdutoImendes.Ide.genGuidIfEmpty();
                produto.ProdutoImendes.Produto__Ide = produto.Ide;
                // Both dates are reset to Util.Tool.getDefaultDateTime() each time a new code is
                // chosen.
                produto.ProdutoImendes.DataDevolucao = produto.ProdutoImendes.DataEnvio = Util.Tool.getDefaultDateTime();
                // The fields above are set on the object before saving, so if save throws, the
                // in-memory produto still holds the new values while the status bar shows the
                // error.
                BLL.ProdutoImendesBLL.save(produto.ProdutoImendes);
                // método de salvar fim =================================================================

                bStatus.Content = "Salvo com sucesso!";
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(bStatus, ex);
            }
        }
    }
}

/*
 * Looks up the products that listProdutoWithGradeByDataAlteracao returns for a date range. It
 * passes them to ProdutoBLL.updateListProdutosByConsultarGtin with the selected invalid-EAN type
 * and the name, NCM and CEST check boxes, and shows the returned view models in a grid. The
 * outcome or error message of each run goes to the status bar.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Util.Collections;
using Util.Exceptions;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interação lógica para ProdutoUIAjustarEan.xaml
    /// </summary>
    public partial class ProdutoUIAjustarEan : ThemedWindow
    {
        private List<Produto> selListProduto = new List<Produto>();
        private List<Entity.Models.View.ProdutoViewModel.ConsultarGtinViewModel> listProdutosGtinInvalidoViewModels = new List<Entity.Models.View.ProdutoViewModel.ConsultarGtinViewModel>();

        public ProdutoUIAjustarEan()
        {
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.AcessarTelaAjustarEanInvalido);
            CommonBLL.verifBlockedByModoBridge();
            // Both dates default to the current moment, so the first search covers that single day
            // range as the BLL applies it.
            txtDataIN.EditValue = txtDataFN.EditValue = DateTime.Now;
        }

        private void btnAjustar_Click(object sender, RoutedEventArgs e) => verificarAjustarGtin();

        private void verificarAjustarGtin()
        {
            try
            {
                // Reset first so an empty or failed run does not keep showing the previous
                // results.
                listProdutosGtinInvalidoViewModels = new List<Entity.Models.View.ProdutoViewModel.ConsultarGtinViewModel>();
                selListProduto = ProdutoBLL.listProdutoWithGradeByDataAlteracao(new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
                // With no products, the grid is shown with the empty list and the thrown message
                // becomes the status text.
                if (selListProduto.Any() == false)
                {
                    atualizarGridGtinInvalido();

                    throw new ExceptionFP("Não há nenhum produto para ser alterado");
                }
                App.initializeSplashScreen("Aguarde, carregando lista de produtos...");

                // The list box's selected index is cast directly to TipoEanInvalidoEnumerator, so
                // its item order must match the enum values.
                listProdutosGtinInvalidoViewModels = ProdutoBLL.updateListProdutosByConsultarGtin(selListProduto,
                    (TipoEanInvalidoEnumerator)lbEanInvalido.SelectedIndex, chkNome.IsChecked.Value, chkNcm.IsChecked.Value, chkCest.IsChecked.Value);

                atualizarGridGtinInvalido();

                bStatus.Content = "====== Processo concluído ======";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
            finally
            {
                // Runs on every path, including the empty case where the splash screen was never
                // opened.
                CommonVr.hideSplashScreen();
            }
        }

        void atualizarGridGtinInvalido()
        {
            gridControlListGtinInvalido.ItemsSource = listProdutosGtinInvalidoViewModels;
            // RefreshData makes the grid read the list again so it shows the current contents.
            gridControlListGtinInvalido.RefreshData();
        }

    }
}

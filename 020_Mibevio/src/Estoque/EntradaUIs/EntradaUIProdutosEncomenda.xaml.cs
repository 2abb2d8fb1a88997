/*
 * Lists the customer-ordered products that match the products of an entry, as the business layer
 * returns them for the given movement-product list. The user can open the exit movement behind a
 * selected order. The focused grid row is kept in a field, and both the double-click and the
 * button pass it to the same open routine. fill reloads the list from the same input, and the
 * refresh button then reports an empty result as a message. When asked, the window closes itself
 * on load if nothing is ordered.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using System.Windows;
using Entity;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUIProdutosEncomenda.xaml
    /// </summary>
    public partial class EntradaUIProdutosEncomenda
    {
        public List<Entity.ProdutoEncomendadoPorClientes> listProdutoEncomenda = new List<Entity.ProdutoEncomendadoPorClientes>();
        public List<Entity.Movimento_Produto> listMovProduto;
        private Entity.MovimentoProdutoEncomenda produtoEncomendaSelected;
        private bool closeEncomendaVazia;

    public EntradaUIProdutosEncomenda(List<Entity.Movimento_Produto> listProduto, bool closeEncomendaVazia = false)
        {
            InitializeComponent();
            this.closeEncomendaVazia = closeEncomendaVazia;
            this.listMovProduto = listProduto;
            this.fill();
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // This is checked once the window has loaded, using the list filled in the
            // constructor; with closeEncomendaVazia false, an empty grid stays open.
            if(listProdutoEncomenda.isEmpty() && closeEncomendaVazia)
                this.Close();
        }

        private void fill()
        {
            listProdutoEncomenda = BLL.MovimentoProdutoEncomendaBLL.listProdutosEncomendadosToEntrada(listMovProduto);
            this.gridControl.ItemsSource = listProdutoEncomenda;
        }

        private void abrirMovimento(Entity.MovimentoProdutoEncomenda movimentoProdutoEncomenda)
        {
            try
            {
                // The selection is null when no row has been focused yet, and the ExceptionFP
                // message is then shown in the status bar.
                if (movimentoProdutoEncomenda == null)
                    throw new Util.Exceptions.ExceptionFP("Selecione um registro.");

                // Permission for the exit screen is checked before the movement is loaded, so a
                // refused user gets the exception text instead of the window.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Saida);

                // The movement is fetched again by its id, and ShowDialog blocks until the exit
                // window closes.
                var saidaUi = new Comercial.SaidaUI(BLL.MovimentoBLL.get(movimentoProdutoEncomenda.Movimento__Ide), false);
                saidaUi.ShowDialog();

            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void tableViewClientes_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            abrirMovimento(produtoEncomendaSelected);
        }

        private void btnAbrirMovimento_Click(object sender, RoutedEventArgs e)
        {
            abrirMovimento(produtoEncomendaSelected);
        }

        private void tableViewClientes_FocusedRowChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // NewItem is cast directly, so a row of any other type would throw here.
            this.produtoEncomendaSelected = (Entity.MovimentoProdutoEncomenda)e.NewItem;
        }

        private void btnAtualizarProdutosEncomendados_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                fill();
                // fill has already rebound the grid, so an empty result leaves an empty grid plus
                // this message.
                if (listProdutoEncomenda.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Não existem produtos encomendados");

                gridControl.RefreshData();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

/*
 * Shows the products of a return list as MovimentoProdutoDevolvidoViewModel rows built by
 * Movimento_ProdutoBLL. Double-clicking a row opens the related movement in EntradaUI as a modal
 * window.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Models.View.MovimentoProdutoViewModels;
using MibeVio.Estoque.EntradaUIs;
using System.Collections.Generic;
using System.Windows.Input;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class MovimentosDeDevolucaoUI : ThemedWindow
    {
        public MovimentosDeDevolucaoUI(List<Movimento_Produto> movimentoDevolucao)
        {
            InitializeComponent();
            List<MovimentoProdutoDevolvidoViewModel> lista = Movimento_ProdutoBLL.listProdutoDevolvido(movimentoDevolucao);
            gridProdutos.ItemsSource = lista;
        }

        private void TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            MovimentoProdutoDevolvidoViewModel vm = gridProdutos.SelectedItem as MovimentoProdutoDevolvidoViewModel;
            // SelectedItem is null when no row is selected, so in that case the double-click does
            // nothing.
            if (vm == null)
                return;
            new EntradaUI(MovimentoBLL.get(vm.IdeDevolucao, 0), false).ShowDialog();
        }
    }
}

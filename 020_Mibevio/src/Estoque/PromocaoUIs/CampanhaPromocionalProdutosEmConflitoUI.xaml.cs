/*
 * Shows the products that conflict with a promotional campaign and records the user's decision in
 * isExcluirProdutos. The flag stays false unless the remove button closes the window, so the code
 * that opened the dialog reads it after the dialog closes.
 */
using System.Collections.Generic;
using System.Windows;
using Entity.Models.View.ProdutoViewModel;

namespace MibeVio.Estoque.PromocaoUIs {
    public partial class CampanhaPromocionalProdutosEmConflitoUI {
        public bool isExcluirProdutos;

        public CampanhaPromocionalProdutosEmConflitoUI(List<ProdutoCampanhaPromocionalViewModel> produtosEmConflitoPromocao, bool isCampanhaPadrao) {
            InitializeComponent();
                   
            var str = "Os seguintes produtos já estão em conflito";
            this.isExcluirProdutos = false;

            this.llyMensagemConflito.Label = str;

            this.colCodigo.SortFieldName = ProdutoCampanhaPromocionalViewModel.getSortFieldForCodigo();
            this.gridProdutos.ItemsSource = produtosEmConflitoPromocao;

            this.refreshDados(produtosEmConflitoPromocao.Count, isCampanhaPadrao);
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void btnRemoverItens_Click(object sender, RoutedEventArgs e) {
            // The flag is set before Close, so it already holds the user's decision when control
            // returns to whoever opened the dialog.
            this.isExcluirProdutos = true;
            this.Close();
        }

        private void refreshDados(int contagemProdutos, bool isCampanhaPadrao) {
            this.txtContagemProdutos.Content = contagemProdutos;
            // Removing items is offered only for a default campaign; otherwise the user can only
            // go back.
            this.btnRemoverItens.IsEnabled = isCampanhaPadrao;
            this.gridProdutos.RefreshData();
        }
    }
}

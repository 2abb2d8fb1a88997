/*
 * Shows one product's description history in a themed window: the constructor applies the user's
 * theme before InitializeComponent, then loads the product's history entries from the default
 * start date up to now and binds them to the grid.
 */
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using Util;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs
{
    public partial class ProdutoUIHistoricoDescricao : ThemedWindow
    {
        public ProdutoUIHistoricoDescricao(Guid produtoIde)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            List<HistoricoDescricaoProduto> historicoDescricao = BLL.HistoricoDescricaoProdutoBLL.listHistoricoPorProdutoPeriodo(produtoIde, new DateRangeVr(Tool.getDefaultDateTime(), DateTime.Now));
            gridControl.ItemsSource = historicoDescricao;
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    } // fim ProdutoUIHistoricoDescricao
} // fim namespace MibeVio.Estoque.ProdutoUIs

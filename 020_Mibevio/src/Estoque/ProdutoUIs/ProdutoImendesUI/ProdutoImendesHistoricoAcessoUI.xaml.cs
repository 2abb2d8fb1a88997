/*
 * Loads the access history from ImendesBLL when the window opens and shows the detail entries and
 * the returned products in two grids. After both grids are filled, the same response is passed to
 * imendesMarcaProdutosDevolvidos. If that last call throws, the grids keep their data and bStatus
 * shows the error.
 */
using ApiImendes;
using ApiImendes.Responses;
using ApiImendes.Responses.HistoricoAcesso;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using System;
using System.Linq;

namespace MibeVio.Estoque.ProdutoUIs.ProdutoImendesUI
{
    /// <summary>
    /// Lógica interna para ProdutoImendesHistoricoAcessoUI.xaml
    /// </summary>
    public partial class ProdutoImendesHistoricoAcessoUI : ThemedWindow
    {
        public ProdutoImendesHistoricoAcessoUI()
        {
            InitializeComponent();
            App.valCurrentUserActive();
            imendesGetHistoricoAcesso();
        }

        private void imendesGetHistoricoAcesso()
        {
            try
            {
                bStatus.Content = string.Empty;
                App.initializeSplashScreen("Histórico iMendes");
                HistoricoAcessoResponse historicoAcessoResponse = BLL.Imendes.ImendesBLL.imendesGetHistoricoAcesso();
                // ToList copies each array into a list before it is bound to the grid.
                gridHistorico.ItemsSource = historicoAcessoResponse.detalhes.ToList();
                gridDevolvidos.ItemsSource = historicoAcessoResponse.prodDevolvidos.ToList();
                BLL.Imendes.ImendesBLL.imendesMarcaProdutosDevolvidos(historicoAcessoResponse);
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
    }
}

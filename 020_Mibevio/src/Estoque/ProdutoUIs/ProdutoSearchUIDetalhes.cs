/*
 * Shows stock per branch for a product, or for one grade of it when a grade with a non-empty Ide
 * is given, in a DevExpress grid whose quantity columns and totals use the product's quantity
 * mask. The constructor optionally checks permission and logs access, stores the product and
 * grade, and then fills the grid once. F7 or the button swaps the grid's source for a more
 * detailed movement list built from the base list, F8 or its button opens the promotion window for
 * the product, and Escape closes.
 */
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Lógica interna para ProdutoSearchUIDetalhes.xaml
    /// </summary>
    public partial class ProdutoSearchUIDetalhes : DevExpress.Xpf.Core.ThemedWindow
    {
        Produto selObject;
        /// <summary>
        /// Base stock list shown on open; carregarMaisDetalhes passes it in but never overwrites
        /// it, so each detail load starts again from this list.
        /// </summary>
        private List<Produto_Detalhes> lpd = new List<Produto_Detalhes>();
        /// <summary>
        /// Null, or a grade with an empty Ide, means the whole product is shown rather than a
        /// single grade.
        /// </summary>
        private ProdutoGrade produtoGradeSelected;
        public ProdutoSearchUIDetalhes(Produto p, bool validAcesso = true, ProdutoGrade produtoGrade = null)
        {
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());
            // When validAcesso is false, both the permission check and the access log entry are
            // skipped.
            if (validAcesso)
            {
                BLL.PermissionValidatorBLL.valPermissao(Tela.Consulta_Detalhes_Produtos);
                BLL.LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.Consulta_Detalhes_Produtos.logAcessou(), Tela.Consulta_Detalhes_Produtos);
            }
            InitializeComponent();
            // Both fields must be set before fillGridEstoque, which reads them to choose the query
            // and build the title.
            this.produtoGradeSelected = produtoGrade;
            this.selObject = p;
            this.fillGridEstoque();
        }

        private void fillGridEstoque()
        {
            // With a grade, the title adds the grade code and its size and colour name, and stock
            // is listed for that grade only; otherwise the product's code and name and its stock
            // across branches are used.
            if (produtoGradeSelected != null && produtoGradeSelected.Ide.isNotEmpty())
                this.setTitleAndListProdutoDetalhe("Detalhe produto: " + produtoGradeSelected.Codigo + " - " + selObject.Nome + produtoGradeSelected.getNomeTamanhoAndCor, BLL.Estoque_AtualBLL.listEstoqueGradeFiliais(produtoGradeSelected));
            else
                this.setTitleAndListProdutoDetalhe("Detalhe produto: " + selObject.getCodigoENome, BLL.Estoque_AtualBLL.listEstoqueFiliais(selObject));
            // Assigned after the helper call because the helper replaces the lpd reference rather
            // than filling the old list.
            this.gridControl.ItemsSource = this.lpd;

            var colEstoque = this.gridControl.Columns["Estoque"];
            var colPedidos = this.gridControl.Columns["getQtde_Pedidos"];
            var colEncomendas = this.gridControl.Columns["getQtde_Encomendas"];
            var colEntregaProgramada = this.gridControl.Columns[QtdeEntregaProgramada.FieldName];
            var colReservas = this.gridControl.Columns["getQtde_Reservas"];
            // One settings object is shared by all five quantity columns, so they show the same
            // product-specific numeric mask.
            DevExpress.Xpf.Editors.Settings.TextEditSettings te_Qtde = new DevExpress.Xpf.Editors.Settings.TextEditSettings()
            {
                MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                Mask = this.selObject.getMaskQtde,
                MaskUseAsDisplayFormat = true
            };
            colEstoque.EditSettings = colPedidos.EditSettings = colEncomendas.EditSettings = colEntregaProgramada.EditSettings = colReservas.EditSettings = te_Qtde;
            var summaryPedidos = this.gridControl.TotalSummary[0];
            var summaryEncomendas = this.gridControl.TotalSummary[1];
            // Expects at least four total summaries in the grid; a mask such as n2 gives the
            // format string {0:n2}.
            summaryEncomendas.DisplayFormat = summaryPedidos.DisplayFormat = this.gridControl.TotalSummary[2].DisplayFormat = this.gridControl.TotalSummary[3].DisplayFormat = $"{{0:{selObject.getMaskQtde}}}";
        }

        private void setTitleAndListProdutoDetalhe(string title, List<Produto_Detalhes> listProdutoDetalhe)
        {
            this.Title = title;
            this.lpd = listProdutoDetalhe;
        }

        private void carregarMaisDetalhes()
        {
            try
            {
                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                DXSplashScreen.SetState("Carregando detalhes de movimentação do produto...");
                // A fresh ProdutoGrade stands in when no grade was chosen, so the detail query
                // never receives null.
                List<Produto_Detalhes> lpd2 = BLL.Estoque_AtualBLL.listEstoqueFiliaisMaisDetalhes(selObject, this.lpd, produtoGradeSelected ?? new ProdutoGrade());
                this.gridControl.ItemsSource = lpd2;
                this.gridControl.RefreshData();
            }
            catch (Exception e)
            {
                // The splash is closed before the error is reported, and the error goes to the
                // status bar without being rethrown, so callers' catch blocks do not see it.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                Extensions.setExceptionMessage(this.bStatus, e);
            }
            finally
            {
                // Runs after both success and failure; the IsActive check avoids closing a splash
                // that the catch already closed.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnMaisDetalhes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.carregarMaisDetalhes();
            }
            catch (ExceptionFP ex)
            {
                // Application exceptions go to the status bar, anything else to a message box.
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Entity.Extensions.getExceptionMessage(ex));
            }
        }

        private void callDetalhePromocao()
        {
            try
            {
                // Modal, so this window waits until the promotion window closes; a failure to open
                // it is shown in the status bar.
                new ProdutoSearchUIDetalhesPromocao(selObject).ShowDialog();
            }
            catch (Exception e)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(e);
            }
        }

        private void btnDetalhePromocao_Click(object sender, RoutedEventArgs e) => this.callDetalhePromocao();

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape closes, F7 loads more details and F8 opens promotions, matching the
                // buttons.
                if (e.Key.Equals(Key.Escape))
                    this.Close();
                else if (e.Key.Equals(Key.F7))
                    this.carregarMaisDetalhes();
                else if (e.Key.Equals(Key.F8))
                    this.callDetalhePromocao();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Entity.Extensions.getExceptionMessage(ex));
            }
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            // Shows the grid's loading panel while an asynchronous grid operation runs, and the
            // completed handler below hides it again.
            this.gridControl.ShowLoadingPanel = true;
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            this.gridControl.ShowLoadingPanel = false;
        }
    }
}

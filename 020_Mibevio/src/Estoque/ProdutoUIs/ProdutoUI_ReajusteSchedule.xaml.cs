/*
 * Lists the scheduled price adjustments of one employee in a paged grid and lets the user apply
 * all of them, apply or cancel selected rows, print labels or open a report. The constructor runs
 * its permission and user checks, then calls updateLinq. updateLinq binds a new InfiniteSource
 * whose row fetch pages through Produto_RemarcaPrecoBLL with the employee held when it was built.
 * selFuncionario is shared state set by the code box and by the search dialog, but only the box's
 * LostFocus rebuilds the grid. Each action catches ExceptionFP into the status bar and any other
 * exception into a message box.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Printing;
using MibeVio.Configuracoes.FuncionarioUIs;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using BLL;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using static Entity.Keys;
using DAL;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Data;


namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interaction logic for ProdutoUI_ReajusteSchedule.xaml
    /// </summary>
    public partial class ProdutoUI_ReajusteSchedule : ThemedWindow
    {
        /// <summary>
        /// Per window instance; each grid source captures the employee set when it was built and
        /// its row fetch reads that captured employee.
        /// </summary>
        private Funcionario selFuncionario;
        /// <summary>
        /// Source currently bound to the grid, kept so it can be disposed when updateLinq replaces
        /// it or when the window unloads.
        /// </summary>
        private InfiniteSource infiniteSource;

        #region Construtor de inicialização
        public ProdutoUI_ReajusteSchedule()
        {
            // These checks run before InitializeComponent, so if any of them throws, the window is
            // never built.
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteReajusteAgendado);
            App.valCurrentUserActive(TIPO_SERIAL.STORE);
            CommonBLL.verifBlockedByModoBridge();

            InitializeComponent();
            Unloaded += (o, e) => infiniteSource?.Dispose();

            // An empty Funcionario stands in until one is chosen, so the first grid load fetches
            // with that object's default Ide.
            selFuncionario = new Funcionario();

            updateLinq();
        }
        #endregion

        #region Events
        public void updateLinq()
        {
            try
            {
                InfiniteSource dataSource = new InfiniteSource()
                {
                    ElementType = typeof(Produto_RemarcaPrecoWrapper),
                    AreSourceRowsThreadSafe = true,
                };

                // Each call to updateLinq builds a new source and disposes the one it replaces;
                // the single Unloaded handler disposes the current one when the window unloads.
                var funcionario = selFuncionario;
                // The lambda reads the local copy, so assigning selFuncionario later does not
                // change what this source fetches.
                dataSource.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e, funcionario);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                // The grid is switched to the new source before the old one is disposed, so it
                // never stays bound to a disposed source.
                gridControl.ItemsSource = dataSource;
                infiniteSource?.Dispose();
                infiniteSource = dataSource;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Pages through the BLL, using e.Skip as the offset, the user's Linhas setting as the page
        /// size and the sort the grid requests. HasMoreRows is true only for a full page. With
        /// Linhas 50, a 50-row result asks for another page and a 37-row result stops paging.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e, Funcionario funcionario)
        {
            var data = Produto_RemarcaPrecoBLL.listProduto_RemarcaPrecoWrapper(funcionario.Ide, e.Skip, Login.get.User.Linhas, CommonBLL.customOrderBy(e, Produto_RemarcaPrecoBLL.customOrderByForProdutoRemarcaPrecoWrapper)).ToArray();
            return new FetchRowsResult(data, data.Length.Equals(Login.get.User.Linhas), null);
        }

        private void biReajustarTodos_ItemClick(object sender, ItemClickEventArgs e)
        {


            try
            {
                bStatus.Content = "";

                DXSplashScreen.Show<SplashScreen_View>();
                // Applies every pending change for the selected employee in one BLL transaction.
                // The BLL closes the splash after the transaction; the catches close it on failure.
                Produto_RemarcaPrecoBLL.reajusteAllTransaction(selFuncionario.Ide);
                // Rebuilds the source so the grid is reloaded after the transaction.
                updateLinq();

                bStatus.Content = "Preços reajustados com sucesso";
            }
            catch (ExceptionFP ex)
            {
                // The splash may already be closed by the BLL or may never have opened, hence the
                // IsActive check before Close.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                MessageBox.Show(ex.getExceptionMessage());
            }
           
        }
        private void biReajustarSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            callReajustarSelecionados();
        }
        /// <summary>
        /// Unlike applying all, this path leaves no success message in the status bar.
        /// </summary>
        private void callReajustarSelecionados()
        {
            try
            {
                // A plain Exception here falls to the second catch, so an empty selection is
                // reported in a message box.
                validSelectedRowManutencao();
                loadRegistrosGrid();

                DXSplashScreen.Show<SplashScreen_View>();
                Produto_RemarcaPrecoBLL.reajusteSelecionadosTransaction(gridControl.listIdesFromSelectedItemsAndValidateRow());
                updateLinq();
            }
            catch (ExceptionFP ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void loadRegistrosGrid()
        {
            // Maps each selected row handle to its list index and then to its controller row,
            // reads the Produto_RemarcaPreco.Ide value and pumps UI events between rows.
            foreach (int rowhandle in gridControl.View.Grid.GetSelectedRowHandles())
            {
                int rowListIndex = gridControl.GetListIndexByRowHandle(rowhandle);
                int controllerRow = this.gridControl.DataController.GetControllerRow(rowListIndex);
                gridControl.DataController.GetRowValue(controllerRow, "Produto_RemarcaPreco.Ide");

                App.DoEvents();
            }
        }
        private void validSelectedRowManutencao()
        {
            if (this.gridControl.View.Grid.GetSelectedRowHandles().Length == 0)
                throw new Exception("Selecione ao menos um registro");

            bStatus.Content = string.Empty;
        }

        private void biCancelarSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            callCancelarSelecionados();
        }
        /// <summary>
        /// Mirrors the selected-adjustment path, but calls the BLL cancel operation instead of the
        /// adjustment transaction.
        /// </summary>
        private void callCancelarSelecionados()
        {
            try
            {
                validSelectedRowManutencao();
                loadRegistrosGrid();

                DXSplashScreen.Show<SplashScreen_View>();
                Produto_RemarcaPrecoBLL.cancelSelecionados(gridControl.listIdesFromSelectedItemsAndValidateRow());
                updateLinq();
            }
            catch (ExceptionFP ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biRelReajuste_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoUI_ReajusteSchedule_Result uw = null;
                // With at least one row selected, the report is limited to the selected Ides; with
                // none, the parameterless window loads the full list.
                if (tableView1.Grid.GetSelectedRowHandles().Count() > 0)
                    uw = new ProdutoUI_ReajusteSchedule_Result(gridControl.listIdesFromSelectedItemsAndValidateRow());
                else
                    uw = new ProdutoUI_ReajusteSchedule_Result();

                uw.Show();
            }
            catch (ExceptionFP ex)
            {
                // No splash is opened here, but the catches still close one if it is active.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        #region Funcionario
        /// <summary>
        /// Codigo zero means no employee, so the box is cleared instead of showing "0" while the
        /// name label still takes Nome.
        /// </summary>
        private void fillFuncionario()
        {
            this.txtFuncionario.EditValue = selFuncionario.Codigo.ToString();
            this.lblFuncionario__Nome.Label = selFuncionario.Nome;

            if (selFuncionario.Codigo.isZero())
                this.txtFuncionario.EditValue = string.Empty;
        }
        /// <summary>
        /// The dialog's chosen object replaces selFuncionario, but the grid keeps its current
        /// source until LostFocus calls updateLinq.
        /// </summary>
        private void callSearchFuncionario(string start_filtro)
        {
            using (var p = new FuncionarioUI_Search(start_filtro))
            {
                p.ShowDialog();
                selFuncionario = p.selectedObject;
                fillFuncionario();
            }
        }
        private void txtFuncionario_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // The Down key opens the search dialog with the typed text as its starting filter.
            if (e.Key.Equals(Key.Down))
                callSearchFuncionario(this.txtFuncionario.DisplayText);
        }
        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            try
            {
                // If the lookup throws, selFuncionario and the grid keep their previous state and
                // only the status bar shows the error.
                selFuncionario = BLL.FuncionarioBLL.get(this.txtFuncionario.getIntValue());
                fillFuncionario();
                updateLinq();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void searchFuncionario_Click(object sender, RoutedEventArgs e)
        {
            callSearchFuncionario(this.txtFuncionario.DisplayText);
        }
        #endregion

        private void biImprimirEtiquetaSelecionado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Fails before printing when no row is selected, and the message goes to the
                // status bar.
                gridControl.validSelectedRows();
                callEtiqueta(gridControl.getListSelectedItems<Produto_RemarcaPrecoWrapper>());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biImprimirEtiquetaTodo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Fetches with offset 0, count 0 and an empty order string, and reads the
                // selFuncionario field directly rather than a captured copy.
                callEtiqueta(Produto_RemarcaPrecoBLL.listProduto_RemarcaPrecoWrapper(selFuncionario.Ide, 0, 0, ""));
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void callEtiqueta(List<Produto_RemarcaPrecoWrapper> produtoWrapper)
        {
            Produto_RemarcaPrecoBLL.prepararEtiquetasParaImpressao(produtoWrapper);
            // Products are made distinct by Ide, so a product with several scheduled changes is
            // passed to the modal label window only once.
            new EtiquetaUI_PrintFast(produtoWrapper.Select(i => i.Produto).distinctBy(i => i.Ide).ToList()).ShowDialog();
        }
    }
}

/*
 * Lists product compositions in a DevExpress grid that loads pages on demand through an
 * InfiniteSource, and opens the screens that create, edit, delete or disaggregate compositions or
 * show production orders. A search calls updateGrid. It builds the source once per load through
 * setGrid, copies the filter text into a static field and asks the source to refresh. The source's
 * FetchRows handler then calls FetchRows, which asks the BLL for the next page using the filter,
 * the active-only flag, the sort string from customOrderBy and the skip count. The paging state is
 * held in static fields shared by every instance of this screen. Errors are caught and shown in
 * the parent window's result bar.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.WindowsUI;
using DevExpress.XtraPrinting;
using Entity;
using Entity.Enumerators;
using static Entity.Keys;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace MibeVio.Estoque.IndustriaUIs
{
    public partial class Composicao_View
    {
        /* Variávies para GRID Paginada */
        private static InfiniteSource source;
        private static List<ProdutoComposicao> issues;
        private static FetchRowsResult fetchRowsResult;
        /// <summary>
        /// Stops setGrid from creating a new source and attaching handlers again while the view
        /// stays loaded; the Unloaded handler sets it back to false.
        /// </summary>
        private static bool gridCarregada = false;
        private static string strFiltro = string.Empty;

        /* Comum */
        private Principal winPai;
        /// <summary>
        /// Nullable flag passed as-is to the BLL list call; it is reset to true in the constructor
        /// and replaced by the super search dialog's choice.
        /// </summary>
        public static bool? onlyAtivos = true;

        public Composicao_View(Principal p)
        {
            App.valCurrentUserActive(TIPO_SERIAL.ESTOQUE);

            InitializeComponent();
            this.winPai = p;

            txtSearch_Nome.Focus();

            gridControl.ShowLoadingPanel = false;
            onlyAtivos = true;
        }

        //--------------------------------------------
        //START - BLOCO 1 - VARIAVEIS/OBJETOS DA TELA
        //--------------------------------------------

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void updateGrid()
        {
            try
            {
                // The permission check runs on every refresh, before the source exists, so a
                // denied user never gets a source; the exception is shown in the result bar.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarComposicao);

                if (!Composicao_View.gridCarregada)
                    this.setGrid();

                // FetchRows is static and reads this field whenever the source asks for rows,
                // later pages included, so the text is captured here rather than read from the
                // textbox there.
                strFiltro = txtSearch_Nome.Text;

                // RefreshRows makes the source request rows again from the start, using the filter
                // just stored.
                gridControl.ItemsSource = source;
                (source).RefreshRows();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        public void setGrid()
        {
            try
            {
                gridCarregada = true;

                // The InfiniteSource raises FetchRows off the UI thread, so the handler must not
                // touch controls; that is why it reads only static fields.
                source = new InfiniteSource { ElementType = typeof(ProdutoComposicao), AreSourceRowsThreadSafe = true };

                // On unload the source is disposed and the flag cleared, so the next updateGrid
                // builds a fresh source.
                Unloaded += delegate
                {
                    gridCarregada = false;
                    source.Dispose();
                };

                source.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // e.Skip is the number of rows the grid already holds, so each call returns the page
            // that follows them.
            issues = BLL.ProdutoComposicaoBLL.list(strFiltro, onlyAtivos, customOrderBy(e), e.Skip);

            object[] rows = issues.ToArray();

            // More rows are reported only when the page is exactly the user's Linhas size; with
            // Linhas 50, a page of 50 triggers another fetch with Skip 50, while a page of 37 ends
            // paging.
            return new FetchRowsResult(rows, issues.Count.Equals(Entity.Login.get.User.Linhas), null);
        }

        /// <summary>
        /// Builds an ORDER BY fragment by mapping each grid sort property to a database column
        /// through the BLL, e.g. two sorts, ascending then descending, give "colA ASC, colB DESC";
        /// with no sort it returns an empty string.
        /// </summary>
        private static string customOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length > 0)
            {
                string result = string.Empty;

                foreach (SortDefinition sd in e.SortOrder)
                {
                    string dbColName = BLL.ProdutoComposicaoBLL.getCustomOrderByName(sd.PropertyName);
                    // A separator is added only before the second and later columns.
                    string virgula = result.isEmpty() ? string.Empty : ", ";

                    result += sd.Direction.Equals(System.ComponentModel.ListSortDirection.Ascending) ?
                        virgula + dbColName + " ASC" : virgula + dbColName + " DESC";
                }

                return result;
            }
            else
                return string.Empty;
        }


        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;

            // Zero visible rows after loading shows "no items found"; any other count clears the
            // message.
            if (gridControl.VisibleRowCount.isZero())
                winPai.setResult("Nenhum item encontrado.");
            else
                winPai.setResult(string.Empty);
        }

        private void validSelectedRow()
        {
            // Exactly one selected row is required; zero or several throw, and every caller
            // catches and shows the message.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }


        //--------------------------------------------
        //FIM - BLOCO 1 - VARIAVEIS/OBJETOS DA TELA
        //--------------------------------------------



        private void BiNewComposicao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Show is non-modal, so the updateGrid in finally runs right away, not after the
                // editor closes.
                ComposicaoUI view = new ComposicaoUI(this, ProdutoComposicao.TIPO.Composicao);
                view.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            finally
            {
                updateGrid();
            }
        }

        private void BiEditComposicao_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        private void biOrdemProducao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Replaces this page in the parent window's frame.
                winPai.documentFrame.Navigate(new Ordem_Producao_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void BiNewDesagregacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try 
            { 
                ComposicaoUI view = new ComposicaoUI(this, ProdutoComposicao.TIPO.Desagregacao);
                view.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            finally
            {
                updateGrid();
            }
        }

        private void BiOrdemDesagregacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new DesagregacaoView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Order of checks: bridge-mode block, single selection, user confirmation, then
                // permission, log and delete.
                BLL.CommonBLL.verifBlockedByModoBridge();

                validSelectedRow();

                ProdutoComposicao pc = gridControl.getSelectedItem<ProdutoComposicao>();
                if (WinUIMessageBox.Show(Window.GetWindow(this), pc.Produto__Codigo + " - " + pc.Produto__Nome,
                    "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    /* Valida se tem permissão para remover */
                    BLL.PermissionValidatorBLL.valPermissao(Tela.Composicao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                    // The log entry is saved before the delete call, keyed by the record's Ide.
                    BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Composicao.logApagou(pc.Ide), Tela.Composicao, false);

                    BLL.ProdutoComposicaoBLL.delTransaction(pc);

                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                validSelectedRow();

                // The record is loaded again from the BLL by its Ide, not taken from the grid row.
                Guid ide = gridControl.getGuidValueFromSelectedItem("Ide");

                ComposicaoUI composicao = new ComposicaoUI(BLL.ProdutoComposicaoBLL.get(ide), this);
                composicao.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            finally
            {
                updateGrid();
            }
        }

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the button.
            if (e.Key.Equals(Key.Return))
                updateGrid();
        }

        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                IndustriaUIs.ComposicaoUIs.ComposicaoSuperBuscaUI view = new ComposicaoUIs.ComposicaoSuperBuscaUI(Composicao_View.onlyAtivos);
                // ShowDialog is modal, so onlyAtivo is read only after the dialog closes; only
                // ExceptionFP is caught here, other exceptions are not.
                view.ShowDialog();

                Composicao_View.onlyAtivos = view.onlyAtivo;
                updateGrid();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }
    }
}

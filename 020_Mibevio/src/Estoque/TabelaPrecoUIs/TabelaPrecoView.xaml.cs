/*
 * Lists price tables in a lazily loaded grid filtered by name and offers new, edit, delete, clone
 * and default-configuration actions. updateGrid captures the search text and binds a fresh
 * InfiniteSource, whose FetchRows handler asks the business layer for one page at a time, sized by
 * the user's row setting. Edit and delete first require exactly one selected row and act on its
 * Ide; delete and clone refresh the grid afterwards. Errors from every action are written to the
 * parent window's result area instead of being thrown.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque.TabelaPrecoUIs
{
    public partial class TabelaPrecoView : UserControl
    {
        /// <summary>
        /// Parent window, used for its result area and for its document frame when navigating home.
        /// </summary>
        private Principal winPai;
        /// <summary>
        /// Search text frozen when updateGrid runs, so pages fetched later keep the same filter
        /// even if the text box changes.
        /// </summary>
        private string strNome = string.Empty;
        private InfiniteSource infiniteSource;

        public TabelaPrecoView(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
            winPai = p;

            updateGrid();
        }

        public void updateGrid()
        {
            // carrega o grid
            strNome = txtSearch_Nome.Text;

            // Each call builds a new source, so the grid fetches its rows again through FetchRows
            // using the newly captured strNome.
            InfiniteSource source = new InfiniteSource { ElementType = typeof(TabelaPreco) };
            source.FetchRows += (o, e) =>
            {
                FetchRowsResult r = FetchRows(e);
                e.Result = r.Rows;
                e.HasMoreRows = r.HasMoreRows;
            };
            gridControl.ItemsSource = source;
            // The replaced source is disposed here; the single Unloaded handler disposes the
            // current one when the view unloads.
            infiniteSource?.Dispose();
            infiniteSource = source;
        } // fim updateGrid

        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // e.Skip is the number of rows already loaded, and the page size is the user's Linhas
            // setting; the sort order comes from the grid through getOrderBy.
            List<TabelaPreco> list = BLL.TabelaPrecoBLL.list(strNome, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] rows = list.ToArray();
            // More rows are assumed only when a full page comes back: with Linhas 50, 50 rows
            // means fetch again and 37 means stop; a total that is an exact multiple of 50 costs
            // one extra empty fetch.
            return new FetchRowsResult(rows, list.Count.Equals(Login.get.User.Linhas));
        } // fim FetchRows

        private void validSelectedRow()
        {
            // Zero or several selected rows both fail, so edit and delete act on a single record.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TabelaPrecoUI Tabela_PrecoUI = new TabelaPrecoUI();
                Tabela_PrecoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        } // fim biNew_ItemClick

        private void callEdit()
        {
            try
            {
                validSelectedRow();

                // Reloads the full record by the selected row's Ide instead of using the grid
                // row's data.
                TabelaPreco p = BLL.TabelaPrecoBLL.get(gridControl.getStringValueFromSelectedItem("Ide").toGuid());
                
                TabelaPrecoUI Tabela_PrecoUI = new TabelaPrecoUI(p);
                Tabela_PrecoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {            
            callEdit();
        } // fim biEdit_ItemClick

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                BLL.CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                // valida permissão que o usuário tem acesso a tela
                BLL.PermissionValidatorBLL.valPermissao(Tela.Tabela_Preco, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                // Column 0 is read as the table's Ide, parsed as a Guid for the delete, and column
                // 1 as its name for the confirmation text; reordering the grid columns would break
                // this.
                string aValue = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]);
                string aValue2 = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]);
                if (WinUIMessageBox.Show(Window.GetWindow(this), "Tabela: " + aValue2, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    BLL.TabelaPrecoBLL.del(Guid.Parse(aValue));
                    // The grid is refreshed only after a confirmed delete; Cancel leaves it as it
                    // is.
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        } // fim biDelete_ItemClick

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key.Equals(Key.Return))
            {
                updateGrid();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }

        private void biConfigPadrao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TabelaPrecoUIConfigCusto c = new TabelaPrecoUIConfigCusto();
                c.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void biClonarTabelaPreco_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TabelaPreco Tabela_Preco = BLL.TabelaPrecoBLL.get(gridControl.getGuidValueFromSelectedItemAndValidateRow("Ide"));
                TabelaPrecoUIClonar w = new TabelaPrecoUIClonar(Tabela_Preco);
                // ShowDialog blocks until the clone window closes, so the refresh below runs only
                // after that.
                w.ShowDialog();
                updateGrid();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }
    } // fim TabelaPrecoView

} // fim namespace MibeVio.Estoque.TabelaPrecoUIs

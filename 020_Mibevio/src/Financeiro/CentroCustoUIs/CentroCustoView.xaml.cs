/*
 * Lists Entity.CentroCusto records in a grid fed by a DevExpress InfiniteSource that requests rows
 * page by page, opens CentroCustoUI to create or edit the selected row, and deletes a row after
 * confirmation. updateLinq checks the view permission, copies the search box text into the static
 * strNome, and swaps in a fresh source. The static FetchRows reads strNome, so a new search takes
 * effect only after updateLinq has stored it. Each action reports exceptions in the parent
 * window's bResult instead of rethrowing.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.WindowsUI;
using MibeVio.Financeiro.ContaPagarUIs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Grid;
using Entity;

namespace MibeVio.Financeiro.CentroCustoUIs
{
    public partial class CentroCustoView : UserControl
    {
        private Principal winPai;
        /// <summary>
        /// Static, so every open CentroCustoView shares the same filter, and a search in one
        /// instance changes what another instance fetches next.
        /// </summary>
        private static string strNome;
        private InfiniteSource infiniteSource;
        public CentroCustoView(Principal p)
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.NUMBER);
            InitializeComponent();
            this.winPai = p;
            // Disposes the current source when the control leaves the visual tree.
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
            updateLinq();
            // Overwrites the text that updateLinq just copied, so any fetch made after this line
            // uses an empty filter until updateLinq runs again.
            strNome = string.Empty;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.bResult.Content = string.Empty;
                CentroCustoUI updateItem = new CentroCustoUI();
                updateItem.Show();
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
                gridControl.validSelectedRow();
                // Loads the record by the selected row's Ide and opens it non-modally; the grid is
                // not refreshed here.
                CentroCustoUI updateItem = new CentroCustoUI(CentroCustoBLL.get(gridControl.getGuidValueFromSelectedItem("Ide")));
                updateItem.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) => callEdit();
        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                gridControl.validSelectedRow();
                winPai.bResult.Content = string.Empty;

                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItem("Codigo") + " - " + gridControl.getStringValueFromSelectedItem("Nome"), "Tem certeza que deseja remover o item?"
                , MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);

                if (result == MessageBoxResult.OK)
                {
                    // Reloads the record to get its Ide before deleting, then rebuilds the source
                    // so the list reflects the removal.
                    CentroCustoBLL.del(CentroCustoBLL.get(gridControl.getGuidValueFromSelectedItem("Ide")).Ide);
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        public void updateLinq()
        {
            try
            {
                // If this check throws, no new source is built and the grid keeps its current
                // rows.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteVisualizarCentroCusto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                strNome = txtSearch_Nome.Text;

                InfiniteSource source = new InfiniteSource() { ElementType = typeof(Entity.CentroCusto) };
                source.FetchRows += (o, e) =>
                {
                    var data = FetchRows(e);
                    e.Result = data.Rows;
                    e.HasMoreRows = data.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                // The grid is switched to the new source before the old one is disposed.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Example: with Linhas = 50, a page of 50 rows sets HasMoreRows and the grid next asks
        /// with Skip = 50; a page of 20 ends paging. When the total is an exact multiple of 50, one
        /// extra fetch returns zero rows.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var items = BLL.CentroCustoBLL.list(strNome, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
            object[] rows = items.ToArray();
            return new FetchRowsResult(rows, items.Count == Login.get.User.Linhas, null);
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) updateLinq();
        }
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateLinq();

        /// <summary>
        /// Home button replaces the frame content with ContaPagar_View.
        /// </summary>
        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => winPai.documentFrame.Navigate(new ContaPagar_View(winPai));
    }
}

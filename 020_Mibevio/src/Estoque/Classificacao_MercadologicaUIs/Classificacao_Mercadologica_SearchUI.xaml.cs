/*
 * Shows a search dialog for Classificacao_Mercadologica records. The dialog pages results into a
 * DevExpress grid through an InfiniteSource and returns either one chosen record or a list of
 * records. The search text goes into a static field, which the static FetchRows reads for every
 * page the grid asks for. Selecting a row by Enter, double-click or the select button sets
 * DialogResult to true. The caller then reads selectedObject or listClassificacaoSelecionadas,
 * depending on multiplaSelecao.
 */
using DevExpress.Xpf.Core;
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using DevExpress.Utils;
using ApiImendes;
using Util;
using Newtonsoft.Json;
using DevExpress.Xpf.Grid;
using Util.Exceptions;
using Util.Extensions;
using System.Windows.Threading;

namespace MibeVio.Estoque.Classificacao_MercadologicaUIs
{
    public partial class Classificacao_Mercadologica_SearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Static, so the value is shared by every open instance of this dialog; updateGrid writes
        /// it and FetchRows reads it on each page request.
        /// </summary>
        private static String searchCriteria = null;

        public Classificacao_Mercadologica selectedObject { get; private set; }
        public Boolean multiplaSelecao = false;
        public List<Classificacao_Mercadologica> listClassificacaoSelecionadas = new List<Classificacao_Mercadologica>();
        public Classificacao_Mercadologica_SearchUI(String filtro, bool selecao=false)
        {
            InitializeComponent();
            // Disposes whichever source the grid holds when the window unloads, because updateGrid
            // swaps sources over the window's lifetime.
            Unloaded += (o, e) => (gridControl.ItemsSource as VirtualSourceBase)?.Dispose();
            // Starts as an empty object rather than null, so a caller that reads it after a
            // cancelled dialog still gets an instance.
            selectedObject = new Classificacao_Mercadologica();
            txtBuscar.Text = filtro;
            gridControl.ShowLoadingPanel = false;
            txtBuscar.Focus();

            // With a filter already given, the first page loads at once and the first row is
            // selected, so Enter can confirm straight away.
            if (filtro.isNotEmpty())
            {
                updateGrid();
                gridControl.selectFirstItem();
            }
            else
            {
                // Without a filter, focusing and selecting the box waits until ContextIdle, after
                // the window has finished loading, so the call is not lost while the window is
                // still opening.
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    txtBuscar.focusAndSelectAll();
                }));
            }
            multiplaSelecao = selecao;
        }

        public void Dispose()
        {
        }


        #region Events

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }
        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        #endregion

        #region btnBuscar_Click
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
            => updateGrid();

        /// <summary>
        /// Each search builds a fresh InfiniteSource and disposes the one it replaces; the current
        /// source is disposed when the window unloads.
        /// </summary>
        private void updateGrid()
        {
            bStatus.Content = String.Empty;
            searchCriteria = txtBuscar.getStringValue();

            var source = new InfiniteSource { ElementType = typeof(Classificacao_Mercadologica), AreSourceRowsThreadSafe = true };
            var previous = gridControl.ItemsSource as VirtualSourceBase;
            // The grid raises FetchRows for each page, possibly off the UI thread, and
            // AreSourceRowsThreadSafe is set to allow that.
            source.FetchRows += (o, e) =>
            {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };
            // The new source is attached before the old one is disposed, so the grid never points
            // at a disposed source.
            gridControl.ItemsSource = source;
            previous?.Dispose();
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // e.Skip is the number of rows already loaded, and the user's Linhas value is the page
            // size.
            List<Classificacao_Mercadologica> list = Classificacao_MercadologicaBLL.list(searchCriteria, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            Object[] result = list.ToArray();
            // More rows are assumed only when a full page came back. With Linhas = 50, a page of
            // 50 asks for another page, while 37 stops paging; if exactly 50 rows remain, one more
            // fetch returns 0 and then stops.
            var res = new FetchRowsResult(result, list.Count.Equals(Login.get.User.Linhas), null);
            return res;
        }

        #endregion

        #region select's
        private void selectedRowDataGrid()
        {
            try
            {
                // In multi-select mode the selected ids are reloaded through the BLL and appended
                // to the public list; otherwise the single grid item is taken as is.
                if (multiplaSelecao)
                {
                    gridControl.validSelectedRows();
                    listClassificacaoSelecionadas.AddRange(Classificacao_MercadologicaBLL.listByClassificacaoMercadologica(gridControl.listIdesFromSelectedRows()));
                }
                else
                {
                    gridControl.validRegistroSelecionado();
                    this.selectedObject = gridControl.getSelectedItem<Classificacao_Mercadologica>();
                }
                // Reached only when validation passed; an ExceptionFP is shown in the status label
                // and leaves the dialog open, while any other exception is shown in a message box.
                this.DialogResult = true;
                this.Close();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void tableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                selectedRowDataGrid();
        }
        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                updateGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }
        #endregion

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                // Marking the key handled stops Escape from routing further once the window
                // closes.
                e.Handled = true;
                this.Close();
            }
        }
    }
}

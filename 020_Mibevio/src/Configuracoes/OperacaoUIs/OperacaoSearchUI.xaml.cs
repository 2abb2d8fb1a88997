/*
 * A modal dialog for searching and picking an Operacao, filtered by an entry/exit type, an
 * optional tipo, an optional list of operation types and the text typed by the user. The
 * constructor stores the filters in static fields and runs the first search. callBuscar gives the
 * grid a new paged InfiniteSource, and that source's FetchRows handler calls the static FetchRows,
 * which reads those static fields and asks BLLOperacao.list for one page at a time. Double-click,
 * Enter or the Selecionar button reloads the chosen row and sets DialogResult. Keys: Enter
 * searches, Down enters the grid, Up on the first row returns to the box, Esc closes.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;
using BLLOperacao = BLL.OperacaoBLL;

namespace MibeVio.Configuracoes.OperacaoUIs
{
    /// <summary>
    /// Interaction logic for OperacaoSearchUI.xaml
    /// </summary>
    public partial class OperacaoSearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// These fields are static because the static FetchRows reads them. All instances of the
        /// window share them, and each constructor overwrites them.
        /// </summary>
        private static String ENTRADA_SAIDA = OperacaoTipoEntradaSaidaEnumerator.S.toString();
        private static String TIPO = String.Empty;
        /// <summary>
        /// Written by callBuscar and read by FetchRows whenever the grid asks for rows, so a later
        /// page uses the criterion of the latest search.
        /// </summary>
        private static String searchCriteria = String.Empty;
        private static List<String> listTipoOperacao = new List<string>();
        private static bool permiteAberturaOs;

        /// <summary>
        /// Starts as an empty Operacao and is replaced only by a successful selection. A caller
        /// whose dialog was closed with Esc or Fechar gets that empty object.
        /// </summary>
        public Operacao selectedObject { get; private set; }

        private RoutedEventHandler unloadedHandler;

        public OperacaoSearchUI(String filtro, String entrada_saida, String tipo = "", bool autoSelecionarPrimeiro = false, List<String> listTipoOperacaoFiltro = null, bool permiteAberturaOS = false)
        {
            // The theme is set before InitializeComponent. It falls back to the PADRAO description
            // when there is no logged-in user.
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.PADRAO.toStringDescription());
            InitializeComponent();

            ENTRADA_SAIDA = entrada_saida;
            TIPO = tipo;
            listTipoOperacao = listTipoOperacaoFiltro;

            // "E" adds " entrada" to the title. Any other value adds " saída".
            this.Title += ENTRADA_SAIDA.Equals(OperacaoTipoEntradaSaidaEnumerator.E.toString()) ? " entrada" : " saída";

            this.txtBuscar.Text = filtro;
            this.selectedObject = new Operacao();

            permiteAberturaOs = permiteAberturaOS;

            // The first search runs right away, using the filtro already placed in txtBuscar.
            callBuscar();

            // Deferred to Loaded priority so the grid and text box exist before focus or selection
            // is applied. The first row is selected only when asked and when no filtro was given.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                                   new Action(() =>
                                   {
                                       if (autoSelecionarPrimeiro && filtro.isEmpty())
                                           this.gridControl.selectFirstItem();
                                       else
                                           this.txtBuscar.Focus();
                                   }));

            this.KeyUp += new KeyEventHandler(this.HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                e.Handled = true;
                this.Close();
            }
        }

        public void Dispose()
        {
        }

        private void callBuscar()
        {
            // A null EditValue becomes an empty criterion, so the search is not filtered by text.
            if (txtBuscar.EditValue == null)
                searchCriteria = String.Empty;
            else
                searchCriteria = txtBuscar.EditValue?.ToString();

            // Each search builds a new paged source. The previous source is disposed when it is
            // replaced, and a single Unloaded handler disposes the current one.
            var source = new InfiniteSource { ElementType = typeof(Operacao) };
            // Taken before ItemsSource is replaced, so the old source is disposed only after the
            // grid stops using it.
            var previousSource = this.gridControl.ItemsSource as InfiniteSource;

            // On the first call the handler is still null, and removing a null delegate does
            // nothing.
            Unloaded -= unloadedHandler;
            unloadedHandler = (o, e) => source.Dispose();
            Unloaded += unloadedHandler;
            // Called by the grid each time it needs more rows. It hands back one page and whether
            // more may follow.
            source.FetchRows += (o, e) =>
            {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            this.gridControl.ItemsSource = source;
            previousSource?.Dispose();
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // The page size is the user's Linhas, or 50 when there is no user. Skip and the sort
            // order come from the grid's request.
            var list = BLLOperacao.list(searchCriteria, new List<string> { ENTRADA_SAIDA }, TIPO, e.getOrderBy(""), e.Skip, Login.get.User?.Linhas ?? 50, false, listTipoOperacao, permiteAberturaOs);
            object[] rows = list.ToArray();
            // A full page means more rows may follow. With 50 lines, 50 returned rows make the
            // grid ask again at Skip 50, while 37 rows end the scrolling. When the total is an
            // exact multiple, one extra request returns no rows.
            return new FetchRowsResult(rows, list.Count == (Login.get.User?.Linhas ?? 50), null);
        }

        #region Buscar
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void selectedRowDataGrid()
        {
            try
            {
                // The grid's Codigo is validated and the record is reloaded through the BLL.
                // Setting DialogResult closes the dialog. On failure the message goes to the
                // status bar and the dialog stays open.
                this.selectedObject = BLLOperacao.get(gridControl.getIntValueFromSelectedItemAndValidateRow("Codigo"));
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Return))
                callBuscar();

            else if (e.Key.Equals(System.Windows.Input.Key.Down))
            {
                // Marking the event handled keeps the text box from also processing the Down key
                // after focus moves into the grid.
                gridControl.selectFirstItem();
                e.Handled = true;
            }
        }

        private void gridControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Up on row handle 0, the top row, moves focus back to the search box.
                if (e.Key.Equals(System.Windows.Input.Key.Up) && tableView1.FocusedRowHandle.isZero())
                    txtBuscar.Focus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) => selectedRowDataGrid();

        private void gridControl_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
                selectedRowDataGrid();
        }

        /// <summary>
        /// Closes without setting DialogResult, so selectedObject stays empty.
        /// </summary>
        private void btnFechar_Click(object sender, RoutedEventArgs e) => this.Close();

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();
        #endregion
    }
}

/*
 * Shows a client's service-order history in a DevExpress grid, or history filtered by a custom
 * field value, loading rows page by page through an InfiniteSource. The constructor stores the
 * client and field value, sets the title and binds the first source. Each fetch asks
 * Movimento_OSBLL for one page, sized by the logged-in user's Linhas setting and sorted by the
 * grid's current sort columns. Opening a row shows OrdemServicoUI modally and then rebinds the
 * grid. Loading a row fills the public movimento field and sets DialogResult to true.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Models.View.OrdemServicoViewModel;
using System;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs {

    public partial class OrdemServicoUIHistorico : ThemedWindow {

        /// <summary>
        /// Set only by the load button handler, just before DialogResult is set to true.
        /// </summary>
        public Movimento movimento;

        /// <summary>
        /// Per window, so each open history window keeps the client and field value set by its
        /// constructor, and its FetchRows reads them.
        /// </summary>
        private Cli_For cliente;

        private String valorCampoPersonalizado;

        private const String titleHistoricoPorCliente = "Histórico de ordem de serviço por cliente";

        private const String titleHistoricoPorCampoPersonalizado = "Histórico de ordem de serviço por";

        public OrdemServicoUIHistorico(Cli_For clienteSelected, String valorCampo = "", String nomeCampoPersonalizado = "") {
            InitializeComponent();
            // Disposes whichever source is bound when the window unloads; the null-conditional
            // skips the call when nothing, or something other than an InfiniteSource, is bound.
            Unloaded += (o, e) => (gridControl_OS.ItemsSource as InfiniteSource)?.Dispose();
            cliente = clienteSelected;
            valorCampoPersonalizado = valorCampo;

            // The custom-field title is used only when both the value and the field name are
            // non-empty; if either is empty, the client title is used.
            Title = !(valorCampo.isNotEmpty() && nomeCampoPersonalizado.isNotEmpty()) ? 
                        titleHistoricoPorCliente : $"{titleHistoricoPorCampoPersonalizado} {nomeCampoPersonalizado}";

            // A client with a non-empty Ide hides the client-name column and widens the other name
            // column to 255.
            if(cliente.Ide.isNotEmpty()) {
                colClienteNome.Visible = false;
                colCliente__Nome_OS.Width = 255;
            }

            updateGridOS();
        }

        private void callAbrirMovimento() {
            try {
                // The grid helper reads and validates the selected row's MovimentoIde; any
                // exception from it or from the open is shown in bStatus instead of propagating.
                var movimento = BLL.MovimentoBLL.get(gridControl_OS.getIdeFromSelectedItemAndValidateRow("MovimentoIde"));
                if (movimento.Ide.isNotEmpty()) {
                    OrdemServicoUI frm = new OrdemServicoUI(movimento) { Owner = this };
                    frm.ShowDialog();
                    // Binds a new source after the dialog closes, so the grid fetches again from
                    // the first page.
                    updateGridOS();
                }
            }

            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void tableView_OS_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callAbrirMovimento();

        private void btnAbrirMovimento_Click(object sender, RoutedEventArgs e) => callAbrirMovimento();

        private FetchRowsResult FetchRows(FetchRowsEventArgs e) {
            var listHistoricoCliente = BLL.Movimento_OSBLL.listHistoricoPorCliente(customOrderBy(e), e.Skip, Login.get.User.Linhas,
                                                                                    cliente: cliente, valorCampo: valorCampoPersonalizado);

            // HasMoreRows is true only for a full page: with Linhas 50, a 50-row page asks for
            // another fetch and a 49-row page ends paging.
            var result = new FetchRowsResult(listHistoricoCliente.ToArray(), listHistoricoCliente.Count == Login.get.User.Linhas);
            return result;
        }

        /// <summary>
        /// Builds the ORDER BY text from each grid sort entry, mapped through
        /// getCustomOrderByHistoricoCliente, comma-joined after the first entry; for example,
        /// ascending A then descending B gives "A' ASC, B' DESC", and no sort entries give an empty
        /// string.
        /// </summary>
        private static String customOrderBy(FetchRowsEventArgs e) {
            if (e.SortOrder.Length.isGreaterThanZero()) {
                String customOrderBy = String.Empty;
                foreach (var order in e.SortOrder) {
                    var nameProp = BLL.Movimento_OSBLL.getCustomOrderByHistoricoCliente(order.PropertyName);
                    var comma = String.IsNullOrEmpty(customOrderBy) ? String.Empty : ", ";
                    customOrderBy += order.Direction == System.ComponentModel.ListSortDirection.Ascending ?
                                                                                comma + nameProp + " ASC" : comma + nameProp + " DESC";
                }

                return customOrderBy;
            } else return String.Empty;
        }

        private void updateGridOS() {
            var source = new InfiniteSource() { ElementType = typeof(OrdemServicoHistoricoPorClienteViewModel) };
            // The source being replaced is disposed once the new one is bound; the current one is
            // disposed when the window unloads.
            var sourceAnterior = gridControl_OS.ItemsSource as InfiniteSource;
            // Adapts the helper's FetchRowsResult onto the event args that the InfiniteSource
            // reads.
            source.FetchRows += (o, e) => {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            gridControl_OS.ItemsSource = source;
            sourceAnterior?.Dispose();
        }

        private void btnCarregarMovimento_Click(object sender, RoutedEventArgs e) {
            try {
                // If fetching fails, DialogResult stays unset and the message goes to bStatus.
                movimento = BLL.MovimentoBLL.get(gridControl_OS.getIdeFromSelectedItemAndValidateRow("MovimentoIde"));
                DialogResult = true;
            } catch(Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
    }
}

/*
 * Lets the user pick one print layout in a grid, either only of the ticket kind given to the
 * constructor or of every kind when none is given. Filtering by name happens in memory on the list
 * the BLL returns. A choice made by button, double-click or Enter goes through
 * selectedRowDataGrid, which stores it in selObj and sets DialogResult to true, closing the modal
 * window.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs
{
    /// <summary>
    /// Picks one print layout of the kind of ticket being printed, or of any kind when none is given
    /// (filtered by name as typed); the chosen one is read back from selObj (empty when the window
    /// closes without a choice).
    /// </summary>
    public partial class LayoutImpressaoUISearch : DXWindow, IDisposable
    {
        /// <summary>
        /// A new, empty layout until a row is chosen, so a cancelled search never leaves it null.
        /// </summary>
        public LayoutImpressao selObj { get; private set; } = new LayoutImpressao();
        string searchCriteria = string.Empty;
        /// <summary>
        /// Null means every kind of layout is listed, through LayoutImpressaoBLL.list instead of
        /// listTicket.
        /// </summary>
        LayoutImpressao.TIPO_IMPRESSAO_TICKET? tipo;

        public LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET? tipo = null)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            this.tipo = tipo;
            // Starting with an empty box makes the first load show every layout of the kind, since
            // an empty criterion matches every name.
            txtBuscar.Text = string.Empty;
            txtBuscar.Focus();
            callBuscar();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        private void callBuscar()
        {
            searchCriteria = txtBuscar.Text ?? string.Empty;
            // Comparison is case-insensitive through ToUpper on both sides, and a null Nome counts
            // as empty: with criterion "tick", a layout named "Ticket 80" matches. The ToList
            // builds the grid's list once per search.
            gridControl.ItemsSource = (tipo.HasValue ? BLL.LayoutImpressaoBLL.listTicket(tipo.Value) : BLL.LayoutImpressaoBLL.list()).Where(i => (i.Nome ?? string.Empty).ToUpper().Contains(searchCriteria.ToUpper())).ToList();
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // Fewer or more than one selected row raises ExceptionFP, shown in the status bar,
                // while other errors go to a message box.
                if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro");
                selObj = gridControl.getSelectedItem<LayoutImpressao>();
                // Closes the modal window with ShowDialog returning true, which callers such as
                // Impressao_View check before reading selObj.
                DialogResult = true;
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callBuscar();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the grid chooses the row, while Enter in the search box only filters.
            if (e.Key == Key.Return) selectedRowDataGrid();
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

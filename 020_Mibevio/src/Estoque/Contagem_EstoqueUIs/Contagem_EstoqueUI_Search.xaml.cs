/*
 * Searches stock-count movements by date range and sequence and returns the row the user picks.
 * updateGrid validates the filters and stores them in fields. It then installs a new DevExpress
 * InfiniteSource whose FetchRows callback pages through MovimentoBLL.listContagens with those
 * stored values and the grid's sort order. Selecting a row, by button or double-click, loads the
 * full movement into selObj and closes the dialog with DialogResult true, so callers should read
 * selObj only in that case.
 */
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using System; 
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using static System.Windows.EventManager;
using Entity.Enumerators.PermissionValidatorEnumerators;
using BLL;
using Util.Exceptions;
using Util.CustomClasses;
using System.Collections.ObjectModel;
using System.Linq;

namespace MibeVio.Estoque.Contagem_EstoqueUIs
{
    /// <summary>
    /// Interaction logic for Contagem_EstoqueUI_Search.xaml
    /// </summary>
    public partial class Contagem_EstoqueUI_Search : IDisposable
    {
        private string CONTAGEM;
        /// <summary>
        /// Search filters captured by updateGrid; FetchRows reads these rather than the editors, so
        /// later page loads use the values from the last search and not unsaved edits.
        /// </summary>
        private DateTime dtmDataIN;
        private DateTime dtmDataFN;
        private int intSequencia; 
        /// <summary>
        /// Starts as an empty Movimento and is replaced only when a row is successfully selected.
        /// </summary>
        public Movimento selObj { get; private set; }

        private delegate void SimpleDelegate();

        /// <summary>
        /// Static so the flag is shared by every instance of this window for the life of the
        /// application.
        /// </summary>
        private static bool textEditFocusHandlerRegistered;

        public virtual ObservableCollection<MovimentoWrapper> items { get; set; }

        public Contagem_EstoqueUI_Search()
        {
            InitializeComponent();
            selObj = new Movimento();
            gridControl.ShowLoadingPanel = false;
            CONTAGEM = 'C'.ToString();
            txtSearch_DataIN.EditValue = DateTime.Now.Date;
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            dtmDataIN = DateTime.Now.Date;
            dtmDataFN = DateTime.Now.Date;
            intSequencia = 0;

            // RegisterClassHandler applies to every TextEdit in the application, not just this
            // window, so it is registered only once.
            if (!textEditFocusHandlerRegistered)
            {
            textEditFocusHandlerRegistered = true;
            RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent,
           new RoutedEventHandler((s, e) =>
           {
               TextEdit txt = (TextEdit)s;
               // BeginInvoke queues SelectAll to run after the current focus handling ends, so the
               // editor's own focus processing does not undo the selection.
               txt.Dispatcher.BeginInvoke(new SimpleDelegate(txt.SelectAll), null);
           }));
            }
        }

        public void Dispose()
        {

        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void validForm()
        {
            // A value of 1900-01-01 is treated as an empty date.
            if (txtSearch_DataIN.getDateTimeValue() == new DateTime(1900, 1, 1)) throw new ExceptionFP("Data inicial é obrigatória");
            if (txtSearch_DataFN.getDateTimeValue() == new DateTime(1900, 1, 1)) throw new ExceptionFP("Data final é obrigatória");
            if (txtSearch_DataIN.getDateTimeValue() > txtSearch_DataFN.getDateTimeValue()) throw new ExceptionFP("Data inicial deve ser menor do que a final!");

        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Each call loads one page: e.Skip rows are skipped and at most Login.get.User.Linhas
            // rows are returned.
            var result = MovimentoBLL.listContagens(dtmDataIN, dtmDataFN, Movimento.TIPO_BUSCA_MOVIMENTO.ListarTodos,
               customOrderBy(e),
               e.Skip, Login.get.User.Linhas, Login.get.Filial.Codigo, intSequencia);
            var rows = result.ToArray();
            // A full page signals there may be more. With Linhas = 50, a page of 50 rows asks for
            // another fetch, while 37 rows ends the paging.
            return new FetchRowsResult(rows, result.Count == Login.get.User.Linhas);
        }

        private static string customOrderBy(FetchRowsEventArgs e)
        {
            // Builds a comma-separated ORDER BY list from the grid's sort columns. For example,
            // name ascending then date descending gives "X ASC, Y DESC", using the names mapped by
            // getCustomOrderByName. An empty string is returned when the grid is unsorted.
            if (e.SortOrder.Length > 0)
            {
                string customOrderBy = string.Empty;
                foreach (var coluna in e.SortOrder)
                {
                    var nomeColuna = MovimentoBLL.getCustomOrderByName(coluna.PropertyName);
                    var virgula = string.IsNullOrEmpty(customOrderBy) ? string.Empty : ", ";
                    customOrderBy += coluna.Direction == System.ComponentModel.ListSortDirection.Ascending ? virgula + nomeColuna + " ASC" : virgula + nomeColuna + " DESC";
                }
                return customOrderBy;
            }
            return string.Empty;
        }

        public void updateGrid()
        {
            try
            {
                // validForm throws before any field changes, so an invalid search leaves the
                // current grid and filters untouched.
                validForm();
                dtmDataIN = txtSearch_DataIN.getDateTimeValue();
                dtmDataFN = txtSearch_DataFN.getDateTimeValue();
                intSequencia = txtSearch_Seq.getIntValue();

                var oldSource = gridControl.ItemsSource as InfiniteSource;
                var source = new InfiniteSource() { ElementType = typeof(Movimento) };
                // Each search creates a new source and disposes the one it replaces; the current
                // source is disposed when the window unloads.
                this.Unloaded -= Contagem_EstoqueUI_Search_Unloaded;
                // Removing the handler before adding it keeps exactly one subscription however
                // many searches run.
                this.Unloaded += Contagem_EstoqueUI_Search_Unloaded;
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                gridControl.ItemsSource = source;
                // The old source is disposed only after the grid points at the new one.
                oldSource?.Dispose();
            } catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void Contagem_EstoqueUI_Search_Unloaded(object o, RoutedEventArgs e)
        {
            (gridControl.ItemsSource as InfiniteSource)?.Dispose();
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // Exactly one selected row is required; zero or several rows raise the message
                // shown in the status bar.
                if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new ExceptionFP("Selecione um registro");
                // The Ide is read from the Ide column's display text of the selected row handle
                // and parsed as a Guid.
                var Ide = Guid.Parse(gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns["Ide"]));
                selObj = MovimentoBLL.getMovimentoByContagemEstoque(Ide);
                this.DialogResult = true;
                this.Close();
            }
            catch (ExceptionFP e)
            {
                // Validation messages go to the status bar, while any other error is shown in a
                // message box.
                this.bStatus.Content = e.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        } 
    }
}

/*
 * Lists the units of measure that match the search text and returns the one the user picks.
 * callBuscar loads the whole filtered list into the grid at once, with no paging, on opening and
 * on each search. A pick needs exactly one selected row. That row object becomes selectedObject,
 * and the window then hides instead of closing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;

namespace MibeVio.Estoque.UnidadesUI
{
    /// <summary>
    /// Picks one unit of measure; the caller reads it from selectedObject (an empty unit when the
    /// window is closed without a pick).
    /// </summary>
    public partial class Unidade_SearchUI : ThemedWindow, IDisposable
    {
        public UnidadeMedida selectedObject { get; private set; }
        public void Dispose()
        {
        }

        public Unidade_SearchUI(string filtro)
        {
            selectedObject = new UnidadeMedida();
            InitializeComponent();
            txtBuscar.Text = filtro;
            txtBuscar.Focus();
            // Searches on opening whatever the filter is, an empty one included.
            callBuscar();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void callBuscar()
        {
            // A null editor value searches with an empty string. ToList fills the grid from a
            // fixed list built once per search.
            gridControl.ItemsSource = BLL.UnidadeMedidaBLL.list(txtBuscar.EditValue == null ? string.Empty : txtBuscar.EditValue.ToString()).ToList();
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // Zero or several selected rows put the message in the status bar and keep the
                // window open.
                if (gridControl.GetSelectedRowHandles().Length != 1)
                    throw new Util.Exceptions.ExceptionFP("Selecione um registro");

                // Takes the grid's row object itself, with no reload, so selectedObject is the
                // listed instance.
                selectedObject = (UnidadeMedida)gridControl.GetRow(gridControl.GetSelectedRowHandles()[0]);
                // Hiding keeps the window alive, so the caller can still read selectedObject after
                // the dialog returns.
                Hide();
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

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                callBuscar();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                selectedRowDataGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        /// <summary>
        /// Escape is marked handled before the window closes.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                Close();
            }
        }
    }
}

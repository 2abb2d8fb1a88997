/*
 * Payment-method lookup dialog that shows results in a DevExpress grid fed by an InfiniteSource.
 * The constructor stores the search text, the TEF flag and the card/Pix filter, then runs
 * updateGrid. Each search replaces the grid's source with a new one, whose FetchRows handler
 * queries FormaPagamentoBLL using the instance fields. Choosing a row (double-click, Enter, or
 * Selecionar) loads the full record by its Ide into selectedObject and closes the window. The
 * caller then reads selectedObject.
 */
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using BLL;
using Entity.Enumerators;

namespace MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs
{
    /// <summary>
    /// Interação lógica para FormaPagamentoUISearch.xaml
    /// </summary>
    public partial class FormaPagamentoUISearch : ThemedWindow, IDisposable
    {
        public FormaPagamentoUISearch(string filtro, bool onlyTEF = false, Entity.Enumerators.FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator filtrarCartaoPix = Entity.Enumerators.FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.NaoFiltrar)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();
            // Disposes whichever source is current when the window unloads; sources replaced by
            // earlier searches are disposed in updateGrid.
            Unloaded += (o, e) => { infiniteSource?.Dispose(); };

            // Starts as an empty entity, so a caller reading selectedObject after the window
            // closes without a selection gets a non-null object.
            selectedObject = new Entity.FormaPagamento();
            
            filtrarTef = onlyTEF;
            txtBuscar.Text = filtro;

			// The card/Pix filter only takes effect for TEF searches; otherwise the field keeps
			// NaoFiltrar.
			if (onlyTEF)
                this.filtrarCartaoPix = filtrarCartaoPix;

            updateGrid();
            txtBuscar.Focus();
        }
       
        #region Propriedades

        /// <summary>
        /// Held per instance; updateGrid must set it before the
        /// grid asks for rows.
        /// </summary>
        private string searchCriteria;
        public FormaPagamento selectedObject { get; private set; }

        /// <summary>
        /// Held per instance as well, so each search dialog keeps its own TEF flag.
        /// </summary>
        private bool filtrarTef;

        private Entity.Enumerators.FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator filtrarCartaoPix = Entity.Enumerators.FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.NaoFiltrar;
        private InfiniteSource infiniteSource;


        #endregion

        public void Dispose() { }

        public void updateGrid()
        {
            try
            {
                // Captures the text when the search runs, so fetches use it even if the user keeps
                // typing afterward.
                searchCriteria = txtBuscar.Text;
                var sourceFirst = new InfiniteSource { ElementType = typeof(FormaPagamento) };
                sourceFirst.FetchRows += (o, e) =>
                {
                    var res = FetchRows(e);
                    e.Result = res.Rows;
                    e.HasMoreRows = res.HasMoreRows;
                };
                // The grid is switched to the new source before the old one is disposed, so it is
                // never bound to a disposed source.
                gridControl.ItemsSource = sourceFirst;
                infiniteSource?.Dispose();
                infiniteSource = sourceFirst;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }           
        }

        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Ignores the take in e; the query returns every row at once, so a later fetch
            // returns no rows and ends loading.
            if (e.Skip > 0)
                return new FetchRowsResult(new FormaPagamento[0], false);
            List<FormaPagamento> list = FormaPagamentoBLL.listOnlyAtivo(searchCriteria, filtrarTef, filtrarCartaoPix);

            var array = list.ToArray();
            // HasMoreRows is true when the row count equals the user's Linhas. For example, with
            // Linhas 50 and 50 rows returned, the grid fetches again with Skip 50, gets an empty
            // result and stops loading.
            return new FetchRowsResult(array, list.Count == (Login.get?.User ?? new Entity.Funcionario()).Linhas);
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // If no valid row is selected, the exception is shown in the status bar, the
                // window stays open and selectedObject is unchanged.
                selectedObject = FormaPagamentoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Botões

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();

        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();
        
        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                updateGrid();
            else if (e.Key.Equals(Key.Down))
                gridControl.selectFirstItem();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                selectedRowDataGrid();
            else if (e.Key.Equals(Key.Up))
                if (tableView.FocusedRowHandle.Equals(0))
                    txtBuscar.Focus();
        }

        #endregion         
    }
}

/*
 * A search dialog for ClasseImposto records, shown in a DevExpress grid that loads page by page
 * from ClasseImpostoBLL.list and is filtered by the text in txtBuscar. The constructor runs a
 * first search with the filter it receives. Each later search builds a new InfiniteSource and
 * disposes the one it replaces. Picking rows by double-click, Enter or the select button fills
 * either selectedObject or, in multi-select mode, classeImpostoSelecionadas, then closes with
 * DialogResult true so the caller can read that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Util;
using BLL;
using Entity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Core;
namespace MibeVio.Estoque
{
    /// <summary>
    /// Lógica interna para ClasseImpostoSearchUI.xaml
    /// </summary>
    public partial class ClasseImpostoSearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as a new empty ClasseImposto, so a caller that reads it after a cancel gets that
        /// empty instance, not null.
        /// </summary>
        public ClasseImposto selectedObject { get; private set; }
        /// <summary>
        /// Static so the static FetchRows can read it. Every open instance shares it, and each
        /// fetch uses the text of the most recent search.
        /// </summary>
        private static string searchCriteria;
        private bool permiteSelecaoMultiplaClasseImposto = false;
        /// <summary>
        /// Set only on the multi-select path and stays null otherwise.
        /// </summary>
        public List<ClasseImposto> classeImpostoSelecionadas;

        public ClasseImpostoSearchUI(string filtro, bool permitirMultiplaSelecao = false)
        {
            InitializeComponent();
            selectedObject = new ClasseImposto();
            // Only the source still bound when the window unloads is disposed here. Earlier
            // sources are disposed by callBuscar.
            this.Unloaded += (o, e) =>
            {
                var current = gridControl.ItemsSource as InfiniteSource;
                if (current != null)
                    current.Dispose();
            };
            this.permiteSelecaoMultiplaClasseImposto = permitirMultiplaSelecao;
            txtBuscar.Text = filtro;
            // Runs after the mode flag and the filter text are set, so the first page already uses
            // the caller's filter.
            callBuscar();
            txtBuscar.Focus();
        }
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e){
			 // Skip is the row offset the grid requests, and the page size is the user's Linhas
			 // setting. With Linhas 50, a full page of 50 rows reports more rows and the grid
			 // fetches again with Skip 50. A shorter page ends scrolling.
			 var rows = ClasseImpostoBLL.list(searchCriteria, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
			 return new FetchRowsResult(rows.ToArray(), rows.Count == Login.get.User.Linhas, null); 
		}
		
		public void Dispose()
        {

        }
        private void callBuscar(){
		   // A null editor value becomes an empty criteria string rather than throwing on
		   // ToString.
		   if (txtBuscar.EditValue == null)
			  searchCriteria = string.Empty;
		   else
			  searchCriteria = txtBuscar.EditValue.ToString(); 
		   var source = new InfiniteSource{ElementType = typeof(ClasseImposto)}; 
		   // The source being replaced is disposed here; the one bound last is disposed when
		   // the window unloads.
		   var previous = gridControl.ItemsSource as InfiniteSource;
		   source.FetchRows += (o, e) =>{
			   var result = FetchRows(e); 
			   e.Result = result.Rows; 
			   e.HasMoreRows = result.HasMoreRows;
	   };
	   gridControl.ItemsSource = source;
	   if (previous != null)
		   previous.Dispose();
	 }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void selectedRowDataGrid()
        {
            try
            {
                if (permiteSelecaoMultiplaClasseImposto)
                {
                    // In multi-select mode the selected row ids are resolved in one list call.
                    classeImpostoSelecionadas = ClasseImpostoBLL.listByIdeLight(gridControl.listIdesFromSelectedItemsAndValidateRow());
                }
                else
                {
                    selectedObject = ClasseImpostoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                }

                // Reached only if the lookup succeeded. An exception leaves the dialog open and
                // shows the message in bStatus.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void tableView1_MouseDoubleClick(object sender, RowDoubleClickEventArgs e)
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
            {
                callBuscar();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }
    }
}

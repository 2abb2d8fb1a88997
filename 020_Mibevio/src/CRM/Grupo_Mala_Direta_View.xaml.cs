/*
 * Lists mailing groups in a grid that loads page by page, filtered by the search text and sorted
 * by the grid's sort columns. It opens Grupo_Mala_DiretaUI to add or edit a group, and deletes the
 * selected group after the user confirms. The view passes itself to each edit window, so a save
 * there calls updateLinq here. updateLinq stores the search text in static strNome and swaps in a
 * new InfiniteAsyncSource, whose FetchRows event runs FetchRowsAsync for each page. Errors go to
 * the parent window's bResult label.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.CRM
{
    public partial class Grupo_Mala_Direta_View {
        private Principal winPai;
        /// <summary>
        /// Static so the static FetchRowsAsync can read it. All instances share it, and each
        /// constructor resets it.
        /// </summary>
        private static string strNome;
        private InfiniteAsyncSource infiniteSource;

        #region Windows Default and events
        public Grupo_Mala_Direta_View(Principal p) {
            App.valCurrentUserActive();
            InitializeComponent();
            Unloaded += (o, e) => infiniteSource?.Dispose();
            winPai = p;
            strNome = string.Empty;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                winPai.bResult.Content = string.Empty;
                // Opens a non-modal window. The grid is refreshed by that window when it saves,
                // not here.
                Grupo_Mala_DiretaUI window = new Grupo_Mala_DiretaUI(this);
                window.Show();
            } catch (Exception ex){
                winPai.bResult.Content= ex.getExceptionMessage();
            }
        }

        private void callEdit() {
            try {
                gridControl.validSelectedRow();
                // The group is read again from the BLL by the selected row's code, so the window
                // opens on the stored state rather than on the grid's row.
                Grupo_Mala_DiretaUI window = new Grupo_Mala_DiretaUI(BLL.Grupo_Mala_DiretaBLL.get(gridControl.getIntValueFromSelectedItem("Codigo")), this);
                window.Show();
            } catch (Exception ex){
                winPai.bResult.Content= ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                gridControl.validSelectedRow();
                winPai.bResult.Content = string.Empty;
                if (WinUIMessageBox.Show(
                    Window.GetWindow(this),
                    gridControl.getStringValueFromSelectedItem("Codigo")+" - "+gridControl.getStringValueFromSelectedItem("Nome"),
                    "Tem certeza que deseja remover o item?",
                    MessageBoxButton.OKCancel
                )
                .Equals(MessageBoxResult.OK)) {
                    // Deleted by code. updateLinq then reloads the grid from the first page.
                    BLL.Grupo_Mala_DiretaBLL.del(gridControl.getIntValueFromSelectedItem("Codigo"));
                    updateLinq();
                }
            } catch (Exception ex){
                winPai.bResult.Content= ex.getExceptionMessage();
            }
        }
        #endregion

        #region UI
        public void updateLinq() {
            try {
                strNome = txtBuscar.Text;
                InfiniteAsyncSource source = new InfiniteAsyncSource {
                    ElementType = typeof(Grupo_Mala_Direta)
				};
                source.FetchRows += (o, e) => e.Result = FetchRowsAsync(e);
                gridControl.ItemsSource = source;
                // The replaced source is disposed here; the one Unloaded handler disposes the
                // current source when the view unloads.
                infiniteSource?.Dispose();
                infiniteSource = source;
            } catch (Exception ex){
                winPai.bResult.Content= ex.getExceptionMessage();
            }
        }

        static async Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e) {
			// The query runs off the UI thread and returns at most Linhas rows after e.Skip.
			var issues = await Task.Run(() => BLL.Grupo_Mala_DiretaBLL.list(strNome, customOrderBy(e), e.Skip, Login.get.User.Linhas));
			// A page as long as Linhas signals more rows. With Linhas 50, a page of 50 leads to a
			// fetch at Skip 50, and fewer rows end the list.
			return new FetchRowsResult(issues.ToArray(), hasMoreRows: issues.Count.Equals(Login.get.User.Linhas));
		}

        private static string customOrderBy(FetchRowsAsyncEventArgs e) {
            // Sort definitions are joined in order. For example, Nome descending then Codigo
            // ascending gives "Nome DESC, Codigo ASC". With no sort, the result is an empty
            // string.
            if (e.SortOrder.Length > 0) {
            string orderBy = string.Empty;
            foreach (SortDefinition sortItem in e.SortOrder) {
                string name = sortItem.PropertyName;
                string key = orderBy.isEmpty()?string.Empty:", ";
                orderBy += sortItem.Direction == System.ComponentModel.ListSortDirection.Ascending ? key + name + " ASC" : key + name + " DESC";
            }
            return orderBy;
            } else {
                return string.Empty;
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) {
                updateLinq();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) {
            updateLinq();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) {
            winPai.documentFrame.Navigate(new Cliente_View(winPai));
        }

        /// <summary>
        /// Double-clicking a row edits it, the same as the Edit button.
        /// </summary>
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            callEdit();
        }

        private void gridControl_StartSorting(object sender, RoutedEventArgs e) {

        }
        #endregion
    }
}

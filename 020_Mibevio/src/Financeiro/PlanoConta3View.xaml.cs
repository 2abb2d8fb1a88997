/*
 * Lists the PlanoConta3 records in a page of the main window (winPai) and starts their create,
 * edit and delete. updateLinq binds the grid to a new InfiniteAsyncSource. For every page, that
 * source runs PlanoConta3BLL.list on a worker thread with the search text saved in the static
 * strNome and an ORDER BY built from the grid's sort. Create and edit open a separate
 * PlanoConta3UI window; delete asks for confirmation, checks permission, logs and reloads. Errors
 * from every action go to the parent's bResult label, and Home navigates back to the screen named
 * by telaOrigem.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Financeiro
{
    public partial class PlanoConta3View {
        private Principal winPai;
        /// <summary>
        /// Static so the static FetchRowsAsync can read it; every page request uses the value
        /// stored by the last updateLinq.
        /// </summary>
        private static string strNome;
        private InfiniteAsyncSource infiniteSource;
        /// <summary>
        /// Picks the screen biHome navigates back to.
        /// </summary>
        private PlanoContaTelaOrigem telaOrigem;

        #region Windows Default and events
        public PlanoConta3View(Principal p, PlanoContaTelaOrigem origem) {
            App.valCurrentUserActive();
            InitializeComponent();
            winPai = p;
            Unloaded += (o, e) => infiniteSource?.Dispose();
            telaOrigem = origem;
            strNome = string.Empty;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                winPai.bResult.Content = string.Empty;
                PlanoConta3UI window = new PlanoConta3UI();
                // Show returns at once, so the grid is not reloaded here; a new record appears
                // after the next updateLinq.
                window.Show();
            } catch (Exception ex){
                winPai.bResult.Content= ex.getExceptionMessage();
            }
        }

        private void callEdit() {
            try {
                gridControl.validSelectedRow();
                // Throws before loading anything when no row is selected; the record is looked up
                // by the row's Codigo column.
                PlanoConta3UI window = new PlanoConta3UI(BLL.PlanoConta3BLL.get(gridControl.getIntValueFromSelectedItem("Codigo")));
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
                    // Permission is checked only after the user confirms. The log entry is saved
                    // before the delete runs, so a delete that throws still leaves the entry, and
                    // updateLinq runs only when the delete succeeds.
                    BLL.PermissionValidatorBLL.valPermissao(Tela.PlanoConta3, TipoPermissionEnumerator.Apagar);
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.PlanoConta3.logApagou(gridControl.getIntValueFromSelectedItem("Codigo").ToString()), Tela.PlanoConta3);
                    BLL.PlanoConta3BLL.del(gridControl.getIdeFromSelectedItemAndValidateRow());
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
                // Any exception from this check leaves the grid on its current source and shows
                // the message on the parent's status bar.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarNiveisPlanoConta, TipoPermissionEnumerator.Permitir);
                strNome = txtBuscar.Text;
                InfiniteAsyncSource source = new InfiniteAsyncSource {
                    ElementType = typeof(PlanoConta3)
				};
                source.FetchRows += (o, e) => e.Result = FetchRowsAsync(e);
                // Rebinding before disposing the old source keeps the grid off a disposed source.
                gridControl.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
            } catch (Exception ex){
                winPai.bResult.Content= ex.getExceptionMessage();
            }
        }

        static async Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e) {
			// The query runs on a thread-pool thread so the UI thread is not blocked. A page as
			// long as Linhas tells the grid more rows may follow.
			var issues = await Task.Run(() => BLL.PlanoConta3BLL.list(strNome, customOrderBy(e), e.Skip, Login.get.User.Linhas));
			return new FetchRowsResult(issues.ToArray(), hasMoreRows: issues.Count.Equals(Login.get.User.Linhas));
		}

        private static string customOrderBy(FetchRowsAsyncEventArgs e) {
            // Builds a comma-separated list such as "X ASC, Y DESC" from each sort column in
            // order, with each name mapped by getCustomOrderByName. With no sort columns the
            // result is empty.
            if (e.SortOrder.Length > 0) {
            string orderBy = string.Empty;
            foreach (SortDefinition sortItem in e.SortOrder) {
                string name = BLL.PlanoConta3BLL.getCustomOrderByName(sortItem.PropertyName);
                // Only the first term has no leading separator.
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
            // Origins other than these three leave the page where it is.
            if (telaOrigem.Equals(PlanoContaTelaOrigem.CONTA_BANCARIA)) {
                winPai.documentFrame.Navigate(new ContaBancariaUIs.ContaBancariaView(winPai));
            } else if (telaOrigem.Equals(PlanoContaTelaOrigem.CONTA_PAGAR)) {
                winPai.documentFrame.Navigate(new ContaPagarUIs.ContaPagar_View(winPai));
            } else if (telaOrigem.Equals(PlanoContaTelaOrigem.RECEBIVEIS)) {
                winPai.documentFrame.Navigate(new RecebiveisUIs.Recebiveis_View(winPai));
            }
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            callEdit();
        }

        private void gridControl_StartSorting(object sender, RoutedEventArgs e) {

        }
        #endregion
    }
}

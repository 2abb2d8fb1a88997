/*
 * Lists BandeiraCartao records in a grid that loads rows page by page through a DevExpress
 * InfiniteSource, filtered by the text in txtSearchCriterio. Each search builds a new source and
 * disposes the previous one, and the Unloaded handler disposes whichever is current. Toolbar items
 * open the edit window for a new or selected record, delete after confirmation, or navigate back
 * to Recebiveis_View. Every handler that calls out catches exceptions and reports the message
 * through windowsPrincipal.setResult.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BLL;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;

namespace MibeVio.Financeiro.RecebiveisUIs.BandeiraCartaoUIs
{
    public partial class BandeiraCartaoView
    {
        public BandeiraCartaoView()
        {
            this.InitializeComponent();
        }

        public BandeiraCartaoView(Principal principal)
        {
            App.valCurrentUserActive();
            this.InitializeComponent();
            this.windowsPrincipal = principal;
            this.Unloaded += delegate (object o, RoutedEventArgs e) { this.currentSource?.Dispose(); };
            // EditorLocalizer.Active is static, so this swaps the localizer for every DevExpress
            // editor in the application, not just this view.
            EditorLocalizer.Active = (XtraLocalizer<EditorStringId>)new BandeiraCartaoView.LocalizerLookUpSearch();
        }

        private Principal windowsPrincipal { get; set; }
        private InfiniteSource currentSource;

        public void updateGrid()
        {
            try
            {
                // The text is captured once, so later page fetches keep using the criterion from
                // this search even if the box is edited afterwards.
                string criterio = this.txtSearchCriterio.Text;
                InfiniteSource infiniteSource = new InfiniteSource()
                {
                    ElementType = typeof(BandeiraCartao),
                };

                // The grid raises FetchRows whenever it needs another page or re-sorts, passing in
                // Skip the number of rows already loaded.
                infiniteSource.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    FetchRowsResult fetchRowsResult = BandeiraCartaoView.FetchRows(e, criterio);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };

                this.gridControl.ItemsSource = (object)infiniteSource;
                // The old source is disposed only after the grid points at the new one.
                this.currentSource?.Dispose();
                this.currentSource = infiniteSource;
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e, string criterio)
        {
            // Page size comes from the user's Linhas setting, and the grid's current sort is
            // forwarded as the order clause.
            List<BandeiraCartao> listBandeiraCartao = BandeiraCartaoBLL.list(criterio, e.getOrderBy(""), ((FetchEventArgsBase)e).Skip, Login.get.User.Linhas);
            object[] array = listBandeiraCartao.ToArray();
            // A full page signals more rows: with Linhas 50, a page of 50 triggers another fetch,
            // while 37 ends it. If the total is an exact multiple, one final fetch returns an
            // empty page.
            return new FetchRowsResult((object[])array, listBandeiraCartao.Count.Equals(Login.get.User.Linhas), (object)null);
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The window opens non-modally, so this grid is not refreshed when it is saved.
                new BandeiraCartaoUI().Show();
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private void editItem()
        {
            try
            {
                // The Ide of the selected row is loaded fresh from the BLL before the edit window
                // opens.
                new BandeiraCartaoUI(BandeiraCartaoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"))).Show();
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.editItem();
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) => this.editItem();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Runs before the prompt, so any exception it raises reaches the catch and nothing
                // is deleted.
                CommonBLL.verifBlockedByModoBridge();
                // Clears any earlier message before this attempt.
                this.windowsPrincipal.setResult(string.Empty);
                // The prompt shows the selected row as "Codigo - Nome", and any answer other than
                // OK aborts.
                if (!WinUIMessageBox.Show((FrameworkElement)Window.GetWindow((DependencyObject)this), gridControl.getStringValueFromSelectedItem("Codigo") + " - " + gridControl.getStringValueFromSelectedItem("Nome"), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None).Equals((object)MessageBoxResult.OK))
                    return;
                BandeiraCartaoBLL.del(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                // Rebuilds the source so paging restarts without the deleted row.
                this.updateGrid();
            }
            catch (Exception ex)
            {
                this.windowsPrincipal.setResult(ex.getExceptionMessage());
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => this.updateGrid();

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => this.windowsPrincipal
        .documentFrame
        .Navigate(new Recebiveis_View(windowsPrincipal));

        private void txtSearchCriterio_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Enter key starts a search.
            if (!e.Key.Equals((object)System.Windows.Input.Key.Return))
                return;
            this.updateGrid();
        }

        /// <summary>
        /// Sets the empty text of lookup editors to a Portuguese prompt asking to search by name or
        /// code.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                this.AddString(EditorStringId.LookUpEdit_NullText, "Pesquisar por nome ou código");
            }
        }
    }
}

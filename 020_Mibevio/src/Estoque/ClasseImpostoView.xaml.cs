/*
 * Lists tax classes in a paged, lazily loaded grid and opens the windows that create, edit, clone,
 * import, export and show the log of the selected class. updateGrid builds a new InfiniteSource
 * whose FetchRows handler reads the search text from the static searchCriterio field, so the text
 * must be stored before the grid asks for rows. Every action catches its exception and shows the
 * message in the main window's status element instead of letting it escape the handler.
 */
using BLL;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.WindowsUI;
using MibeVio.Estoque.ClasseImpostoUIs;
using MibeVio.Configuracoes.LogUIs;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Estoque
{
    public partial class ClasseImpostoView : UserControl
    {
        /// <summary>
        /// Host window whose bResult shows errors and whose documentFrame is used for navigation.
        /// </summary>
        Principal principalUI;
        /// <summary>
        /// Static because the static FetchRows reads it; holds the search text captured by the last
        /// updateGrid call.
        /// </summary>
        static string searchCriterio;
        /// <summary>
        /// Kept so each refresh can detach the previous Unloaded handler and only the current
        /// source is disposed on unload.
        /// </summary>
        RoutedEventHandler sourceUnloadedHandler;

        public ClasseImpostoView(Principal _principalUI)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            this.InitializeComponent();
            principalUI = _principalUI;
            updateGrid();
            // Sets the process-wide EditorLocalizer, so the custom search button text applies to
            // every editor created afterwards.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }

        /// <summary>
        /// Rebuilds the grid's data source from scratch; it runs on construction, search, Enter in
        /// the search box and after a delete.
        /// </summary>
        public void updateGrid()
        {
            try
            {
                // Runs before the source is built, so a user without view permission gets an error
                // message and the grid keeps its old source.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarClasseImposto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                searchCriterio = txtSearchCriterio.Text;

                InfiniteSource source = new InfiniteSource { ElementType = typeof(ClasseImposto), AreSourceRowsThreadSafe = true };

                // Without removing the old handler, each refresh would add another Unloaded
                // subscription that keeps an old source alive.
                if (sourceUnloadedHandler != null)
                    this.Unloaded -= sourceUnloadedHandler;
                sourceUnloadedHandler = delegate (object o, RoutedEventArgs e)
                {
                    source.Dispose();
                };
                this.Unloaded += sourceUnloadedHandler;

                source.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    FetchRowsResult result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                // The new source is bound first and the old one disposed afterwards, so the grid
                // is never left pointing at a disposed source.
                InfiniteSource previousSource = gridControl.ItemsSource as InfiniteSource;
                gridControl.ItemsSource = source;
                if (previousSource != null)
                    previousSource.Dispose();
            }
            catch (Exception ex)
            {
                principalUI.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fetches one page of up to Linhas rows starting at e.Skip. HasMoreRows is true only when
        /// the page is full: with Linhas 50, a page of 50 asks for more and a page of 37 ends the
        /// list. If the total is an exact multiple, one extra fetch returns 0 rows and ends it.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var list = ClasseImpostoBLL.list(searchCriterio, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            return new FetchRowsResult(list.ToArray(), list.Count.Equals(Login.get.User.Linhas));
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ClasseImpostoUI win = new ClasseImpostoUI();
                win.Show();
            }
            catch (Exception ex)
            {
                principalUI.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void editItem()
        {
            try
            {
                // Reads the selected row's id and loads the full record; a missing selection
                // raises an exception that ends up in the status element.
                ClasseImpostoUI win = new ClasseImpostoUI(ClasseImpostoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow()));
                win.Show();
            }
            catch (Exception ex)
            {
                principalUI.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            editItem();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            editItem();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Checks the delete permission before asking for confirmation, so unauthorised
                // users never see the dialog.
                PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                // The confirmation text shows the selected row as "Codigo - Nome".
                if (WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItem("Codigo") + " - " + gridControl.getStringValueFromSelectedItem("Nome"),
                    "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    ClasseImpostoBLL.delTransaction(gridControl.getIdeFromSelectedItemAndValidateRow());
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                principalUI.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            principalUI.documentFrame.Navigate(new Produto_View(principalUI));
        }

        private void txtSearchCriterio_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                updateGrid();
        }

        /// <summary>
        /// The splash screen is closed before the cloned record's window opens. The catch block
        /// closes it too, so a failed clone does not leave it on screen.
        /// </summary>
        private void biClonarClasseImposto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                // Validates the selection before the dialog reads Codigo and Nome from it.
                gridControl.validSelectedRow();
                if (WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItem("Codigo") + " - " + gridControl.getStringValueFromSelectedItem("Nome"),
                    "Tem certeza que deseja clonar a classe de imposto?", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                {
                    DXSplashScreen.Show<SplashScreen_View>();
                    ClasseImpostoUI win = new ClasseImpostoUI(ClasseImpostoBLL.cloneClasseImpostoTransaction(ClasseImpostoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow())));
                    if (DXSplashScreen.IsActive)
                        DXSplashScreen.Close();
                    win.Show();
                }
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                principalUI.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                new ImportExportClasseImpostoUI().ShowDialog();
            }
            catch (Exception ex)
            {
                principalUI.bResult.setExceptionMessage(ex);
            }
        }

        private void biExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Export takes every selected row, not only the focused one, and loads those
                // records by their ids.
                List<Guid> ides = gridControl.listIdesFromSelectedItemsAndValidateRow();
                new ImportExportClasseImpostoUI(ClasseImpostoBLL.listByIde(ides)).ShowDialog();
            }
            catch (Exception ex)
            {
                principalUI.bResult.setExceptionMessage(ex);
            }
        }

        private void biLogAvancado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Loads the light version of the record only to pass its Nome as the log window's
                // title text.
                ClasseImposto c = ClasseImpostoBLL.getLight(gridControl.getIdeFromSelectedItemAndValidateRow());
                LogAvancadoUI win = new LogAvancadoUI(gridControl.getIdeFromSelectedItemAndValidateRow(), c.Nome);
                win.Show();
            }
            catch (Exception ex)
            {
                principalUI.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Overrides one editor string so the search control's find button reads "Pesquisar por
        /// nome ou código".
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                this.AddString(EditorStringId.SearchControl_FindButtonContent, "Pesquisar por nome ou código");
            }
        }
    }
}

/*
 * Lists promotional campaigns in a DevExpress grid backed by an InfiniteSource that loads pages on
 * demand. The search button copies the date range, name and sequence filters into fields, then
 * binds and refreshes the source. Each page request goes through Source_FetchRows to fetchRows,
 * which queries CampanhaPromocionalBLL with those fields, the grid's sort order, the skip offset
 * and the user's page size. The open, new and clone actions open CampanhaPromocionalUI, and their
 * errors are shown through the parent Principal window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DevExpress.Xpf.WindowsUI;
using System.Windows;
using Util.Collections;

namespace MibeVio.Estoque.PromocaoUIs {
    public partial class CampanhaPromocionalView :UserControl {
        /// <summary>
        /// These are per instance, so each view has its own source whose FetchRows uses that
        /// view's filters.
        /// </summary>
        InfiniteSource         source;
        /// <summary>
        /// Holds the last page returned to the grid, overwritten on every fetch.
        /// </summary>
        FetchRowsResult        fetchRowsResult;
        private              Principal    winPai;
        /// <summary>
        /// Rows of the most recently fetched page only, not the whole result set.
        /// </summary>
        private              List<CampanhaPromocional> issues;

        /// <summary>
        /// These filter fields are written only by btnBuscar_Click and read by fetchRows, so each
        /// page fetch uses the values from the last search.
        /// </summary>
        private DateRangeVr periodoBusca;
        private string      txtBusca;
        private int         sequencia;
        
        private void initializeWindow() {
            InitializeComponent();
            this.txtSearch_DataIN.EditValue = DateTime.Now;
            this.txtSearch_DataFN.EditValue = DateTime.Now;

            this.periodoBusca = new DateRangeVr();

            this.setGrid();
        }

        private void setGrid() {
            // AreSourceRowsThreadSafe tells the grid that the fetched campaign rows may be
            // accessed from threads other than the one that loaded them.
            source = new InfiniteSource {
                ElementType = typeof(CampanhaPromocional),
                AreSourceRowsThreadSafe = true
            };
            source.FetchRows += new EventHandler<FetchRowsEventArgs>(Source_FetchRows);
        }

        private void Source_FetchRows(object sender, FetchRowsEventArgs e) {
            fetchRowsResult = this.fetchRows(e);

            e.Result = fetchRowsResult.Rows;
            e.HasMoreRows = fetchRowsResult.HasMoreRows;
        }

        private FetchRowsResult fetchRows(FetchRowsEventArgs e) {
            issues = CampanhaPromocionalBLL.list(this.periodoBusca, this.txtBusca, this.sequencia,
                                                 CommonBLL.customOrderBy(e, CampanhaPromocionalBLL.getCustomOrderBy), e.Skip,
                                                 Login.get.User.Linhas);
            // A full page means more rows may follow. For example, with Linhas at 50, 50 rows
            // trigger another fetch with Skip 50, while 37 rows end the list. A total that is an
            // exact multiple of the page size costs one extra, empty fetch.
            return new FetchRowsResult(issues.ToArray(), issues.Count.Equals(Login.get.User.Linhas));
        }

        public CampanhaPromocionalView(Principal principal) {
            App.valCurrentUserActive();

            this.winPai = principal;
            this.initializeWindow();
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e) {
            this.callNovaCampanha();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) {
            try {
                this.periodoBusca.StartDate = this.txtSearch_DataIN.getDateTimeValue();
                this.periodoBusca.EndDate = this.txtSearch_DataFN.getDateTimeValue();
                // If this check throws, the catch below reports the message and the source is
                // neither bound nor refreshed.
                this.periodoBusca.isValid();

                this.txtBusca = this.txtNome.getStringValue();
                this.sequencia = this.txtSequencia.getIntValue();

                // The source is bound here rather than in setGrid, so no rows are fetched until
                // the first search.
                this.gridControl.ItemsSource = source;
                source.RefreshRows();
            }
            catch (Exception exception) {
                this.winPai.setResult(exception.Message);
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) {
            this.callAbrirCampanha();
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            this.callAbrirCampanha();
        }

        private void callAbrirCampanha() {
            try {
                this.gridControl.validSelectedRow();

                // The full campaign is reloaded by its Ide rather than opening the grid row object
                // directly.
                var campanhaPromocional =
                    CampanhaPromocionalBLL.get(
                        this.gridControl.getSelectedItem<CampanhaPromocional>().Ide, false);
                
                new CampanhaPromocionalUI(campanhaPromocional).Show();
            }
            catch (Exception exception) {
                this.winPai.setResult(exception.getExceptionMessage());
            }
        }

        private void callNovaCampanha() {
            try {
                new CampanhaPromocionalUI().Show();
            }
            catch (Exception exception) {
                this.winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e) {
            // F5 creates, F3 opens and Alt+C clones. With Alt held, the pressed key is reported in
            // SystemKey rather than Key.
            if (e.Key.Equals(Key.F5))
                this.callNovaCampanha();
            else if (e.Key.Equals(Key.F3))
                this.callAbrirCampanha();
            else if (e.SystemKey.Equals(Key.C) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                this.callCloneCampanha();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) {
            // Replaces this view in the parent's frame with the product view.
            this.winPai.documentFrame.Navigate(new Produto_View(this.winPai));
        }

        private void biClone_ItemClick(object sender, ItemClickEventArgs e) {
            this.callCloneCampanha();
        }

        private void callCloneCampanha() {
            try {
                // The block check and the write permission check run before any row is read, so a
                // failure only reports a message and opens nothing.
                CommonBLL.verifBlockedByModoBridge();
                PermissionValidatorBLL.valPermissao(Tela.ClonarCampanhaPromocional, TipoPermissionEnumerator.Gravar);

                this.gridControl.validSelectedRow();
                var campPromocional = this.gridControl.getSelectedItem<CampanhaPromocional>();

                if (WinUIMessageBox.Show(Window.GetWindow(this), campPromocional.Nome ?? "",
                                           "Tem certeza que deseja clonar a campanha?", MessageBoxButton.YesNo,
                                           MessageBoxImage.None, MessageBoxResult.None,
                                           MessageBoxOptions.None).Equals(MessageBoxResult.Yes)) {

                    // The clone starts from a freshly loaded copy with clone-specific properties
                    // reset, and it opens modally, unlike the open and new actions.
                    campPromocional = CampanhaPromocionalBLL.get(campPromocional.Ide, false);
                    campPromocional.resetPropertiesForClone();

                    new CampanhaPromocionalUI(campPromocional).ShowDialog();

                }
            }
            catch (Exception exception) {
                this.winPai.bResult.Content = exception.getExceptionMessage();
            }
        }
    }
}

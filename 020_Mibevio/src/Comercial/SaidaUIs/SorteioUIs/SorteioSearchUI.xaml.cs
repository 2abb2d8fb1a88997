/*
 * Shows a searchable, lazily paged grid of Sorteio records and opens the SorteioUI editor to
 * create or edit one. The InfiniteSource asks FetchRows for pages as the grid scrolls; FetchRows
 * reads only the stored filter fields, not the controls. callBuscar copies the controls into those
 * fields and refreshes the source. After any editor dialog closes, the rows are refreshed.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using Util.Collections;
using Util.Extensions;
using BLL;

namespace MibeVio.Comercial.SaidaUIs.SorteioUIs {
    public partial class SorteioSearchUI : DevExpress.Xpf.Core.ThemedWindow {
        private InfiniteSource source;
        /// <summary>
        /// These fields hold the last applied filter; edits in the controls have no effect on
        /// fetched pages until callBuscar copies them here.
        /// </summary>
        private string nome = string.Empty;
        private DateRangeVr periodo  = new DateRangeVr();
        private bool?      incluirInativos = true;

        public SorteioSearchUI() {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            cbShortcutData.fillShortcutData();
            this.source = new InfiniteSource() { ElementType = typeof(Sorteio), AreSourceRowsThreadSafe = true };
            // The source is disposed when the window unloads, so it must not be refreshed after
            // that.
            this.Unloaded += (o, e) => { source.Dispose(); };
            // Converts the FetchRowsResult from FetchRows into the event arguments the
            // InfiniteSource reads.
            source.FetchRows += (o, e) => { var res = FetchRows(e); e.Result = res.Rows; e.HasMoreRows = res.HasMoreRows; };
            gridSorteio.ItemsSource = source;
            // Loads the first page at once, using the controls' initial values as the filter.
            callBuscar();
        }

        private FetchRowsResult FetchRows(FetchRowsEventArgs e) {
            // e.Skip is the number of rows the grid already holds, so each call asks the BLL for
            // the next page.
            var lst = SorteioBLL.list(nome, periodo, e.Skip, incluirInativos);
            var rows = lst.ToArray();
            // More rows are assumed only when a full page came back: with Linhas 50, 50 rows means
            // another fetch at Skip 50, while 30 rows ends paging.
            return new DevExpress.Xpf.Data.FetchRowsResult(rows, lst.Count.Equals(Login.get.User.Linhas), null);
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void btnNovo_Click(object sender, RoutedEventArgs e) {
            try {
                new SorteioUI().ShowDialog();
                // Refreshes whether or not the dialog saved anything.
                source.RefreshRows();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        // event DoubleClick
        private void tableViewSorteio_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            try {
                bStatus.resetContent();
                gridSorteio.validRegistroSelecionado();
                // The record is loaded again by its Ide rather than taking the grid row as it is,
                // so the editor works on a fresh copy.
                new SorteioUI(SorteioBLL.get(gridSorteio.getSelectedItem<Sorteio>().Ide)).ShowDialog();
                source.RefreshRows();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) this.Close();
        }

        #region Methods

        private void callBuscar() {
            try {
                bStatus.resetContent();
                var novoPeriodo = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFn.getDateTimeValue());
                // Called before the filters go live; if it throws, all filter fields and the refresh
                // are skipped.
                novoPeriodo.isValid();
                nome = txtNome.getStringValue();
                periodo = novoPeriodo;
                incluirInativos = chkIncluirInativos.IsChecked;
                source.RefreshRows();

            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        #endregion

        private void txtBusca_KeyDown(object sender, KeyEventArgs e) {
            try {
                bStatus.resetContent();
                // Keys other than Return only clear the status bar.
                if (e.Key.Equals(Key.Return)) callBuscar();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Only fills the date edits; the new period is applied when a search runs.
        /// </summary>
        private void cbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIn, txtDataFn);
    }
}

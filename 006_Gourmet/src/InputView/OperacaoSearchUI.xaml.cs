/*
 * Shows a paged grid of operations and passes the code of the chosen one to the principal window.
 * Each grid fetch calls OperacaoBLL.list with the shared static filters, the grid's ordering, its
 * skip count and a page size. The page size is the logged-in user's Linhas, or 50 when there is no
 * user or no value. Confirming, or double-clicking a row, sends the selected Codigo to
 * principal.callChangeOperacao. Going back restores the default theme and shows the main layout.
 * The theme is applied both to this control's resources and to the principal window.
 */
using Entity;
using Entity.Enumerators;
using DevExpress.Xpf;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Gourmet.InputView;
using DevExpress.Xpf.Editors;
using Entity.ViewModel;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Data;
using System.Windows.Input;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors.Settings;
using static Entity.Extensions;
using static Entity.CommonVr;

using Theme = Entity.Enumerators.Theme;
using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;

namespace Gourmet.InputView
{
    /// <summary>
    /// Interaction logic for OperacaoSearchUI.xaml
    /// </summary>
    public partial class OperacaoSearchUI : UserControl
    {
        private Principal principal;
        /// <summary>
        /// These filters are static because the static FetchRows method reads them. Their values
        /// are shared by every instance.
        /// </summary>
        private static string searchCriteria = string.Empty;
        private static string TIPO = string.Empty;
        private static string ENTRADA_SAIDA = ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.TODOS.toString();

        public OperacaoSearchUI(Principal principal)
        {
            InitializeComponent();

            this.principal = principal;
            updateGrid();
            changeTheme(Theme.WHITE);
            principal.configInputView(this);
        }

        private void changeTheme(Theme theme) {
            var defaulttheme = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml", UriKind.RelativeOrAbsolute) };
            var themedictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme), UriKind.RelativeOrAbsolute) };
            // Clearing first keeps repeated theme changes from piling up dictionaries. The theme
            // file is added after the default styles, so WPF resolves its keys first when both
            // define the same resource.
            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(defaulttheme);
            Resources.MergedDictionaries.Add(themedictionary);

            principal.changeTheme(theme);
        }

        private void closeAndSetTheme() {
            changeTheme(Theme.DEFAULT);
            principal.showLayoutTelas();
        }

        /// <summary>
        /// Each call creates a new source and attaches another Unloaded handler. That handler
        /// captures its own local source, so each source it made is disposed on unload.
        /// </summary>
        public void updateGrid() {
            try {
                InfiniteSource sourceFormaPagamento = new InfiniteSource { ElementType = typeof(Operacao) };
                Unloaded += (o, e) => sourceFormaPagamento.Dispose();
                sourceFormaPagamento.FetchRows += (o, e) => {
                    FetchRowsResult fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
                gridControl.ItemsSource = sourceFormaPagamento;
            } catch (Exception e) {
                // Errors from building the source go to the result control's Content instead of
                // propagating out of the constructor.
                principal.bResult.Content = e.getExceptionMessage();
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e) {
            // The entry/exit filter is sent as a single-element list. The page size expression is
            // repeated on the next line and must stay identical to it.
            List<Operacao> issues = BLL.OperacaoBLL.list(searchCriteria, new List<string>() { ENTRADA_SAIDA }, TIPO, e.getOrderBy(), e.Skip, Login.get.User?.Linhas ?? 50);
            object[] rows = issues.ToArray();
            // A full page means more rows may exist. For example, with Linhas 20, a fetch that
            // returns 20 rows sets HasMoreRows, and the grid asks again with Skip 20. A later
            // fetch that returns 7 rows ends paging. When the last page is exactly full, one extra
            // fetch returns no rows.
            return new FetchRowsResult(rows, issues.Count == (Login.get.User?.Linhas ?? 50), null);
        }

        private void callConfirmar() {
            try {
                gridControl.validSelectedRow();

                // Only the integer in the selected row's Codigo column is passed. Any exception is
                // reported through principal.setResult.
                principal.callChangeOperacao(gridControl.getIntValueFromSelectedItem(nameof(Operacao.Codigo)));
            } catch (Exception ex) {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        #region Events

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => closeAndSetTheme();

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => callConfirmar();

        bool buttonResized = false;
        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        #endregion

        private void tableView1_MouseDoubleClick(object sender, MouseButtonEventArgs e) => callConfirmar();
    }
}

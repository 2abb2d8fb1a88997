/*
 * Lets the user pick an active payment method for the Pix withdrawal screen and hands the choice
 * back to that screen. The constructor fills a DevExpress grid through an InfiniteSource, sets the
 * white theme and makes itself the current input view. Confirming or double-clicking a row reloads
 * the chosen record and passes it to the Pix screen before switching back to it. The source, the
 * loaded list and the last fetch result live in static fields, so every instance shares and
 * overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using Entity.Enumerators;
using Entity;
using Util.Extensions;
using Util.Exceptions;
using System.Windows.Input;
using DevExpress.Xpf.LayoutControl;
using static Entity.Extensions;
using FormaPagamentoEnumerators = Entity.Enumerators.FormaPagamentoEnumerators;

namespace Gourmet.InputView
{
    /// <summary>
    /// Interaction logic for FormaPagamentoSearchUI.xaml
    /// </summary>
    public partial class FormaPagamentoSearchUI : UserControl
    {
        private static InfiniteSource sourceFormaPagamento;
        private static List<FormaPagamento> issuesFormaPagamento;
        private static FetchRowsResult fetchRowsResultFormaPagamento;
        private Principal principal;
        private PixSaqueUI telaPix;

        public FormaPagamentoSearchUI(Principal principal, PixSaqueUI telaPix)
        {
            InitializeComponent();

            this.principal = principal;
            updateGrid();
            Principal.changeTheme(this, Entity.Enumerators.Theme.WHITE);
            principal.configInputView(this);
            this.telaPix = telaPix;
        }

        #region Eventos

        private void updateGrid() {
            sourceFormaPagamento = new InfiniteSource { ElementType = typeof(FormaPagamento) };
            // The lambda reads the static field when Unloaded fires, so it disposes whichever
            // source that field holds at that moment.
            Unloaded += (o, e) => sourceFormaPagamento.Dispose();
            sourceFormaPagamento.FetchRows += (o, e) =>
            {
                // The result is kept in the static field before its rows and HasMoreRows flag are
                // copied onto the event arguments that the grid reads.
                fetchRowsResultFormaPagamento = FetchRowsFormaPagamento(e);
                e.Result = fetchRowsResultFormaPagamento.Rows;
                e.HasMoreRows = fetchRowsResultFormaPagamento.HasMoreRows;
            };
            gridControl.ItemsSource = sourceFormaPagamento;
        }

        private static FetchRowsResult FetchRowsFormaPagamento(FetchRowsEventArgs e)
        {
            // The whole active, local list filtered for card and Pix comes in one fetch.
            issuesFormaPagamento = BLL.FormaPagamentoBLL.listOnlyAtivo(String.Empty, filtrarTef: false, FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.FILTRAR_CARTAO_PIX);
            object[] rows = issuesFormaPagamento.ToArray();
            // The list is not paged, so no further fetch is asked for.
            return new FetchRowsResult(rows, false, null);
        }

        /// <summary>
        /// Any exception from the row check, the lookup or the callback is caught here and its
        /// message is shown in the principal's result area, so the user stays on this screen.
        /// </summary>
        private void selectRowFormaPagamento() {
            try {
                gridControl.validSelectedRow();

                // Only the Guid in the selected row's Ide column is read from the grid. The full
                // record is fetched again from the BLL before it is given to the Pix screen.
                telaPix.recebeFormaPagamento(BLL.FormaPagamentoBLL.get(gridControl.getGuidValueFromSelectedItem(nameof(FormaPagamento.Ide))));
                principal.configInputView(telaPix);
            } catch (Exception ex) {
                principal.bResult.setExceptionMessage(ex);
            }
        }

        #endregion

        #region Events

        bool buttonResized = false;
        /// <summary>
        /// The flag returned by the previous call is passed back in on each load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        private void tableView1_MouseDoubleClick(object sender, MouseButtonEventArgs e) => selectRowFormaPagamento();

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => selectRowFormaPagamento();

        /// <summary>
        /// Returns to the Pix screen without calling recebeFormaPagamento, so its current payment
        /// method stays unchanged.
        /// </summary>
        private void btnVoltar_Click(object sender, RoutedEventArgs e) => principal.configInputView(telaPix);

        #endregion
    }
}

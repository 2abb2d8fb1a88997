/*
 * Shows a modal picker of open cheques (type CH, situation ABERTA) and lets the user filter,
 * select and return some of them. The filters are held in fields: `vencimento` is set from the two
 * date boxes, while `ideCliente`, `emissao` and `codigoBanco` come from the
 * `ContaPagarChequeViewSuperBusca` dialog. Each filter change ends in `fillCheques`, which reloads
 * the grid. On confirm, the selected rows are appended to the public `chequesSelecionados` list
 * for the caller to read, and `DialogResult` is set to true. The "Valor" total sums only the
 * selected rows, and a selection change forces it to be recomputed.
 */
using BLL;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using MibeVio.CRM;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    public partial class ContaPagarChequeView
    {
        /// <summary>
        /// Starts as Guid.Empty, and `clearForm` resets it to that; it is passed unchanged as the
        /// client argument of the cheque query.
        /// </summary>
        private Guid ideCliente;
        public DateRangeVr emissao;       
        public int codigoBanco;
        private DateRangeVr vencimento = new DateRangeVr();
        public System.Collections.Generic.List<Financeiro_Conta> chequesSelecionados = new System.Collections.Generic.List<Financeiro_Conta>();

        private decimal sum = 0;

        public ContaPagarChequeView()
        {
            InitializeComponent();
            emissao = new DateRangeVr();
            codigoBanco = 0;
            ideCliente = Guid.Empty;
        }

        private void btnFiltrar_Click(object sender, RoutedEventArgs e)
        {
            // The dates are parsed from the editors' display text; the grid reloads only through
            // the `fillCheques` call below.
            vencimento.StartDate = txtDataIN.DisplayText.toDateTime();
            vencimento.EndDate = txtDataFN.DisplayText.toDateTime();
            fillCheques();
        }

        private void fillCheques()
        {
            // Gets a new `DateRangeVr` copied from `vencimento` and one-item lists that fix the
            // type to CH and the situation to ABERTA; the other zero and empty arguments are
            // constant.
            gridCheques.ItemsSource = Financeiro_ContaBLL.listRecebiveisByTipo(
              cbTipoData.getIntValue(false)
            , new DateRangeVr(vencimento.StartDate, vencimento.EndDate)
            , new System.Collections.Generic.List<string>() { Financeiro_Conta.TIPO.CH.toStringDescription() }
            , ideCliente
            , 0
            , new System.Collections.Generic.List<string>() { Financeiro_Conta.SITUACAO.ABERTA.toStringDescription() }
            , 0
            , string.Empty
            , Guid.Empty
            , 0
            , emissao
            , 0
            , codigoBanco
            );
            gridCheques.selectFirstItem();
        }

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => confirmarForm();

        private void biSuperBusca_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callSuperBusca();

        private void biLimparFiltro_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

        /// <summary>
        /// Resets every filter to its constructor value and reloads; an exception is shown in
        /// `bStatus` instead of propagating.
        /// </summary>
        private void clearForm()
        {
            try
            {
                bStatus.Content =string.Empty;
                vencimento.StartDate = Tool.getDefaultDateTime();
                vencimento.EndDate = Tool.getDefaultDateTime();
                txtDataIN.EditValue = null;
                txtDataFN.EditValue = null;
                emissao = new DateRangeVr();
                codigoBanco = 0;
                ideCliente = Guid.Empty;
                fillCheques();
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
        }

        private void confirmarForm()
        {
            try
            {
                // Appends to whatever the list already holds; if row validation throws,
                // `DialogResult` is never set, so the window stays open and shows the message.
                chequesSelecionados.AddRange(gridCheques.getListSelectedItensAndValidateRows<Financeiro_Conta>());
                DialogResult = true;
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
        }

        private void callSuperBusca()
        {
            try
            {

                // The dialog is prefilled with the current filters. After it closes, its fields
                // are copied back whatever way it was closed, including Escape, and the grid
                // reloads.
                var superBusca = new ContaPagarChequeViewSuperBusca(ideCliente, emissao, codigoBanco);
                superBusca.ShowDialog();
                ideCliente = superBusca.selCliente.Ide;
                emissao = superBusca.selEmissao;
                codigoBanco = superBusca.selBanco.Codigo;

                fillCheques();
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
        }

        /// <summary>
        /// Handles only total summaries: Start zeroes `sum`, and Finalize of the "Valor" item adds
        /// that cell for each selected row handle. Example: three rows with 10, 5 and 7, where the
        /// first two are selected, give TotalValue 15.
        /// </summary>
        private void gridCheques_CustomSummary(object sender, CustomSummaryEventArgs e)
        {

            if(e.IsTotalSummary)
            {

               if(e.SummaryProcess.Equals(CustomSummaryProcess.Start))
                {
                    sum = 0;
                }
               else if(e.SummaryProcess.Equals(CustomSummaryProcess.Finalize))
                {

                    if (((GridSummaryItem)e.Item).FieldName.Equals("Valor"))
                    {
                        tableView1.Grid.GetSelectedRowHandles().ToList().ForEach(i => {

                            sum += tableView1.Grid.GetCellValue(i, ((GridSummaryItem)e.Item).FieldName).toDecimal(",", ".");
                        
                        });

                        e.TotalValue = sum;
                    }
                }
            }
        }

        /// <summary>
        /// Selection alone does not re-run the custom summary, so this forces the "Valor" total to
        /// follow the selection.
        /// </summary>
        private void tableView1_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            gridCheques.UpdateTotalSummary();
        }

        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // F2 confirms, F3 opens the filter dialog, F5 clears the filters and Escape closes
            // without setting `DialogResult`.
            if (e.Key.Equals(Key.F2))
                confirmarForm();
            else if (e.Key.Equals(Key.F3))
                callSuperBusca();
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else if (e.Key.Equals(Key.Escape))
                Close();
            
        }
    }
}

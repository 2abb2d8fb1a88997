/*
 * Lets the user search financial account entries (payables or receivables) and link the selected
 * ones to a bank account movement given to the constructor. Date, type and situation filters live
 * in static fields, so they carry over to the next opening of the window in the same process,
 * while client, branch and plan filters are reset on every opening. callBuscar reads the controls,
 * writes them back into the statics and fills the grid from Financeiro_ContaBLL; the advanced
 * search dialog replaces client, branch and plan and then searches again. Confirming passes the
 * selected rows and the movement to ContaBancariaMovBLL.associarContas and closes the window.
 * Errors in the search, confirm and origin actions are shown in the status bar.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using static DevExpress.Xpf.Core.DXWindow;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BLL;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.NavBar;
using System.Windows.Input;
using Util.Extensions;
using Util.Collections;
using DevExpress.Data;
using Entity;
using Util.Exceptions;
using static Entity.Keys;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Linq.Expressions;
using static BLL.Financeiro_ContaBLL;

namespace MibeVio.Financeiro
{
    public partial class FinanceiroContaSearchUI : ThemedWindow
    {
        /// <summary>
        /// Client, branch and plan filters are static, but initializeWindow resets them on every
        /// opening and only the advanced search changes them afterwards.
        /// </summary>
        private static string numBoleto;
        private static Guid ideCliente;
        private static int intFilial;
        private static int intPlano;
        /// <summary>
        /// The static initializer runs once, so the default seven-day range ends on the day the
        /// class was first used, not on the day each window opens; after the first search,
        /// callBuscar overwrites these values with whatever the user entered.
        /// </summary>
        private static DateTime dataInFiltro = DateTime.Now.Date.AddDays( -7 );
        private static DateTime dataFnFiltro = DateTime.Now.Date;
        private static string tipoReceberFiltro = ( Entity.Financeiro_Conta.TIPO.PADRAO ).toStringDescription();
        private static string situacaoFiltro = string.Empty;

        /// <summary>
        /// Filled by callConfirmar with the rows that were linked, so a caller can read them after
        /// the window closes.
        /// </summary>
        public List<Financeiro_Conta> loSelecionados = new List<Financeiro_Conta>();
        public ContaBancariaMov contaBancariaMov = new ContaBancariaMov();

        public FinanceiroContaSearchUI( ContaBancariaMov contaBancariaMov )
        {
            this.contaBancariaMov = contaBancariaMov;
            initializeWindow();
        }

        /// <summary>
        /// Order matters: the controls exist only after InitializeComponent, and every filter field
        /// must be set before callBuscar runs the first search. A movement value of zero or more
        /// preselects receivables and a negative value preselects payables.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive( Login.get.TipoSerial );
            InitializeComponent();
            txtSearch_DataIN.EditValue = dataInFiltro;
            txtSearch_DataFN.EditValue = dataFnFiltro;
            // Verifica se o movimento realizado foi uma Entrada ou Saída. E realiza a seleção automatica do campo.
            if ( contaBancariaMov.Valor.isGreaterThanEqualToZero() )
                cbTipoPagarReceber.selectIndexFromStringValue( ( Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBE ).toStringDescription() );
            else
                cbTipoPagarReceber.selectIndexFromStringValue( ( Entity.Financeiro_Conta.PAGAR_RECEBER.PAGA ).toStringDescription() );
            cbTipoReceber.selectIndexFromStringValue( tipoReceberFiltro );
            cbSituacao.selectIndexFromStringValue( situacaoFiltro );
            ideCliente = Guid.Empty;
            numBoleto = string.Empty;
            // The branch defaults to the logged-in user's branch, and a plan of 0 is passed as the
            // initial plan filter.
            intFilial = Login.get.Filial.Codigo;
            intPlano = 0;
            callBuscar();
        }

        #region "Card View Summary Total"

        /// <summary>
        /// Forces the total summaries to be recalculated, so the totals follow the current
        /// selection instead of all rows.
        /// </summary>
        private void TableView1_SelectionChanged( object sender, GridSelectionChangedEventArgs e )
        {
            gridControl.UpdateTotalSummary();
        }

        /// <summary>
        /// Método para atualizar o SummaryItem com o valor total
        /// </summary>
        private void GridControl_CustomSummary( object sender, CustomSummaryEventArgs e )
        {
            // The accumulators are locals created anew on every event call, so the Start step
            // keeps nothing and each total is built entirely within the Calculate step. Vencimento
            // shows the number of selected rows; Valor and ValorLiquido show the sum of that
            // column over the selected rows, e.g. two selected rows of 100 and 50 give 150.
            decimal sum = default( decimal ), sumLiquido = default( decimal );
            if ( e.IsTotalSummary )
            {
                if ( e.SummaryProcess.Equals( CustomSummaryProcess.Start ) )
                {
                    sum = sumLiquido = default( Decimal );
                }
                else if ( e.SummaryProcess.Equals( CustomSummaryProcess.Calculate ) )
                {
                    if ( ( (GridSummaryItem)e.Item ).FieldName.Equals( "Vencimento" ) )
                        e.TotalValue = tableView1.Grid.GetSelectedRowHandles().Length;
                    else if ( ( (GridSummaryItem)e.Item ).FieldName.Equals( "Valor" ) )
                    {
                        tableView1.Grid.GetSelectedRowHandles().ToList().ForEach( x =>
                        {
                            sum = sum + tableView1.Grid.GetCellValue( x, ( (GridSummaryItem)e.Item ).FieldName ).toDecimal();
                        } );
                        e.TotalValue = sum;
                    }
                    else if ( ( (GridSummaryItem)e.Item ).FieldName.Equals( "ValorLiquido" ) )
                    {
                        tableView1.Grid.GetSelectedRowHandles().ToList().ForEach( x =>
                        {
                            sumLiquido = sumLiquido + tableView1.Grid.GetCellValue( x, ( (GridSummaryItem)e.Item ).FieldName ).toDecimal();
                        } );
                        e.TotalValue = sumLiquido;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The status is cleared first so an old error does not stay visible after a successful
        /// search. The controls are copied into the static filters before the query, so the next
        /// opening restores them even if the query fails.
        /// </summary>
        public void callBuscar()
        {
            try
            {
                bStatus.Content = string.Empty;
                CommonBLL.verifBlockedByModoBridge();
                dataInFiltro = txtSearch_DataIN.getDateTimeValue();
                dataFnFiltro = txtSearch_DataFN.getDateTimeValue();
                tipoReceberFiltro = cbTipoReceber.getStringValue();
                situacaoFiltro = cbSituacao.getStringValue();
                // Caso seja "Recebimentos"
                string myTipoPagarReceber = ( cbTipoPagarReceber.getStringValue().Equals( ( Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBE ).toStringDescription() ) ) ? cbTipoReceber.getStringValue() : string.Empty;
                // The receive-type filter is sent only when receivables are chosen and is empty
                // otherwise; an empty situation sends an empty list instead of a one-item list.
                List<string> loSituacaoSearch = ( !cbSituacao.getStringValue().isEmpty() ) ? new List<string>() { cbSituacao.getStringValue() } : new List<string>();
                // The char value of the pay/receive combo is cast directly to the PAGAR_RECEBER
                // enum.
                gridControl.ItemsSource = Financeiro_ContaBLL.listAllFinanceiroContaAndPix( intFilial, new DateRangeVr( txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue() ), (Entity.Financeiro_Conta.PAGAR_RECEBER)cbTipoPagarReceber.getCharValue(), loSituacaoSearch, ideCliente, myTipoPagarReceber, intPlano );
            }
            catch ( Exception ex )
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biBuscaAvancada_ItemClick( object sender, ItemClickEventArgs e )
        {
            callBuscaAvancada();
        }

        private void callBuscaAvancada()
        {
            try
            {
                // The dialog starts with the current client, branch and plan. After it closes, its
                // selections overwrite all three whichever way it was closed, and the grid is
                // searched again.
                using ( FinanceiroContaSuperBuscaUI myForm = new FinanceiroContaSuperBuscaUI( ideCliente, intFilial, intPlano ) )
                {
                    myForm.ShowDialog();
                    ideCliente = myForm.selCliente.Ide;
                    intFilial = myForm.selFilial.Codigo;
                    intPlano = myForm.selPlano_Conta.Codigo;
                    callBuscar();
                }
            }
            catch ( Exception ex )
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biBuscar_ItemClick( object sender, ItemClickEventArgs e )
        {
            callBuscar();
        }

        private void biOrigem_ItemClick( object sender, ItemClickEventArgs e )
        {
            callOrigem();
        }

        private void biConfirmar_ItemClick( object sender, ItemClickEventArgs e )
        {
            callConfirmar();
        }

        private void DXRibbonWindow_KeyUp( object sender, KeyEventArgs e )
        {
            try
            {
                // F2 confirms, F6 searches and F9 opens the advanced search, the same actions as
                // the ribbon items.
                if ( e.Key.Equals( Key.F2 ) )
                    callConfirmar();
                else if ( e.Key.Equals( Key.F6 ) )
                    callBuscar();
                else if ( e.Key.Equals( Key.F9 ) )
                    callBuscaAvancada();
            }
            catch ( Exception ex )
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Close is reached only if validation and association both succeed; if either throws, the
        /// window stays open with the message in the status bar.
        /// </summary>
        private void callConfirmar()
        {
            try
            {
                gridControl.validSelectedRows();
                loSelecionados = tableView1.GetSelectedRows().Select( i => (Financeiro_Conta)i.Row ).ToList();
                ContaBancariaMovBLL.associarContas( contaBancariaMov, loSelecionados );
                Close();
            }
            catch ( Exception ex )
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void CbTipoPagarReceber_SelectedIndexChanged( object sender, RoutedEventArgs e )
        {
            // Exibe o tipo de recebimento somente para RECEBIMENTOS
            llyTipoReceber.Visibility = ( cbTipoPagarReceber.getStringValue().Equals( ( Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBE ).toStringDescription() ) ) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the selected entry in Financeiro_ContaUI_Link as a modal dialog; the grid is not
        /// reloaded when that dialog closes.
        /// </summary>
        private void callOrigem()
        {
            try
            {
                bStatus.Content = string.Empty;
                CommonBLL.verifBlockedByModoBridge();
                gridControl.validSelectedRow();
                Financeiro_ContaUI_Link uiEx = new Financeiro_ContaUI_Link( (Financeiro_Conta)gridControl.SelectedItem, TIPO.Salvar );
                uiEx.ShowDialog();
            }
            catch ( Exception ex )
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
    }
}

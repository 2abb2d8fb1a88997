/*
 * Shows a sales and cash-movement summary window for a date range and set of branches, and loads
 * everything through one static report parameter that every query reads. Opening the window checks
 * permission, sets default filters, fills the branch combo and loads the sales tab. The refresh
 * button copies the form back into the parameter and reloads. The cash tab loads on first focus
 * and is reloaded on refresh only after that. The three paged grids use InfiniteSource objects
 * that write their paging into the same parameter under one lock.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BLL;
using BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL;
using BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using Entity.Parameters.Reports.Comercial;
using Util.Extensions;
using Util.Collections;
using Entity.Parameters.Reports;
using Entity.Models.View;
using System.Collections.Generic;
using System.Linq;
using static Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.TipoGraficoVendasResumoMovimentoEnumerator;
using MibeVio.Comercial;
using MibeVio.Estoque.EntradaUIs;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs {
    public partial class ResumoDeMovimentosUI : ThemedWindow
    {
        /// <summary>
        /// Loaded once per refresh and read by both the per-seller grid and the top-sellers chart,
        /// so it must be filled before either of them runs.
        /// </summary>
        List<ResumoDeMovimentosVendedoresViewModel> listVendedores = new List<ResumoDeMovimentosVendedoresViewModel>();

        /// <summary>
        /// Shared by the movement-type grid and chart on the cash tab; both bind the same list
        /// instance.
        /// </summary>
        List<ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel> listTipoMovimentacao 
            = new List<ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel>();

        /// <summary>
        /// Shared by the payment-method grid and chart on the cash tab.
        /// </summary>
        List<Movimento_Financeiro> listFormasPagamentoTotalRecebido = new List<Movimento_Financeiro>();

        /// <summary>
        /// Static, so every open instance of this window reads and writes the same parameter
        /// object, and each constructor replaces it.
        /// </summary>
        static VendaMensalGraficoRelatorioParameter vendaMensalGraficoRelatorioParameter
            = new VendaMensalGraficoRelatorioParameter();

        /// <summary>
        /// Set by the first focus of the cash tab; afterwards refreshes also reload that tab.
        /// </summary>
        bool abaCaixaCarregada = false;
        /// <summary>
        /// Static like the parameter it guards, so fetches from every grid and every window run one
        /// at a time.
        /// </summary>
        static readonly object fetchRowsLock = new object();
        /// <summary>
        /// Kept so each refresh can dispose the previous source and the Unloaded handler can
        /// dispose the last ones.
        /// </summary>
        InfiniteSource sourceVendas, sourceRecebimentos, sourceSangrias;

        /// <summary>
        /// Starts from a fresh parameter, so the empty-list branch in initializeWindow applies the
        /// default one-month range.
        /// </summary>
        public ResumoDeMovimentosUI()
        {
            vendaMensalGraficoRelatorioParameter = new VendaMensalGraficoRelatorioParameter();

            InitializeComponent();
            initializeWindow();
        }
       
        /// <summary>
        /// Uses the caller's parameter object directly, so later filter and paging changes are
        /// written into that object.
        /// </summary>
        public ResumoDeMovimentosUI(VendaMensalGraficoRelatorioParameter parameter)
        {
            vendaMensalGraficoRelatorioParameter = parameter;

            InitializeComponent();
            initializeWindow();
        }

        /// <summary>
        /// Runs after InitializeComponent because it reads and writes the XAML controls.
        /// </summary>
        void initializeWindow() {

            PermissionValidatorBLL.valPermissao(Entity.Tela.ResumoDeMovimento);
            // Null-conditional calls because the cash-tab sources exist only after that tab has
            // been opened.
            Unloaded += (o, e) => { sourceVendas?.Dispose(); sourceRecebimentos?.Dispose(); sourceSangrias?.Dispose(); };

            listVendedores = new List<ResumoDeMovimentosVendedoresViewModel>();

            // Default dates are applied only when the parameter carries no cash movements;
            // otherwise the caller's date range is kept, even though the date boxes stay empty.
            if (vendaMensalGraficoRelatorioParameter.ListFinanceiroCaixaMov.isEmpty()) { 
                txtDataIN.EditValue = DateTime.Now.AddMonths(-1);
                txtDataFN.EditValue = DateTime.Now;

                vendaMensalGraficoRelatorioParameter.ReportBase.DateRange = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
            }
            vendaMensalGraficoRelatorioParameter.TipoPesquisaMovimento = (int) TipoPesquisaResumoDeMovimentosEnumerator.Todos;
            cbTipoDataPesquisa.fillByEnum<ResumoTipoPesquisaDataMovimentoEnumerator>();
            cbTipoDataPesquisa.selectIndexFromIntValue((int)vendaMensalGraficoRelatorioParameter.TipoPesquisaData);

            // Must run before the next line, which reads the selected branches; all accessible
            // branches are selected by default.
            fillComboFilial();

            vendaMensalGraficoRelatorioParameter.ListFilialCodigo = cbFilial.getIntValues(false, true);
            fillGridsAndTotalizadores();

        }

        /// <summary>
        /// Each step runs in order inside one try, so an exception stops the remaining grids and
        /// charts and only its message reaches the status bar.
        /// </summary>
        void fillGridsAndTotalizadores() {
            try
            {
                listVendedores = ResumoDeMovimentosRelatorioBLL.listVendedoresForResumoMovimentos(vendaMensalGraficoRelatorioParameter);

                fillGridMovimentosVendas();
                fillGridTotalPorVendedor();
                fillTotalPorCaixa();
                fillTotalizadores();

                updateGraficoVendas();
                updateGraficoVendedor();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Amounts are shown as currency, while markup, margin and per-sale averages use the
        /// decimal formatter.
        /// </summary>
        void fillTotalizadores()
        {
            ResumoDeMovimentosTotalizadoresViewModel totalizador = ResumoDeMovimentosRelatorioBLL.getTotalizadoresForResumoMovimento(vendaMensalGraficoRelatorioParameter);

            lblValorTotalDeVendas.Content   = totalizador.ValorTotalDeVendas.toCurrencyString();
            lblQtdeVendas.Content           = totalizador.QuantidadeVendas.ToString();
            lblTicketMedio.Content          = totalizador.MediaVendas.toCurrencyString();

            lblCustoTotalDeVendas.Content   = totalizador.CustoTotalVendas.toCurrencyString();
            lblLucroBruto.Content           = totalizador.LucroBruto.toCurrencyString();
            lblMarkupLucroBruto.Content     = totalizador.MarkupDeLucroBruto.toNFeDecimal();
            lblMargemLucroBruto.Content     = totalizador.MargemDeLucroBruto.toNFeDecimal();

            lblTotalAcrescimos.Content      = totalizador.TotalAcrescimos.toCurrencyString();
            lblAcrescimosVendas.Content     = totalizador.MediaAcrescimosPorVenda.toNFeDecimal();

            lblTotalDesconto.Content        = totalizador.TotalDesconto.toCurrencyString();
            lblDescontoVendas.Content       = totalizador.MediaDescontoPorVenda.toNFeDecimal();
        }

        void fillGridTotalPorVendedor() => grdTotalizadorVendedor.ItemsSource = listVendedores;

        /// <summary>
        /// Queried fresh on every call; unlike the seller list, it is not kept in a field.
        /// </summary>
        void fillTotalPorCaixa() => grdTotalizadorPorCaixa.ItemsSource = ResumoDeMovimentosRelatorioBLL.listTotalizadoresCaixaForResumoMovimento(vendaMensalGraficoRelatorioParameter);
        
        /// <summary>
        /// Rebinds the sales chart according to the chart-type combo; any other value matches
        /// neither branch and leaves the chart as it was.
        /// </summary>
        void updateGraficoVendas() { 
            try { 
                if (cbTipoGraficoVendas.getIntValue().Equals((int) TipoGraficoVendasResumoMovimentoEnumerator.MesMes)) {

                    SeriesGraficoVendas.ArgumentDataMember  = "DataMovimento";
                    SeriesGraficoVendas.ValueDataMember     = "ValorTotal";
                    SeriesGraficoVendas.BarWidth            = 25;
                    AxisLabel.TextPattern                   = "{A: MMM}";
                    LabelBar.TextPattern                    = string.Empty;

                    // Takes a new parameter object, so the form's dates and branch selection are
                    // not passed to this query.
                    graficoVendas.DataSource = ResumoDeMovimentosRelatorioBLL.getListVendasForGraficoVendasTrezeMeses(new VendaMensalGraficoRelatorioParameter());
                }

                else if (cbTipoGraficoVendas.getIntValue().Equals((int) TipoGraficoVendasResumoMovimentoEnumerator.DiaDia)) {

                    SeriesGraficoVendas.ArgumentDataMember  = "Data";
                    SeriesGraficoVendas.ValueDataMember     = "Total";
                    // A fractional bar width for the daily view, where the monthly view uses 25.
                    SeriesGraficoVendas.BarWidth            = .8;
                    AxisLabel.TextPattern                   = "{A:dd}";
                    LabelBar.TextPattern = string.Empty;

                    // Also built from a new parameter, not the shared one.
                    graficoVendas.DataSource = VendaDiariaGraficoRelatorioBLL.getVendaDiariaGraficoRelatorio(new VendaDiariaGraficoRelatorioParameter());

                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Each call builds a new source, so a refresh restarts the sales grid from its first page.
        /// </summary>
        void fillGridMovimentosVendas() {
            InfiniteSource source = new InfiniteSource()
            {
                AreSourceRowsThreadSafe = true,
                ElementType = typeof(ResumoDeMovimentosVendasViewModel)
            };

            source.FetchRows += (o, e) =>
            {

                var result = fetchRowsListVendas(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;

            };
            // The grid is switched to the new source before the old one is disposed.
            grdListaVendas.ItemsSource = source;
            sourceVendas?.Dispose();
            sourceVendas = source;
        }

        /// <summary>
        /// Static because it reads only the shared static parameter. OrderBy, Skip and Take are
        /// written onto the same object that the totals and the Caixa tab use; the grids fetch one
        /// at a time under fetchRowsLock, so one grid's fetch does not change another's paging.
        /// </summary>
        static FetchRowsResult fetchRowsListVendas(FetchRowsEventArgs e)
        {
            lock (fetchRowsLock)
            {
                // Sorting comes from the grid's current sort; Take comes from the user's row
                // setting.
                vendaMensalGraficoRelatorioParameter.OrderBy    = e.getOrderBy();
                vendaMensalGraficoRelatorioParameter.Skip       = e.Skip;
                vendaMensalGraficoRelatorioParameter.Take       = Login.get.User.Linhas;

                var list = ResumoDeMovimentosRelatorioBLL.listMovimentosForResumo(vendaMensalGraficoRelatorioParameter);
                // More rows are reported only when a full page came back. Example: with Linhas 50
                // and 120 rows, fetches at Skip 0 and 50 return 50 each, and Skip 100 returns 20,
                // which ends paging.
                return new FetchRowsResult(list.ToArray(), list.Count.Equals(Login.get.User.Linhas), null);
            }
        }

        /// <summary>
        /// Copies the form into the shared parameter and reloads; radio-button and date-type
        /// changes take effect only through this path.
        /// </summary>
        void updateFormData() {

            try { 
                vendaMensalGraficoRelatorioParameter.ReportBase.DateRange = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());

                // When the start date reads as a default date, it is moved forward by one day.
                if (vendaMensalGraficoRelatorioParameter.ReportBase.DateRange.StartDate.isDefaultDate())
                    vendaMensalGraficoRelatorioParameter.ReportBase.DateRange.StartDate = vendaMensalGraficoRelatorioParameter.ReportBase.DateRange.StartDate.AddDays(1);

                // An empty end date becomes ten years after the start. Example: a start of 1 March
                // with no end gives an end ten years later.
                if (vendaMensalGraficoRelatorioParameter.ReportBase.DateRange.EndDate.isDefaultDate())
                    vendaMensalGraficoRelatorioParameter.ReportBase.DateRange.EndDate = vendaMensalGraficoRelatorioParameter.ReportBase.DateRange.StartDate.AddYears(10);


                vendaMensalGraficoRelatorioParameter.ListFilialCodigo = cbFilial.getIntValues(false, true);

                fillGridsAndTotalizadores();

                // A cash tab that was never opened stays unloaded until it first gets focus.
                if(abaCaixaCarregada)
                    fillResumoDeMovimentoAbaCaixa();

            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Built from the seller list that fillGridsAndTotalizadores has just loaded.
        /// </summary>
        void updateGraficoVendedor() => graficoVendasPorVendedor.DataSource = ResumoDeMovimentosRelatorioBLL.getTopFiveVendedoresFromListResumoVendedoresViewModel(listVendedores);

        /// <summary>
        /// Opens the selected sale in an exit or entry window according to the movement type; any
        /// exception from reading the row or loading the movement is shown in the status bar.
        /// </summary>
        void openMovimentoByVendaIde() { 
            try {

                Movimento mov = MovimentoBLL.get(grdListaVendas.getIdeFromSelectedItemAndValidateRow("IdeVenda"));

                if (mov.isSaida()) { 
                    SaidaUI saidaUI = new SaidaUI(mov, false);
                    saidaUI.Show();
                }
                else { 
                    EntradaUI entradaUI = new EntradaUI(mov, false);
                    entradaUI.Show();
                }

            }
            catch (Exception e) {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        void fillComboFilial()
        {
            // Lists only branches the logged-in user can access.
            cbFilial.ItemsSource = FilialBLL.listByFuncionarioAcesso(Login.get.User);
            cbFilial.SelectAllItems();
        }

        void btnAtualizarDados_Click(object sender, RoutedEventArgs e) => updateFormData();

        void grdListaVendas_MouseDoubleClick(object sender, MouseButtonEventArgs e) => openMovimentoByVendaIde();

        /// <summary>
        /// These handlers only change the parameter; the grids are reloaded by the refresh button.
        /// </summary>
        void rbTodos_Checked(object sender, RoutedEventArgs e) => vendaMensalGraficoRelatorioParameter.TipoPesquisaMovimento = (int) TipoPesquisaResumoDeMovimentosEnumerator.Todos;

        void rbFiscal_Checked(object sender, RoutedEventArgs e) => vendaMensalGraficoRelatorioParameter.TipoPesquisaMovimento = (int)TipoPesquisaResumoDeMovimentosEnumerator.Fiscal;

        void rbTicket_Checked(object sender, RoutedEventArgs e) => vendaMensalGraficoRelatorioParameter.TipoPesquisaMovimento = (int) TipoPesquisaResumoDeMovimentosEnumerator.TicketPapel;

        /// <summary>
        /// Redraws only the sales chart, and does so immediately without a refresh.
        /// </summary>
        void ComboBoxEdit_SelectedIndexChanged(object sender, RoutedEventArgs e) => updateGraficoVendas();

        void cbTipoDataPesquisa_SelectedIndexChanged(object sender, RoutedEventArgs e) => vendaMensalGraficoRelatorioParameter.TipoPesquisaData = (ResumoTipoPesquisaDataMovimentoEnumerator) cbTipoDataPesquisa.getIntValue();

        /// <summary>
        /// Loads the cash tab lazily. The flag is set even when loading fails, because
        /// fillResumoDeMovimentoAbaCaixa catches its own exceptions.
        /// </summary>
        void DXTabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!abaCaixaCarregada)
            {
                fillResumoDeMovimentoAbaCaixa();
                abaCaixaCarregada = true;
            }
        }

        void fillResumoDeMovimentoAbaCaixa() {
            try { 

                // Both lists are fetched before anything is bound, so each grid and chart pair
                // shows the same data.
                listTipoMovimentacao = ResumoDeMovimentosFinanceiroCaixaRelatorioBLL.listTipoMovimentacaoCaixaForResumoMovimentoCaixa(vendaMensalGraficoRelatorioParameter);
                listFormasPagamentoTotalRecebido = ResumoDeMovimentosRelatorioBLL.listFormasPagamentoTotalRecebido(vendaMensalGraficoRelatorioParameter);


                fillGridFormaPagamentoValores();
                fillGraficoFormaPagamentoValores();
                fillGridTotalizadorMovimentoCaixa();
                fillGraficoTipoMovimentacaoCaixa();
                fillGridRecebimentoFinanceiro();
                fillGridListSangrias();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        void fillGridFormaPagamentoValores() => grdFormaPagamentoResumo.ItemsSource = listFormasPagamentoTotalRecebido;

       void fillGraficoFormaPagamentoValores() => graficoFormaPagamento.DataSource = listFormasPagamentoTotalRecebido;

        void fillGridTotalizadorMovimentoCaixa() => grdTipoMovimentacaoResumo.ItemsSource = listTipoMovimentacao;

        void fillGraficoTipoMovimentacaoCaixa() => graficoTipoMovimentacaoCaixa.DataSource = listTipoMovimentacao;

        /// <summary>
        /// Same pattern as the sales grid, using its own source field and row type.
        /// </summary>
        void fillGridRecebimentoFinanceiro() {
            InfiniteSource source = new InfiniteSource()
            {
                AreSourceRowsThreadSafe = true,
                ElementType = typeof(ResumoDeMovimentosCaixaRecebimentoViewModel)
            };

            source.FetchRows += (o, e) =>
            {

                var result = fetchRowsListRecebimentoFinanceiro(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;

            };
            grdRecebimentoResumo.ItemsSource = source;
            sourceRecebimentos?.Dispose();
            sourceRecebimentos = source;
        }

        /// <summary>
        /// Shares the paging fields on the static parameter with the other fetch methods, so it
        /// sets OrderBy, Skip and Take and queries under the same fetchRowsLock.
        /// </summary>
        static FetchRowsResult fetchRowsListRecebimentoFinanceiro(FetchRowsEventArgs e)
        {
            lock (fetchRowsLock)
            {
                vendaMensalGraficoRelatorioParameter.OrderBy = e.getOrderBy();
                vendaMensalGraficoRelatorioParameter.Skip = e.Skip;
                vendaMensalGraficoRelatorioParameter.Take = Login.get.User.Linhas;

                var list = ResumoDeMovimentosRelatorioBLL.listRecebimentoFinanceiro(vendaMensalGraficoRelatorioParameter);
                return new FetchRowsResult(list.ToArray(), list.Count.Equals(Login.get.User.Linhas), null);
            }
        }

        void fillGridListSangrias() {
            InfiniteSource source = new InfiniteSource()
            {
                AreSourceRowsThreadSafe = true,
                ElementType = typeof(ResumoDeMovimentosCaixaListSangriasViewModel)
            };

            source.FetchRows += (o, e) =>
            {

                var result = fetchRowsListSangria(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;

            };
            grdSangriaResumo.ItemsSource = source;
            sourceSangrias?.Dispose();
            sourceSangrias = source;
        }

        /// <summary>
        /// Follows the same locked paging as the other two fetch methods, but queries the
        /// cash-report BLL for withdrawal rows.
        /// </summary>
        static FetchRowsResult fetchRowsListSangria(FetchRowsEventArgs e)
        {
            lock (fetchRowsLock)
            {
                vendaMensalGraficoRelatorioParameter.OrderBy    = e.getOrderBy();
                vendaMensalGraficoRelatorioParameter.Skip       = e.Skip;
                vendaMensalGraficoRelatorioParameter.Take       = Login.get.User.Linhas;

                var list = ResumoDeMovimentosFinanceiroCaixaRelatorioBLL.listSangriasForResumoMovimentoCaixa(vendaMensalGraficoRelatorioParameter);
                // The same full-page rule decides whether the grid asks for more withdrawal rows.
                return new FetchRowsResult(list.ToArray(), list.Count.Equals(Login.get.User.Linhas), null);
            }
        }

    }
}

/*
 * Lists cash register movements in a DevExpress grid and offers actions on the selected rows. Each
 * search stores its filter in static fields, then binds a new InfiniteSource whose FetchRows
 * handler reads those statics whenever the grid asks for more rows. Toolbar handlers choose the
 * filter (open, closed, quick or advanced search) or act on the selection: view the movement
 * report, close a register, print closing tickets, or open the movement summary. Errors from these
 * actions are written to the bStatus label instead of being rethrown.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using Entity.Parameter.RelatorioParameter.Financeiro;
using CaixaRelatorioParameter = Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Financeiro.Relatorios.CaixasUIs;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Financeiro.CaixaUIs
{
    /// <summary>
    /// Interaction logic for Caixa_ConsultaUI.xaml
    /// </summary>
    public partial class Caixa_ConsultaUI : ThemedWindow
    {
        /// <summary>
        /// Active filter, written by updateLinq and read by the static FetchRows. It has to be
        /// static because FetchRows has no instance to read from.
        /// </summary>
        public static bool srchCxAberto = false;
        public static bool srchCxFechado = false;

        /// <summary>
        /// Values from the last advanced search. They are passed back into the dialog so it opens
        /// with the previous choices.
        /// </summary>
        public static DateTime sbDtIni = new DateTime(1900, 1, 1);
        public static DateTime srchDtIni = new DateTime(1900, 1, 1);

        public static DateTime sbDtFim = new DateTime(1900, 1, 1);
        public static DateTime srchDtFim = new DateTime(1900, 1, 1);

        public int sbCaixa = 0;
        public static int caixa = 0;

        public Funcionario sbFunc = new Funcionario();
        public static Funcionario func = new Funcionario();
        /// <summary>
        /// The source currently bound to the grid. It is disposed when a new search replaces it or
        /// when the window unloads.
        /// </summary>
        InfiniteSource infiniteSource;

        public Caixa_ConsultaUI()
        {
            // Access is checked and logged before the first query. If a check throws, the
            // constructor stops and no rows are loaded.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
            PermissionValidatorBLL.valPermissao(Entity.Tela.Caixas_Abertos, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Caixas_Abertos.logAcessou(), Tela.Caixas_Abertos, false);
            callBuscaCxAbertos();
        }

        public void callBuscaRapida()
        {
            // Both flags are false here, so neither the open nor the closed filter is requested.
            // The static func is passed, so the employee from the previous search carries over.
            updateLinq(false, false, new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), func);
        }

        private void callBuscaCxAbertos()
        {
            updateLinq(true, false, new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), func);
        }

        private void callBuscaCxFechados()
        {
            updateLinq(false, true, new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), func);
        }

        private void callSuperBusca(DateTime dtIni, DateTime dtFim, int caixa, Funcionario func)
        {
            // This is the only caller that passes a register code. The other searches leave it at
            // the default 0.
            updateLinq(false, false, dtIni, dtFim, func, caixa);
        }

        void updateLinq(
            bool cxAberto,
            bool cxFechado,
            DateTime dtIni,
            DateTime dtFim,
            Funcionario funcionario,
            int caixa__Codigo = 0)
        {

            // The statics are set before the source is created because the FetchRows handler reads
            // them on every fetch, including the first.
            Caixa_ConsultaUI.srchCxAberto = cxAberto;
            Caixa_ConsultaUI.srchCxFechado = cxFechado;

            Caixa_ConsultaUI.srchDtIni = dtIni;
            Caixa_ConsultaUI.srchDtFim = dtFim;

            Caixa_ConsultaUI.caixa = caixa__Codigo;
            Caixa_ConsultaUI.func = funcionario;

            try
            {
                // A new source is built for each search, so the grid starts again from the first
                // rows with the new filter.
                var source = new InfiniteSource() { ElementType = typeof(Entity.Models.View.FinanceiroCaixaMovViewModels.FinanceiroCaixaMovForCaixaPdvViewModel) };
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                // The new source is bound before the old one is disposed, so the grid is never
                // left pointing at a disposed source.
                gridControl.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Gets one batch of rows from the BLL using the stored filter plus the sort order taken
        /// from the grid's fetch request.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var list = BLL.Financeiro_Caixa_MovBLL.list(
                Caixa_ConsultaUI.srchCxAberto,
                Caixa_ConsultaUI.srchCxFechado,
                Caixa_ConsultaUI.srchDtIni,
                Caixa_ConsultaUI.srchDtFim, caixa, func, CommonBLL.customOrderBy(e, BLL.Financeiro_Caixa_MovBLL.getCustomOrderBy));
            var data = list.ToArray();
            // More rows are reported only when the batch size equals the user's Linhas setting.
            // For example, with Linhas set to 50, a batch of 50 rows makes the grid fetch again,
            // while a batch of 37 ends the scrolling.
            return new FetchRowsResult(data, list.Count.Equals(Login.get.User.Linhas), null);
        }

        private void biBuscaRapida_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callBuscaRapida();
        }

        private void biCxAbertos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callBuscaCxAbertos();
        }

        private void biCxFechados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callBuscaCxFechados();
        }

        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The dialog opens pre-filled with the last advanced-search values. They are
                // overwritten and a search runs only when the dialog returns true.
                using (var Caixa_ConsultaUI_SuperBusca = new Caixa_ConsultaUI_SuperBusca(sbCaixa, sbFunc, sbDtIni, sbDtFim))
                {
                    if (Caixa_ConsultaUI_SuperBusca.ShowDialog() == true)
                    {
                        sbCaixa = Caixa_ConsultaUI_SuperBusca.selCaixa.Codigo;
                        sbFunc = Caixa_ConsultaUI_SuperBusca.selFunc;

                        sbDtIni = Caixa_ConsultaUI_SuperBusca.dtAberturaIN;
                        sbDtFim = Caixa_ConsultaUI_SuperBusca.dtAberturaFN;

                        callSuperBusca(sbDtIni, sbDtFim, sbCaixa, sbFunc);
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biVisualizar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callVisualizar();
        }

        private void validSelectedRow()
        {
            // Exactly one row must be selected. Zero rows or several rows both raise the message.
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um caixa");
        }

        private void callVisualizar()
        {
            try
            {
                validSelectedRow();

                // The display text of the first column of the selected row is read and parsed as a
                // Guid. If the text is not a Guid, the exception goes to the catch and its message
                // is shown in the status bar.
                string ide = gridControl.GetCellDisplayText(
                    int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                var model = BLL.Financeiro_Caixa_MovBLL.get(Guid.Parse(ide));

                MibeVio.Financeiro.Relatorios.CaixasUIs.RelCaixaMovUI movDetailReport = new MibeVio.Financeiro.Relatorios.CaixasUIs.RelCaixaMovUI(model);

                movDetailReport.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

        }

        private void biFecharCaixa_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callFecharCaixa();

        private void callFecharCaixa()
        {
            try
            {
                validSelectedRow();

                string ide = gridControl.GetCellDisplayText(
                    int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                var model = BLL.Financeiro_Caixa_MovBLL.get(Guid.Parse(ide));

                // This runs before the closing window is built. If it throws, the window never
                // opens and the message appears in the status bar.
                BLL.Financeiro_Caixa_MovBLL.isValidCaixaDestinoConfig(model);

                // The closing window receives this window as well as the model.
                CaixaUI_Fechamento Caixa_Fechamento = new CaixaUI_Fechamento(model, this);

                Caixa_Fechamento.Show();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// The two buttons map to opposite settings. The plain report is not paged and goes to a
        /// file. The paged report asks for a printer and does not go to a file.
        /// </summary>
        private void biRelFechamento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callPrintTicketFechamento(false, true);
        private void biRelFechamentoPaginado_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callPrintTicketFechamento(true, false);

        private void callPrintTicketFechamento(bool isPaginado = false, bool printAsArquivo = true)
        {
            try
            {
                // The status is cleared first, so an old message does not stay after a successful
                // print.
                bStatus.Content = string.Empty;

                gridControl.validSelectedRows();

                string impressoraSelecionada = string.Empty;

                if (isPaginado)
                {
                    using (var impressoraUI_Search = new ImpressoraUI_Search() { Owner = this })
                    {
                        impressoraUI_Search.ShowDialog();

                        // If the printer dialog is closed without a choice, an ExceptionFP stops
                        // the print. The message is then shown in the status bar.
                        if (impressoraUI_Search.selObj.isNotEmpty()) impressoraSelecionada = impressoraUI_Search.selObj;
                        else throw new ExceptionFP("Selecione uma impressora!");
                    }
                }

                // Every selected row is printed in a single call. For the non-paged case, the
                // printer name stays empty.
                TicketBLL.printTermica_FechamentoCaixa(gridControl.listIdesFromSelectedRows(), isPaginado, printAsArquivo, impressoraSelecionada);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Selects row handles 0 through VisibleRowCount - 1.
        /// </summary>
        private void biMarcarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => gridControl.SelectRange(0, gridControl.VisibleRowCount - 1);

        private void biDesmarcarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => gridControl.UnselectAll();

        private void biResumoMovimentos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => openResumoMovimentoByListCaixaMov();

        private void openResumoMovimentoByListCaixaMov()
        {
            try
            {
                var caixaResumeRel = new CaixaRelatorioParameter.VendaMensalGraficoRelatorioParameter();
                // The report covers the period from Tool.getDefaultDateTime() up to the current
                // moment. It is limited to the ids of the rows selected in the grid.
                caixaResumeRel.ReportBase.DateRange = new DateRangeVr(Tool.getDefaultDateTime(), DateTime.Now);
                caixaResumeRel.ListFinanceiroCaixaMov = gridControl.listIdesFromSelectedItemsAndValidateRow();
                var relResumoMovimento = new ResumoDeMovimentosUI(caixaResumeRel);
                relResumoMovimento.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

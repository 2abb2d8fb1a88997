/*
 * A WPF window lists cash-register movements for a TEF report in a DevExpress grid fed by an
 * infinite virtual source, and prints TEF totals for the rows the user selects. Each search button
 * calls updateLinq with its own filter combination. updateLinq writes the filters into static
 * fields, which the static FetchRows reads whenever the grid asks for rows, and then swaps in a
 * new source. Printing sends the Guids of the selected rows to the business layer and passes the
 * totals it returns to the ticket printer. The advanced search dialog is seeded with the previous
 * choices and saves the new ones only when confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using Entity;
using Util.Extensions;
using Util.Exceptions;
using MibeVio.Financeiro.CaixaUIs;

namespace MibeVio.Comercial.RelatorioUIs.PdvGerencialUIs
{
    public partial class RelatorioTotalizadorTefUI : ThemedWindow
    {
        /// <summary>
        /// These filters are static because the static FetchRows has no instance to read from. They
        /// are therefore shared by every open window of this type, and the last search made in any
        /// of them wins.
        /// </summary>
        public static bool srchCxAberto = false, srchCxFechado = false;
        /// <summary>
        /// The sb* dates are static, so they persist across windows, while sbCaixa and sbFunc below
        /// are kept per window.
        /// </summary>
        public static DateTime
            sbDtIni = Util.Tool.getDefaultDateTime(),
            srchDtIni = Util.Tool.getDefaultDateTime(),
            sbDtFim = Util.Tool.getDefaultDateTime(),
            srchDtFim = Util.Tool.getDefaultDateTime();
        public static int caixa = 0;
        public static Entity.Funcionario func = new Entity.Funcionario();

        public int sbCaixa = 0;
        public Entity.Funcionario sbFunc = new Entity.Funcionario();

        public RelatorioTotalizadorTefUI(Entity.Keys.TIPO tipoKey)
        {
            // This check runs before the window's components are created.
            App.valCurrentUserActive(tipoKey, Entity.Login.get.TipoSerial);
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler((o, e) => (gridControl.ItemsSource as VirtualSourceBase)?.Dispose());
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());
            // The window opens showing only movements of open cash registers.
            callBuscaCxAbertos();
        }

        /// <summary>
        /// The quick and open/closed searches pass the static func unchanged, so the employee
        /// chosen in a previous advanced search keeps filtering them. They omit the register code,
        /// so it resets to 0.
        /// </summary>
        public void callBuscaRapida() { updateLinq(false, false, Util.Tool.getDefaultDateTime(), Util.Tool.getDefaultDateTime(), func); }
        private void callBuscaCxAbertos() { updateLinq(true, false, Util.Tool.getDefaultDateTime(), Util.Tool.getDefaultDateTime(), func); }
        private void callBuscaCxFechados() { updateLinq(false, true, Util.Tool.getDefaultDateTime(), Util.Tool.getDefaultDateTime(), func); }
        /// <summary>
        /// This is the only search that passes a register code.
        /// </summary>
        private void callSuperBusca(DateTime dtIni, DateTime dtFim, int caixa, Entity.Funcionario func) { updateLinq(false, false, dtIni, dtFim, func, caixa); }

        /// <summary>
        /// The static filters must be written before the new source is assigned, because the grid
        /// may fetch from it as soon as it becomes the ItemsSource.
        /// </summary>
        private void updateLinq(bool cxAberto, bool cxFechado, DateTime dtIni, DateTime dtFim, Entity.Funcionario funcionario, int caixa__Codigo = 0)
        {
            srchCxAberto = cxAberto;
            srchCxFechado = cxFechado;
            srchDtIni = dtIni;
            srchDtFim = dtFim;
            caixa = caixa__Codigo;
            func = funcionario;

            try
            {
                InfiniteSource source = new InfiniteSource() { ElementType = typeof(Entity.Models.View.FinanceiroCaixaMovViewModels.FinanceiroCaixaMovForCaixaPdvViewModel) };

                // Each search creates a new source; the source it replaces is disposed right after
                // the swap below, the last one when the window unloads.
                source.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    FetchRowsResult res = FetchRows(e);
                    e.Result = res.Rows;
                    e.HasMoreRows = res.HasMoreRows;
                };
                VirtualSourceBase previous = gridControl.ItemsSource as VirtualSourceBase;
                gridControl.ItemsSource = source;
                if (previous != null) { previous.Dispose(); }
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        /// <summary>
        /// This is static so it can be called from the FetchRows delegate and rely only on the
        /// static filters.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // The query is not paged and returns every row at once, so a later fetch returns no
            // rows and ends loading.
            if (e.Skip > 0)
                return new FetchRowsResult(new object[0], false);
            // The grid's current sort, carried in e, is turned into the query's ordering.
            List<Entity.Models.View.FinanceiroCaixaMovViewModels.FinanceiroCaixaMovForCaixaPdvViewModel> retorno =
                BLL.Financeiro_Caixa_MovBLL.listForRelatorioTef(
                srchCxAberto, srchCxFechado, srchDtIni, srchDtFim, caixa, func
                , BLL.CommonBLL.customOrderBy(e, BLL.Financeiro_Caixa_MovBLL.getCustomOrderBy));

            object[] rows = retorno.ToArray();
            // More rows are reported only when the count equals the user's Linhas setting. For
            // example, with Linhas = 100 and 100 rows returned, the grid fetches again with Skip >
            // 0, gets an empty array and stops.
            return new FetchRowsResult(rows, (retorno.Count.Equals(Entity.Login.get.User.Linhas)));
        }

        private void callPrintRelatorioTotalizadorTef()
        {
            try
            {
                bStatus.resetContent();
                gridControl.validSelectedRows();
                // The selected rows are turned into their Guid ids for the totals query.
                List<Guid> listIde = gridControl.listIdesFromSelectedRows();

                List<Entity.Models.View.CaixaResumoDeMovimentosViewModels.RelatorioTotalizadorTefViewModel> models =
                    BLL.Financeiro_CaixaBLL.listTotalizadoresTefByCaixaMov(listIde);

                // An empty result is thrown so that the catch below shows the message in the
                // status bar instead of printing nothing.
                if (models.isEmpty()) { throw new Exception("Não foram encontrados lançamentos TEF nos caixas selecionados."); }

                BLL.TicketBLL.printRelatorioTotalizadorTef(models);
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        #region Botões da barra de navegação

        private void biImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callPrintRelatorioTotalizadorTef(); }
        private void biBuscaRapida_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callBuscaRapida(); }
        private void biCxAbertos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callBuscaCxAbertos(); }
        private void biCxFechados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callBuscaCxFechados(); }

        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The dialog opens with the last confirmed values, so repeated advanced searches
                // start from the previous choice.
                using (Caixa_ConsultaUI_SuperBusca formSuperBusca = new Caixa_ConsultaUI_SuperBusca(sbCaixa, sbFunc, sbDtIni, sbDtFim))
                {
                    // The saved values change only on a confirmed dialog, and cancelling leaves
                    // both them and the grid as they were.
                    if (formSuperBusca.ShowDialog() == true)
                    {
                        sbCaixa = formSuperBusca.selCaixa.Codigo;
                        sbFunc = formSuperBusca.selFunc;
                        sbDtIni = formSuperBusca.dtAberturaIN;
                        sbDtFim = formSuperBusca.dtAberturaFN;

                        callSuperBusca(sbDtIni, sbDtFim, sbCaixa, sbFunc);
                    }
                }
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// This selects rows 0 through VisibleRowCount - 1, which are the rows currently visible in
        /// the grid.
        /// </summary>
        private void biMarcarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { gridControl.SelectRange(0, gridControl.VisibleRowCount - 1); }
        private void biDesmarcarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { gridControl.UnselectAll(); }

        #endregion
    }
}

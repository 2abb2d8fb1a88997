/*
 * Collects filters for the commercial sales chart reports and opens a separate result window for
 * the report type the user picks. Construction runs the user and screen permission checks, logs
 * the access, fills the combo boxes from enums and from the commercial report menu, loads the exit
 * operations and takes the branch from the logged-in session. Changing the report type hides every
 * optional layout item, then shows only the ones that report uses and relabels the print button.
 * The print click copies the checked operations into selOperacao, then calls the one method whose
 * report code matches; that method builds a parameter object from the controls and shows a
 * non-modal result window.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Enumerators.ProdutoEnumerators;
using static Entity.Movimento_NFe;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Entity.Reports.Enums;
using MibeVio.Comercial.RelatorioUIs.GraficoUIs;
using MibeVio.Configuracoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Comercial.RelatorioUIs
{
    public partial class GraficoSaidaRelatorioUI : DevExpress.Xpf.Core.ThemedWindow
    {

        /// <summary>
        /// Branch used by every report call. It starts as the session branch and is replaced by the
        /// search dialog or by the lost-focus lookup; fillFilial mirrors it into the text box and
        /// label.
        /// </summary>
        Filial selFilial = new Filial();
        /// <summary>
        /// Assigned only in removeFavorito; salvaFavorito declares a local of the same name that
        /// hides this field.
        /// </summary>
        FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Rebuilt by fillOperacao on each print click from the codes checked in cbOperacao, so it
        /// is empty when nothing is checked.
        /// </summary>
        List<Operacao> selOperacao = new List<Operacao>();
        /// <summary>
        /// Loaded once in fillOperacoes and kept as the source that selOperacao is filtered from.
        /// </summary>
        List<Operacao> operacoesSaida;
        /// <summary>
        /// Captured at construction and used only for the default month and year.
        /// callGraficoDiarioIcms declares a local with the same name.
        /// </summary>
        DateTime date = DateTime.Now;
        /// <summary>
        /// Report types of the commercial menu; the int constructor finds its entry by comparing
        /// Value strings.
        /// </summary>
        List<ItemCombobox> loTipo = new List<ItemCombobox>();

        public GraficoSaidaRelatorioUI()
        {
            initializeWindow();
        }

        public GraficoSaidaRelatorioUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            // The number is matched as text, so 12 must equal a Value of "12"; with no match
            // FirstOrDefault yields null and no item is selected.
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
        }

        #region Windows Control

        void initializeWindow()
        {
            // Must run before anything below, because every later step reads or fills the XAML
            // controls.
            InitializeComponent();
            
            App.valCurrentUserActive();

            PermissionValidatorBLL.valPermissao(Tela.SaidaRelGráficos);
            // The access log is written only after valPermissao returns without throwing.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.SaidaRelGráficos.logAcessou(), Tela.SaidaRelGráficos);

            // Loaded before fillTipoRel runs, because fillTipoRel reads the selected report code
            // from cbTipo.
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.Comercial);
            cbTipo.ItemsSource = loTipo;
            fillTipoRel();
            cbTipo.Focus();

            fillOperacoes();

            cbTipoFiltroData.Items.AddRange(EnumExtends<ResumoTipoPesquisaDataMovimentoEnumerator>.getRangeItemComboBoxByEnum(true));
            cbTipoGraficoVendas.Items.AddRange(EnumExtends<TipoGraficoVendasResumoMovimentoEnumerator>.getRangeItemComboBoxByEnum(true));
            cbTipoAgrupamento.Items.AddRange(EnumExtends<AgrupamentoClassificacaoMercadologicaEnumerator>.getRangeItemComboBoxByEnum(false));
            cbOrdenarPor.Items.AddRange(EnumExtends<OrderByPesquisaLucratividadeEnumaretor>.getRangeItemComboBoxByEnum(true));


            // Sets the default ordering by its numeric value 3; the cast to the enum and back
            // leaves the number unchanged.
            cbOrdenarPor.selectIndexFromIntValue(((OrderByPesquisaLucratividadeEnumaretor)3).toInt());
            // Sets the default grouping to the item with numeric value 0.
            cbTipoAgrupamento.selectIndexFromIntValue(((AgrupamentoClassificacaoMercadologicaEnumerator)0).toInt());

            cbShortcutData.fillShortcutData();
            cbTipoDataNota.fillByEnum<TIPO_DATA_RELATORIO>(false, false, false);
            cbTipoNota.fillByEnum<TipoNotaParaGraficoDiarioImpostosEnumerator>(false, false, false);
            cbMes.fillByEnum<Util.Enumerators.MesEnumerator>(false, false, false);
            cbVisualizarGrafico.fillByEnum<GraficoRelatorioBaseParameter.ExibirGrafico>();
            // Defaults to the current month, e.g. month 3 selects the item whose value is 3; only
            // the daily tax chart reads cbMes and txtAno.
            cbMes.selectIndexFromIntValue(date.Month);
            txtAno.EditValue = date.Year;

            // Session branch; validForm later checks the user's movement permission against
            // whichever branch ends up selected.
            selFilial = Login.get.copyFilial;
            // Runs the layout reset and favorite lookup a second time, now after all combos have
            // been filled.
            fillTipoRel();
            fillFilial();

            cbTipo.Focus();
        }

        #endregion

        #region Windows Event

        /// <summary>
        /// Writes the range computed for the chosen shortcut into the start and end date editors.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIN, txtDataFN);

        /// <summary>
        /// Any exception from validation or from a report call reaches the catch and is shown in
        /// the status bar. The finally block re-enables the button in every case.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Runs before the button is disabled, so a failed branch check leaves the button
                // untouched and goes straight to the status message.
                validForm();
                this.btnImprimir.IsEnabled = false;
                // Must run before the dispatch, because the payment-type and daily tax reports
                // read selOperacao.
                fillOperacao();
                bStatus.Content = "Aguarde, gerando relatório...";
                // Lets the status text repaint before the result window is built.
                App.DoEvents();


                // Exactly one branch runs per report code; a code that matches none opens nothing
                // and only resets the status.
                if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.VendasPorDiaSemanaResumido.Codigo))
                    callVendaSemanaResumido();
                else
                if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendaPorHora.Codigo))
                    callVendaPorHora();
                else
                if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoResumoDeVendas.Codigo))
                    callGraficoResumoDeVendas();
                else
                if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendasPorFuncionario.Codigo))
                    callGraficoVendasPorFuncionario();
                else
                if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendasPorClassificacao.Codigo))
                    callGraficoVendasPorClassificacao();
                else if(cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendaPorTipoRecebimento.Codigo))
                    callGraficoVendaPorTipoRecebimento();
                else if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoDiarioImpostos.Codigo))
                    callGraficoDiarioIcms();

                // Reached only when no exception was thrown.
                bStatus.resetContent();

            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                this.btnImprimir.IsEnabled = true;
                App.DoEvents();
            }
        }

        void validForm()
        {
            // Checks the user's movement permission on selFilial; an exception here aborts the
            // print click.
            Login.get.User.checkFilial(PermissaoAcessoFilial.Movimento, selFilial);        
        }

        #endregion

        #region Calls Windows

        void callVendaSemanaResumido()
        {
            // The chart mode is the int value of cbVisualizarGrafico cast to ExibirGrafico.
            var Parameter = new VendaPorDiaSemanaRelatorioParameter
            (
                selFilial,
                new DateRangeVr( txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue() ),
                (GraficoRelatorioBaseParameter.ExibirGrafico)cbVisualizarGrafico.getIntValue(false)
            );

            GraficoSaidaRelatorioUIResult ui = new GraficoSaidaRelatorioUIResult(Parameter);
            // Show opens the result non-modally, so this form stays usable and several results can
            // be open at once.
            ui.Show();
        }

        void callVendaPorHora()
        {
            var Parameter = new VendaPorHoraRelatorioParameter
            (
                selFilial,
                new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                (GraficoRelatorioBaseParameter.ExibirGrafico)cbVisualizarGrafico.getIntValue(false)
            );

            GraficoSaidaRelatorioUIResult ui = new GraficoSaidaRelatorioUIResult(Parameter);
            ui.Show();
        }

        void callGraficoResumoDeVendas()
        {
            GraficoRelatorioBaseParameter Parameter = null;

            // The daily mode always covers the current calendar month; the date editors are not
            // read on this path.
            if (cbTipoGraficoVendas.getIntValue(false).Equals(TipoGraficoVendasResumoMovimentoEnumerator.Diario.toInt()))
            {
                Parameter = new VendaDiariaGraficoRelatorioParameter
                (
                    selFilial, 
                    new DateRangeVr(DateTime.Now.startOfMonth(), DateTime.Now.endOfMonth()), 
                    (ResumoTipoPesquisaDataMovimentoEnumerator)cbTipoFiltroData.getIntValue(false)
                );
            }
            else if (cbTipoGraficoVendas.getIntValue(false).Equals(TipoGraficoVendasResumoMovimentoEnumerator.Mensal.toInt()))
            {
                // The monthly mode receives a list holding only the selected branch code.
                Parameter = new VendaMensalGraficoRelatorioParameter(new List<int>() { selFilial.Codigo})
                {
                    TipoPesquisaData = (ResumoTipoPesquisaDataMovimentoEnumerator)cbTipoFiltroData.getIntValue(false)
                };
            }

            // Parameter is whichever object the branch above assigned; it stays null when the
            // chart type matches neither Diario nor Mensal.
            SaidaGraficoUIResultResumoDeVenda SaidaGraficoResumoDeVendaResult = 
                new SaidaGraficoUIResultResumoDeVenda(Parameter);
            SaidaGraficoResumoDeVendaResult.Show();
        }

        void callGraficoVendasPorFuncionario()
        {
            VendaPorFuncionarioGraficoRelatorioParameter Parameter = new VendaPorFuncionarioGraficoRelatorioParameter
            (
                selFilial,
                new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                (ResumoTipoPesquisaDataMovimentoEnumerator)cbTipoFiltroData.getIntValue(false)
            );

            SaidaGraficoUIResultVendaPorFuncionario UiVendaPorFuncionario = new SaidaGraficoUIResultVendaPorFuncionario(Parameter);
            UiVendaPorFuncionario.Show();
        }

        void callGraficoVendaPorTipoRecebimento()
        {
            // Shows the operation group as a side effect of running this report.
            lgrOperacao.Visibility = Visibility.Visible;
            RelVendasPorRecebimentoDiarioParameter Parameter = new RelVendasPorRecebimentoDiarioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            { Operacao = selOperacao};

            GraficoSaidaRelatorioUIResult ui = new GraficoSaidaRelatorioUIResult(Parameter);
            ui.Show();
        }

        void callGraficoVendasPorClassificacao()
        {
            LucratividadeAgrupadaGraficoRelatorioParameter Parameter = 
                new LucratividadeAgrupadaGraficoRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                agrupamento = (AgrupamentoClassificacaoMercadologicaEnumerator)cbTipoAgrupamento.getIntValue(false),
                TipoPesquisaData = (ResumoTipoPesquisaDataMovimentoEnumerator)cbTipoFiltroData.getIntValue(false),
                QtdeMaximaDeAgrupamento = txtQtdeTopVendas.getIntValue(),
                orderBy = (OrderByPesquisaLucratividadeEnumaretor)cbOrdenarPor.getIntValue(false) 
            };

            SaidaGraficoUIResultVendaPorClassificacao UiVendaPorClassificacao = new SaidaGraficoUIResultVendaPorClassificacao(Parameter);
            UiVendaPorClassificacao.Show();
        }

        void callGraficoDiarioIcms()
        {
            // The tax chart needs at least one checked operation; the message reaches the status
            // bar through the print click's catch.
            if (selOperacao.isEmpty())
                throw new Exception("Selecione ao menos uma operação");

            // First day of the chosen month; the range below runs to endOfMonth of that same date.
            // A month of 0 or an out-of-range year makes DateTime throw, and the print click's
            // catch handles it.
            DateTime date = new DateTime(txtAno.getIntValue(), cbMes.getIntValue(false), 1);


            GraficoDiarioImpostoRelatorioParameter Parameter = new GraficoDiarioImpostoRelatorioParameter
            (
                selFilial, new DateRangeVr(date, date.endOfMonth()),  
                selOperacao.Select(i => i.Ide).ToList(),
                cbTipoDataNota.getIntValue(false), cbTipoNota.getIntValue(false)
            );

            GraficoSaidaRelatorioUIResult ui = new GraficoSaidaRelatorioUIResult(Parameter);
            ui.Show();
        }

        #endregion

        #region Fill Fields

        /// <summary>
        /// Only shows these four groups and refreshes the favorite buttons. Hiding items for the
        /// chosen type is left to cbTipoRelatorio_SelectedIndexChanged.
        /// </summary>
        void fillTipoRel()
        {
            lgFilial.Visibility = Visibility.Visible;
            liAtalho.Visibility = Visibility.Visible;
            lgData.Visibility = Visibility.Visible;
            liOrdem.Visibility = Visibility.Visible;

                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue(false)));
        }

        #endregion

        #region Manipulacao Filial

        void callFilialSearch(string start_filtro)
        {
            // The dialog is modal, so selFilial is replaced only after it closes, and the using
            // block disposes it after the refresh.
            using (FilialUI_Search UI = new FilialUI_Search(start_filtro))
            {
                UI.ShowDialog();
                selFilial = UI.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the search with the current text as the starting filter.
            if (e.Key.Equals(Key.Down))
                callFilialSearch(this.txtFilial.Text);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Looks up the branch by the code typed in the box and replaces selFilial with the
            // result.
            selFilial = FilialBLL.get(txtFilial.getIntValue());
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) => 
            callFilialSearch(this.txtFilial.Text);

        void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.ToString();
            this.lblFilial__Nome.Label = selFilial.Nome;

            // A code of zero blanks the box instead of showing "0".
            if (selFilial.Codigo.isZero())
                txtFilial.EditValue = string.Empty;
        }

        #endregion

        #region Manipulacao Favorito

        void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            // The two conditions are opposites, so exactly one of the add and remove buttons is
            // visible.
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible :  Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => salvaFavorito();

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => removeFavorito();

        void salvaFavorito()
        {
            try
            {
                // A new favorite for the current user and report; the buttons are then refreshed
                // from the object that was passed to save.
                FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
                relFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                relFavorito.RelatorioId = cbTipo.getIntValue(false);
                FuncionarioRelatorioFavoritoBLL.save(relFavorito);
                fillFavorito(relFavorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void removeFavorito()
        {
            try
            {
                // Reads the stored favorite again so the delete uses its Ide, then passes an empty
                // favorite so the add button shows.
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue(false));
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        private void cbTipoRelatorio_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Collapses every optional item first so nothing from the previous type stays visible.
            // lgFilial is not in this list, so it keeps its last state unless a branch below shows
            // it.
            lyTipoNota.Visibility = liTipoDataNota.Visibility = llgPeriodo.Visibility = lgrOperacao.Visibility = liAtalho.Visibility = lgData.Visibility = liTipoData.Visibility = liOrdem.Visibility = liTipoGrafico.Visibility = liAgrupar.Visibility = liQtdeTopVendas.Visibility = liOrdenarPor.Visibility = Visibility.Collapsed;

            if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoResumoDeVendas.Codigo))
            {
                liTipoData.Visibility = liTipoGrafico.Visibility = Visibility.Visible;
                btnImprimir.Content = "Visualizar";
            }
            else if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendasPorFuncionario.Codigo))
            {
                liAtalho.Visibility = lgData.Visibility = liTipoData.Visibility = Visibility.Visible;
                btnImprimir.Content = "Visualizar";
            }
            else if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendasPorClassificacao.Codigo))
            {
                // Classification charts also need the ordering, the top-N count and the grouping
                // level.
                liOrdenarPor.Visibility = liQtdeTopVendas.Visibility = liAgrupar.Visibility = liAtalho.Visibility = lgData.Visibility = liTipoData.Visibility = Visibility.Visible;
                btnImprimir.Content = "Visualizar";
            }
            else if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoVendaPorTipoRecebimento.Codigo))
            {
                lgFilial.Visibility = liAtalho.Visibility = lgrOperacao.Visibility = lgData.Visibility = Visibility.Visible;
                btnImprimir.Content = "Imprimir";
            }
            else if (cbTipo.getIntValue(false).Equals(Entity.Reports.MenuReportItem.GraficoDiarioImpostos.Codigo))
            {
                // The daily tax chart uses a month and year period instead of the date range and
                // shortcut.
                lgFilial.Visibility = lyTipoNota.Visibility = lgrOperacao.Visibility = liTipoDataNota.Visibility = llgPeriodo.Visibility = Visibility.Visible;
                btnImprimir.Content = "Imprimir";
            }
            else
            {
                // Covers the remaining codes, including the weekday summary and hourly charts,
                // with branch, shortcut, dates and order.
                lgFilial.Visibility = liAtalho.Visibility = lgData.Visibility = liOrdem.Visibility = Visibility.Visible;
                btnImprimir.Content = "Imprimir";
            }

            // Refreshes the add and remove buttons for the newly selected report.
            fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue(false)));
        }

        private void fillOperacoes()
        {
            // Loads operations of the exit type; fillOperacao later filters this list by code.
            operacoesSaida = 
                OperacaoBLL.list(string.Empty, new List<string>() { OperacaoTipoEntradaSaidaEnumerator.Saida.toString() });
          
            // The combo gets its items from a separate call, and its checked codes are matched
            // against operacoesSaida.
            cbOperacao.ItemsSource = OperacaoBLL.listAllOperacaoSaidaForComboBoxItem();
        }

        void fillOperacao()
            => selOperacao = operacoesSaida.Where(i => cbOperacao.getSelectedFromListInt(false).Contains(i.Codigo)).ToList();


    }
}

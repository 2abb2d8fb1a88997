/*
 * This WPF window lets the user choose a financial chart type, a branch and a month and year, then
 * opens a chart result window. Construction runs initializeWindow, which checks the user and the
 * permission, logs the access, loads the chart types and sets defaults. The selected chart type
 * drives two things. fillTipoRel shows the add or remove favorite button according to the stored
 * favorite, and btnImprimir_Click builds either monthly-balance or daily-balance parameters.
 * selFilial is shared state: the branch handlers update it and the chart calls read it.
 */
using DevExpress.XtraPrinting;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using System.Linq;
using Entity;
using Entity.Reports.Enums;
using Entity.Enumerators;
using Entity.Reports;
using Entity.Parameters.Reports;
using Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter;
using DevExpress.Data;
using Util.Extensions;










namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Interaction logic for GraficoFinanceiroUI.xaml
    /// </summary>
    public partial class GraficoFinanceiroUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Branch passed to every chart parameter; an empty Filial has Codigo zero, which
        /// fillFilial shows as blank text.
        /// </summary>
        Entity.Filial selFilial = new Entity.Filial();
        Entity.FuncionarioRelatorioFavorito relFavorito = new Entity.FuncionarioRelatorioFavorito();
        /// <summary>
        /// Items bound to cbTipo; the int constructor finds its selection by comparing each item's
        /// Value string with the code.
        /// </summary>
        System.Collections.Generic.List<Util.CustomClasses.ItemCombobox> loTipo = new System.Collections.Generic.List<Util.CustomClasses.ItemCombobox>();
        /// <summary>
        /// Captured once at construction and used only to set the default month and year.
        /// </summary>
        DateTime date = DateTime.Now;

        public GraficoFinanceiroUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// If no item's Value equals the code, FirstOrDefault gives null and no chart type is
        /// selected; fillTipoRel then refreshes the favorite buttons for the new selection.
        /// </summary>
        public GraficoFinanceiroUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.toString()));
            fillTipoRel();
        }

        /// <summary>
        /// InitializeComponent must run first because every later step touches XAML controls; the
        /// user and permission checks run before the chart types are loaded.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.GraficoFinanceiro);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.GraficoFinanceiro.logAcessou(), Entity.Tela.GraficoFinanceiro);
            loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.GraficosFinanceiro);
            // The movement-summary chart is removed so it cannot be chosen from this window.
            loTipo.RemoveAll(i => i.Value.Equals(MenuReportItem.RelatorioGraficoResumoDeMovimento.Codigo.toString()));
            cbTipo.ItemsSource = loTipo;
            // If nothing is selected yet, neither code in fillTipoRel matches and the favorite
            // buttons keep their XAML state.
            fillTipoRel();
            cbTipo.Focus();
            selFilial = new Entity.Filial();
            // The default branch is the logged-in branch.
            selFilial = Entity.Login.get.Filial;
            fillFilial();

            // The period defaults to the current month and year.
            cbMes.selectIndexFromIntValue(date.Month);
            txtAno.EditValue = date.Year;

            cbTipo.Focus();

        }

        #region Filial

        /// <summary>
        /// The search dialog is modal, so selFilial is read only after it closes; the typed text is
        /// its starting filter.
        /// </summary>
        void callFilialSearch(string start_filtro)
        {
            using (MibeVio.Configuracoes.FilialUI_Search ftFilialUI_Search = new MibeVio.Configuracoes.FilialUI_Search(start_filtro))
            {
                ftFilialUI_Search.ShowDialog();
                selFilial = ftFilialUI_Search.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The Down arrow key opens the branch search with the current text.
            if (e.Key.Equals(Key.Down)) callFilialSearch(txtFilial.getStringValue());
        }

        private void txtFilial_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // A nonzero code loads that branch; zero or blank resets to an empty Filial.
            if (txtFilial.getIntValue().isNotZero()) selFilial = BLL.FilialBLL.get(txtFilial.getIntValue(), false);
            else selFilial = new Entity.Filial();

            fillFilial();
        }

        private void searchFilial_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.DisplayText);
        }

        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;

            // Replaces a "0" code with an empty value so an unselected branch shows a blank box.
            if (selFilial.Codigo.isZero()) txtFilial.EditValue = selFilial.Codigo.emptyIfZero();

        }
        #endregion

        #region Filtros

        /// <summary>
        /// The period runs from day 1 of the selected month one year earlier to the last day of the
        /// selected month. For example, month 2 of a leap year ends on day 29 and starts on day 1
        /// of month 2 of the previous year.
        /// </summary>
        private Util.Collections.DateRangeVr getPeriodoAnual()
        {
            var dtMes = DateTime.DaysInMonth(this.txtAno.getIntValue(), this.cbMes.getIntValue());
            var endDate = new DateTime(txtAno.getIntValue(), cbMes.getIntValue(), dtMes);
            var startDate = new DateTime(txtAno.getIntValue(), cbMes.getIntValue(), 1).AddYears(-1);

            var periodo = new Util.Collections.DateRangeVr(startDate, endDate);

            return periodo;
        }

        /// <summary>
        /// The period covers only the selected month, from day 1 to the endOfMonth of that day.
        /// </summary>
        private Util.Collections.DateRangeVr getPeriodoMensal()
        {
            Util.Collections.DateRangeVr periodo = new Util.Collections.DateRangeVr(new DateTime(txtAno.getIntValue(), cbMes.getIntValue(), 1), new DateTime(txtAno.getIntValue(), cbMes.getIntValue(), 1).endOfMonth());

            return periodo;
        }

        #endregion

        /// <summary>
        /// The button is disabled and DoEvents repaints the status before the slow work begins.
        /// Codes other than the two balance charts do nothing. Any exception appears in the status
        /// bar, and finally re-enables the button.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnImprimir.IsEnabled = false;
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();

                if (cbTipo.getIntValue().Equals(MenuReportItem.GraficoBalancoMensal.Codigo)) callGraficoBalancoMensal();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.GraficoBalancoDiario.Codigo)) callGraficoBalancoDiario();

                bStatus.resetContent();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                btnImprimir.IsEnabled = true;
                App.DoEvents();
            }

        }

        private void callGraficoBalancoMensal()
        {
            var parameter = new GraficoBalancoMensalRelatorioParameter(selFilial, getPeriodoAnual());
            // Validation runs before the result window is created; an exception from it reaches
            // btnImprimir_Click's catch and is shown in the status bar.
            parameter.isValid();
            MibeVio.Financeiro.Relatorios.GraficosUIs.GraficoBalancoUIResult fmResult = new Relatorios.GraficosUIs.GraficoBalancoUIResult(parameter);
            // Show is non-modal, so several chart windows can be open at once.
            fmResult.Show();
        }

        private void callGraficoBalancoDiario()
        {
            var parameter = new GraficoBalancoDiarioRelatorioParameter(selFilial, getPeriodoMensal());
            parameter.isValid();
            MibeVio.Financeiro.Relatorios.GraficosUIs.GraficoBalancoUIResult fmResult = new Relatorios.GraficosUIs.GraficoBalancoUIResult(parameter);
            fmResult.Show();
        }

        #region Favorito

        private void fillFavorito(Entity.FuncionarioRelatorioFavorito relatorioFavorito)
        {
            // An empty Ide means no saved favorite, so only the add button is visible; otherwise
            // only the remove button is.
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty().toVisibility();
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty().toVisibility();
        }

        void salvarFavorito()
        {
            try
            {
                Entity.FuncionarioRelatorioFavorito relatorioFavorito = new Entity.FuncionarioRelatorioFavorito();
                relatorioFavorito.Funcionario__Ide = Entity.Login.get.copyUser.Ide;
                relatorioFavorito.RelatorioId = cbTipo.getIntValue();
                BLL.FuncionarioRelatorioFavoritoBLL.save(relatorioFavorito);

                // The same object passed to save decides which favorite button is shown.
                fillFavorito(relatorioFavorito);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        void removeFavorito()
        {
            try
            {
                // The stored favorite is looked up by user and chart type, deleted by its Ide, and
                // then an empty favorite switches the buttons back to add.
                relFavorito = BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.User.Ide, cbTipo.getIntValue());
                BLL.FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new Entity.FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnAdcionarFavorito_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            salvarFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            removeFavorito();
        }

        #endregion
        private void fillTipoRel()
        {
            // Only the two balance chart codes refresh the favorite buttons; any other selection
            // leaves them unchanged.
            if (cbTipo.getIntValue().Equals(MenuReportItem.GraficoBalancoMensal.Codigo)) fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.User.Ide, MenuReportItem.GraficoBalancoMensal.Codigo));
            else if (cbTipo.getIntValue().Equals(MenuReportItem.GraficoBalancoDiario.Codigo)) fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.User.Ide, MenuReportItem.GraficoBalancoDiario.Codigo));
        }

        private void cbTipo_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            fillTipoRel();
        }

    }
}

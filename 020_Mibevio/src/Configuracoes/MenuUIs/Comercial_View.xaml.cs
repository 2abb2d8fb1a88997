/*
 * Loads and shows the commercial sales dashboard: money totals for today, yesterday, this week and
 * this month, a daily sales chart, a sales-by-sector pie and a sales-by-employee chart. fillView
 * starts a BackgroundWorker whose DoWork queries the BLL classes into private fields, and
 * worker_RunWorkerCompleted then copies those fields into the labels and chart data sources, so
 * the fields are the hand-off between the two steps. The month buttons and the grouping combo each
 * reload one chart directly, without the worker. Mouse handlers on the sector pie share the press
 * time, start point and rotation to tell a click, which explodes a slice, from a drag, which spins
 * the pie.
 */
using BLL;
using BLL.Reports;
using BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL;
using DevExpress.Xpf.Charts;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ProdutoEnumerators;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes.MenuUIs
{
    /// <summary>
    /// Interaction logic for Comercial_View.xaml
    /// </summary>
    public partial class Comercial_View : UserControl
    {
        private Principal principal;
        /// <summary>
        /// Set by chart_MouseDown when the press lands on a pie point and cleared on every
        /// mouse-up; chart_MouseMove spins the pie only while it is true.
        /// </summary>
        private bool rotate;
        /// <summary>
        /// Pointer position the next drag angle is measured from; chart_MouseMove replaces it after
        /// each step, so each angle covers only the latest move and not the whole drag.
        /// </summary>
        private Point startPosition;
        /// <summary>
        /// Time of the latest mouse press; IsClick measures from it both on release and during
        /// moves.
        /// </summary>
        private DateTime mouseDownTime;

        /// <summary>
        /// Cleared only at the end of a DoWork that did not throw, so fillView keeps starting the
        /// automatic load until one run succeeds.
        /// </summary>
        public bool firstTime = true;

        /// <summary>
        /// Runs the full dashboard load; its IsBusy flag keeps fillView from starting a second load
        /// and makes the month buttons do nothing while a load runs.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        private string strStatus = string.Empty;

        /// <summary>
        /// Milliseconds: a press released sooner than this is a click, and only a press held longer
        /// lets mouse moves rotate the pie.
        /// </summary>
        private const int clickDelta = 200;
        /// <summary>
        /// Grouping for the sector query; the constructor overwrites it from the combo's first
        /// entry and cbAgrupar_SelectedIndexChanged keeps it in step with the combo.
        /// </summary>
        private AgrupamentoClassificacaoMercadologicaEnumerator agruparClassificacaoMercadologica = AgrupamentoClassificacaoMercadologicaEnumerator.Classe;

        /// <summary>
        /// Any day inside the month the daily chart shows; only its month and year matter, because
        /// updateGraficoVenda widens it to the whole month. Starts at today.
        /// </summary>
        private DateTime periodoVenda = DateTime.Now.Date;

        /// <summary>
        /// Set by fillVenda during DoWork and written into the labels only by
        /// worker_RunWorkerCompleted.
        /// </summary>
        private decimal totalHoje = 0;
        private decimal totalOntem = 0;
        private decimal totalSemana = 0;
        private decimal totalMes = 0;

        /// <summary>
        /// Result holders for the three charts; each query replaces a list as a whole instead of
        /// changing it in place.
        /// </summary>
        List<VendaDiariaGraficoRelatorio> listVendas = new List<VendaDiariaGraficoRelatorio>();
        List<VendaPorFuncionarioGraficoRelatorio> listVendasFuncionario = new List<VendaPorFuncionarioGraficoRelatorio>();
        List<RelLucratividade> listVendasSetor = new List<RelLucratividade>();

        /// <summary>
        /// Accumulated pie rotation, kept by chart_MouseMove within -360..360.
        /// </summary>
        public double rotation = 0;

        public Comercial_View(Principal p)
        {
            InitializeComponent();
            principal = p;
            // All three panels start hidden; showHideWidget decides whether they appear.
            lcVendasDiaria.Visibility = Visibility.Collapsed;
            lcVendasSetor.Visibility = Visibility.Collapsed;
            lcVendasFuncionario.Visibility = Visibility.Collapsed;

            // Filling the combo from the enum and selecting the first entry lets the grouping
            // field match what the combo shows before any load runs.
            cbAgrupar.fillByEnum<AgrupamentoClassificacaoMercadologicaEnumerator>();
            cbAgrupar.SelectedIndex = 0;

            agruparClassificacaoMercadologica = (AgrupamentoClassificacaoMercadologicaEnumerator)cbAgrupar.getIntValue();

            // Handlers are attached once here; fillView only calls RunWorkerAsync.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs the load only the first time or when forced, and only if the branch enables the
        /// commercial chart, no load is already running and the serial type is MIBEVIO.
        /// </summary>
        public void fillView(bool forceUpdate = false)
        {
            try
            {
                // Visibility is refreshed on every call, even when no load starts.
                showHideWidget();
                if ((forceUpdate || firstTime) && Login.get.Filial.isInicializarGraficoComercial() && !worker.IsBusy && Login.get.TipoSerial.Equals(Keys.TIPO_SERIAL.MIBEVIO))
                    worker.RunWorkerAsync();
            }
            catch (Exception erro)
            {
                // Only errors from the checks or from starting the worker reach here; errors
                // inside the load arrive in worker_RunWorkerCompleted.
                principal.setResult(erro.getExceptionMessage());
            }
        }

        public void showHideWidget()
        {
            // Collapsing first hides the panels again if the permission or the branch setting was
            // turned off since the last call.
            lcVendasDiaria.Visibility = Visibility.Collapsed;
            lcVendasSetor.Visibility = Visibility.Collapsed;
            lcVendasFuncionario.Visibility = Visibility.Collapsed;

            // Panels show only when valPermissaoNegativaBoolean returns true for
            // Tela.Widget_Comercial with Permitir and the branch enables the commercial chart;
            // otherwise they stay collapsed.
            if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Widget_Comercial, TipoPermissionEnumerator.Permitir))
            {
                if (Login.get.Filial.isInicializarGraficoComercial())
                {
                    lcVendasDiaria.Visibility = Visibility.Visible;
                    lcVendasSetor.Visibility = Visibility.Visible;
                    lcVendasFuncionario.Visibility = Visibility.Visible;

                }

            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The three queries run in order; if one throws, the later ones are skipped and
            // firstTime stays true.
            fillVenda();
            updateGraficoSetor();
            updateGraficoFuncionario();
            firstTime = false;
        }

        /// <summary>
        /// If DoWork threw, the error is reported and the controls keep what they already
        /// showed.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                principal.setResult(e.Error.getExceptionMessage());
                return;
            }
            // The format puts a literal "$ " before a number with thousands separators and two
            // decimals, e.g. 1234.5 becomes "$ 1,234.50" under an English culture; separators
            // follow the current culture.
            lblHojeWidget.Text = totalHoje.ToString("$ #,##0.00");
            lblOntemWidget.Text = totalOntem.ToString("$ #,##0.00");
            lblSemanaWidget.Text = totalSemana.ToString("$ #,##0.00");
            lblMesWidget.Text = totalMes.ToString("$ #,##0.00");
            // The charts are bound here, after the load ends, and not inside DoWork, which runs on
            // a pool thread.
            chartVendasDiario.DataSource = listVendas;
            chartVendasSetor.DataSource = listVendasSetor;
            chartVendasFuncionario.DataSource = listVendasFuncionario;
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// The totals come from their own load around today, whatever month periodoVenda holds.
        /// </summary>
        private void fillVenda()
        {
            // hoje is taken once, so all four totals use the same day even if midnight passes
            // during the queries.
            DateTime hoje = DateTime.Now.Date;
            // Loads the chart's month first; the totals below come from a second, separate query.
            updateGraficoVenda();
            // The range starts at the first day of the month seven days back, which reaches both
            // yesterday and this week's Monday: on March 3 it runs from February 1 to March 31, on
            // March 20 from March 1 to March 31.
            var listTotais = VendaDiariaGraficoRelatorioBLL.getVendaDiariaGraficoRelatorio(new VendaDiariaGraficoRelatorioParameter(new DateRangeVr(hoje.AddDays(-7).startOfMonth(), hoje.endOfMonth())));

            // Matches on the full date, since listTotais can span two months.
            totalHoje = listTotais.Where(i => i.Data.Date == hoje).Sum(i => i.Total);
            // Yesterday may fall in the previous month, which listTotais also holds.
            totalOntem = listTotais.Where(i => i.Data.Date == hoje.AddDays(-1)).Sum(i => i.Total);
            // The week runs from this week's Monday up to today, e.g. on a Wednesday it sums
            // Monday, Tuesday and Wednesday.
            totalSemana = listTotais.Where(i => i.Data.Date >= hoje.Date.startOfWeek(DayOfWeek.Monday) && i.Data.Date <= hoje.Date).Sum(i => i.Total);
            // Matching year and month leaves out the earlier-month days that the wide range also
            // loads.
            totalMes = listTotais.Where(i => i.Data.Year == hoje.Year && i.Data.Month == hoje.Month).Sum(i => i.Total);

        }

        /// <summary>
        /// Queries the whole month around periodoVenda, from its first to its last day, and
        /// replaces listVendas; callers bind the new list themselves.
        /// </summary>
        private void updateGraficoVenda() { listVendas = VendaDiariaGraficoRelatorioBLL.getVendaDiariaGraficoRelatorio(new VendaDiariaGraficoRelatorioParameter(new DateRangeVr(periodoVenda.startOfMonth(), periodoVenda.endOfMonth()))); }

        private void btnVendaVoltar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked before the busy test, so a serial other than MIBEVIO always gets the
                // message, even during a load.
                if (!Login.get.TipoSerial.Equals(Keys.TIPO_SERIAL.MIBEVIO))
                    throw new ExceptionFP("Essa funcionalidade não está disponível para o seu módulo. Entre em contato com o setor comercial");
                // Ignored while the worker runs, because DoWork also assigns listVendas.
                if (worker.IsBusy)
                    return;
                // A day like the 31st may shift when months differ in length, but only month and
                // year are used, so the chart still moves exactly one month back.
                periodoVenda = periodoVenda.AddMonths(-1);
                // The query runs inside the click handler, so the screen waits for it to finish.
                updateGraficoVenda();
                chartVendasDiario.DataSource = listVendas;
            }
            catch (Exception erro)
            {
                this.principal.setResult(erro.getExceptionMessage());
            }
        }

        private void btnVendaAvancar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Login.get.TipoSerial.Equals(Keys.TIPO_SERIAL.MIBEVIO))
                    throw new ExceptionFP("Essa funcionalidade não está disponível para o seu módulo. Entre em contato com o setor comercial");
                if (worker.IsBusy)
                    return;
                // Same checks and reload as the back button, one month forward, with no limit in
                // either direction.
                periodoVenda = periodoVenda.AddMonths(+1);
                updateGraficoVenda();
                chartVendasDiario.DataSource = listVendas;
            }
            catch (Exception erro)
            {
                this.principal.setResult(erro.getExceptionMessage());
            }
        }

        private void updateGraficoFuncionario()
        {
            try
            {
                // Built with a fresh parameter object; no period or branch from this view is
                // passed in.
                listVendasFuncionario = VendaPorFuncionarioGraficoRelatorioBLL.getVendasPorFuncionario(new VendaPorFuncionarioGraficoRelatorioParameter());
            }
            catch { throw; }
        }

        private void updateGraficoSetor()
        {
            // The period runs from the first of the current month to today for the logged-in
            // branch, grouped by the combo's choice and sorted by product ascending; it does not
            // follow periodoVenda.
            DateTime hoje = DateTime.Now.Date;
            listVendasSetor = RelLucratividadeBLL.getLucratividadeAgrupadaGrafico(new LucratividadeAgrupadaGraficoRelatorioParameter(Login.get.Filial, new DateRangeVr(new DateTime(hoje.Year, hoje.Month, 1), hoje.Date))
            {
                agrupamento = agruparClassificacaoMercadologica,
                orderBy = Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.OrderByPesquisaLucratividadeEnumaretor.PRODUTO_ASCENDENTE
            });
        }

        private void chart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ChartHitInfo hitInfo = chartVendasSetor.CalcHitInfo(e.GetPosition(chartVendasSetor));
            // Any release ends a drag, whether or not it counts as a click.
            rotate = false;

            // A release counts only when it lands on a slice under clickDelta ms after the press;
            // a longer press was a drag and leaves the slice as it is.
            if (hitInfo?.SeriesPoint != null && IsClick(DateTime.Now))
            {
                // Toggles the slice: an exploded one goes back to 0 and one at 0 moves out to 0.3,
                // animated over 300 ms.
                double current = PieSeries.GetExplodedDistance(hitInfo.SeriesPoint);
                System.Windows.Media.Animation.Storyboard story = new System.Windows.Media.Animation.Storyboard();
                System.Windows.Media.Animation.DoubleAnimation anim = new System.Windows.Media.Animation.DoubleAnimation
                {
                    Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300)),
                    To = current > 0 ? 0 : 0.3
                };
                story.Children.Add(anim);
                System.Windows.Media.Animation.Storyboard.SetTarget(anim, hitInfo.SeriesPoint);
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(anim, new PropertyPath(PieSeries.ExplodedDistanceProperty));
                story.Begin();
            }
        }

        private void chart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The time is stored on every press, even outside a slice, so IsClick always measures
            // from the latest press.
            mouseDownTime = DateTime.Now;
            Point point = e.GetPosition(chartVendasSetor);
            ChartHitInfo hitInfo = chartVendasSetor.CalcHitInfo(point);
            // A drag starts only when the press hits a slice.
            if (hitInfo?.SeriesPoint != null)
            {
                rotate = true;
                startPosition = point;
            }
        }       

        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(chartVendasSetor);
            ChartHitInfo hitInfo = chartVendasSetor.CalcHitInfo(point);

            // When no hit info comes back the move is ignored and startPosition stays where it
            // was.
            if (hitInfo == null)
                return;
            // Moves within clickDelta ms of the press are ignored, so a quick click does not nudge
            // the pie.
            if (rotate && !IsClick(DateTime.Now))
            {
                PieSeries2D pie = chartVendasSetor.Diagram.Series[0] as PieSeries2D;
                double angle = CalcAngle(startPosition, point);

                // Keeps rotation within -360..360: rotation 350 plus angle 15 gives 365, which
                // resets it to -360, while a sum at or below -360, or exactly 360, sets it to 360.
                if (Math.Abs(rotation + angle) < 360)
                    rotation += angle;
                else if (rotation + angle > 360)
                    rotation = -360;
                else
                    rotation = 360;

                // Written to the series directly; startPosition then moves to this point, so the
                // next angle covers only the new step.
                SeriesSetor.Rotation = rotation;
                startPosition = point;
            }
        }

        private void cbAgrupar_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Reloads only the sector chart, in this handler, with the new grouping.
            agruparClassificacaoMercadologica = (AgrupamentoClassificacaoMercadologicaEnumerator)cbAgrupar.getIntValue();
            updateGraficoSetor();
            chartVendasSetor.DataSource = listVendasSetor;
        }

        private double CalcAngle(Point p1, Point p2)
        {
            Point center = new Point(chartVendasSetor.Diagram.ActualWidth / 2, chartVendasSetor.ActualHeight / 2);
            Point pointOne = new Point(p1.X - center.X, p1.Y - center.Y);
            Point pointTwo = new Point(p2.X - center.X, p2.Y - center.Y);
            double angle = Math.Atan2(pointOne.X, pointOne.Y);
            double angle2 = Math.Atan2(pointTwo.X, pointTwo.Y);
            // The difference between the two Atan2 angles is multiplied by 180 / (2π), so a
            // difference of π/2 gives 45.
            double result = (angle2 - angle) * 180 / (2 * Math.PI);
            // Folds jumps across the ±π seam back toward small values, so 100 becomes -80 and -100
            // becomes 80.
            if (result > 90)
                result = result - 180;
            else if (result < -90)
                result = 180 + result;
            return result;
        }

        /// <summary>
        /// The comparison is strict: a gap of exactly 200 ms is not a click.
        /// </summary>
        private bool IsClick(DateTime mouseUpTime) { return (mouseUpTime - mouseDownTime).TotalMilliseconds < clickDelta; }

    }
}

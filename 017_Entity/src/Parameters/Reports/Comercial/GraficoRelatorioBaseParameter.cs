/*
 * Base filter for chart reports: every constructor builds ReportBase from a branch and a date
 * range, and all but the last also choose the chart measure and the date search type. Overloads
 * that omit arguments fill them with the logged-in branch, the current month, Valor and
 * DataMovimento. VendaPorHoraRelatorioParameter and VendaPorDiaSemanaRelatorioParameter call the
 * three-argument overload.
 */
using Entity.Collections;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using System;
using System.ComponentModel;
using Util.Collections;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class GraficoRelatorioBaseParameter : ParameterReportBase
    {
        /// <summary>
        /// The measure the chart shows; numbering starts at 1 and each Description is the label
        /// text.
        /// </summary>
        public enum ExibirGrafico
        {
            [Description("Qtde")]
            Qtde = 1,
            [Description("Valor")]
            Valor = 2,
            [Description("Preço médio")]
            PrecoMedio = 3,
        }

        #region Propriedades
        public ExibirGrafico Grafico { get; set; }
        public ResumoTipoPesquisaDataMovimentoEnumerator TipoPesquisaData { get; set; }
        #endregion
        public GraficoRelatorioBaseParameter(Filial filial, DateRangeVr dateRange, ExibirGrafico exibirGrafico)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.Grafico = exibirGrafico;
            this.TipoPesquisaData = ResumoTipoPesquisaDataMovimentoEnumerator.DataMovimento;
        }
        /// <summary>
        /// No-argument form: logged-in branch, a range from startOfMonth to endOfMonth of
        /// DateTime.Now, date search by DataMovimento and measure Valor.
        /// </summary>
        public GraficoRelatorioBaseParameter()
        {
            this.ReportBase =
                           new ReportBaseColletion(Login.get.Filial,
                           new DateRangeVr()
                           {
                               StartDate = DateTime.Now.startOfMonth(),
                               EndDate = DateTime.Now.endOfMonth()
                           });

            this.TipoPesquisaData = ResumoTipoPesquisaDataMovimentoEnumerator.DataMovimento;
            this.Grafico = ExibirGrafico.Valor;
        }

        /// <summary>
        /// Keeps the caller's range but takes the branch from the logged-in session.
        /// </summary>
        public GraficoRelatorioBaseParameter(DateRangeVr dateRange)
        {
            this.ReportBase = new ReportBaseColletion(Login.get.Filial, dateRange);

            this.TipoPesquisaData = this.TipoPesquisaData = ResumoTipoPesquisaDataMovimentoEnumerator.DataMovimento; ;
            this.Grafico = ExibirGrafico.Valor;
        }

        public GraficoRelatorioBaseParameter(Filial filial, DateRangeVr dateRange, ResumoTipoPesquisaDataMovimentoEnumerator TipoData)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.TipoPesquisaData = TipoData;
            this.Grafico = ExibirGrafico.Valor;
        }

        /// <summary>
        /// Sets only ReportBase; Grafico and TipoPesquisaData keep their enum defaults until the
        /// caller assigns them.
        /// </summary>
        public GraficoRelatorioBaseParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
        }
    }
}

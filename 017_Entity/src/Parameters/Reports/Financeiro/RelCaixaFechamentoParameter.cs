/*
 * Cash closing report filter: branch and period in ReportBase, plus the date type and cash
 * register stored exactly as the caller passes them, with no default or null check.
 */
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelCaixaFechamentoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public TipoData TipoData { get; set; }
        public Caixa Caixa { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public RelCaixaFechamentoParameter(Filial filial, DateRangeVr dateRange, TipoData tipoData, Caixa caixa)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.TipoData = tipoData;
            this.Caixa = caixa;
        }
        #endregion
    }
}

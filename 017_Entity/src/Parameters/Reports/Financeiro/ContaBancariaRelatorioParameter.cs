/*
 * Filters for the bank account movement reports. The constructor wraps branch and date range in a
 * ReportBaseColletion. It then starts with an empty account, an empty description, grouping set to
 * FinanceiroContaBancariaPorData and no balance shown. The by-account and by-date subclasses add
 * nothing and only forward to it.
 */
using Entity.Reports;
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelMovContaBancariaParameter : ParameterReportBase
    {
        /// <summary>
        /// COM_SALDO is an alias of SIM, so both equal 1 and compare equal; NAO is 0 and is
        /// therefore also the enum's default value.
        /// </summary>
        public enum MOSTRAR_SALDO
        {
            NAO,
            SIM,
            COM_SALDO = SIM
        }

        public ContaBancaria ContaBancaria { get; set; }
        public string Descricao { get; set; }
        public MenuReportItem Agrupamento { get; set; }
        public MOSTRAR_SALDO MostrarSaldo { get; set; }

        public RelMovContaBancariaParameter(Filial filial, DateRangeVr dateRange)
        {
            ReportBase = new Entity.Collections.ReportBaseColletion(filial, dateRange);
            ContaBancaria = new ContaBancaria();
            Descricao = string.Empty;
            // Grouping is a MenuReportItem value, not an enum of this class; no argument sets it,
            // so it stays on the by-date item unless assigned afterwards.
            Agrupamento = MenuReportItem.FinanceiroContaBancariaPorData;
            MostrarSaldo = MOSTRAR_SALDO.NAO;
        }
    }

    public class RelMovContaBancariaPorContaParameter : RelMovContaBancariaParameter
    {
        public RelMovContaBancariaPorContaParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }
    }

    public class RelMovContaBancariaPorDataParameter : RelMovContaBancariaParameter
    {
        public RelMovContaBancariaPorDataParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }
    }
}

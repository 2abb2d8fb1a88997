/*
 * Filter for summarized paid receivables by issue date and client. It adds no members and passes
 * all nine arguments unchanged, in the same order, to RecebivelPagoRelatorioParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RecebivelPagoEmissaoPorClienteResumidoParameter : RecebivelPagoRelatorioParameter
    {
        #region [ CONSTRUTOR ]
        public RecebivelPagoEmissaoPorClienteResumidoParameter(string tipo, Filial filial, Cli_For cliente, Funcionario vendedor, DateRangeVr daterange, string situacao, PlanoConta1 planoConta, Cidades cidade, BandeiraCartao bandeiraCartao) : base(tipo, filial, cliente, vendedor, daterange, situacao, planoConta, cidade, bandeiraCartao) { }
        #endregion
    }
}

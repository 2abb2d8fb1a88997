/*
 * Paid-receivables by account plan filter that adds no members; its nine arguments go in the same
 * order to the base. The base is written with its full namespace because the enclosing namespace
 * is also called RecebivelPagoRelatorioParameter, and a bare name would resolve to that namespace.
 */
using Entity.Parameters.Reports.Financeiro;

using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.Financeiro.RecebivelPagoRelatorioParameter
{
    public class RecebivelPagoPlanoContaRecebimentoRelatorioParameter : Entity.Parameters.Reports.Financeiro.RecebivelPagoRelatorioParameter
    {
        public RecebivelPagoPlanoContaRecebimentoRelatorioParameter(
            string tipo, 
            Filial filial, 
            Cli_For cliente, 
            Funcionario vendedor, 
            DateRangeVr dataMovimentacao, 
            string situacao, 
            PlanoConta1 planoConta, 
            Cidades cidade,
            BandeiraCartao bandeiraCartao
        ) : base(tipo, filial, cliente, vendedor, dataMovimentacao, situacao, planoConta, cidade, bandeiraCartao)
        {
        }
    }
}

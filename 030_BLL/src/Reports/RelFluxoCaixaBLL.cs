using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The cash flow reports of the financial analysis: payable and receivable accounts of the
    /// branch, the open ones by due date, the settled (effected) ones by settlement date,
    /// narrowed by account plan, customer, seller and cost centre.
    /// </summary>
    public class RelFluxoCaixaBLL
    {
        public static List<Financeiro_Conta> listAberto(AnaliseFinanceiraRelatorioParameter parameter) =>
            RelRecebiveisBLL.list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, "Vencimento", null, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                parameter.CliFor, parameter.Vendedor, parameter.PlanoConta, string.Empty, parameter.CentroCusto).OrderBy(i => i.Vencimento).ToList();

        public static List<Financeiro_Conta> listEfetivado(AnaliseFinanceiraRelatorioParameter parameter) =>
            RelRecebiveisBLL.list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, "Quitacao", null, parameter.Situacao,
                parameter.CliFor, parameter.Vendedor, parameter.PlanoConta, string.Empty, parameter.CentroCusto).OrderBy(i => i.Quitacao).ToList();

        /// <summary>One seller's settled receivables and the commission they earn at the seller's sale rate.</summary>
        public class ComissaoVendedor
        {
            public string Vendedor { get; set; }
            public decimal Recebido { get; set; }
            public decimal Percentual { get; set; }
            public decimal Comissao => decimal.Round(Recebido * Percentual / 100, 2);
        }

        /// <summary>
        /// The receivables settled in the period summed per seller, with the commission of each
        /// at the seller's sale commission rate, and per second seller at his second-seller rate;
        /// accounts without a seller are left out; a seller chosen gets his own rows, in either role.
        /// </summary>
        public static List<ComissaoVendedor> listComissoesEfetivados(AnaliseFinanceiraRelatorioParameter parameter)
        {
            var contas = RelRecebiveisBLL.list(parameter.ReportBase?.Filial, parameter.ReportBase?.DateRange, "Quitacao", null, parameter.Situacao,
                parameter.CliFor, null, parameter.PlanoConta);
            bool doVendedor(System.Guid ide) => ide.isNotEmpty() && ((parameter.Vendedor?.Ide ?? System.Guid.Empty).isEmpty() || ide.Equals(parameter.Vendedor.Ide));
            return contas.Where(i => doVendedor(i.Vendedor__Ide))
            .GroupBy(i => i.Vendedor__Ide)
            .Select(g =>
            {
                var vendedor = FuncionarioBLL.getVendedorForComissao(g.Key);
                return new ComissaoVendedor { Vendedor = vendedor?.Nome, Recebido = g.Sum(i => i.Valor_Quitado), Percentual = vendedor?.ComissaoVenda ?? 0 };
            })
            .Concat(contas.Where(i => doVendedor(i.Vendedor2__Ide)).GroupBy(i => i.Vendedor2__Ide).Select(g =>
            {
                var vendedor = FuncionarioBLL.getVendedorForComissao(g.Key);
                return new ComissaoVendedor { Vendedor = vendedor?.Nome, Recebido = g.Sum(i => i.Valor_Quitado), Percentual = vendedor?.ComissaoVendaVendedor2 ?? 0 };
            }))
            .OrderBy(i => i.Vendedor).ToList();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The bank account entries report: each entry of the period with its account, the running
    /// balances (from the account's balance before the period) when asked.
    /// </summary>
    public class RelMovContaBancariaBLL
    {
        /// <summary>
        /// The entries of the period of the chosen account, or of every active account of the
        /// branch (the accounts of any branch when no branch is given), whose description holds
        /// the text given; by account, then date (credits of a day before its debits). With
        /// MostrarSaldo each entry carries the balance before and after it.
        /// </summary>
        public static List<RelMovContaBancaria> list(RelMovContaBancariaParameter parameter)
        {
            var contas = parameter.ContaBancaria != null && parameter.ContaBancaria.Ide.isNotEmpty()
                ? new List<ContaBancaria> { ContaBancariaBLL.get(parameter.ContaBancaria.Ide) }
                : ContaBancariaBLL.listAll();

            int filial = parameter.ReportBase?.Filial?.Codigo ?? 0;
            if (filial.isNotZero() && (parameter.ContaBancaria == null || parameter.ContaBancaria.Ide.isEmpty()))
                contas = contas.Where(c => c.Filial__Codigo.Equals(filial) || c.Filial__Codigo.isZero()).ToList();

            var periodo = parameter.ReportBase.DateRange;
            var resultado = new List<RelMovContaBancaria>();
            foreach (var conta in contas.Where(c => c != null && c.Ide.isNotEmpty()).OrderBy(c => c.Codigo))
            {
                decimal saldoInicial = parameter.MostrarSaldo.Equals(RelMovContaBancariaParameter.MOSTRAR_SALDO.SIM)
                    ? ContaBancariaMovBLL.getSaldo_Inicial(periodo.StartDate, conta)
                    : 0;
                var movimentos = ContaBancariaMovBLL.list(conta, periodo, saldoInicial);
                if (parameter.Descricao.isNotEmpty())
                    movimentos = movimentos.Where(m => (m.Descricao ?? string.Empty).IndexOf(parameter.Descricao, System.StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                resultado.AddRange(movimentos.Select(m => { m.ContaBancaria = conta; return new RelMovContaBancaria { ContaBancaria = conta, ContaBancariaMov = m }; }));
            }
            return resultado;
        }
    }
}

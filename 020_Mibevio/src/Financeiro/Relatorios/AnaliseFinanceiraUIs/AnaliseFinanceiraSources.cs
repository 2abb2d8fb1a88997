using Util.Extensions;
using BLL.Reports.FinanceiroRelatorioBLL.AnaliseFinanceiraRelatorioBLL;
using Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter;
using Entity.Parameters.Reports.Financeiro;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.AnaliseFinanceiraUIs
{
    /// <summary>
    /// The monthly balance: the totals per month and account that GraficoBalancoMensalRelatorioBLL.listMensal returns.
    /// </summary>
    public class GraficoBalancoMensalSource : EstoqueListaRelatorioSource
    {
        public GraficoBalancoMensalSource(GraficoBalancoMensalRelatorioParameter parameter) : base("Balanço mensal", GraficoBalancoMensalRelatorioBLL.listMensal(parameter),
            ("Quitacao", "Mês"), ("Nome", "Conta"), ("Valor", "Valor"))
        { }
    }

    /// <summary>
    /// The daily balance: the totals per day and account that GraficoBalancoMensalRelatorioBLL.listDiario returns.
    /// </summary>
    public class GraficoBalancoDiarioSource : EstoqueListaRelatorioSource
    {
        public GraficoBalancoDiarioSource(GraficoBalancoDiarioRelatorioParameter parameter) : base("Balanço diário", GraficoBalancoMensalRelatorioBLL.listDiario(parameter),
            ("Quitacao", "Dia"), ("Nome", "Conta"), ("Valor", "Valor"))
        { }
    }

    /// <summary>
    /// The income statement (DRE) of the period: sales, cost, gross result and expenses that DreRelatorioBLL.createDreRelatorio returns.
    /// </summary>
    public class DreRelatorioSource : EstoqueListaRelatorioSource
    {
        public DreRelatorioSource(DreRelatorioParameter parameter) : base("DRE", DreRelatorioBLL.createDreRelatorio(parameter),
            ("TotalVenda", "Vendas"), ("TotalCusto", "Custo"), ("PercentualCusto", "% custo"), ("TotalBruto", "Resultado bruto"), ("TotalDespesa", "Despesas"))
        { }
    }
}

namespace MibeVio.Financeiro.Relatorios.AnaliseFinanceiraUIs
{
    using System.Collections.Generic;
    using System.Linq;
    using BLL;
    using Entity;

    /// <summary>
    /// The cash flow, one line per account: settled ones (RelFluxoCaixaBLL.listEfetivado).
    /// </summary>
    public class RelFluxoCaixaEfetivadoDetalhadoSource : EstoqueListaRelatorioSource
    {
        public RelFluxoCaixaEfetivadoDetalhadoSource(RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter parameter) : base("Fluxo de caixa efetivado", RelFluxoCaixaBLL.listEfetivado(parameter),
            ("Quitacao", "Quitação"), ("Pagar_Receber", "P/R"), ("Cliente.Nome", "Cliente/Fornecedor"), ("Descricao", "Descrição"), ("Valor_Quitado", "Valor"))
        { }
    }

    /// <summary>
    /// The cash flow, one line per account: open ones by due date (RelFluxoCaixaBLL.listAberto).
    /// </summary>
    public class RelFluxoCaixaAbertoDetalhadoSource : EstoqueListaRelatorioSource
    {
        public RelFluxoCaixaAbertoDetalhadoSource(RelAnaliseFinanceiraCaixaAbertoDetalhadoParameter parameter) : base("Fluxo de caixa em aberto", RelFluxoCaixaBLL.listAberto(parameter),
            ("Vencimento", "Vencimento"), ("Pagar_Receber", "P/R"), ("Cliente.Nome", "Cliente/Fornecedor"), ("Descricao", "Descrição"), ("Valor", "Valor"))
        { }
    }

    /// <summary>
    /// The settled cash flow summed per day: received, paid and the day's balance.
    /// </summary>
    public class RelFluxoCaixaEfetivadoResumidoSource : EstoqueListaRelatorioSource
    {
        public RelFluxoCaixaEfetivadoResumidoSource(RelAnaliseFinanceiraFluxoCaixaEfetivadoResumidoParameter parameter) : base("Fluxo de caixa efetivado resumido",
            RelFluxoCaixaResumo.porDia(RelFluxoCaixaBLL.listEfetivado(parameter), i => i.Quitacao, i => i.Valor_Quitado),
            ("Data", "Data"), ("Receber", "Recebido"), ("Pagar", "Pago"), ("Saldo", "Saldo"))
        { }
    }

    /// <summary>
    /// The open cash flow summed per due day: to receive, to pay and the day's balance.
    /// </summary>
    public class RelFluxoCaixaAbertoResumidoSource : EstoqueListaRelatorioSource
    {
        public RelFluxoCaixaAbertoResumidoSource(RelAnaliseFinanceiraFluxoCaixaAbertoResumidoParameter parameter) : base("Fluxo de caixa em aberto resumido",
            RelFluxoCaixaResumo.porDia(RelFluxoCaixaBLL.listAberto(parameter), i => i.Vencimento, i => i.Valor),
            ("Data", "Data"), ("Receber", "A receber"), ("Pagar", "A pagar"), ("Saldo", "Saldo"))
        { }
    }

    /// <summary>
    /// The sellers' commissions on the receivables settled in the period (RelFluxoCaixaBLL.listComissoesEfetivados).
    /// </summary>
    public class RelAnaliseFinanceiraComissoesEfetivadosSource : EstoqueListaRelatorioSource
    {
        public RelAnaliseFinanceiraComissoesEfetivadosSource(RelAnaliseFinanceiraComissoesEfetivadosParameter parameter) : base("Comissões sobre recebimentos efetivados",
            RelFluxoCaixaBLL.listComissoesEfetivados(parameter), ("Vendedor", "Vendedor"), ("Recebido", "Recebido"), ("Percentual", "%"), ("Comissao", "Comissão"))
        { }
    }

    /// <summary>One day of a summarised cash flow.</summary>
    public class RelFluxoCaixaResumo
    {
        public System.DateTime Data { get; set; }
        public decimal Receber { get; set; }
        public decimal Pagar { get; set; }
        public decimal Saldo => Receber - Pagar;

        public static List<RelFluxoCaixaResumo> porDia(List<Financeiro_Conta> contas, System.Func<Financeiro_Conta, System.DateTime> data, System.Func<Financeiro_Conta, decimal> valor)
        {
            string receber = Financeiro_Conta.PAGAR_RECEBER.R.toStringDescription();
            return contas.GroupBy(i => data(i).Date).OrderBy(g => g.Key).Select(g => new RelFluxoCaixaResumo
            {
                Data = g.Key,
                Receber = g.Where(i => i.Pagar_Receber == receber).Sum(valor),
                Pagar = g.Where(i => i.Pagar_Receber != receber).Sum(valor),
            }).ToList();
        }
    }
}

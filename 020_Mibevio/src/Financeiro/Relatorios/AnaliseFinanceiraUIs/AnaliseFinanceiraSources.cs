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

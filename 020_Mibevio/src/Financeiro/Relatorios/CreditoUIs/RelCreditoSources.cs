using BLL.Reports;
using Entity.Parameters.Reports.Financeiro;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.CreditoUIs
{
    /// <summary>
    /// The customer credit statement: the plain list layout of the movements RelCreditosBLL.list returns, with their running balance.
    /// </summary>
    public class RelCreditoExtratoSource : EstoqueListaRelatorioSource
    {
        public RelCreditoExtratoSource(RelCreditoExtratoParameter parameter) : base("Extrato de créditos", RelCreditosBLL.list(parameter),
            ("ClienteCodigo", "Código"), ("ClienteNome", "Cliente"), ("Vencimento", "Data"), ("Descricao", "Descrição"), ("Valor", "Valor"), ("Saldo_Final", "Saldo"))
        { }
    }

    /// <summary>
    /// The customers' current credit balances that RelCreditosBLL.listSaldos returns.
    /// </summary>
    public class RelCreditoSaldoAtualSource : EstoqueListaRelatorioSource
    {
        public RelCreditoSaldoAtualSource(RelCreditoSaldoAtualParameter parameter) : base("Saldo atual de créditos", RelCreditosBLL.listSaldos(parameter),
            ("ClienteCodigo", "Código"), ("ClienteNome", "Cliente"), ("Saldo_Final", "Saldo"))
        { }
    }
}

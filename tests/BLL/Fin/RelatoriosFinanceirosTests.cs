using System;
using System.Linq;
using BLL;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// The Financeiro reports as their windows ask for them, over accounts received (and
    /// reversed) through the receiving window's BLL call.
    /// </summary>
    [Collection("ArqID.txt")]
    public class RelatoriosFinanceirosTests
    {
        [Fact]
        public void the_settled_cash_flow_leaves_out_a_reversed_receipt()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE FLUXO", Cli_For.TIPO.CLIENTE);
            var a = FinDados.receber(cliente, sessao.CaixaObj, 60m, DateTime.Today);
            var b = FinDados.receber(cliente, sessao.CaixaObj, 70m, DateTime.Today);
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 60m, 0m, a);
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 100m, 30m, b);
            Assert.Equal(130m, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
            Financeiro_ContaBLL.estornarFinanceiroContaTransaction(Financeiro_ContaBLL.get(b.Ide, true));

            // RelAnaliseFinanceiraUI.callFluxoCaixaEfetivadoDetalhado
            var parametro = new RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter(0, Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today))
            {
                Situacao = Financeiro_Conta.SITUACAO.FECHADA.toStringDescription(), CliFor = cliente, PlanoConta = new PlanoConta1()
            };
            Assert.Equal(60m, RelFluxoCaixaBLL.listEfetivado(parametro).Sum(i => i.Valor_Quitado));
        }
    }
}

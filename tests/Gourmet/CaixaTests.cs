using System;
using BLL;
using Entity;
using Util.Exceptions;
using Xunit;

namespace Tests.Gourmet
{
    [Collection("ArqID.txt")]
    public class CaixaTests
    {
        /// <summary>
        /// The cash withdrawal of Mesa_View.retiradaCaixa (SAIDA): the amount leaves the open
        /// session for the register's destination register.
        /// </summary>
        [Fact]
        public void a_cash_withdrawal_takes_the_amount_out_of_the_open_session()
        {
            var loja = new GourmetLoja();
            var cofre = new Caixa { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Caixas", 100000, 899999), Nome = "COFRE " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            new global::DAL.CaixaDAL().save(cofre);
            var caixa = loja.CaixaMov.CaixaObj;
            caixa.Caixa_Destino = cofre.Codigo;
            caixa.CaixaDestino__Ide = cofre.Ide;
            new global::DAL.CaixaDAL().save(caixa);

            decimal saldoSemSessao = Financeiro_CaixaBLL.getUltimoSaldoByCaixaMov(Guid.Empty).Dinheiro;
            Financeiro_Caixa_Mov cx_Aberto = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);
            // No ticket printer is set up here: its receipt, printed once the withdrawal is
            // committed, is refused.
            var erro = Assert.Throws<ExceptionFP>(() =>
                Financeiro_CaixaBLL.aplicarMovimentacaoTransaction(20.00m, Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.SAIDA, Login.get.User, cx_Aberto, true, ""));
            Assert.Contains("impressora", erro.Message);

            Assert.Equal(30.00m, Financeiro_Caixa_MovBLL.getSaldo(loja.CaixaMov.Ide).Dinheiro);
            // and the 20.00 reach the destination register, which has no session open.
            Assert.Equal(20.00m, Financeiro_CaixaBLL.getUltimoSaldoByCaixaMov(Guid.Empty).Dinheiro - saldoSemSessao);
        }
    }
}

using System;
using System.Linq;
using BLL;
using Entity;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// A sale (SaidaUI) or a purchase (EntradaUI_Pagamento) paid by bank 100, posted and reversed
    /// (SaidaUI.2 / EntradaUI.4 "Desefetivar"): the bank account back to its balance before.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EstornoMovimentoBancoTests
    {
        static (Financeiro_Caixa_Mov, ContaBancaria, Movimento) dados(bool saida)
        {
            var sessao = FinDados.abrirCaixa(0m);
            Login.get.CaixaMov = sessao;
            new global::DAL.FilialDAL().save(Login.get.Filial);
            if ((BancoBLL.get(756)?.Codigo ?? 0) == 0) BancoBLL.save(new Banco { Codigo = 756, Nome = "BANCO 756" });
            var banco = new ContaBancaria { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "CONTA MOVIMENTO", Filial = Login.get.Filial, Banco = new Banco { Codigo = 756 }, Agencia = "3070", Conta = FinDados.codigo().ToString() };
            ContaBancariaBLL.saveTransaction(banco);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao(saida ? "VENDA" : "COMPRA", saida ? "S" : "E", saida ? Operacao.TIPO.VENDA : Operacao.TIPO.COMPRA);
            operacao.Financeiro = true;
            new global::DAL.OperacaoDAL().save(operacao);
            var mov = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (Tests.BLL.Mv.MovimentoDados.produto("BOLO"), 1m, 100m));
            (mov.Produtos[0].Valor_Final, mov.Cli_For, mov.Caixa, mov.Caixa_MovIde) = (100m, FinDados.pessoa("PESSOA BANCO", saida ? Cli_For.TIPO.CLIENTE : Cli_For.TIPO.FORNECEDOR), sessao.CaixaObj, sessao.Ide);
            MovimentoBLL.saveTransaction(mov);
            mov.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = mov.Ide, Tipo = saida ? "I" : "N", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now.Date, Valor = 100m, Conta_Corrente = banco });
            return (sessao, banco, mov);
        }

        static decimal saldo(ContaBancaria banco) => ContaBancariaMovBLL.list(banco, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today), 0).Sum(i => i.Valor);

        [Fact]
        public void a_sale_paid_by_bank_reversed_leaves_the_bank_as_before()
        {
            var (sessao, banco, venda) = dados(true);
            MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.DINHEIRO, false, false, true);
            Assert.Equal(100m, saldo(banco));
            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            Assert.Equal((0m, 0m), (saldo(banco), Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).ContaBancaria));
        }

        [Fact]
        public void a_purchase_paid_by_bank_reversed_leaves_the_bank_as_before()
        {
            var (sessao, banco, compra) = dados(false);
            MovimentoBLL.efetivarEntrada(compra, false, false, new global::Entity.Configs.Entrada_Config(), "1");
            Assert.Equal(-100m, saldo(banco));
            MovimentoBLL.desefetivarEntradaTransaction(MovimentoBLL.get(compra.Ide));
            Assert.Equal((0m, 0m), (saldo(banco), Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).ContaBancaria));
        }
    }
}

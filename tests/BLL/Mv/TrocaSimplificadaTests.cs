using System;
using BLL;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The simplified exchange (TrocaSimplificadaUI): a returned item goes on the exchange as an
    /// entry line at the price paid in the sale when given, else at the price typed; no quantity
    /// is refused; the exchange is saved only against a sale and with a price table.
    /// </summary>
    [Collection("ArqID.txt")]
    public class TrocaSimplificadaTests
    {
        [Fact]
        public void a_returned_item_enters_at_the_price_paid_and_the_exchange_needs_its_sale_and_table()
        {
            var vendedor = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var caneta = MovimentoDados.produto("CANETA");
            var troca = new Movimento();
            troca.initMovimentoForTroca(Login.get.copyFilial, MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE), new Cli_For(), vendedor,
                new global::Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel());
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };

            Assert.Throws<ExceptionFP>(() => MovimentoBLL.addTradeItem(troca, caneta, vendedor, 0, 5m, tabela, null, 0, null));
            var digitado = MovimentoBLL.addTradeItem(troca, caneta, vendedor, 2m, 5m, tabela, null, 0, null);
            var daVenda = MovimentoBLL.addTradeItem(troca, caneta, vendedor, 1m, 5m, tabela, null, 4.5m, null);
            troca.calcTotais();

            Assert.Equal(Movimento_Produto.TIPO.ENTRADA.toStringDescription(), digitado.Tipo);
            Assert.Equal(10m, digitado.Valor_Total);
            Assert.Equal(4.5m, daVenda.Valor_Total);
            Assert.Equal(2, troca.ProdutosOnlyEntradaSaida.Count);
            Assert.Equal(14.5m, troca.Total_Final);

            var venda = new Movimento { Ide = Guid.NewGuid() };
            Assert.Throws<ExceptionFP>(() => MovimentoBLL.validSaveTroca(new Movimento(), tabela));
            Assert.Throws<ExceptionFP>(() => MovimentoBLL.validSaveTroca(venda, null));
            MovimentoBLL.validSaveTroca(venda, tabela);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Tests.BLL.Mv;
using Util.Extensions;
using Xunit;
using TipoEntrega = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator;

namespace Tests.BLL.Com
{
    /// <summary>
    /// What a sale of SaidaUI leaves beside it: the coupons of the branch's raffle (SorteioUI) when
    /// it is posted, and its customer's ordered items (SaidaUIEncomenda), listed by the purchase
    /// entry's "Produtos encomendados" (EntradaUIProdutosEncomenda).
    /// </summary>
    [Collection("ArqID.txt")]
    public class CupomEncomendaTests
    {
        /// <summary>
        /// A raffle of one coupon per 100.00, a sale of 250.00 to a customer paid in
        /// cash and posted (fechamentoVenda): 2 coupons; reversed (callDesefetivar): none left.
        /// </summary>
        [Fact]
        public void a_posted_sale_gets_its_raffle_coupons_and_its_reversal_cancels_them()
        {
            Login.get.CaixaMov = Tests.BLL.Fin.FinDados.abrirCaixa(0m);
            // MibeVio's login loads no Gourmet settings (the Gourmet gives no coupons).
            Login.get.Gourmet = null;
            var sorteio = new Sorteio { Ide = Guid.NewGuid(), Nome = "SORTEIO", Descricao = "UM CUPOM A CADA 100", DataInicio = DateTime.Today, DataFim = DateTime.Today, ValorMinimo = 100m };
            SorteioBLL.saveTransaction(sorteio);
            var operacao = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Financeiro = true;
            var venda = MovimentoDados.movimento(operacao, (MovimentoDados.produto("TV"), 1m, 250m));
            (venda.Produtos[0].Valor_Final, venda.Cli_For, venda.Caixa) = (250m, Tests.BLL.Fin.FinDados.pessoa("CLIENTE SORTEIO", Cli_For.TIPO.CLIENTE), Login.get.CaixaMov.CaixaObj);
            MovimentoBLL.saveTransaction(venda);
            venda.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Today, Valor = 250m });

            MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.DINHEIRO, false, false, true);
            Assert.Equal(2, MovimentoSorteioBLL.getCuponsByMovimento(venda.Ide, sorteio.Ide));
            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            Assert.Equal(0, MovimentoSorteioBLL.getCuponsByMovimento(venda.Ide, sorteio.Ide));
        }

        /// <summary>
        /// LAPIS 1 and BORRACHA 3 of a sale, both ordered (SaidaUIEncomenda): the
        /// LAPIS line removed (SaidaUI_Itens), only BORRACHA is listed; the sale posted and reversed
        /// (callDesefetivar), nothing is.
        /// </summary>
        [Fact]
        public void an_ordered_item_leaves_the_list_when_its_line_is_removed_or_its_sale_reversed()
        {
            var loja = new ComercialLoja();
            var (lapis, borracha) = (loja.produto("LAPIS"), loja.produto("BORRACHA"));
            var venda = loja.venda((lapis, 1m, 2m), (borracha, 3m, 1m));
            MovimentoProdutoEncomendaBLL.fillMovimentoProdutoEncomenda(venda);
            var linhas = venda.ProdutosOnlyEntradaSaida.ToList();
            MovimentoProdutoEncomendaBLL.createListEncomenda(venda, linhas, "JOAO", "", TipoEntrega.Entrega.toInt(), DateTime.Today.AddDays(5));
            MovimentoProdutoEncomendaBLL.saveProdutosEncomendadosList(linhas, new List<Movimento_Produto>(), new List<Movimento_Produto>());
            var entrada = MovimentoDados.movimento(MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA), (lapis, 1m, 1m), (borracha, 1m, 1m));
            Func<IEnumerable<Guid>> encomendados = () => MovimentoProdutoEncomendaBLL.listProdutosEncomendadosToEntrada(entrada.Produtos).Select(i => i.Produto__Ide);

            MovimentoBLL.removeProdutoSaida(venda, 1);
            Assert.Equal(new[] { borracha.Ide }, encomendados());
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Movimento_Financeiro.TIPO.TROCO, false);
            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            Assert.Empty(encomendados());
        }
    }
}

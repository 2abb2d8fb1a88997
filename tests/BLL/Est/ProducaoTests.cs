using System;
using System.Linq;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// A production order (Ordem_ProducaoUI): saved with its inputs, then posted, the finished
    /// product comes into stock and the inputs go out.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProducaoTests
    {
        static Produto produto(string nome, decimal estoque)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
            var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
            atual.Qtde = estoque;
            Estoque_AtualBLL.save(atual);
            return p;
        }

        static decimal estoque(Produto p) => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde;

        /// <summary>The order of qtde of the product from its inputs: addInsumo for each input, saveForm, then efetivaForm.</summary>
        internal static Movimento produzir(Produto produto, decimal qtde, params (Produto insumo, decimal qtde)[] insumos)
        {
            var producao = new Producao();
            foreach (var (insumo, qtdeInsumo) in insumos)
                producao.AddInsumo(new ProducaoProduto { Produto = insumo, Qtde = qtdeInsumo, Tipo = ProducaoProduto.TIPO.PRODUCAO_INSUMO.toStringDescription(), Linha = producao.getNextLinhaInsumo() });
            void setSaveProperties(Producao.STATUS status)
            {
                producao.StatusProducao = producao.Status = status.toInt();
                producao.DataProducao = DateTime.Now.Date;
                producao.Qtde = producao.QtdeEstimada = producao.QtdeProduzida = qtde;
                producao.Produto = produto;
                producao.Tipo = Producao.TIPO.ORDEM_PRODUCAO.toInt();
                producao.Filial__Codigo = Login.get.Filial.Codigo;
            }
            setSaveProperties(Producao.STATUS.PREFABRICACAO);
            ProducaoBLL.saveTransaction(producao);
            setSaveProperties(Producao.STATUS.CONCLUIDA);
            return ProducaoBLL.efetivarTransaction(producao);
        }

        [Fact]
        public void a_posted_production_moves_the_product_and_its_inputs()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var bolo = produto("BOLO", 0m);
            var farinha = produto("FARINHA", 20m);
            var ovo = produto("OVO", 30m);

            produzir(bolo, 3m, (farinha, 2m), (ovo, 3m));

            Assert.Equal((3m, 18m, 27m), (estoque(bolo), estoque(farinha), estoque(ovo)));
        }

        /// <summary>
        /// Issue 83 item 3: BOLO (manufactured) 2 made today from 4 FARINHA, 10 of each at branch
        /// 1 before (stock 12 / 6); the stock report's Modelo P7 for yesterday gives the 10 of each.
        /// </summary>
        [Fact]
        public void the_p7_book_for_yesterday_shows_the_stock_before_todays_production_order()
        {
            TransferenciaTests.entrar();
            var (bolo, farinha) = (TransferenciaTests.produto("BOLO", fabricado: true), TransferenciaTests.produto("FARINHA"));

            produzir(bolo, 2m, (farinha, 4m));

            Assert.Equal((12m, 6m), (estoque(bolo), estoque(farinha)));
            Assert.Equal((10m, 10m), (TransferenciaTests.p7(1, bolo), TransferenciaTests.p7(1, farinha)));
        }

        /// <summary>
        /// ComposicaoUI's disaggregation of 10 units at an estimated 1000.00 into two final
        /// products (40 % and 60 % of quantity and cost), as its fillGrid spreads the cost: each
        /// line's "Custo calculado" is its share, 400.00 and 600.00.
        /// </summary>
        [Fact]
        public void a_disaggregations_final_products_show_their_share_of_the_estimated_cost()
        {
            var composicao = new ProdutoComposicao { Tipo = ProdutoComposicao.TIPO.Desagregacao.toInt() };
            foreach (var perc in new[] { 40m, 60m })
                composicao.AddInsumo(new ProdutoInsumo { Produto = new Produto(), Qtde = perc, CustoPercentual = perc, Tipo = ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt(), Linha = composicao.getNextLinha() });
            ProdutoComposicaoBLL.updateQtdeDesagregacao(composicao, 10);
            ProdutoComposicaoBLL.updateCustoDesagregacao(composicao, 1000);
            Assert.Equal(new[] { 400m, 600m }, composicao.ProdutosFinaisAtivos.Select(i => i.CustoCalculado));
        }
    }
}

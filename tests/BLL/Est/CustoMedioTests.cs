using System;
using BLL;
using BLL.Configs;
using DAL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The average cost a posted purchase leaves on the default average-cost table
    /// (EntradaUI_Pagamento): a stock count between two purchases at the same cost is no purchase.
    /// </summary>
    [Collection("ArqID.txt")]
    public class CustoMedioTests
    {
        static (TabelaPreco medio, Operacao compra) entrar(int filial = 0)
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: filial);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            var medio = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO MEDIO", Custo = true };
            new TabelaPrecoDAL().save(custo);
            new TabelaPrecoDAL().save(medio);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            Login.get.TabelaPrecoConfig.TabelaPadraoCustoMedio = medio.Ide;
            var compra = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            compra.Estoque = true;
            return (medio, compra);
        }

        static Movimento comprar(Operacao compra, Produto produto, decimal qtde, decimal unitario)
        {
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra, (produto, qtde, unitario));
            entrada.Produtos[0].Valor_Final = qtde * unitario;
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
            MovimentoBLL.efetivarEntrada(entrada, false, false, new global::Entity.Configs.Entrada_Config(), "123");
            return entrada;
        }

        [Fact]
        public void a_count_between_purchases_leaves_the_average_cost()
        {
            var (medio, compra) = entrar();
            var a = Tests.BLL.Mv.MovimentoDados.produto("A");
            comprar(compra, a, 10m, 6m);
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            MovimentoBLL.addInventoryItem(contagem, a, 10m, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR);
            MovimentoBLL.efetivarContagemTransaction(contagem);
            comprar(compra, a, 10m, 6m);

            Assert.Equal(20m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, a).Qtde);
            Assert.Equal(6m, ProdutoPrecoBLL.get(a.Ide, medio.Ide).Preco);
        }

        /// <summary>
        /// 10 x 5.00 bought at branch 1, 3 sent to branch 2 (TransferenciaUI, no price), 4 x 7.00
        /// bought at branch 2: the average written there is over its 7 by the purchases only, and
        /// the last purchase (ProdutosUI_ComposicaoPreco) is no transfer.
        /// </summary>
        [Fact]
        public void a_received_transfer_is_no_purchase_for_the_average_cost()
        {
            var (medio, compra) = entrar(1);
            foreach (int codigo in new[] { 1, 2 })
                if (FilialBLL.get(codigo).Codigo == 0)
                    FilialBLL.save(new Filial { Codigo = codigo, Nome = "LOJA " + codigo }, create: true);
            var a = Tests.BLL.Mv.MovimentoDados.produto("A");
            comprar(compra, a, 10m, 5m);
            var transferencia = new Transferencia { Origem = Login.get.copyFilial, Destino = FilialBLL.get(2), Data = DateTime.Now, Funcionario__Ide = Login.get.User.Ide };
            TransferenciaBLL.addItem(transferencia, ProdutoBLL.getAllCodigoForMovimento(a.Codigo), Transferencia_ConfigBLL.get(), 3m, 0m);
            TransferenciaBLL.saveTransaction(transferencia, true);
            TransferenciaBLL.efetivarTransaction(transferencia);
            Assert.Equal(10m, Movimento_ProdutoBLL.getLastCompra(a.Codigo).Qtde);

            Login.get.Filial = FilialBLL.get(2);
            comprar(compra, a, 4m, 7m);
            Assert.Equal(6.14m, ProdutoPrecoBLL.get(a.Ide, medio.Ide).Preco);
        }

        /// <summary>
        /// LEITE 10 x 5.00 bought, 2 returned by a customer at 9.00 (EntradaUI with a customer
        /// return operation, the exchange's kind too), 5 x 6.00 bought: the last purchase is no
        /// return and the average is over the two purchases only, 80.00 / 15 (it was 98.00 / 17).
        /// </summary>
        [Fact]
        public void a_customer_return_is_no_purchase_for_the_average_cost()
        {
            var (medio, compra) = entrar();
            var devolucao = Tests.BLL.Mv.MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE);
            devolucao.Estoque = true;
            var leite = Tests.BLL.Mv.MovimentoDados.produto("LEITE");
            comprar(compra, leite, 10m, 5m);
            comprar(devolucao, leite, 2m, 9m);
            Assert.Equal(10m, Movimento_ProdutoBLL.getLastCompra(leite.Codigo).Qtde);

            comprar(compra, leite, 5m, 6m);
            Assert.Equal(5.33m, ProdutoPrecoBLL.get(leite.Ide, medio.Ide).Preco);
        }

        /// <summary>
        /// CLIPE 10 x 2.00 less 5.00, ST retained 5.40 on a base of 30.00, saved on the entry
        /// screen (EntradaUI.saveForm) under a purchase with no financial step, which the payment
        /// window refuses, with "ignore the discount in the cost" set (Entrada_Config): posted on
        /// save as the payment window posts: stock 10, cost 2.00, average 2.54 and the last
        /// purchase's ST 3.00 / 0.54 (it was stock 0, not posted; then cost 1.50, average 2.04 and
        /// no last purchase).
        /// </summary>
        [Fact]
        public void a_purchase_without_a_financial_step_is_posted_on_save_with_the_entry_settings()
        {
            var (medio, compra) = entrar(70000 + new Random().Next(9999));
            global::BLL.Configs.Entrada_ConfigBLL.save(new global::Entity.Configs.Entrada_Config { IgnorarDescontoCusto = true, ImplementaImpostoRetidoProduto = (int)global::Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.ComportamentoSaveDadoUltimaCompraEnumerator.TodasFiliais });
            var clipe = Tests.BLL.Mv.MovimentoDados.produto("CLIPE");
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra, (clipe, 10m, 2m));
            var item = entrada.Produtos[0];
            (item.Desc_Valor, item.Valor_Final, item.Base_ICMS_ST, item.Valor_ICMS_ST) = (5m, 15m, 30m, 5.4m);
            MovimentoBLL.saveEntradaTransaction(entrada, new System.Collections.Generic.List<Guid>());

            Assert.Equal(10m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, clipe).Qtde);
            Assert.Equal((2m, 2.54m), (ProdutoPrecoBLL.get(clipe.Ide, Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo).Preco, ProdutoPrecoBLL.get(clipe.Ide, medio.Ide).Preco));
            var ultima = ProdutoUltimaCompraBLL.get(clipe.Ide);
            Assert.Equal((3m, 0.54m), (ultima.BaseStRetido, ultima.ValorIcmsStRetido));
        }

        /// <summary>
        /// PAPEL 6 x 4.00 bought and the entry reversed as EntradaUI does it (the movement the
        /// payment window read back): no stock is left and the average stays 4.00 (it was 0.00).
        /// </summary>
        [Fact]
        public void a_reversed_purchase_that_leaves_no_stock_keeps_the_average_cost()
        {
            var (medio, compra) = entrar();
            new FilialDAL().save(Login.get.Filial);
            new OperacaoDAL().save(compra);
            var papel = Tests.BLL.Mv.MovimentoDados.produto("PAPEL");
            var entrada = comprar(compra, papel, 6m, 4m);
            Assert.Equal(4m, ProdutoPrecoBLL.get(papel.Ide, medio.Ide).Preco);

            MovimentoBLL.desefetivarEntradaTransaction(MovimentoBLL.get(entrada.Ide));
            Assert.Equal(0m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, papel).Qtde);
            Assert.Equal(4m, ProdutoPrecoBLL.get(papel.Ide, medio.Ide).Preco);
        }

        /// <summary>
        /// LAPIS at a cost of 4.00 with stock -10, an entry of 4 x 5.00 saved, reopened
        /// (Entradas_View: MovimentoBLL.get) and posted by the payment window: cost 5.00 and
        /// average 5.00 (the cost, stock being below zero), as posted when made (it was 0.00).
        /// </summary>
        [Fact]
        public void a_reopened_purchase_posted_leaves_the_average_cost()
        {
            var (medio, compra) = entrar();
            new FilialDAL().save(Login.get.Filial);
            new OperacaoDAL().save(compra);
            var lapis = Tests.BLL.Mv.MovimentoDados.produto("LAPIS");
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = lapis.Ide, Produto__Codigo = lapis.Codigo, TabelaPreco__Ide = Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo, Preco = 4m });
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, lapis);
            estoque.Qtde = -10m;
            Estoque_AtualBLL.save(estoque);
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra, (lapis, 4m, 5m));
            entrada.Produtos[0].Valor_Final = 20m;
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);

            MovimentoBLL.efetivarEntrada(MovimentoBLL.get(entrada.Ide), false, false, new global::Entity.Configs.Entrada_Config(), "123");

            Assert.Equal((5m, 5m), (ProdutoPrecoBLL.get(lapis.Ide, Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo).Preco, ProdutoPrecoBLL.get(lapis.Ide, medio.Ide).Preco));
        }
    }
}

using System;
using BLL;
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
        [Fact]
        public void a_count_between_purchases_leaves_the_average_cost()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            var medio = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO MEDIO", Custo = true };
            new TabelaPrecoDAL().save(custo);
            new TabelaPrecoDAL().save(medio);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            Login.get.TabelaPrecoConfig.TabelaPadraoCustoMedio = medio.Ide;
            var a = Tests.BLL.Mv.MovimentoDados.produto("A");
            var compra = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            compra.Estoque = true;
            void comprar()
            {
                var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra, (a, 10m, 6m));
                MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
                MovimentoBLL.efetivarEntrada(entrada, false, false, new global::Entity.Configs.Entrada_Config(), "123");
            }

            comprar();
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            MovimentoBLL.addInventoryItem(contagem, a, 10m, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR);
            MovimentoBLL.efetivarContagemTransaction(contagem);
            comprar();

            Assert.Equal(20m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, a).Qtde);
            Assert.Equal(6m, ProdutoPrecoBLL.get(a.Ide, medio.Ide).Preco);
        }
    }
}

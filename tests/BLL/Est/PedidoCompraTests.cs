using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Parameters;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The purchase order screen (PedidoUI) adds a product with its purchases and sales of the
    /// period (last month to today, as the screen opens).
    /// </summary>
    [Collection("ArqID.txt")]
    public class PedidoCompraTests
    {
        [Fact]
        public void a_product_added_to_the_order_shows_its_purchases_and_sales()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var leite = Tests.BLL.Mv.MovimentoDados.produto("LEITE");
            foreach (var (nome, es, tipo, qtde) in new[] { ("COMPRA", "E", Operacao.TIPO.COMPRA, 7m), ("VENDA", "S", Operacao.TIPO.VENDA, 3m) })
            {
                var m = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao(nome, es, tipo), (leite, qtde, 2m));
                m.Efetivado = true;
                m.Efetivado_Data = DateTime.Today;
                MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }

            var parameter = new PedidoParameter(new DateRangeVr(DateTime.Now.AddMonths(-1).Date, DateTime.Now.Date), new global::Entity.Configs.Pedido_Config(), new List<Movimento>(), new Cli_For(), false, false);
            var item = Assert.Single(MovimentoPedidoWrapperBLL.addProdutoPedido(new List<Produto> { leite }, parameter));
            Assert.Equal((7m, 3m), (item.Movimentos_Compra.Sum(i => i.Qtde), item.Movimentos_Venda.Sum(i => i.Qtde)));
        }
    }
}

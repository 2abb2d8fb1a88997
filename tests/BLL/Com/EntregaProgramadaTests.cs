using System;
using BLL;
using DAL;
using Entity;
using Entity.Parameter;
using Util.Collections;
using Util.Extensions;
using Xunit;
using TipoDataEntrega = Entity.Enumerators.MovimentoProdutoEntregaEnumerators.TipoDataMovimentoProdutoEntregaEnumerator;
using TipoEntrega = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator;

namespace Tests.BLL.Com
{
    /// <summary>
    /// A posted sale's items scheduled for delivery (EntregaProgramadaUIInformarDetalhe:
    /// toMovimentoProdutoEntrega, alterarEntrega, confirmarTela) are listed by the delivery
    /// administration (EntregaProgramadaUIAdministrar.fillGrid) by their delivery date. An item
    /// without grade points at the empty grade, colour and size rows the list joins, made here as
    /// the database the code was written for holds them.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EntregaProgramadaTests
    {
        [Fact]
        public void a_scheduled_delivery_of_a_posted_sale_is_listed_by_its_delivery_date()
        {
            var loja = new ComercialLoja();
            var venda = loja.venda((loja.produto("SOFA"), 2m, 900m));
            MovimentoBLL.efetivarSaidaTransaction(venda, Movimento_Financeiro.TIPO.TROCO, false);
            var entrega = DateTime.Today.AddDays(3);

            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, entrega, TipoEntrega.Entrega.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);

            var lista = MovimentoProdutoEntregaBLL.listForAdministrarEntrega(new EntregaProgramadaAdministrarParameter
            {
                TipoData = TipoDataEntrega.Prevista.toInt(), DateRangeFiltro = new DateRangeVr(entrega, entrega), Cliente = loja.Cliente
            });

            var item = Assert.Single(lista);
            Assert.Equal((venda.Ide, 2m, entrega), (item.Movimento__Ide, item.Qtde, item.DataEntrega));
        }
    }
}

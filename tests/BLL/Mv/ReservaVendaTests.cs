using System;
using BLL;
using Entity;
using Util.Exceptions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// A reservation turned into a sale (SaidaUI.callTransformaReservaVenda) by a user whose group
    /// holds the right to do so: the return entry and the new sale are saved, the reservation is
    /// closed under the write-off operation. Without the right it is refused.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ReservaVendaTests
    {
        [Fact]
        public void a_saved_reservation_becomes_a_new_sale_of_its_items()
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: false);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var caneta = MovimentoDados.produto("CANETA");
            var reserva = MovimentoDados.movimento(MovimentoDados.operacao("RESERVA", "S", Operacao.TIPO.RESERVA), (caneta, 3m, 4m));
            MovimentoBLL.saveTransaction(reserva, validarEstoque: false);
            // The reservation took its items out of stock.
            reserva.EfetivadoEstoque = true;
            Estoque_AtualBLL.inventoryAdjustment(reserva, reserva.Produtos[0], false, true, true);
            Assert.Equal(-3m, Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo, caneta));
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            var retorno = MovimentoDados.operacao("RETORNO RESERVA", "E", Operacao.TIPO.RETORNO_RESERVA);
            var baixa = MovimentoDados.operacao("BAIXA RESERVA", "S", Operacao.TIPO.BAIXA_RESERVA);

            Assert.Throws<ExceptionFP>(() => MovimentoReservaBLL.changeReservaToVenda(reserva, venda, retorno, baixa));

            PermissaoBLL.save(new Permissao { Grupo__Ide = usuario.Permissao_Grupo.Ide, Permissao_Id = Tela.TransformarReservaVenda.Codigo, Permitir = true });
            var nova = MovimentoReservaBLL.changeReservaToVenda(reserva, venda, retorno, baixa);

            var lida = MovimentoBLL.get(nova.Ide);
            Assert.Equal(venda.Ide, lida.Operacao.Ide);
            Assert.Equal(reserva.Ide, lida.MovimentoRelacionadoPai__Ide);
            Assert.False(lida.isEfetivado());
            var item = Assert.Single(lida.ProdutosOnlyEntradaSaida);
            Assert.Equal((caneta.Ide, 3m, 12m), (item.Produto.Ide, item.Qtde, item.Valor_Total));
            Assert.Equal(baixa.Ide, MovimentoBLL.get(reserva.Ide).Operacao.Ide);
            // The return entry gave the reserved stock back.
            Assert.Equal(0m, Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo, caneta));
        }
    }
}

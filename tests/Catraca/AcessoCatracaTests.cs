using System;
using BLL;
using DAL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.Catraca
{
    /// <summary>
    /// The turnstile's access decision (CatracaTopDataBLL.validaAcesso) on the SQL Server stand-in:
    /// a card whose tab still has an open sale is refused, a card whose sale was closed turns.
    /// </summary>
    [Collection("ArqID.txt")]
    public class AcessoCatracaTests
    {
        [Fact]
        public void a_card_with_an_open_sale_is_refused_and_one_whose_sale_is_closed_passes()
        {
            Tests.BLL.Core.CoreLogin.entrar(true);
            string aberto = comanda(Movimento_Mesa.STATUS_MESA.Aberto);
            string fechado = comanda(Movimento_Mesa.STATUS_MESA.Fechado);

            Assert.True(Movimento_MesaBLL.comandaIsNotCadastradaOrExistsAnyMovimentoAberto(aberto));
            Assert.False(Movimento_MesaBLL.comandaIsNotCadastradaOrExistsAnyMovimentoAberto(fechado));
        }

        /// <summary>A tab with its turnstile card and one sale in the given state.</summary>
        private static string comanda(Movimento_Mesa.STATUS_MESA status)
        {
            var mesa = new Mesa { Ide = Guid.NewGuid(), Numero = Livre.codigo("Mesa.Numero", 1, 9998), CodigoCatraca = Guid.NewGuid().ToString("N").Substring(0, 20), Filial__Codigo = Login.get.Filial.Codigo };
            new MesaDAL().save(mesa);
            new Movimento_MesaDAL().save(new Movimento_Mesa { Ide = Guid.NewGuid(), Mesa = mesa, StatusMesa = status.toInt(), Data_Abertura = DateTime.Now });
            return mesa.CodigoCatraca;
        }
    }
}

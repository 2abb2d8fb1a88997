using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Configs;
using Util.Extensions;
using Xunit;

namespace Tests.Gourmet
{
    /// <summary>The Gourmet's jobs on a table, through the BLL calls its screens make, in their order.</summary>
    [Collection("ArqID.txt")]
    public class MesaTests
    {
        /// <summary>
        /// A table opened with the cover charge per person (Mesa_View.habilitaCouvert), a dish and
        /// drinks, paid in cash (RecebimentoUI.efetuaPagamentoBD) and concluded
        /// (concluirRecebimentos): the sale is posted with its change, the table free.
        /// </summary>
        [Fact]
        public void a_table_with_cover_charge_paid_in_cash_is_posted_and_the_table_freed()
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Tipo_Cobranca_Couvert = Gourmet_Config.TIPO_COBRANCA_COUVERT.PorPessoa.toInt();
            Movimento_MesaBLL.setupCouvert(loja.Couvert, Login.get.User);
            var mesa = loja.mesa();

            var mov = loja.abrirMesa(mesa, pessoas: 3, qtdePrato: 2, qtdeBebida: 2);
            Assert.True(Movimento_MesaBLL.verificaMesaAberta(mesa));
            // 2 x 30.00 + 2 x 6.50 + 3 x 5.00 (cover per person) = 88.00
            Assert.Equal(88.00m, mov.Total_Final);

            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, 100.00m, true, 0, false, false);
            MovimentoBLL.saveTransaction(mov);
            // RecebimentoUI.ajustaTroco: the change of paid minus total.
            MovimentoBLL.createTroco(mov, 100.00m - mov.Total_Final, true);
            var movDesmembrado = new Movimento();
            MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new List<Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);

            Assert.True(MovimentoBLL.isEfetivadoDb(mov.Ide));
            Assert.False(Movimento_MesaBLL.verificaMesaAberta(mesa));
            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(88.00m, gravado.Total_Final);
            Assert.Equal(12.00m, gravado.FinanceiroOnlyAtivos.Where(i => i.isTroco()).Sum(i => i.Valor));
            Assert.Equal(138.00m, Financeiro_Caixa_MovBLL.getSaldo(loja.CaixaMov.Ide).Dinheiro);
        }
    }
}

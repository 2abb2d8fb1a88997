/*
 * Scheduled-delivery tests all follow one sequence. A ComercialLoja supplies the customer, branch,
 * sale operation and products, and a sale is built from them. toMovimentoProdutoEntrega turns the
 * sale's items into delivery rows, alterarEntrega sets their date and type, and confirmarTela
 * stores them against the sale. Each test then reads the result back through a query of the
 * delivery or product screens, filtered by the shop's customer and a one-day range so only its own
 * rows return. xUnit's Collection attribute runs these tests one after another with the others of
 * that named collection.
 */
using System;
using System.Collections.Generic;
using BLL;
using DAL;
using Entity;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;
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
            // Two units of one product, so the listing below has one row with quantity 2.
            var venda = loja.venda((loja.produto("SOFA"), 2m, 900m));
            // Here the sale is posted before its deliveries are scheduled; the last test schedules
            // first and posts after.
            MovimentoBLL.efetivarSaidaTransaction(venda, Movimento_Financeiro.TIPO.TROCO, false);
            // The same date is both the start and end of the filter below, so the row matches only
            // if alterarEntrega stored exactly this day.
            var entrega = DateTime.Today.AddDays(3);

            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, entrega, TipoEntrega.Entrega.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);

            // TipoData Prevista makes the range apply to the expected delivery date.
            var lista = MovimentoProdutoEntregaBLL.listForAdministrarEntrega(new EntregaProgramadaAdministrarParameter
            {
                TipoData = TipoDataEntrega.Prevista.toInt(), DateRangeFiltro = new DateRangeVr(entrega, entrega), Cliente = loja.Cliente
            });

            var item = Assert.Single(lista);
            // Comparing one tuple checks the sale, quantity and date together.
            Assert.Equal((venda.Ide, 2m, entrega), (item.Movimento__Ide, item.Qtde, item.DataEntrega));
        }

        [Fact]
        public void a_unit_returned_to_stock_adds_one_and_a_pending_unit_cleared_takes_it_away()
        {
            var loja = new ComercialLoja();
            // The sale operation is saved with stock movement on, so posting and the later steps
            // change Estoque_Atual.
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var sofa = loja.produto("SOFA");
            var venda = loja.venda((sofa, 3m, 900m));
            MovimentoBLL.efetivarSaidaTransaction(venda, Movimento_Financeiro.TIPO.TROCO, false);
            var entrega = DateTime.Today.AddDays(3);
            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, entrega, TipoEntrega.Entrega.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);
            var filtro = new EntregaProgramadaAdministrarParameter { TipoData = TipoDataEntrega.Prevista.toInt(), DateRangeFiltro = new DateRangeVr(entrega, entrega), Cliente = loja.Cliente };
            // The assertion expects the fresh product to start at zero, so selling 3 leaves -3.
            Assert.Equal(-3m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa).Qtde);

            // "Retornar item" then "Baixar pendente" of the delivery administration, one unit each.
            var item = Assert.Single(MovimentoProdutoEntregaBLL.listForAdministrarEntrega(filtro));
            // QtdeMovimentar is a string, as typed in the grid; "1" moves a single unit.
            item.QtdeMovimentar = "1";
            MovimentoProdutoEntregaBLL.retornarItemParaEstoqueTransaction(new List<AdministrarEntregaProgramadaViewModel> { item });
            // Returning one unit: -3 + 1 = -2.
            Assert.Equal(-2m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa).Qtde);
            // A purchase of a sofa (EntradaUIProdutoPendenteEntregaProgramada) shows the unit waiting for it.
            var compra = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA), (sofa, 1m, 500m));
            var pendente = Assert.Single(MovimentoProdutoEntregaBLL.listEntregasPendentesAoDarEntrada(compra));
            // The returned unit is now pending reservation against the same sale item.
            Assert.Equal((venda.Sequencia, 1m), (pendente.Sequencia, pendente.QtdePendenteReservar));

            // The grid row is read again because the return changed it.
            item = Assert.Single(MovimentoProdutoEntregaBLL.listForAdministrarEntrega(filtro));
            item.QtdeMovimentar = "1";
            MovimentoProdutoEntregaBLL.baixarPendencias(new List<AdministrarEntregaProgramadaViewModel> { item });
            // Clearing the pending unit takes the returned unit back: -2 - 1 = -3.
            Assert.Equal(-3m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa).Qtde);
        }

        /// <summary>
        /// "Alterar selecionados" of the delivery administration with only a date chosen: the
        /// window sends TipoEntregaProgramada.Programada for no type, so each row keeps its own
        /// (a pickup stays a pickup); with neither chosen the change is refused.
        /// </summary>
        [Fact]
        public void alterar_selecionados_with_only_a_date_keeps_each_rows_type_and_with_nothing_is_refused()
        {
            var loja = new ComercialLoja();
            // Two products, so two delivery rows whose types can differ.
            var venda = loja.venda((loja.produto("SOFA"), 1m, 900m), (loja.produto("MESA"), 1m, 500m));
            MovimentoBLL.efetivarSaidaTransaction(venda, Movimento_Financeiro.TIPO.TROCO, false);
            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, DateTime.Today.AddDays(3), TipoEntrega.Entrega.toInt());
            // Only the second row becomes a pickup; the first stays a delivery.
            MovimentoProdutoEntregaBLL.alterarEntrega(new List<MovimentoProdutoEntrega> { entregas[1] }, DateTime.Today.AddDays(3), TipoEntrega.Retirada.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);
            var nova = DateTime.Today.AddDays(5);
            // The local function repeats the administration query for a single day, so rows can be
            // looked up before and after the move.
            List<AdministrarEntregaProgramadaViewModel> lista(DateTime data) => MovimentoProdutoEntregaBLL.listForAdministrarEntrega(new EntregaProgramadaAdministrarParameter
            {
                TipoData = TipoDataEntrega.Prevista.toInt(), DateRangeFiltro = new DateRangeVr(data, data), Cliente = loja.Cliente
            });
            // Programada is the value the window sends when no delivery type is chosen.
            var semTipo = global::Entity.Enumerators.MovimentoProdutoEntregaEnumerators.TipoEntregaProgramadaEnumerator.Programada.toInt();

            // Every row listed on day 3 is moved to day 5.
            MovimentoProdutoEntregaBLL.alterarEntregaAndSave(lista(DateTime.Today.AddDays(3)), nova, semTipo);

            // Sorting removes dependence on row order. The expected list puts Entrega first, so
            // this relies on its value being lower than Retirada's.
            var tipos = lista(nova).ConvertAll(i => i.TipoEntrega);
            tipos.Sort();
            Assert.Equal(new List<int> { TipoEntrega.Entrega.toInt(), TipoEntrega.Retirada.toInt() }, tipos);
            // The default date stands for no date chosen; with no type either, ExceptionFP is
            // expected.
            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => MovimentoProdutoEntregaBLL.alterarEntregaAndSave(lista(nova), global::Util.Tool.getDefaultDateTime(), semTipo));
        }

        /// <summary>
        /// The product details' "Mais detalhes" (ProdutoSearchUIDetalhes, F7): the branch's row
        /// with what its posted sales still have to deliver.
        /// </summary>
        [Fact]
        public void mais_detalhes_shows_what_is_scheduled_for_delivery()
        {
            var loja = new ComercialLoja();
            var sofa = loja.produto("SOFA");
            // The stock row is read and saved with 5, giving a known starting quantity.
            var estoque = Estoque_AtualBLL.get(loja.Filial.Codigo, sofa);
            estoque.Qtde = 5m;
            Estoque_AtualBLL.save(estoque);
            // The sale operation's stock flag is left as ComercialLoja made it; the assertion
            // expects stock to stay at 5 after posting.
            var venda = loja.venda((sofa, 2m, 900m));
            MovimentoBLL.efetivarSaidaTransaction(venda, Movimento_Financeiro.TIPO.TROCO, false);
            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, DateTime.Today.AddDays(3), TipoEntrega.Entrega.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);

            // An empty ProdutoGrade is passed for a product without grade.
            var detalhes = Estoque_AtualBLL.listEstoqueFiliaisMaisDetalhes(sofa, Estoque_AtualBLL.listEstoqueFiliais(sofa), new ProdutoGrade());
            // The predicate keeps only the shop's branch among those listed.
            var filial = Assert.Single(detalhes, i => i.Codigo__Filial == loja.Filial.Codigo);
            // 2 units are still to deliver from the sale, with the 5 in stock unchanged.
            Assert.Equal((5m, 2m), (filial.Estoque, filial.getQtde_EntregaProgramada));
        }

        /// <summary>
        /// Stock 4, 10 SOFA sold for delivery (informed before posting, the sale reopened from the
        /// list): posted 0 with 6 pending; reversed: 4 with none pending.
        /// </summary>
        [Fact]
        public void a_delivery_short_of_stock_leaves_the_rest_pending_and_its_reversal_gives_back_what_it_took()
        {
            var loja = new ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var sofa = loja.produto("SOFA");
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa);
            estoque.Qtde = 4m;
            Estoque_AtualBLL.save(estoque);
            // Delivery is informed on the unposted sale, before posting.
            var venda = loja.venda((sofa, 10m, 900m));
            var entregas = MovimentoProdutoEntregaBLL.toMovimentoProdutoEntrega(venda);
            MovimentoProdutoEntregaBLL.alterarEntrega(entregas, DateTime.Today.AddDays(3), TipoEntrega.Entrega.toInt());
            MovimentoProdutoEntregaBLL.confirmarTela(venda, entregas);
            (decimal, decimal) depois() => (Estoque_AtualBLL.get(Login.get.Filial.Codigo, sofa).Qtde, Assert.Single(MovimentoProdutoEntregaBLL.list(venda.Ide)).QtdePendenteReservar);

            // MovimentoBLL.get reloads the sale by its Ide, as reopening it from the list would.
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Movimento_Financeiro.TIPO.TROCO, false);
            // Only 4 of the 10 are in stock: 4 - 4 = 0 left, 10 - 4 = 6 pending.
            Assert.Equal((0m, 6m), depois());
            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            // The reversal gives back the 4 it took and clears the pending quantity.
            Assert.Equal((4m, 0m), depois());
        }
    }
}

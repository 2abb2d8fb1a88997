using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Configs;
using Util.Extensions;
using Xunit;
using COBRANCA = Entity.Configs.Gourmet_Config.COBRANCA_TAXA_ENTREGA;
using TIPO = Entity.MotivoCancelamento.TIPO_CANCELAMENTO;

namespace Tests.Gourmet
{
    /// <summary>The Gourmet's jobs on an order without a table: its delivery and its commission.</summary>
    [Collection("ArqID.txt")]
    public class VendaTests
    {
        /// <summary>
        /// The order made a delivery (Venda_RapidaUI.setMovimentoAsDelivery, with the value typed
        /// in SOLICITA_VALOR_DELIVERY or 0): the branch's fixed fee, or the typed one, is the
        /// order's freight and the order is a delivery in preparation.
        /// </summary>
        [Theory]
        [InlineData(COBRANCA.FIXA, 0, 7.00)]
        [InlineData(COBRANCA.SOLICITAR_VALOR, 9.50, 9.50)]
        public void a_delivery_carries_its_fee_as_freight(COBRANCA cobranca, decimal digitado, decimal taxa)
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega = cobranca.toInt();
            Login.get.Gourmet.Valor_Taxa_Entrega = 7.00m;
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);

            MovimentoBLL.setMovimentoAsDeliveryTransaction(mov, (Gourmet_Config.COBRANCA_TAXA_ENTREGA)Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega, digitado);

            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.True(gravado.isDelivery());
            Assert.Equal(Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO.toInt(), gravado.Delivery_Status);
            Assert.Equal(taxa, gravado.Valor_Frete);
            // 30.00 + 6.50 and the fee.
            Assert.Equal(36.50m + taxa, gravado.Total_Final);
        }

        /// <summary>
        /// R$ 10,00 typed for a product sold by price at 5.00 (InformarQuantidadeOrValorUI ->
        /// Venda_RapidaUI.addItem(10) -> lancaDemaisItens): 2 x 5.00.
        /// </summary>
        [Fact]
        public void a_value_typed_for_a_product_sold_by_price_is_its_quantity_at_the_price()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);

            var item = Movimento_MesaBLL.lancaDemaisItens(mov, loja.produto("ACAI", 5.00m, porPreco: true), Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 10, 0, 0, vendedor2: Login.get.Vendedor2);

            Assert.Equal((2m, 5.00m, 10.00m), (item.Qtde, item.Valor_Unit, item.Valor_Total));
        }

        /// <summary>
        /// "Comportamento ao gerenciar delivery" (Gourmet_ConfigUI's items Barra lateral 2, Full 1,
        /// Monitor de delivery 3) saved and read back, and what each delivery button opens by its
        /// own test: Mesa_View's "Delivery" the monitor for MONITOR_DELIVERY, else the counter sale,
        /// with the delivery panel for FULL (Venda_RapidaUI's constructor); the order screen's
        /// "Monitor Delivery" the monitor for VIA_MONITOR, else the panel. Full opened the monitor
        /// from both, and the counter sale's panel never opened.
        /// </summary>
        [Fact]
        public void each_delivery_behaviour_saved_opens_what_it_names_from_both_buttons()
        {
            new GourmetLoja();
            (string, string) abre(int item)
            {
                Login.get.Gourmet.ComportamentoGerenciarDelivery = item;
                global::BLL.Configs.Gourmet_ConfigBLL.save(Login.get.Gourmet);
                int lido = global::BLL.Configs.Gourmet_ConfigBLL.get().ComportamentoGerenciarDelivery;
                return (lido.Equals(Gourmet_Config.COMPORTAMENTO_GERENCIAR_DELIVERY.MONITOR_DELIVERY.toInt()) ? "monitor" : lido.Equals(Gourmet_Config.COMPORTAMENTO_GERENCIAR_DELIVERY.FULL.toInt()) ? "venda com painel" : "venda",
                    lido.Equals(Gourmet_Config.COMPORTAMENTO_GERENCIAR_DELIVERY.VIA_MONITOR.toInt()) ? "monitor" : "painel");
            }
            Assert.Equal(("venda com painel", "painel"), abre(1));
            Assert.Equal(("venda", "painel"), abre(2));
            Assert.Equal(("monitor", "monitor"), abre(3));
        }

        /// <summary>
        /// A delivery with the branch's fixed fee of 6.00, its drinks given 1.00 off
        /// (Desconto_PDV on the item) and their quantity changed from 2 to 3
        /// (principal.callAlterarQtdeProduto): the discount follows the quantity (1.50) and the
        /// fee stays 6.00 on the bill: 30.00 + 19.50 - 1.50 + 6.00, saved so (the table reopened asks it).
        /// </summary>
        [Fact]
        public void a_quantity_change_keeps_the_delivery_fee_and_scales_the_items_discount()
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega = COBRANCA.FIXA.toInt();
            Login.get.Gourmet.Valor_Taxa_Entrega = 6.00m;
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 2);
            MovimentoBLL.setMovimentoAsDeliveryTransaction(mov, COBRANCA.FIXA, 0);
            var bebida = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Bebida.Ide));
            Movimento_ProdutoBLL.aplicarDesconto(mov, bebida, 1.00m, true, false);

            Movimento_ProdutoBLL.atualizaQtdeProduto(mov, bebida.Ide, 3);

            Assert.Equal(1.50m, bebida.Desc_Valor);
            Assert.Equal(6.00m, mov.Valor_Frete);
            Assert.Equal(54.00m, mov.Total_Final);
            Assert.Equal(54.00m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>
        /// A charged add-on (Com) of 6.50 hung on the dish of 30.00
        /// (Venda_RapidaUI.incluiAdicionalCombinadoOuKit): the dish and the bill take its value;
        /// removed again (removeAdicionalKitOuCombinado), they give it back.
        /// </summary>
        [Fact]
        public void a_charged_add_on_is_billed_on_its_item()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.Bebida, prato.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov,
                Login.get.Gourmet.TabelaPadraoObj, 1, 0m, "", false, true, null, 0);

            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, prato, adicional);

            // 30.00 + 6.50 of the add-on, and the drink's 6.50.
            Assert.Equal(43.00m, mov.Total_Final);
            Assert.Equal(43.00m, MovimentoBLL.get(mov.Ide).Total_Final);
            Assert.Equal(36.50m, MovimentoBLL.get(mov.Ide).ProdutosOnlyEntradaSaida.Single(i => i.Ide.Equals(prato.Ide)).Valor_Final);

            Movimento_ProdutoBLL.removeAdicional(mov, prato, adicional);

            Assert.Equal(36.50m, mov.Total_Final);
            Assert.Equal(36.50m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>
        /// The dish with a charged add-on: the next item (lancaDemaisItens) takes the next live
        /// line (3); the dish cancelled (Venda_RapidaUI.cancelaItem) cancels its add-on as a
        /// cancelled add-on, saved so, and the bill is the two drinks.
        /// </summary>
        [Fact]
        public void an_item_with_an_add_on_numbers_the_next_line_and_cancels_the_add_on_with_it()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.Bebida, prato.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov,
                Login.get.Gourmet.TabelaPadraoObj, 1, 0m, "", false, true, null, 0);
            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, prato, adicional);

            Assert.Equal(3, Movimento_MesaBLL.lancaDemaisItens(mov, loja.Bebida, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, Login.get.Vendedor2).Linha);
            MovimentoBLL.cancelaItemTransaction(mov, prato, Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);

            Assert.DoesNotContain(adicional, mov.ProdutosNaoCancelados);
            Assert.Equal(Movimento_Produto.TIPO.ADICIONAL_CANCELADO.toStringDescription(), MovimentoBLL.get(mov.Ide).Produtos.Single(i => i.Ide.Equals(adicional.Ide)).Tipo);
            Assert.Equal(13.00m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>A combination part removed (Venda_RapidaUI.removeAdicionalKitOuCombinado) is cancelled as a combination part.</summary>
        [Fact]
        public void a_removed_combination_part_is_cancelled_as_a_combination_part()
        {
            var loja = new GourmetLoja();
            var mesa = loja.mesa();
            var mov = loja.abrirMesa(mesa, pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var parte = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(loja.Bebida, prato, mov, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj);
            Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, prato, parte, false);

            if (parte.Tipo.Equals(Movimento_Produto.TIPO.ITEM_CONBINADO.toStringDescription())) Movimento_ProdutoBLL.removeCombinado(mov, prato, parte);
            else if (parte.Tipo.Equals(Movimento_Produto.TIPO.ITEM_KIT.toStringDescription())) Movimento_ProdutoBLL.removeKit(mov, prato, parte);
            else Movimento_ProdutoBLL.removeAdicional(mov, prato, parte);

            Assert.Equal(Movimento_Produto.TIPO.COMBINADO_CANCELADO.toStringDescription(), parte.Tipo);
        }

        /// <summary>
        /// A combination part launched (incluirCombinadoOuKit) is of the kind the
        /// selected-item panel's part branches test (Venda_RapidaUI_SelectedItem: TIPO.B).
        /// </summary>
        [Fact]
        public void a_combination_part_is_the_kind_the_selected_item_panel_knows_as_a_part()
        {
            var loja = new GourmetLoja();
            var mesa = loja.mesa();
            var mov = loja.abrirMesa(mesa, pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var parte = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(loja.Bebida, prato, mov, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj);
            Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, prato, parte, false);

            Assert.Equal(Movimento_Produto.TIPO.B.toStringDescription(), MovimentoBLL.get(mov.Ide).Produtos.Single(i => i.Ide.Equals(parte.Ide)).Tipo);
        }

        /// <summary>A charged add-on (Com) of BEBIDA hung on the given line (incluiAdicionalCombinadoOuKit).</summary>
        static Movimento_Produto adicional(GourmetLoja loja, Movimento mov, Movimento_Produto linha)
        {
            var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.Bebida, linha.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov,
                Login.get.Gourmet.TabelaPadraoObj, 1, 0m, "", false, true, null, 0);
            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, linha, adicional);
            return adicional;
        }

        /// <summary>
        /// The dish whose add-on has an add-on of its own, cancelled
        /// (Venda_RapidaUI.cancelaItem): that add-on is saved cancelled as its parent is ('O'),
        /// by the cancel's own save (its light save).
        /// </summary>
        [Fact]
        public void a_cancelled_dish_cancels_the_add_on_of_its_add_on()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var sub = adicional(loja, mov, adicional(loja, mov, prato));

            MovimentoBLL.cancelaItemTransaction(mov, prato, Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);

            Assert.Equal(Movimento_Produto.TIPO.ADICIONAL_CANCELADO.toStringDescription(), MovimentoBLL.get(mov.Ide).Produtos.Single(i => i.Ide.Equals(sub.Ide)).Tipo);
        }

        /// <summary>
        /// Moving the dish onto its own table (Venda_RapidaUI.moverItens) fails
        /// and undoes the cancel (undoCancelaItem): its add-on stays a live add-on ('A').
        /// </summary>
        [Fact]
        public void a_failed_move_leaves_the_dishs_add_on_live()
        {
            var loja = new GourmetLoja();
            var mesa = loja.mesa();
            var mov = loja.abrirMesa(mesa, pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var extra = adicional(loja, mov, prato);

            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => Movimento_MesaBLL.moverItens(mov, Login.get.User, mesa, new List<System.Guid> { prato.Ide }, 1));

            Assert.Equal(Movimento_Produto.TIPO.ADICIONAL.toStringDescription(), extra.Tipo);
        }

        /// <summary>
        /// The dish with a combination part and BOLO (split) with its input moved
        /// (moverItens) to a table in conferência (setaMesaEmConferencia): refused, and each line
        /// keeps its own kind (the part 'K', the input 'I').
        /// </summary>
        [Fact]
        public void a_move_to_a_table_in_conference_refused_leaves_each_line_its_kind()
        {
            var loja = new GourmetLoja();
            var (_, bolo) = loja.fabricado("BOLO", 2, desagrupar: true);
            var mesa = loja.mesa();
            var mov = loja.abrirMesa(mesa, pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, prato, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(loja.Bebida, prato, mov, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj), false);
            var linhaBolo = Movimento_MesaBLL.lancaDemaisItens(mov, bolo, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, Login.get.Vendedor2);
            var destino = loja.mesa();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            Movimento_MesaBLL.setaMesaEmConferenciaTansaction(loja.abrirMesa(destino, 1, 1, 1).Movimento_Mesa, Login.get.User, true);

            var erro = Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => Movimento_MesaBLL.moverItens(mov, Login.get.User, destino, new List<System.Guid> { prato.Ide, linhaBolo.Ide }, 1));

            Assert.Equal("Não é possível mover itens para uma mesa em conferência", erro.Message);
            Assert.Equal(new[] { "I", "K" }, mov.Produtos.Where(i => i.Relacionado__Ide.isNotEmpty()).Select(i => i.Tipo).OrderBy(i => i));
        }

        /// <summary>
        /// A table of 2 kits of bread and cheese (each part launched from the kit's tiles,
        /// callIncluiItemKit), received, reversed (cancelaMovimento) and received again (callEfetivar):
        /// each posting takes 2 of each part, each reversal gives them back.
        /// </summary>
        [Fact]
        public void a_kit_sale_posted_reversed_and_posted_again_moves_its_parts_once_each_time()
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var partes = new[] { loja.produto("PAO", 2.00m), loja.produto("QUEIJO", 3.00m) };
            var kit = loja.kit("KIT", partes);
            var mov = loja.mesaDeKits(kit, 2, partes);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, 20.00m, true, 0, false, false);
            var movDesmembrado = new Movimento();
            var estoques = new System.Collections.Generic.List<decimal>();

            for (int i = 0; i < 2; i++)
            {
                MovimentoBLL.isValidEfetivar(mov, Movimento_Financeiro.TIPO.CREDITO, true);
                MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new System.Collections.Generic.List<System.Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);
                estoques.AddRange(partes.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
                MovimentoBLL.desefetivarSaidaTransaction(mov, Tela.Desefetivar_Saida, true);
                estoques.AddRange(partes.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
            }

            Assert.Equal(new[] { 8m, 8m, 10m, 10m, 8m, 8m, 10m, 10m }, estoques);
        }

        /// <summary>
        /// The sale screen's "Importar produtos" (SaidaUI_ImportProdutos: each table read
        /// back, importProdutosMovimentoAgrupado) of two tables of PRATO, BEBIDA, KIT and COMBO, the
        /// kit and combination parts PAO and ARROZ on one and QUEIJO and FEIJAO on the other, posted
        /// (efetivarSaidaTransaction): each kit and combination keeps its part, 10 -> 9 each; the
        /// drinks are still one line.
        /// </summary>
        [Fact]
        public void importing_two_tables_of_one_kit_keeps_each_kit_with_its_parts()
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            var partes = new[] { "PAO", "ARROZ", "QUEIJO", "FEIJAO" }.Select(n => loja.produto(n, 2.00m)).ToArray();
            var kit = loja.kit("KIT", partes[0], partes[2]);
            GourmetLoja.estocar(partes[1], 10);
            GourmetLoja.estocar(partes[3], 10);
            var combo = loja.produto("COMBO", 10.00m, combinado: true);
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA));
            venda.Cli_For = loja.Cliente;
            for (int t = 0; t < 4; t += 2)
            {
                var mesa = loja.mesa();
                var mov = loja.abrirMesa(mesa, 1, 1, 1);
                foreach (var (principal, parte) in new[] { (kit, partes[t]), (combo, partes[t + 1]) })
                {
                    var item = Movimento_MesaBLL.lancaDemaisItens(mov, principal, Login.get.Garcom, loja.Tabela, 1, 0, 0);
                    Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, item, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(parte, item, mov, Login.get.Garcom, loja.Tabela, ""), principal == kit);
                }
                MovimentoBLL.importProdutosMovimentoAgrupado(MovimentoBLL.get(mov.Ide), venda, false);
            }
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            var lida = MovimentoBLL.get(venda.Ide, 0);
            lida.Operacao.Estoque = true;
            MovimentoBLL.efetivarSaidaTransaction(lida, Movimento_Financeiro.TIPO.SAIDA, global::BLL.Configs.Saida_ConfigBLL.get().VerificarEstoque, true);

            Assert.Equal(new[] { 9m, 9m, 9m, 9m }, partes.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
            Assert.Equal(2m, lida.ProdutosOnlyEntradaSaida.Single(i => i.Produto.Ide.Equals(loja.Bebida.Ide)).Qtde);
        }

        /// <summary>
        /// The sale screen's "Desmembrar item" (SaidaUI: MovimentoBaixaParcialBLL.desmembrarItem)
        /// of 1 of a table's KIT x 3 (one PAO per unit; a split of 0 refused), the table read back
        /// and received: PAO 10 -> 7.
        /// </summary>
        [Fact]
        public void a_kit_line_split_takes_its_parts_with_it()
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            var pao = loja.produto("PAO", 2.00m);
            var mov = loja.mesaDeKits(loja.kit("KIT", pao), 3, pao);
            var lida = MovimentoBLL.get(mov.Ide, 0);
            var linha = lida.ProdutosOnlyEntradaSaida.Single();

            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => MovimentoBaixaParcialBLL.desmembrarItem(lida, linha, 0));
            MovimentoBaixaParcialBLL.desmembrarItem(lida, linha, 1);
            lida = MovimentoBLL.get(mov.Ide, 0);
            lida.Operacao.Estoque = true;
            loja.receber(lida);

            Assert.Equal(7m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, pao).Qtde);
        }

        /// <summary>
        /// A table of a KIT (PAO, QUEIJO) cancelled (Venda_RapidaUI.cancelaItem)
        /// and a drink, received: "Calcular estoque mínimo ideal" of PAO (today - 30 to today, 10
        /// and 20 days) counts no sale, 0 / 0.
        /// </summary>
        [Fact]
        public void the_minimum_stock_leaves_a_cancelled_kits_part_out()
        {
            var loja = new GourmetLoja();
            var partes = new[] { loja.produto("PAO", 2.00m), loja.produto("QUEIJO", 3.00m) };
            var mov = loja.mesaDeKits(loja.kit("KIT", partes), 1, partes);
            Movimento_MesaBLL.lancaDemaisItens(mov, loja.Bebida, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            MovimentoBLL.cancelaItemTransaction(mov, mov.ProdutosOnlyEntradaSaida[0], Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);
            loja.receber(mov);

            Estoque_AtualBLL.calcularEstoqueMinimoIdealTransaction(new global::Util.Collections.DateRangeVr(System.DateTime.Now.Date.AddDays(-30), System.DateTime.Now.Date), 10m, 20m, partes[0]);
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, partes[0]);
            Assert.Equal((0m, 0m), (estoque.Estoque_Minimo, estoque.Estoque_Ideal));
        }

        /// <summary>
        /// A table of a KIT whose QUEIJO was removed on its own
        /// (removeAdicionalKitOuCombinado -> removeKit), imported into a sale ("Importar produtos",
        /// importProdutosMovimentoAgrupado): the kit comes with PAO only.
        /// </summary>
        [Fact]
        public void importing_a_table_leaves_a_removed_kit_part_behind()
        {
            var loja = new GourmetLoja();
            var partes = new[] { loja.produto("PAO", 2.00m), loja.produto("QUEIJO", 3.00m) };
            var mov = loja.mesaDeKits(loja.kit("KIT", partes), 1, partes);
            Movimento_ProdutoBLL.removeKit(mov, mov.ProdutosOnlyEntradaSaida[0], mov.Produtos.Single(i => i.Produto__Ide == partes[1].Ide));
            var venda = new Movimento { Operacao = loja.Operacao, Filial = Login.get.copyFilial, TabelaPreco = loja.Tabela };

            MovimentoBLL.importProdutosMovimentoAgrupado(MovimentoBLL.get(mov.Ide), venda, false);

            Assert.Equal(new[] { "KIT", "PAO" }, venda.Produtos.Select(i => i.Produto.Nome));
        }

        /// <summary>
        /// A table of 2 kits or 2 combinations whose manufactured parts are launched from the
        /// tiles (callIncluiItemKit, callIncluiCombinado) and received: a part made from its
        /// composition takes its inputs for both units (KIT CAFE with a BOLO of 2 FARINHA, PIZZA
        /// of two flavours of 1 FARINHA each), one stocked through production orders takes 2 of
        /// its own stock (COMBO LANCHE with PAO and LANCHE PRONTO).
        /// </summary>
        [Theory]
        [InlineData(true, false, 2, 1)]
        [InlineData(false, false, 1, 2)]
        [InlineData(true, true, 1, 1)]
        public void a_kit_or_combination_of_2_takes_its_manufactured_parts_twice(bool kit, bool ordemProducao, int farinhaPorParte, int sabores)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var farinha = loja.produto("FARINHA", 1.00m);
            var partes = Enumerable.Range(0, sabores).Select(i => loja.produto("PARTE", 4.00m, fabricado: true)).Concat(ordemProducao ? new[] { loja.produto("PAO", 2.00m) } : new Produto[0]).ToList();
            var principal = loja.produto("PRINCIPAL", 10.00m, kit: kit, combinado: !kit);
            var classificacao = new Classificacao_Mercadologica { Classe = new Classe { Codigo = Livre.codigo("Classes", 100000, 800000), Nome = "KIT" } };
            Classificacao_MercadologicaBLL.save(ref classificacao);
            foreach (var p in partes.Append(farinha))
            {
                if (p.Fabricado)
                {
                    var composicao = new ProdutoComposicao { Produto = p, Tipo = ProdutoComposicao.TIPO.FABRICACAO.toInt(), BaixarEstoque = ordemProducao, QtdeEstimada = 1,
                        TipoBaixaComposicao = ProdutoComposicao.TIPO_BAIXA.POR_UNIDADE.toInt() };
                    composicao.AddInsumo(new ProdutoInsumo { Produto = farinha, Qtde = farinhaPorParte, Linha = 1, Tipo = ProdutoInsumo.TIPO.INSUMO.toInt() });
                    ProdutoComposicaoBLL.saveTransaction(composicao);
                }
                if (kit && p != farinha) AdicionalBLL.save(new Adicional { Produto = principal, ProdutoAdicional = p, ClassificacaoMercadologica = classificacao, TipoAdc = Adicional.MODELO_ADICIONAL.Kit.toInt(), Valor = 5.00m });
                var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
                estoque.Qtde = 10;
                Estoque_AtualBLL.save(estoque);
            }
            var mesa = loja.mesa();
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, principal, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            var item = mov.ProdutosOnlyEntradaSaida.Single();
            foreach (var p in partes)
                Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, item, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(ProdutoBLL.getOnlyProduto(p.Ide), item, mov, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, ""), kit);
            loja.receber(mov);

            var baixados = ordemProducao ? partes : new System.Collections.Generic.List<Produto> { farinha };
            Assert.Equal(baixados.Select(p => ordemProducao ? 8m : 6m), baixados.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
        }

        /// <summary>
        /// A manufactured line read back from the database (listJoinCompleto) posts from its
        /// composition: a sale-screen sale of BOLO × 2 reopened from the list (Saidas_View, then
        /// SaidaUI's biEfetivar); a table of PRATO and BOLO × 2, and one of PRATO and KIT CAFE × 2
        /// (its part BOLO), reopened from the map (carregaTela) and received; a table of PRATO × 2
        /// whose add-on BOLO comes from the app (incluirAdicionalWS), closed from the app
        /// (efetuaPagamentoDroid, efetivaSaidaDroid). Each takes 2 FARINHA per BOLO: 10 -> 6.
        /// </summary>
        [Theory]
        [InlineData("saida")]
        [InlineData("mesa")]
        [InlineData("kit")]
        [InlineData("app")]
        public void a_sale_or_table_read_back_posts_its_manufactured_lines(string caso)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            new global::DAL.FormaPagamentoDAL().save(loja.Dinheiro);
            var (farinha, bolo) = loja.fabricado("BOLO", 2);
            if (caso == "saida")
            {
                var venda = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA));
                venda.Cli_For = loja.Cliente;
                MovimentoBLL.addItemForSaida(venda, bolo, venda.Vendedor, 2, loja.Tabela, Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), composicao: ProdutoComposicaoBLL.getByProdutoToLight(bolo.Ide));
                MovimentoBLL.saveTransaction(venda, validarEstoque: false);
                var lida = MovimentoBLL.get(venda.Ide, 0);
                // The shop's sale operation moves stock (as the other tests set it).
                lida.Operacao.Estoque = true;
                MovimentoBLL.efetivarSaidaTransaction(lida, Movimento_Financeiro.TIPO.SAIDA, global::BLL.Configs.Saida_ConfigBLL.get().VerificarEstoque, true);
            }
            else
            {
                var mesa = loja.mesa();
                var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, loja.Prato, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                    Login.get.Gourmet.TabelaPadraoObj, caso == "app" ? 2 : 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
                if (caso == "mesa") Movimento_MesaBLL.lancaDemaisItens(mov, bolo, Login.get.Garcom, loja.Tabela, 2, 0, 0);
                if (caso == "kit")
                {
                    var kit = loja.kit("KIT CAFE", bolo);
                    var item = Movimento_MesaBLL.lancaDemaisItens(mov, kit, Login.get.Garcom, loja.Tabela, 2, 0, 0);
                    Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, item, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(ProdutoBLL.getOnlyProduto(bolo.Ide), item, mov, Login.get.Garcom, loja.Tabela, ""), true);
                }
                if (caso == "app")
                {
                    var principal = Movimento_ProdutoBLL.getAndValidMovimentoProduto(mov.ProdutosOnlyEntradaSaida.Single().Ide, mov.Ide);
                    var movimento = MovimentoBLL.getAndValidMovimento(mov.Ide, principal.isCombinado());
                    var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(ProdutoBLL.getAndValidProduto(bolo.Codigo), principal.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, movimento, loja.Tabela, 1);
                    adicional.Adicional__Tipo = Adicional.TIPO_ADICIONAL.COM.toInt();
                    adicional.Qtde = 1;
                    Movimento_ProdutoBLL.incluirAdicional(movimento, principal, adicional, validPermissionIfInBufferMode_Lancar: true);
                    var lido = MovimentoBLL.get(mov.Ide);
                    MovimentoBLL.efetuaPagamentoDroid(new global::Entity.Models.Input.DroidInputModels.RecebimentoDroidInputModel { MovimentoIde = mov.Ide, ValorRecebimento = lido.Total_Final },
                        lido, FormaPagamentoBLL.get(loja.Dinheiro.Ide), new FormaPagamento(), null);
                    lido = MovimentoBLL.get(mov.Ide);
                    lido.Operacao.Estoque = true;
                    MovimentoBLL.EfetivaSaidaPeloOutrosPdv(lido, Movimento_Financeiro.TIPO.TROCO, lido.getTrocoValor(), Login.get.Gourmet.VerificarEstoque, true, false);
                }
                else
                {
                    var lido = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa, Login.get.Gourmet.ModoCarregamentoItem != Gourmet_Config.MODO_CARREGAR_ITENS.CARREGAR_SE_ESTIVER_ABERTA.toInt());
                    lido.Operacao.Estoque = true;
                    loja.receber(lido);
                }
            }

            Assert.Equal(6m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);
        }

        /// <summary>
        /// A table opened with a manufactured product (Venda_RapidaUI.executaLancaPrimeiroItem),
        /// received: BOLO × 2 takes 2 FARINHA per unit (10 -> 6); a manufactured product with no
        /// composition is refused by the posting.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(0)]
        public void a_table_opened_with_a_manufactured_product_posts_it_from_its_composition(decimal farinhaPorBolo)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var (farinha, bolo) = loja.fabricado("BOLO", farinhaPorBolo);
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), bolo, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);

            if (farinhaPorBolo == 0)
                Assert.StartsWith("Não foi possível carregar a composição da linha 1", Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => loja.receber(mov)).Message);
            else
            {
                loja.receber(mov);
                Assert.Equal(6m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);
            }
        }

        /// <summary>
        /// PRATO × 2 with the manufactured add-on BORDA RECHEADA (1 FARINHA) launched from its tile
        /// (Venda_RapidaUI_SelectedItem: criaMovimentoProdutoAdicional, then
        /// incluirAdicionalTransaction), received: the add-on takes 1 FARINHA per dish (10 -> 8).
        /// </summary>
        [Fact]
        public void a_manufactured_add_on_posts_from_its_composition()
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var (farinha, borda) = loja.fabricado("BORDA RECHEADA", 1);
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), loja.Prato, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            var prato = mov.ProdutosOnlyEntradaSaida.Single();
            var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(borda, prato.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov,
                Login.get.Gourmet.TabelaPadraoObj, 1, 0m, "", false, true, null, 0);
            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, prato, adicional);

            loja.receber(mov);

            Assert.Equal(8m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);
        }

        /// <summary>
        /// A table of a drink and 2 KIT (PAO + QUEIJO, launched from the kit's tiles) or 2 BOLO
        /// (2 FARINHA each, by unit), received today; the stock report's Modelo P7 for yesterday
        /// (EstoqueRelUI.callModeloP7: the logged branch, every tax class, zero stocks shown)
        /// gives each the 10 it had before the table, kit and cake included.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void the_p7_book_for_yesterday_shows_the_kit_parts_and_inputs_before_todays_table(bool kit)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var (farinha, bolo) = kit ? default((Produto, Produto)) : loja.fabricado("BOLO", 2);
            var partes = kit ? new[] { loja.produto("PAO", 2.00m), loja.produto("QUEIJO", 3.00m) } : new[] { farinha };
            var principal = kit ? loja.kit("KIT", partes) : bolo;
            var classe = new ClasseImposto { Ide = System.Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "TRIBUTADO" };
            new global::DAL.ClasseImpostoDAL().save(classe);
            foreach (var p in partes.Append(principal))
            {
                p.ClasseImposto = classe;
                new global::DAL.ProdutoDAL().save(p);
                GourmetLoja.estocar(p, 10);
            }
            var mesa = loja.mesa();
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, loja.Bebida, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            var item = Movimento_MesaBLL.lancaDemaisItens(mov, ProdutoBLL.getOnlyProduto(principal.Ide), Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 2, 0, vendedor: Login.get.Vendedor2);
            foreach (var p in kit ? partes : new Produto[0])
                Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, item, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(p, item, mov, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, ""), true);
            loja.receber(mov);

            var p7 = RelModeloP7BLL.list(new global::Entity.Parameters.Reports.Estoque.RelModeloP7Parameter(Login.get.copyFilial, System.DateTime.Today.AddDays(-1), new TabelaPreco(),
                ClasseImpostoBLL.listAll(false), false, true, 0, false));
            Assert.Equal(partes.Select(p => kit ? 8m : 6m), partes.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
            Assert.Equal(partes.Append(principal).Select(p => (p.Nome, 10m)), partes.Append(principal).Select(p => (p.Nome, p7.Single(i => i.Produto.Ide == p.Ide).Qtde)));
        }

        /// <summary>
        /// The commission typed on ComissaoUI (alterarComissao, 10% of 36.50 = 3.65) is shared by
        /// the items and added to the total; cancelling it (cancelaComissaoMovimento's
        /// cancelarComissaoTransaction) takes it off again.
        /// </summary>
        [Fact]
        public void a_typed_commission_is_shared_by_the_items_and_its_cancel_takes_it_off()
        {
            var loja = new GourmetLoja();
            // The waiter's service charge is added to the bill.
            loja.Operacao.TotalSomaComissao = true;
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);

            MovimentoBLL.alterarComissao(mov, 36.50m + 3.65m, 3.65m);

            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(3.65m, gravado.ProdutosOnlyEntradaSaida.Sum(i => i.Comissao));
            Assert.Equal(40.15m, gravado.Total_Final);

            MovimentoBLL.cancelarComissaoTransaction(mov, Login.get.User);

            gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(0m, gravado.ProdutosOnlyEntradaSaida.Sum(i => i.Comissao));
            Assert.Equal(36.50m, gravado.Total_Final);

            // A fee typed after the waiver is billed whole.
            MovimentoBLL.alterarComissao(mov, 36.50m + 5.00m, 5.00m);
            Assert.Equal(41.50m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>
        /// A "por tempo" promotion of 1.00 saved for BEBIDA on the table's price
        /// list, BEBIDA picked from the search (ProdutoBLL.get): "Receber" (callReceberVenda: save,
        /// then calcPromocao) and the table received give the 2 drinks 2.00 off, 30.00 + 13.00 - 2.00.
        /// </summary>
        [Fact]
        public void a_promotion_saved_for_the_drink_reaches_the_tables_line_when_received()
        {
            var loja = new GourmetLoja();
            ProdutoPromocaoBLL.addItemPromocao(loja.Bebida, new ProdutoPromocao { Tipo = ProdutoPromocao.TIPO.PROMOCAO_TEMPO.toInt(), Tabela = loja.Tabela, Valor = 1.00m });
            ProdutoPromocaoBLL.saveByProduto(loja.Bebida);
            new global::DAL.ProdutoDAL().save(loja.Bebida);
            loja.Bebida = ProdutoBLL.get(loja.Bebida.Codigo);
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 2);

            MovimentoBLL.save(mov, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERA_SAIDA, true, false, true, true, true, true, false, false);
            ProdutoPromocaoBLL.calcPromocaoMovimento(mov);
            loja.receber(mov);

            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(2.00m, gravado.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Promocao));
            Assert.Equal(41.00m, gravado.Total_Final);
        }

        /// <summary>
        /// A "por tempo" promotion of 10 % for PRATO (30.00) on the table of
        /// mesaComAdicionalDeAdicional (BACON 4.00 and QUEIJO 2.00 charged, hung on BACON), received: 3.00 off the
        /// dish's own price, not off its charged add-ons, 49.00 - 3.00.
        /// </summary>
        [Fact]
        public void a_percentage_promotion_leaves_the_charged_add_ons_out()
        {
            var loja = new GourmetLoja();
            ProdutoPromocaoBLL.addItemPromocao(loja.Prato, new ProdutoPromocao { Tipo = ProdutoPromocao.TIPO.PROMOCAO_TEMPO.toInt(), Tabela = loja.Tabela, Perc = 10 });
            ProdutoPromocaoBLL.saveByProduto(loja.Prato);
            new global::DAL.ProdutoDAL().save(loja.Prato);
            loja.Prato = ProdutoBLL.get(loja.Prato.Codigo);
            var mov = loja.mesaComAdicionalDeAdicional().mov;

            ProdutoPromocaoBLL.calcPromocaoMovimento(mov);
            loja.receber(mov);

            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(3.00m, gravado.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Promocao));
            Assert.Equal(46.00m, gravado.Total_Final);
        }

        /// <summary>
        /// COMBO (20.00) with PARTE1 (7.00) from its tile and PARTE2 (9.00) from
        /// the waiter app (MovimentoWsBLL.incluirCombinadoOuKit) is charged by "Tipo de preço da
        /// combinação" (the highest part or their average); BACON 4.00 (Com) on PARTE1 ("Editar
        /// combinação", then its tile) is billed with it; PARTE2 removed in the app leaves 7.00 + 4.00,
        /// PARTE1 removed too the combination's own 20.00.
        /// </summary>
        [Theory]
        [InlineData(Gourmet_Config.TIPO_CALCULO_COMBINACOES.MAIOR, 9.00)]
        [InlineData(Gourmet_Config.TIPO_CALCULO_COMBINACOES.MEDIA, 8.00)]
        public void a_combination_is_charged_by_its_parts_and_the_extras_on_them(Gourmet_Config.TIPO_CALCULO_COMBINACOES tipo, decimal duasPartes)
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Tipo_Calculo_Combinacoes = tipo.toInt();
            var mesa = loja.mesa();
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, loja.produto("COMBO", 20.00m, combinado: true), Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2);
            var combo = mov.ProdutosOnlyEntradaSaida.Single();
            var parte1 = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(loja.produto("PARTE1", 7.00m), combo, mov, Login.get.Garcom, loja.Tabela, "");
            Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, combo, parte1, false);
            var principal = Movimento_ProdutoBLL.getWithListAdicionaisECombinados(combo.Ide, mov.Ide);
            var movimento = MovimentoBLL.getAndValidMovimento(mov.Ide);
            var parte2 = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(ProdutoBLL.getAndValidProduto(loja.produto("PARTE2", 9.00m).Codigo), principal, movimento, Login.get.Garcom, loja.Tabela);
            Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, principal, parte2, validPermissionIfInBufferMode_Lancar: true);
            Assert.Equal(duasPartes, MovimentoBLL.get(mov.Ide).Total_Final);

            mov = MovimentoBLL.get(mov.Ide);
            parte1 = mov.Produtos.Single(i => i.Ide.Equals(parte1.Ide));
            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, parte1, Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.produto("BACON", 4.00m), parte1.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov, loja.Tabela, 1, 0m, "", false, true, null, 0));
            Assert.Equal(duasPartes + 4.00m, MovimentoBLL.get(mov.Ide).Total_Final);

            movimento = MovimentoBLL.getAndValidMovimento(mov.Ide, isConsiderarData: true);
            Movimento_ProdutoBLL.removeCombinado(movimento, movimento.Produtos.Single(i => i.Ide.Equals(combo.Ide)), movimento.Produtos.SelectMany(i => i.Combinacoes).Single(i => i.Ide.Equals(parte2.Ide)));
            Assert.Equal(11.00m, MovimentoBLL.get(mov.Ide).Total_Final);

            mov = MovimentoBLL.get(mov.Ide);
            Movimento_ProdutoBLL.removeCombinado(mov, mov.Produtos.Single(i => i.Ide.Equals(combo.Ide)), mov.Produtos.Single(i => i.Ide.Equals(parte1.Ide)));
            Assert.Equal(20.00m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>
        /// ESPETO at 40.00 costing 16.00 (margin 150 %) whose band of 100 % to
        /// 200 % gives 10 %: picked from its tile (getOnlyProduto) to open the table and from the
        /// search (ProdutoBLL.get) for the next line, each line keeps 4.00 once the table is received.
        /// </summary>
        [Fact]
        public void a_margin_band_commission_reaches_a_line_picked_from_the_tile_or_the_search()
        {
            var loja = new GourmetLoja();
            loja.Operacao.Comissao = true;
            var custo = new TabelaPreco { Ide = System.Guid.NewGuid(), Nome = "CUSTO " + loja.Tabela.Nome };
            TabelaPrecoBLL.saveTransaction(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var espeto = loja.produto("ESPETO", 40.00m);
            espeto.Tipo_Comissao = Produto.TIPO_COMISSAO.VARIAVEL.toInt();
            new global::DAL.ProdutoDAL().save(espeto);
            Produto_ComissaoBLL.save(new Produto_Comissao { Produto__Ide = espeto.Ide, Produto__Codigo = espeto.Codigo, Margem_Inicial = 100, Margem_Final = 200, Comissao_Perc = 10 });
            new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = System.Guid.NewGuid(), Produto__Ide = espeto.Ide, Produto__Codigo = espeto.Codigo, TabelaPreco = custo, Preco = 16.00m });

            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), ProdutoBLL.getOnlyProduto(espeto.Ide), Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj,
                Login.get.Gourmet.OperacaoPadraoObj, Login.get.Gourmet.TabelaPadraoObj, 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2);
            Movimento_MesaBLL.lancaDemaisItens(mov, ProdutoBLL.get(espeto.Ide), Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            loja.receber(mov);

            Assert.Equal(new[] { 4.00m, 4.00m }, MovimentoBLL.get(mov.Ide).ProdutosOnlyEntradaSaida.Select(i => i.Comissao));
        }

        /// <summary>
        /// An order cancelled on the order screen (Venda_RapidaUI.fechaMesaNaoEfetivada) ends in the
        /// status that the till closing's open-orders check (MesaBLL.verifyPedidoAberto) leaves out.
        /// </summary>
        [Fact]
        public void a_cancelled_order_is_not_an_open_order_for_the_till_closing()
        {
            var loja = new GourmetLoja();
            var pedido = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);

            Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(pedido, Login.get.User, Login.get.Gourmet.AreasImpressao);

            Assert.Equal(Movimento_Mesa.STATUS_MESA.FechadaSemPagar.toInt(), Movimento_MesaBLL.getOnlyMovimentoMesa(pedido.Movimento_Mesa.Ide).StatusMesa);
        }

        /// <summary>
        /// The order screen's first tiles (Venda_RapidaUI.carregaClasses: the classes, then the
        /// favourites of the general sector, FavoritoUI.saveFormProduto): the drink made a
        /// favourite is listed at its price on the Gourmet's table.
        /// </summary>
        [Fact]
        public void the_order_screens_tiles_list_a_favourite_at_its_price()
        {
            var loja = new GourmetLoja();
            var favorito = new Favorito_Produto { Ordem = 1, Produto = loja.Bebida, Produto__Codigo = loja.Bebida.Codigo, Produto__Ide = loja.Bebida.Ide };
            Favorito_ProdutoBLL.save(ref favorito);

            var tiles = Classificacao_MercadologicaBLL.listByClasse(Login.get.Gourmet.Setores, Login.get.Gourmet.GetOrdem, Login.get.Gourmet.TabelaPadraoObj.Ide);

            Assert.Equal(6.50m, tiles.Single(i => i.Produto.Ide.Equals(loja.Bebida.Ide)).Produto_Preco.Preco);
        }

        /// <summary>
        /// The favourites as the order screen reads them (carregaClasses ->
        /// listByClasse) come in the order FavoritoUI shows: a sector saved in "C" (Código) by the
        /// products' codes, and with no sector the default "M" (Manual, saved on close) by the
        /// positions typed, here the codes' reverse.
        /// </summary>
        [Fact]
        public void the_favourites_come_in_code_and_manual_order_as_the_window_shows_them()
        {
            var loja = new GourmetLoja();
            var porCodigo = new[] { loja.produto("FAVORITO X", 1m), loja.produto("FAVORITO Y", 1m), loja.produto("FAVORITO Z", 1m) }.OrderBy(i => long.Parse(i.Codigo)).ToList();
            var setor = new Setor { Codigo = Livre.codigo("Setor", 5000, 90000), Nome = "SETOR ORDEM", Ordem = "C" };
            SetorBLL.save(setor);
            for (int i = 0; i < porCodigo.Count; i++)
            {
                var favorito = new Favorito_Produto { Setor__Ide = setor.Ide, Ordem = porCodigo.Count - i, Produto = porCodigo[i], Produto__Codigo = porCodigo[i].Codigo, Produto__Ide = porCodigo[i].Ide };
                Favorito_ProdutoBLL.save(ref favorito);
            }
            List<System.Guid> lidos() => Classificacao_MercadologicaBLL.listByClasse(Login.get.Gourmet.Setores, Login.get.Gourmet.GetOrdem, Login.get.Gourmet.TabelaPadraoObj.Ide)
                .Where(i => porCodigo.Any(p => p.Ide == i.Produto.Ide)).Select(i => i.Produto.Ide).ToList();

            Login.get.Gourmet.Setores = new List<System.Guid> { setor.Ide };
            Assert.Equal(porCodigo.Select(i => i.Ide), lidos());
            Login.get.Gourmet.Setores = new List<System.Guid>();
            Login.get.Gourmet.OrdemPadrao = "M";
            Assert.Equal(porCodigo.Select(i => i.Ide).Reverse(), lidos());
        }

        /// <summary>
        /// The self-service pay button (btnReceber_Click: callReceber, callReceberVenda's checks
        /// and save, then RecebimentoUI's payment and conclusion) posts the order; paid, it leaves
        /// nothing to pay, which shows the new-order button (configAutoatendimento).
        /// </summary>
        [Fact]
        public void a_self_service_order_paid_at_the_kiosk_is_posted_and_leaves_nothing_to_pay()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);

            MovimentoBLL.validMovimentoEfetivadoOuMesclado(mov, true);
            Financeiro_Caixa_MovBLL.validCaixaAberto();
            MovimentoBLL.isValidFechamento(mov);
            MovimentoBLL.save(mov, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERA_SAIDA, true, false, true, true, true, true, false, false);
            ProdutoPromocaoBLL.calcPromocaoMovimento(mov);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, 36.50m, true, 0, false, false);
            var movDesmembrado = new Movimento();
            MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new System.Collections.Generic.List<System.Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);

            Assert.True(MovimentoBLL.isEfetivadoDb(mov.Ide));
            Assert.True(mov.getValorRestanteVenda.isLessThanEqualToZero());
            Assert.Equal(86.50m, Financeiro_Caixa_MovBLL.getSaldo(loja.CaixaMov.Ide).Dinheiro);
        }

        /// <summary>
        /// "Importar" (btnImportFromHistorico: importPedidoClienteTransaction on a new order) of
        /// an earlier order's 2 drinks, for a customer whose required table sells the drink at
        /// 5.00: 2 x 5.00 = 10.00.
        /// </summary>
        [Fact]
        public void importing_earlier_orders_prices_them_on_the_customers_required_table()
        {
            var loja = new GourmetLoja();
            var anterior = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 2);
            var tabela = new TabelaPreco { Ide = System.Guid.NewGuid(), Nome = "TABELA CLIENTE" };
            new global::DAL.TabelaPrecoDAL().save(tabela);
            new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = System.Guid.NewGuid(), Produto__Ide = loja.Bebida.Ide, Produto__Codigo = loja.Bebida.Codigo, TabelaPreco = tabela, Preco = 5.00m });
            var cliente = new Cli_For { Ide = System.Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 700000, 90000), Nome = "CLIENTE TABELA", Tabela_Obrigatoria = tabela };
            new global::DAL.Cli_ForDAL().save(cliente);
            var bebidas = MovimentoBLL.get(anterior.Ide).ProdutosOnlyEntradaSaida.Where(i => i.Produto.Ide.Equals(loja.Bebida.Ide)).ToList();

            var venda = new Movimento();
            MovimentoBLL.importPedidoClienteTransaction(venda, bebidas, Login.get.Garcom, cliente, new Mesa(), Login.get.Vendedor2);

            Assert.Equal(10.00m, venda.ProdutosOnlyEntradaSaida.Single().Valor_Total);
        }

        /// <summary>
        /// "Importar" of the dish refused for a customer whose required table has no
        /// price for it, then, in the same sale object, another customer's (dish at 7.00): the
        /// table opens with the second customer's table and item.
        /// </summary>
        [Fact]
        public void an_import_refused_leaves_the_sale_new_for_the_next_customers_import()
        {
            var loja = new GourmetLoja();
            var pratos = MovimentoBLL.get(loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1).Ide).ProdutosOnlyEntradaSaida.Where(i => i.Produto.Ide.Equals(loja.Prato.Ide)).ToList();
            Cli_For cliente(decimal preco)
            {
                var tabela = new TabelaPreco { Ide = System.Guid.NewGuid(), Nome = "TABELA " + preco };
                new global::DAL.TabelaPrecoDAL().save(tabela);
                if (preco > 0) new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = System.Guid.NewGuid(), Produto__Ide = loja.Prato.Ide, Produto__Codigo = loja.Prato.Codigo, TabelaPreco = tabela, Preco = preco });
                var c = new Cli_For { Ide = System.Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 700000, 90000), Nome = "CLIENTE " + preco, Tabela_Obrigatoria = tabela };
                new global::DAL.Cli_ForDAL().save(c);
                return c;
            }
            var (semPreco, comPreco) = (cliente(0), cliente(7.00m));

            var venda = new Movimento();
            Assert.ThrowsAny<System.Exception>(() => MovimentoBLL.importPedidoClienteTransaction(venda, pratos, Login.get.Garcom, semPreco, new Mesa(), Login.get.Vendedor2));
            MovimentoBLL.importPedidoClienteTransaction(venda, pratos, Login.get.Garcom, comPreco, new Mesa(), Login.get.Vendedor2);

            var lida = MovimentoBLL.get(venda.Ide);
            Assert.Equal((comPreco.Tabela_Obrigatoria.Ide, 7.00m), (lida.TabelaPreco.Ide, lida.ProdutosOnlyEntradaSaida.Single().Valor_Total));
        }

        /// <summary>
        /// Under "Gerar senha do pedido" Sequencial (Gourmet_ConfigUI), two new
        /// orders (executaLancaPrimeiroItem) are numbered one after the other and saved so.
        /// </summary>
        [Fact]
        public void new_orders_are_numbered_in_sequence_under_the_sequential_setting()
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.TipoGerarSenhaPedido = Gourmet_Config.TIPO_GERAR_SENHA.SEQUENCIAL.toInt();
            var (a, b) = (loja.abrirMesa(new Mesa(), 1, 1, 1), loja.abrirMesa(new Mesa(), 1, 1, 1));

            Assert.True(a.SenhaPedido > 0);
            Assert.Equal(a.SenhaPedido + 1, MovimentoBLL.get(b.Ide).SenhaPedido);
        }

        /// <summary>
        /// A tab opened first for a customer (ApelidoComandaUI: atrelaClienteComandaTransaction)
        /// takes the next number, which its first item (lancaPrimeiroItemComandaAberta) keeps.
        /// </summary>
        [Fact]
        public void a_tab_opened_for_a_customer_takes_the_next_number()
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.TipoGerarSenhaPedido = Gourmet_Config.TIPO_GERAR_SENHA.SEQUENCIAL.toInt();
            var (a, comanda) = (loja.abrirMesa(new Mesa(), 1, 1, 1), Movimento_MesaBLL.atrelaClienteComandaTransaction(loja.mesa(), loja.Cliente));
            Movimento_MesaBLL.lancaPrimeiroItemComandaAbertaTransaction(comanda, loja.Prato, Login.get.Garcom, loja.Tabela, 1, 0, 1);

            Assert.Equal(a.SenhaPedido + 1, MovimentoBLL.get(comanda.Ide).SenhaPedido);
        }

        /// <summary>
        /// The dish (30.00) with a charged add-on of 4.00 is 34.00; the sale loaded
        /// again with recalculation (recalcularProdutosMovimento) finds no price changed, and
        /// passed to a table where the dish is 32.00 (alteraTabelaRecalcula) the dish is 36.00.
        /// </summary>
        [Fact]
        public void a_dish_with_a_charged_add_on_keeps_the_charge_when_re_priced()
        {
            var loja = new GourmetLoja();
            var tabela = new TabelaPreco { Ide = System.Guid.NewGuid(), Nome = "TABELA 2" };
            new global::DAL.TabelaPrecoDAL().save(tabela);
            foreach (var (p, preco) in new[] { (loja.Prato, 32.00m), (loja.Bebida, 6.50m) })
            {
                p.Precos.Add(new ProdutoPreco { Ide = System.Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco = tabela, Preco = preco });
                new global::DAL.ProdutoPrecoDAL().save(p.Precos.Last());
            }
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, prato, Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.produto("BACON", 4.00m), prato.Ide,
                Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov, loja.Tabela, 1, 0m, "", false, true, null, 0));

            Assert.False(MovimentoBLL.recalcularProdutosMovimento(MovimentoBLL.get(mov.Ide), true));
            MovimentoBLL.alteraTabelaRecalcula(mov, tabela, false, true);
            Assert.Equal(36.00m, prato.Valor_Unit);
            Assert.Equal(42.50m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>
        /// The dish allowing 2 add-ons, each add-on asked before it is hung as the
        /// Gourmet's item window does (callIncluiAdicional: validQtdeAdicionaisLancados on the dish read
        /// back): after BACON × 3 another is refused, the window counting 3 of 2; after two half portions
        /// (1 of 2) OVO passes.
        /// </summary>
        [Fact]
        public void the_add_on_maximum_counts_the_quantities_hung()
        {
            var loja = new GourmetLoja();
            loja.Prato.Adicional_Max = 2;
            new global::DAL.ProdutoDAL().save(loja.Prato);
            bool aceita(params decimal[] qtdes)
            {
                var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
                var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
                foreach (var qtde in qtdes)
                    Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, prato, Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.produto("BACON", 2m), prato.Ide,
                        Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov, loja.Tabela, qtde, 0m, "", false, true, null, 0));
                try { Movimento_ProdutoBLL.validQtdeAdicionaisLancados(Movimento_ProdutoBLL.getAndValidMovimentoProduto(prato.Ide, mov.Ide)); return true; }
                catch (global::Util.Exceptions.ExceptionFP) { return false; }
            }

            Assert.False(aceita(3m));
            Assert.True(aceita(0.5m, 0.5m));
        }

        /// <summary>The Gourmet's main window as far as its reprint needs it (no WPF constructor runs).</summary>
        static global::Gourmet.Principal principal() =>
            (global::Gourmet.Principal)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::Gourmet.Principal));

        /// <summary>A posted sale's NFC-e authorized by the fisco (status 100), read back; the branch prints it by the customizable model.</summary>
        static Movimento nfceAutorizada(GourmetLoja loja)
        {
            Login.get.Filial.NFCe_ModeloImpressao = Filial.MODELO_IMPRESSAO_NFCE.PERSONALIZADO.toInt();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var sel = MovimentoBLL.get(mov.Ide);
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            MovimentoBLL.saveNfeTransaction(sel, false);
            sel.Dados_NFe.Codigo_Status = 100;
            Movimento_NFeBLL.save(sel.Dados_NFe);
            return MovimentoBLL.get(mov.Ide);
        }

        /// <summary>
        /// "Imprimir NFC-e" on a posted sale whose NFC-e is authorized (principal.sendDfe, as
        /// VendaRapidaUIOpcoesMesaView calls it) takes the reprint path and prints it (the note marked printed).
        /// </summary>
        [Fact]
        public void an_authorized_nfce_is_printed_from_the_gourmet()
        {
            var loja = new GourmetLoja();
            var venda = nfceAutorizada(loja);
            Assert.Equal("A", venda.NFCe.NFe_Situacao);

            principal().sendDfe(venda, Movimento_NFe.MODELO.NFCe, false, null);

            Assert.True(MovimentoBLL.get(venda.Ide).NFCe.isImpresso());
        }

        /// <summary>
        /// A waiter barred from reprinting (NaoPermiteReimpressaoTicket), whose supervisor
        /// granted the approval the reprint asks for (LiberarPermissaoUI for Permitir): called back
        /// (checkPermissaoImpressaoNfceCfe) the reprint prints, and the approval is spent.
        /// </summary>
        [Fact]
        public void the_reprint_approval_is_read_for_the_permission_it_asks()
        {
            var loja = new GourmetLoja();
            var venda = nfceAutorizada(loja);
            venda.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            Login.get.User.Permissao_Grupo.Superusuario = false;
            PermissaoBLL.save(new Permissao { Grupo__Ide = Login.get.User.Permissao_Grupo.Ide, Permissao_Id = Tela.NaoPermiteReimpressaoTicket.Codigo, Permitir = true });
            var tela = principal();
            tela.liberarPermissaoUI = (global::Gourmet.InputView.LiberarPermissaoUI)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::Gourmet.InputView.LiberarPermissaoUI));
            foreach (var (nome, valor) in new (string, object)[] { ("Permitido", true), ("Tela", Tela.NaoPermiteReimpressaoTicket),
                ("Tipo", global::Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) })
                typeof(global::Gourmet.InputView.LiberarPermissaoUI).GetProperty(nome).SetValue(tela.liberarPermissaoUI, valor);

            tela.checkPermissaoImpressaoNfceCfe(venda, null);

            Assert.True(MovimentoBLL.get(venda.Ide).NFCe.isImpresso());
            Assert.Null(tela.liberarPermissaoUI);
        }

        /// <summary>
        /// Five reasons saved (undo, undo inactive, movement cancel, note cancel, item
        /// cancel); the Gourmet's reason window's list (MotivoCancelamentoSearchUI.FetchRows, a page of
        /// all) for the value each caller passes and the branch its "Confirmar" reads: the sale's undo
        /// (Venda_RapidaUI.desefetivarMovimento, CANCELAR_NOTA) lists the active undo reason and undoes;
        /// the unfinished table's last item (Venda_RapidaUI.cs:798, CANCELAMENTO_MESA) lists the item
        /// reason and records it closing the table (the permission-authorization branch).
        /// </summary>
        [Fact]
        public void the_reason_window_lists_for_each_caller_the_reasons_of_its_branch()
        {
            new GourmetLoja();
            Login.get.User.Linhas = 100000;
            var motivos = new[] { (TIPO.DESEFETIVACAO, false), (TIPO.DESEFETIVACAO, true), (TIPO.MOVIMENTO, false), (TIPO.NFCE, false), (TIPO.ITEM, false) }.Select(t =>
            {
                var m = new MotivoCancelamento { Codigo = MotivoCancelamentoBLL.nextCodigo(), Nome = "MOTIVO " + t.Item1, Tipo = t.Item1.toInt(), Inativo = t.Item2 };
                MotivoCancelamentoBLL.save(m);
                return m.Ide;
            }).ToArray();
            var ui = typeof(global::Gourmet.InputView.MotivoCancelamentoSearchUI);
            const System.Reflection.BindingFlags estatico = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            System.Guid[] lista(TIPO tipo)
            {
                ui.GetField("tipoMotivo", estatico).SetValue(null, tipo.toInt());
                var pagina = (DevExpress.Xpf.Data.FetchRowsResult)ui.GetMethod("FetchRows", estatico).Invoke(null, new object[] { new DevExpress.Xpf.Data.FetchRowsEventArgs(null, 0, 0, new DevExpress.Xpf.Data.SortDefinition[0], null) });
                return pagina.Rows.Cast<MotivoCancelamento>().Select(i => i.Ide).Where(motivos.Contains).ToArray();
            }

            Assert.Equal(new[] { motivos[0] }, lista(TIPO.CANCELAR_NOTA));
            Assert.Equal(TIPO.MOTIVO_DESFETIVACAO, TIPO.CANCELAR_NOTA);
            Assert.Equal(new[] { motivos[4] }, lista(TIPO.CANCELAMENTO_MESA));
            Assert.Equal(TIPO.AUTORIZACAO_PERMISSAO, TIPO.CANCELAMENTO_MESA);
        }

        /// <summary>
        /// On the table of PRATO 30.00 + BACON 4.00 + QUEIJO 2.00 on BACON, the
        /// dish carries both charges (36.00, bill 49.00); BACON removed (removeAdicionalKitOuCombinado)
        /// gives the dish back 30.00 and cancels QUEIJO with it ('O'), read back.
        /// </summary>
        [Fact]
        public void an_add_ons_own_add_on_is_charged_on_the_dish_and_goes_with_its_add_on()
        {
            var (mov, prato, bacon, queijo) = new GourmetLoja().mesaComAdicionalDeAdicional();
            Assert.Equal((36.00m, 49.00m), (MovimentoBLL.get(mov.Ide).Produtos.Single(i => i.Ide.Equals(prato.Ide)).Valor_Unit, MovimentoBLL.get(mov.Ide).Total_Final));

            Movimento_ProdutoBLL.removeAdicional(mov, prato, bacon);

            var lida = MovimentoBLL.get(mov.Ide);
            Assert.Equal((30.00m, 43.00m), (lida.Produtos.Single(i => i.Ide.Equals(prato.Ide)).Valor_Unit, lida.Total_Final));
            Assert.Equal(Movimento_Produto.TIPO.ADICIONAL_CANCELADO.toStringDescription(), lida.Produtos.Single(i => i.Ide.Equals(queijo.Ide)).Tipo);
        }

        /// <summary>
        /// That table re-priced on its own table (alteraTabelaRecalcula; the sale
        /// loaded again, recalcularProdutosMovimento) keeps the dish at 36.00 and the bill at 49.00.
        /// </summary>
        [Fact]
        public void an_add_ons_own_add_on_keeps_the_dishs_price_on_the_same_table()
        {
            var loja = new GourmetLoja();
            var (mov, prato, _, _) = loja.mesaComAdicionalDeAdicional();

            Assert.False(MovimentoBLL.recalcularProdutosMovimento(MovimentoBLL.get(mov.Ide), true));
            MovimentoBLL.alteraTabelaRecalcula(mov, loja.Tabela, false, true);
            Assert.Equal((36.00m, 49.00m), (prato.Valor_Unit, MovimentoBLL.get(mov.Ide).Total_Final));
        }

        /// <summary>
        /// The dish repeated ("Repetir item":
        /// createMovProdWithRelacionadosTransaction) and imported from the customer's earlier order
        /// ("Importar": importPedidoClienteTransaction, the history tile's item) holds BACON with
        /// QUEIJO under it (BACON 6.00, the dish 36.00), read back.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_repeated_or_imported_dish_keeps_its_add_ons_own_add_on(bool importado)
        {
            var loja = new GourmetLoja();
            var (mov, prato, _, _) = loja.mesaComAdicionalDeAdicional();
            var destino = importado ? new Movimento() : mov;
            if (importado)
            {
                var historico = Movimento_ProdutoBLL.listMovProdHistoricoCliente(Login.get.Filial.Codigo, mov.Cli_For, loja.Operacao).Single(i => i.Ide.Equals(prato.Ide));
                historico.Movimento_Produto.Adicionais = historico.Relacionados.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL.toStringDescription())).ToList();
                MovimentoBLL.importPedidoClienteTransaction(destino, new List<Movimento_Produto> { historico.Movimento_Produto }, Login.get.Garcom, mov.Cli_For, new Mesa(), Login.get.Vendedor2);
            }
            else Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(prato, mov);

            var copia = MovimentoBLL.get(destino.Ide).ProdutosOnlyEntradaSaida.Last(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var bacon = Assert.Single(copia.AdicionaisNaoCancelados);
            Assert.Equal((36.00m, 6.00m, "QUEIJO"), (copia.Valor_Unit, bacon.Valor_Unit, Assert.Single(bacon.AdicionaisNaoCancelados).Produto.Nome));
        }

        /// <summary>
        /// That table received today; the Modelo P7 for yesterday (as
        /// EstoqueRelUI.callModeloP7 asks it) gives QUEIJO the 10 it had before the table (9 now).
        /// </summary>
        [Fact]
        public void the_p7_book_for_yesterday_counts_an_add_ons_own_add_on_sold_today()
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var (mov, _, _, queijo) = loja.mesaComAdicionalDeAdicional();
            queijo.Produto.ClasseImposto = new ClasseImposto { Ide = System.Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "TRIBUTADO" };
            new global::DAL.ClasseImpostoDAL().save(queijo.Produto.ClasseImposto);
            new global::DAL.ProdutoDAL().save(queijo.Produto);
            loja.receber(mov);

            var p7 = RelModeloP7BLL.list(new global::Entity.Parameters.Reports.Estoque.RelModeloP7Parameter(Login.get.copyFilial, System.DateTime.Today.AddDays(-1), new TabelaPreco(),
                ClasseImpostoBLL.listAll(false), false, true, 0, false));
            Assert.Equal((9m, 10m), (Estoque_AtualBLL.get(Login.get.Filial.Codigo, queijo.Produto).Qtde, p7.Single(i => i.Produto.Ide == queijo.Produto.Ide).Qtde));
        }

        /// <summary>
        /// The Gourmet's Pix withdrawal list (FormaPagamentoSearchUI: FILTRAR_CARTAO_PIX)
        /// holds the card and the Pix, not the cash nor the Pix Saque, as the PDV's (AVISTA).
        /// </summary>
        [Fact]
        public void the_pix_withdrawal_lists_card_and_pix_as_the_pdvs()
        {
            new GourmetLoja();
            FormaPagamento forma(FormaPagamento.TIPO_FORMA_PAGAMENTO tipo, bool pix = false, string dict = "")
            {
                var adm = new AdministradoraCartao { Ide = System.Guid.NewGuid(), Codigo = Livre.codigo("AdministradoraCartao", 1000, 8999), Nome = "ADM SAQUE", Tipo = "C", Pix = pix, ShipayPixDict = dict };
                new global::DAL.AdministradoraCartaoDAL().save(adm);
                var f = new FormaPagamento { Ide = System.Guid.NewGuid(), Codigo = "S" + Livre.codigo("FormaPagamento", 0, 99999, "S"), Descricao = "SAQUE " + tipo + dict, Tipo = tipo.toInt(), AdministradoraCartao = adm };
                new global::DAL.FormaPagamentoDAL().save(f);
                return f;
            }
            var formas = new[] { forma(FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO), forma(FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO),
                forma(FormaPagamento.TIPO_FORMA_PAGAMENTO.PIX, true), forma(FormaPagamento.TIPO_FORMA_PAGAMENTO.PIX, true, "Pix Saque") }.Select(i => i.Ide).ToList();
            var lista = FormaPagamentoBLL.listOnlyAtivo(string.Empty, false, global::Entity.Enumerators.FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.FILTRAR_CARTAO_PIX);

            Assert.Equal(new[] { formas[1], formas[2] }, lista.Select(i => i.Ide).Where(formas.Contains).OrderBy(formas.IndexOf));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.Gourmet
{
    /// <summary>
    /// The kitchen tickets (print areas COZINHA: PRATO; BAR: BEBIDA, SUCO) and the KDS
    /// lines, each read as "PRODUTO:qtde:status", of the jobs that change a table's sent lines;
    /// the KDS on, "Imprimir cancelamento automaticamente" on unless a test turns it off.
    /// </summary>
    [Collection("ArqID.txt")]
    public class KdsTests
    {
        readonly GourmetLoja loja = new GourmetLoja();
        readonly Produto suco;
        static List<AreaImpressaoSaidaConfig> areas => Login.get.Gourmet.AreasImpressao;

        public KdsTests()
        {
            suco = loja.produto("SUCO", 8.00m);
            ImpressaoAreasTests.areas(("COZINHA", new[] { loja.Prato }), ("BAR", new[] { loja.Bebida, suco }));
            Login.get.Gourmet.ModoKds = true;
            Login.get.Gourmet.ImprimeCancelAuto = true;
            // The tables are read back with their waiter.
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
        }

        /// <summary>A table of PRATO and BEBIDA sent to the areas and the KDS (the table's send).</summary>
        Movimento enviada(decimal prato, decimal bebida, Mesa mesa = null)
        {
            Movimento mov = null;
            ImpressaoAreasTests.tickets(() => MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(mov = loja.abrirMesa(mesa ?? loja.mesa(), 1, prato, bebida), areas, false, true));
            return mov;
        }

        static string kds(Movimento mov) => string.Join(" ", MovimentoProdutoKdsBLL.getList(mov.Ide).Select(i => $"{i.ProdutoNome}:{i.Qtde}:{i.StatusProduto}").OrderBy(i => i));

        static Movimento_Produto linha(Movimento mov, Produto p, decimal qtde = 0) =>
            mov.ProdutosOnlyEntradaSaida.First(i => i.Produto__Ide.Equals(p.Ide) && i.isNotCancelado() && (qtde == 0 || i.Qtde == qtde));

        /// <summary>The Gourmet's "Cancelar item" (Venda_RapidaUI.cancelaItem): the line cancelled, then printed when its condition holds.</summary>
        static List<(string, string)> cancelar(Movimento mov, Movimento_Produto item) => ImpressaoAreasTests.tickets(() =>
        {
            MovimentoBLL.cancelaItemTransaction(mov, item, Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);
            if ((Login.get.Gourmet.ImprimeCancelAuto && item.Impressao_Data.isNotDefaultDate()) || (MovimentoProdutoKdsBLL.modoKdsIsAtivo() && item.Produto.Area_Impressao__Ide.isNotEmpty()))
                MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(mov, item, TIPO_IMPRESSAO_ITEM.CANCELAMENTO, areas);
        });

        /// <summary>
        /// The PDV's line removal (Venda_RapidaUI.excluiLinha, KDS on): a sent PRATO and a BEBIDA
        /// never sent, each cancelled and sent as "Deixar de produzir".
        /// </summary>
        [Fact]
        public void the_pdvs_removal_of_a_line_prints_and_launches_it_as_cancelled()
        {
            var mov = loja.abrirMesa(loja.mesa(), 1, 2, 1);
            var prato = linha(mov, loja.Prato);
            var bebida = linha(mov, loja.Bebida);
            ImpressaoAreasTests.tickets(() => MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(mov, prato, TIPO_IMPRESSAO_ITEM.NOVO, areas));
            Login.get.PDV = new Venda_Rapida_PDV_Config { ModoKds = true, ImprimeCancelAuto = true, AreasImpressao = areas };
            try
            {
                var removidos = new[] { prato, bebida }.Select(item => ImpressaoAreasTests.tickets(() =>
                {
                    MovimentoBLL.cancelaItem(mov, item, Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);
                    MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(mov, item, TIPO_IMPRESSAO_ITEM.Deixar_Produzir, Login.get.PDV.AreasImpressao, false, true, false);
                })).ToList();

                Assert.Equal(new[] { ("COZINHA", "*** CANCELAMENTO DE ITEM ***|*** REIMPRESSÃO ***") }, removidos[0]);
                Assert.Empty(removidos[1]);
                Assert.True(MovimentoBLL.get(mov.Ide).Produtos.First(i => i.Ide.Equals(bebida.Ide)).Impressao_Data.isDefaultDate());
                Assert.Equal("PRATO:2:4", kds(mov));
            }
            finally { Login.get.PDV = null; }
        }

        /// <summary>"Repetir item" x 2 of a sent PRATO under "Ao incluir o item" (principal.callInformaQtdeRepetirProduto).</summary>
        [Fact]
        public void a_repeated_sent_item_is_printed_and_launched_as_a_new_one()
        {
            Login.get.Gourmet.ImprimeItemAuto = TipoImpressaoAutomaticaItem.AoIncluirItem.toInt();
            var mov = enviada(1, 1);
            var prato = linha(mov, loja.Prato);

            var repetido = ImpressaoAreasTests.tickets(() =>
            {
                Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(prato, mov, qtde: 2);
                MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(mov, mov.ProdutosOnlyEntradaSaida.Where(i => i.Produto__Ide.Equals(prato.Produto__Ide)).OrderByDescending(i => i.DataAlteracao).FirstOrDefault());
            });

            Assert.Equal(new[] { ("COZINHA", "") }, repetido);
            Assert.Equal("BEBIDA:1:2 PRATO:1:2 PRATO:2:2", kds(mov));
        }

        /// <summary>A sent table closed unposted (fechaMesaNaoEfetivadaTransaction); another sent while the KDS was off.</summary>
        [Fact]
        public void a_table_closed_unposted_cancels_its_kds_lines_and_launches_none()
        {
            var mov = enviada(2, 1);
            Login.get.Gourmet.ModoKds = false;
            var semKds = enviada(1, 1);
            Login.get.Gourmet.ModoKds = true;

            foreach (var m in new[] { mov, semKds })
                ImpressaoAreasTests.tickets(() => Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(m, Login.get.User, areas));

            Assert.Equal("BEBIDA:1:4 PRATO:2:4", kds(mov));
            Assert.Equal("", kds(semKds));
        }

        /// <summary>1 of 3 PRATO and the BEBIDA moved to a free table (Venda_RapidaUI.moverItens), then cancelled there.</summary>
        [Fact]
        public void moved_items_take_their_kds_lines_to_the_other_table()
        {
            var mov = enviada(3, 1);
            linha(mov, loja.Prato).qtdeDesmembrado = 1;
            linha(mov, loja.Bebida).qtdeDesmembrado = 1;
            var ides = mov.ProdutosOnlyEntradaSaida.Select(i => i.Ide).ToList();
            var mesa = loja.mesa();
            var outro = Movimento_MesaBLL.moverItens(mov, Login.get.User, mesa, ides, 1);
            MovimentoProdutoKdsBLL.desmembrarItemToMesa(mesa, ides, outro);

            Assert.Equal("PRATO:2:2", kds(mov));
            Assert.Equal("BEBIDA:1:2 PRATO:1:2", kds(outro));
            outro = MovimentoBLL.getAndValidMovimento(outro.Ide, true);
            cancelar(outro, linha(outro, loja.Prato));
            cancelar(outro, linha(outro, loja.Bebida));
            Assert.Equal("BEBIDA:1:4 PRATO:1:4", kds(outro));
        }

        /// <summary>
        /// Table A (PRATO x 2, BEBIDA) joined into the open B (PRATO, BEBIDA; Venda_RapidaUI.juntarMesas):
        /// A's PRATO cancelled on B, then B closed unposted.
        /// </summary>
        [Fact]
        public void joined_tables_kds_lines_follow_the_copied_lines()
        {
            var a = enviada(2, 1);
            var mesa = loja.mesa();
            var b = enviada(1, 1, mesa);
            Movimento_MesaBLL.juntarMesasTransaction(a, Login.get.User, mesa);
            b = MovimentoBLL.getAndValidMovimento(b.Ide, true);

            Assert.Equal(new[] { ("COZINHA", "*** CANCELAMENTO DE ITEM ***|*** REIMPRESSÃO ***") }, cancelar(b, linha(b, loja.Prato, 2)));
            Assert.Equal("BEBIDA:1:2 BEBIDA:1:2 PRATO:1:2 PRATO:2:4", kds(b));
            b = MovimentoBLL.getAndValidMovimento(b.Ide, true);
            ImpressaoAreasTests.tickets(() => Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(b, Login.get.User, areas));
            Assert.Equal("BEBIDA:1:4 BEBIDA:1:4 PRATO:1:4 PRATO:2:4", kds(b));
        }

        /// <summary>"Alterar quantidade" of the sent PRATO 3 -> 1 and BEBIDA 2 -> 1 (principal.callAlterarQtdeProduto).</summary>
        [Fact]
        public void a_sent_lines_quantity_change_reaches_its_kds_line()
        {
            Login.get.Gourmet.ImprimeItemAuto = TipoImpressaoAutomaticaItem.AoIncluirItem.toInt();
            var mov = enviada(3, 2);

            var alterados = ImpressaoAreasTests.tickets(() =>
            {
                foreach (var item in mov.ProdutosOnlyEntradaSaida.ToList())
                {
                    Movimento_ProdutoBLL.atualizaQtdeProduto(mov, item.Ide, 1);
                    MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(mov, item);
                }
            });

            Assert.Empty(alterados);
            Assert.Equal("BEBIDA:1:2 PRATO:1:2", kds(mov));
        }

        /// <summary>A sent PRATO x 3 split into units ("Desmembrar item", Movimento_ProdutoBLL.desmembraItem).</summary>
        [Fact]
        public void a_split_item_leaves_one_kds_line_per_unit()
        {
            var mov = enviada(3, 1);
            mov = Movimento_ProdutoBLL.desmembraItem(mov, linha(mov, loja.Prato));
            Assert.Equal("BEBIDA:1:2 PRATO:1:2 PRATO:1:2 PRATO:1:2", kds(mov));
        }

        /// <summary>The app's close of an item (MovimentoWsBLL.printItemAfterSelecao behind its device check), the line it prints given to lido.</summary>
        static List<(string, string)> fecharNoApp(Guid ideMovProd, Guid ideMovimento, Action<Movimento_Produto> lido = null) => ImpressaoAreasTests.tickets(() =>
        {
            var movProd = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovProd, ideMovimento);
            var movimento = MovimentoBLL.getAndValidMovimento(movProd.Movimento__Ide, isConsiderarData: true);
            movimento.Produtos[movimento.Produtos.FindIndex(i => i.Ide.Equals(movProd.Ide))] = movProd;
            lido?.Invoke(movProd);
            MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(movimento, movProd);
        });

        /// <summary>The app's "Repetir item" x 2 of a sent PRATO (MovimentoWsBLL.repetirItem behind its device check).</summary>
        [Fact]
        public void the_apps_repeat_is_printed_and_launched_as_a_new_line()
        {
            Login.get.Gourmet.ImprimeItemAuto = TipoImpressaoAutomaticaItem.AoIncluirItem.toInt();
            var mov = enviada(1, 1);
            var novo = Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(Movimento_ProdutoBLL.getAndValidMovimentoProduto(linha(mov, loja.Prato).Ide, mov.Ide), MovimentoBLL.get(mov.Ide), null, 2);

            Assert.Equal(new[] { ("COZINHA", "") }, fecharNoApp(novo.Ide, mov.Ide));
            Assert.Equal("BEBIDA:1:2 PRATO:1:2 PRATO:2:2", kds(mov));
        }

        /// <summary>1 of a PRATO x 2 the kitchen set ready moved to a free table, or to an open one (Venda_RapidaUI.moverItens).</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_partial_move_of_a_ready_line_leaves_both_parts_ready(bool aberta)
        {
            var mesa = loja.mesa();
            if (aberta) enviada(1, 1, mesa);
            var mov = enviada(2, 1);
            var prato = linha(mov, loja.Prato);
            MovimentoProdutoKdsBLL.setPronto(MovimentoProdutoKdsBLL.get(prato.Ide));
            prato.qtdeDesmembrado = 1;
            var outro = Movimento_MesaBLL.moverItens(mov, Login.get.User, mesa, new List<Guid> { prato.Ide }, 1);
            MovimentoProdutoKdsBLL.desmembrarItemToMesa(mesa, new List<Guid> { prato.Ide }, outro);

            Assert.Equal("BEBIDA:1:2 PRATO:1:1", kds(mov));
            Assert.Contains("PRATO:1:1", kds(outro));
        }

        /// <summary>
        /// 1 of 3 PRATO and the BEBIDA split off into their own bill (btnConfDesmembrMesa), received
        /// there (RecebimentoUI), the rest of the table closed unposted.
        /// </summary>
        [Fact]
        public void a_split_bill_keeps_its_kds_lines_when_the_rest_is_closed()
        {
            var mov = enviada(3, 1);
            linha(mov, loja.Prato).qtdeDesmembrado = 1;
            linha(mov, loja.Bebida).qtdeDesmembrado = 1;
            var linhas = mov.ProdutosOnlyEntradaSaida.Select(i => i.Ide).ToList();
            var conta = new Movimento();
            MovimentoBLL.confirmaDesmembramentoMesa(ref mov, ref conta, linhas);
            MovimentoBLL.efetuaPagamento(conta, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, conta.Total_Final, true, 0, false, true);
            ImpressaoAreasTests.tickets(() => MovimentoBLL.concluiRecebimentoGourmetTransaction(conta, ref conta, ref mov, linhas, true, false, false));
            ImpressaoAreasTests.tickets(() => Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(mov, Login.get.User, areas));

            Assert.Equal("BEBIDA:1:2 PRATO:1:2", kds(conta));
            Assert.Equal("PRATO:2:4", kds(mov));
        }

        /// <summary>
        /// A COMBO of PARTE1 and PARTE2 launched on a table, its parts chosen in the app
        /// (MovimentoWsBLL.incluirCombinadoOuKit), then the item closed in the app.
        /// </summary>
        [Fact]
        public void the_apps_ticket_of_a_combo_prints_its_parts()
        {
            Login.get.Gourmet.ImprimeItemAuto = TipoImpressaoAutomaticaItem.AoIncluirItem.toInt();
            var combo = loja.produto("COMBO", 20.00m, combinado: true);
            ImpressaoAreasTests.areas(("COZINHA", new[] { combo }));
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), combo, Login.get.Garcom, loja.Cliente, loja.Operacao, loja.Tabela, 1, 1, new Movimento_Mesa(), 0, null);
            var item = mov.ProdutosOnlyEntradaSaida.Single();
            foreach (var parte in new[] { "PARTE1", "PARTE2" })
            {
                var principal = Movimento_ProdutoBLL.getWithListAdicionaisECombinados(item.Ide, mov.Ide);
                var movimento = MovimentoBLL.getAndValidMovimento(mov.Ide);
                Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, principal, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(loja.produto(parte, 0m), principal, movimento, Login.get.Garcom, loja.Tabela), validPermissionIfInBufferMode_Lancar: true);
            }

            Movimento_Produto impresso = null;
            Assert.Equal(new[] { ("COZINHA", "") }, fecharNoApp(item.Ide, mov.Ide, i => impresso = i));
            // The kitchen ticket prints the parts from the line's own list (TicketBLL.printCombinacoesAreaImpressao).
            Assert.Equal("PARTE1 PARTE2", string.Join(" ", impresso.CombinacoesNaoCanceladas.Select(i => i.Produto.Nome).OrderBy(i => i)));
        }

        /// <summary>
        /// "Solicitar tela de complemento": the app's first item, a PRATO2 that asks its complement,
        /// given the add-on EXTRA in the app (MovimentoWsBLL.incluirAdicionalWS), then closed in the app.
        /// </summary>
        [Fact]
        public void the_apps_first_item_with_a_complement_waits_for_it()
        {
            Login.get.Gourmet.ImprimeItemAuto = TipoImpressaoAutomaticaItem.AoIncluirItem.toInt();
            Login.get.Gourmet.SolicitarTelaComplemento = true;
            var prato2 = loja.produto("PRATO2", 25.00m);
            prato2.Complemento = true;
            ImpressaoAreasTests.areas(("COZINHA", new[] { prato2 }));
            Movimento mov = null;

            Assert.Empty(ImpressaoAreasTests.tickets(() => mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), prato2, Login.get.Garcom, loja.Cliente, loja.Operacao, loja.Tabela, 1, 1,
                new Movimento_Mesa(), 0, null, isLancarImpressao: true, valorEtiqueta: 0, mesaAssociada: new Mesa(), vendedor: Login.get.Vendedor2)));
            var principal = Movimento_ProdutoBLL.getAndValidMovimentoProduto(mov.ProdutosOnlyEntradaSaida.Single().Ide, mov.Ide);
            var movimento = MovimentoBLL.getAndValidMovimento(mov.Ide, principal.isCombinado());
            var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.produto("EXTRA", 2.00m), principal.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, movimento, loja.Tabela, 1);
            adicional.Adicional__Tipo = Adicional.TIPO_ADICIONAL.COM.toInt();
            Movimento_ProdutoBLL.incluirAdicional(movimento, principal, adicional, validPermissionIfInBufferMode_Lancar: true);

            Assert.Equal(new[] { ("COZINHA", "") }, fecharNoApp(principal.Ide, mov.Ide));
            Assert.Contains("EXTRA", MovimentoProdutoKdsBLL.get(principal.Ide).AdicionalKitCombinado);
        }

        /// <summary>
        /// A sent PRATO cancelled with the KDS on and cancel printing off; then, printing on, a
        /// SUCO never sent cancelled.
        /// </summary>
        [Fact]
        public void a_cancel_with_the_kds_on_prints_only_what_the_setting_and_the_send_allow()
        {
            var mov = enviada(2, 1);
            Movimento_MesaBLL.lancaDemaisItens(mov, suco, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            Login.get.Gourmet.ImprimeCancelAuto = false;

            Assert.Empty(cancelar(mov, linha(mov, loja.Prato)));
            Login.get.Gourmet.ImprimeCancelAuto = true;
            Assert.Empty(cancelar(mov, linha(mov, suco)));
            Assert.Equal("BEBIDA:1:2 PRATO:2:4", kds(mov));
        }
    }
}

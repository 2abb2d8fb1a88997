using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using Xunit;

namespace Tests.Gourmet
{
    /// <summary>The Gourmet's jobs on a table, through the BLL calls its screens make, in their order.</summary>
    [Collection("ArqID.txt")]
    public class MesaTests
    {
        /// <summary>
        /// The table screen's session check (Mesa_View: App.valCurrentUserActive) after the
        /// Gourmet's login, which registers its session as TabletPDV (principal.validSerial, behind
        /// the serial check); the update check is left to the test below of MibeVio's.
        /// </summary>
        [Fact]
        public void the_tables_open_on_the_session_the_gourmets_login_registers()
        {
            new GourmetLoja();
            Usuarios_AtivosBLL.insertCurrent(Keys.TIPO.TabletPDV);
            Login.get.DebugMode = true;
            try { global::Gourmet.App.valCurrentUserActive(); }
            finally { Login.get.DebugMode = false; }
        }

        /// <summary>
        /// A table opened with the cover charge per person (Mesa_View.habilitaCouvert), a dish and
        /// drinks, paid 100.00 in cash (RecebimentoUI.efetuaPagamentoBD, its change handed on) and
        /// concluded (concluirRecebimentos: ajustaTroco, then "transformar o troco em crédito"
        /// answered): the sale is posted with one change of 12.00, in cash or as the customer's
        /// credit, the table free.
        /// </summary>
        [Theory]
        [InlineData(false, 138.00, 0)]
        [InlineData(true, 150.00, 12.00)]
        public void a_table_with_cover_charge_paid_in_cash_is_posted_and_the_table_freed(bool trocoCredito, decimal caixa, decimal credito)
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Tipo = Gourmet_Config.TIPO_INICIA_GOURMET.CAIXA.toInt();
            Login.get.Gourmet.TrocoEmCredito = true;
            Login.get.Gourmet.Tipo_Cobranca_Couvert = Gourmet_Config.TIPO_COBRANCA_COUVERT.PorPessoa.toInt();
            Movimento_MesaBLL.setupCouvert(loja.Couvert, Login.get.User);
            var mesa = loja.mesa();

            var mov = loja.abrirMesa(mesa, pessoas: 3, qtdePrato: 2, qtdeBebida: 2);
            Assert.True(Movimento_MesaBLL.verificaMesaAberta(mesa));
            // 2 x 30.00 + 2 x 6.50 + 3 x 5.00 (cover per person) = 88.00
            Assert.Equal(88.00m, mov.Total_Final);

            decimal troco = FormaPagamentoBLL.getTrocoAndValidPagamento(mov, loja.Dinheiro, 100.00m);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO_TROCO_CREDITO, false, false, false, loja.Dinheiro, 100.00m, true, troco, false, false);
            MovimentoBLL.saveTransaction(mov);
            // ajustaTroco: the change of paid minus total (a change line exists).
            MovimentoBLL.createTroco(mov, 100.00m - mov.Total_Final, true);
            var movDesmembrado = new Movimento();
            MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new List<Guid>(), false, trocoCredito, Login.get.Gourmet.VerificarEstoque);

            Assert.True(MovimentoBLL.isEfetivadoDb(mov.Ide));
            Assert.False(Movimento_MesaBLL.verificaMesaAberta(mesa));
            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(88.00m, gravado.Total_Final);
            Assert.Equal(12.00m, gravado.FinanceiroOnlyAtivos.Single(i => i.isTroco() || i.isGerarCredito()).Valor);
            Assert.Equal(caixa, Financeiro_Caixa_MovBLL.getSaldo(loja.CaixaMov.Ide).Dinheiro);
            Assert.Equal(credito, Financeiro_ContaBLL.getTotalCreditoServer(loja.Cliente));
        }
    
        /// <summary>
        /// A table of 36.50 paid 50.00 in cash (13.50 change), then a dessert of 13.50 added and
        /// concluded (concluirRecebimentos: ajustaTroco, its change Ide read): the sale is posted
        /// with no change line, the till +50.00.
        /// </summary>
        [Fact]
        public void a_table_whose_change_is_used_up_by_a_later_item_is_concluded_without_change()
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Tipo = Gourmet_Config.TIPO_INICIA_GOURMET.CAIXA.toInt();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            decimal troco = FormaPagamentoBLL.getTrocoAndValidPagamento(mov, loja.Dinheiro, 50.00m);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO_TROCO_CREDITO, false, false, false, loja.Dinheiro, 50.00m, true, troco, false, false);
            Movimento_MesaBLL.lancaDemaisItens(mov, loja.produto("SOBREMESA", 13.50m), Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);

            // ajustaTroco: a change line exists, so the change of paid minus total is made again.
            Assert.True(MovimentoBLL.createTroco(mov, 50.00m - mov.Total_Final, true).Ide.isEmpty());
            var movDesmembrado = new Movimento();
            MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new List<Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);

            Assert.False(MovimentoBLL.get(mov.Ide).FinanceiroOnlyAtivos.Any(i => i.isTroco()));
            Assert.Equal(100.00m, Financeiro_Caixa_MovBLL.getSaldo(loja.CaixaMov.Ide).Dinheiro);
        }

        /// <summary>
        /// Splitting the bill (btnAddQtd on a part of the dishes and on all the drinks, then
        /// btnConfDesmembrMesa): the chosen part goes to a movement of its own on the table and
        /// is received there (RecebimentoUI with desmembramentoMesaAtivo), the rest stays open.
        /// </summary>
        [Fact]
        public void a_split_bill_takes_the_chosen_items_and_is_received_apart_from_the_table()
        {
            var loja = new GourmetLoja();
            var mesa = loja.mesa();
            var mov = loja.abrirMesa(mesa, pessoas: 2, qtdePrato: 3, qtdeBebida: 2);
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Prato.Ide));
            var bebida = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Bebida.Ide));
            prato.qtdeDesmembrado = 1;
            bebida.qtdeDesmembrado = 2;
            var linhas = new List<Guid> { prato.Ide, bebida.Ide };
            var movDesmembrado = new Movimento();

            MovimentoBLL.confirmaDesmembramentoMesa(ref mov, ref movDesmembrado, linhas);

            // 1 x 30.00 + 2 x 6.50 apart; 2 x 30.00 left on the table.
            Assert.Equal(43.00m, movDesmembrado.Total_Final);
            Assert.Equal(60.00m, MovimentoBLL.get(mov.Ide).Total_Final);
            var parte = MovimentoBLL.get(movDesmembrado.Ide);
            Assert.Equal(43.00m, parte.Total_Final);
            Assert.Equal(new[] { 1m, 2m }, parte.ProdutosOnlyEntradaSaida.OrderBy(i => i.Qtde).Select(i => i.Qtde));

            MovimentoBLL.efetuaPagamento(movDesmembrado, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, 43.00m, true, 0, false, true);
            MovimentoBLL.concluiRecebimentoGourmetTransaction(movDesmembrado, ref movDesmembrado, ref mov, linhas, true, false, Login.get.Gourmet.VerificarEstoque);

            Assert.True(MovimentoBLL.isEfetivadoDb(movDesmembrado.Ide));
            Assert.False(MovimentoBLL.isEfetivadoDb(mov.Ide));
            Assert.True(Movimento_MesaBLL.verificaMesaAberta(mesa));
            Assert.Equal(60.00m, mov.Total_Final);
        }

        /// <summary>
        /// An item of three split into units (Venda_RapidaUI.desmembraItem): three lines of one, the
        /// total kept. A KIT x 3 of PAO (1 a kit) so split keeps PAO 1 on each kit, and
        /// received takes 3 (10 -> 7).
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void an_item_split_into_units_gives_one_line_per_unit(bool kit)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = kit;
            var pao = kit ? loja.produto("PAO", 2.00m) : null;
            var mov = kit ? loja.mesaDeKits(loja.kit("KIT", pao), 3, pao) : loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 3, qtdeBebida: 1);
            var item = mov.ProdutosOnlyEntradaSaida.First();

            mov = Movimento_ProdutoBLL.desmembraItem(mov, item);

            var gravado = MovimentoBLL.get(mov.Ide);
            Assert.Equal(new[] { 1m, 1m, 1m }, gravado.ProdutosOnlyEntradaSaida.Where(i => i.Produto__Ide.Equals(item.Produto__Ide)).Select(i => i.Qtde));
            if (!kit) Assert.Equal(96.50m, gravado.Total_Final);
            else
            {
                Assert.Equal(new[] { 1m, 1m, 1m }, gravado.Produtos.Where(i => i.Produto__Ide.Equals(pao.Ide)).Select(i => i.Qtde));
                loja.receber(mov);
                Assert.Equal(7m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, pao).Qtde);
            }
        }

        /// <summary>
        /// BOLO x 2 split on the invoice beside a drink, changed after the add as the
        /// Gourmet's windows change it: moved whole, or 1 of the 2, to a free table or to an open one
        /// (moverItens), split off the bill whole or 1 of 2 (confirmaDesmembramentoMesa), repeated
        /// x 2 or x 3 (Repetir item; x 2 from the waiter app), its quantity changed to 3
        /// (Alterar quantidade), split into units (desmembraItem), given 3.00 off (Desconto_PDV on
        /// the item, aplicaDescontoItem's save): each movement's invoice is its sale (notaConfere),
        /// its total read back the same.
        /// </summary>
        [Theory]
        [InlineData("mover", 2)]
        [InlineData("mover", 1)]
        [InlineData("mover aberta", 1)]
        [InlineData("desmembrar", 2)]
        [InlineData("desmembrar", 1)]
        [InlineData("repetir", 2)]
        [InlineData("repetir", 3)]
        [InlineData("repetir no app", 2)]
        [InlineData("quantidade", 3)]
        [InlineData("unidades", 2)]
        [InlineData("desconto", 3)]
        public void a_split_composition_changed_after_the_add_is_invoiced_as_its_sale(string caso, decimal qtde)
        {
            var loja = new GourmetLoja();
            var (farinha, bolo) = loja.fabricado("BOLO", 2, desagrupar: true);
            var mesa = loja.mesa();
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, bolo, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            Movimento_MesaBLL.lancaDemaisItens(mov, loja.Bebida, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            var linha = mov.ProdutosOnlyEntradaSaida.First(i => i.Produto__Ide.Equals(bolo.Ide));
            var outro = new Movimento();
            linha.qtdeDesmembrado = qtde;

            if (caso.StartsWith("mover"))
            {
                var destino = loja.mesa();
                if (caso == "mover aberta")
                {
                    // The open table is read back with its waiter.
                    new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
                    loja.abrirMesa(destino, 1, 1, 1);
                }
                outro = Movimento_MesaBLL.moverItens(mov, Login.get.User, destino, new List<Guid> { linha.Ide }, 1);
            }
            if (caso == "desmembrar") MovimentoBLL.confirmaDesmembramentoMesa(ref mov, ref outro, new List<Guid> { linha.Ide });
            if (caso == "repetir") Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(linha, mov, qtde: qtde);
            // MovimentoWsBLL.repetirItem: the line and the sale each read back.
            if (caso == "repetir no app") Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(Movimento_ProdutoBLL.getAndValidMovimentoProduto(linha.Ide, mov.Ide), mov = MovimentoBLL.get(mov.Ide), null, qtde);
            if (caso == "quantidade") Movimento_ProdutoBLL.atualizaQtdeProduto(mov, linha.Ide, qtde);
            if (caso == "unidades") Movimento_ProdutoBLL.desmembraItem(mov, linha);
            if (caso == "desconto")
            {
                Movimento_ProdutoBLL.aplicarDesconto(mov, linha, qtde, true, false);
                MovimentoBLL.saveLightTransaction(mov, linha);
            }

            foreach (var venda in new[] { mov, outro }.Where(i => i.Ide.isNotEmpty()))
            {
                Tests.PDV.VendaRapidaTests.notaConfere(venda, farinha, bolo);
                Assert.Equal(venda.Total_Final, MovimentoBLL.get(venda.Ide).Total_Final);
            }
        }

        /// <summary>
        /// PIZZA split ("Desagrupar itens") changed 1 -> 2 at station A (Alterar
        /// quantidade, its inputs made again), cancelled at station B (the table read again), then
        /// BEBIDA launched at A (lancaDemaisItens): PIZZA stays cancelled, its input too.
        /// </summary>
        [Fact]
        public void a_dish_cancelled_at_another_station_stays_cancelled_after_a_launch_here()
        {
            var loja = new GourmetLoja();
            var (farinha, pizza) = loja.fabricado("PIZZA", 2, desagrupar: true);
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), pizza, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            var linha = mov.ProdutosOnlyEntradaSaida.Single();
            Movimento_ProdutoBLL.atualizaQtdeProduto(mov, linha.Ide, 2);
            // Station B reads the table with its waiter.
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            var b = MovimentoBLL.get(mov.Ide);
            MovimentoBLL.cancelaItemTransaction(b, b.ProdutosOnlyEntradaSaida.Single(), Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);

            Movimento_MesaBLL.lancaDemaisItens(mov, loja.Bebida, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);

            var lida = MovimentoBLL.get(mov.Ide).Produtos;
            Assert.Equal(Movimento_Produto.TIPO.CANCELADO.toStringDescription(), lida.Single(i => i.Ide.Equals(linha.Ide)).Tipo);
            Assert.DoesNotContain(lida, i => i.Produto__Ide.Equals(farinha.Ide) && i.isIndustria());
        }

        /// <summary>
        /// KIT x 2 (10.00) split on the invoice ("Desagrupar kit na venda"), two PAO
        /// parts (2.00, one per kit each) launched from its tiles, beside a drink, given 2.00 off
        /// (Desconto_PDV on the item): the invoice takes PAO 4 carrying the kit's 20.00 and its
        /// 2.00 off, as the sale (notaConfere); so its copy (Clonar movimento from the sales list).
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_split_kit_is_invoiced_as_its_parts_at_its_quantity_and_total(bool clonar)
        {
            var loja = new GourmetLoja();
            var pao = loja.produto("PAO", 2.00m);
            var kit = loja.kit("KIT", pao);
            kit.DesagruparKitVenda = true;
            new global::DAL.ProdutoDAL().save(kit);
            var mov = loja.mesaDeKits(kit, 2, pao, pao);
            Movimento_MesaBLL.lancaDemaisItens(mov, loja.Bebida, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            var linha = mov.ProdutosOnlyEntradaSaida.First(i => i.Produto__Ide.Equals(kit.Ide));
            Movimento_ProdutoBLL.aplicarDesconto(mov, linha, 2.00m, true, false);
            MovimentoBLL.saveLightTransaction(mov, linha);
            if (clonar)
            {
                new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
                var original = MovimentoBLL.get(mov.Ide, 0);
                mov = global::Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(original, null);
                MovimentoBLL.cloneMovimentoAndChangeOperacao(mov, original, loja.Operacao, Login.get.copyFilial, false, false);
                MovimentoBLL.saveTransaction(mov);
            }

            Tests.PDV.VendaRapidaTests.notaConfere(mov, pao, kit);
        }

        /// <summary>
        /// Each loading mode the Gourmet settings offer (Gourmet_ConfigUI: fillByEnum), chosen: a table
        /// opened with BOLO × 2 (2 FARINHA each), read as Venda_RapidaUI.carregaTela reads it (in the
        /// manual mode, then its load button, shown in that mode only) and received: FARINHA 10 -> 6.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void each_item_loading_mode_of_the_settings_opens_a_table_whose_receipt_posts_its_stock(int item)
        {
            var modos = EnumExtends<Gourmet_Config.MODO_CARREGAR_ITENS>.getRangeItemComboBoxByEnum(false, false);
            Assert.Equal(new[] { "Automaticamente", "Manualmente" }, modos.Select(i => i.Text));
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            var (farinha, bolo) = loja.fabricado("BOLO", 2);
            var mesa = loja.mesa();
            Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, bolo, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            Login.get.Gourmet.ModoCarregamentoItem = int.Parse(modos[item].Value);

            var lido = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa, Login.get.Gourmet.ModoCarregamentoItem != Gourmet_Config.MODO_CARREGAR_ITENS.CARREGAR_SE_ESTIVER_ABERTA.toInt());
            if (Login.get.Gourmet.ModoCarregamentoItem.Equals(2))
            {
                lido.Items_Carregados = true;
                MovimentoBLL.loadProdutosToGourmet(lido);
            }
            lido.Operacao.Estoque = true;
            loja.receber(lido);

            Assert.Equal(6m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);
        }

        /// <summary>
        /// Cancelling at the table (Venda_RapidaUI.callCancelamentoItem) by a waiter whose group grants
        /// no cancel key: the table's only item (key 102) and its printed last item (key 101) come back
        /// false, which opens the supervisor's release (Input_View.temPermissao): the waiter's refused,
        /// a supervisor granted key 101 passes and the item is cancelled (principal: cancelaItem).
        /// </summary>
        [Fact]
        public void a_cancel_without_the_key_opens_the_supervisors_release()
        {
            var loja = new GourmetLoja();
            var garcom = Login.get.Garcom;
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), loja.Prato, garcom, loja.Cliente, loja.Operacao, loja.Tabela, 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2);
            garcom.Permissao_Grupo.Superusuario = false;
            Assert.False(Movimento_ProdutoBLL.isValidCancelarItem(mov.ProdutosOnlyEntradaSaida[0], Tela.Fecha_Mesa_Nao_Efetivada_Gourmet, garcom, true, false));

            var ultimo = Movimento_MesaBLL.lancaDemaisItens(mov, loja.Bebida, garcom, loja.Tabela, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            ultimo.Impressao_Data = DateTime.Now;
            var tela = Tela.Cancelar_Ultimo_Item_Gourmet_Mesa;
            Assert.False(Movimento_ProdutoBLL.isValidCancelarItem(ultimo, tela, garcom, true, true));

            var supervisor = new Funcionario { Ide = Guid.NewGuid(), Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid() } };
            PermissaoBLL.save(new Permissao { Grupo__Ide = supervisor.Permissao_Grupo.Ide, Permissao_Id = tela.Codigo, Permitir = true });
            Assert.False(PermissionValidatorBLL.valPermissaoBool(tela, TipoPermissionEnumerator.Permitir, garcom));
            Assert.True(PermissionValidatorBLL.valPermissaoBool(tela, TipoPermissionEnumerator.Permitir, supervisor));
            MovimentoBLL.cancelaItemTransaction(mov, ultimo, supervisor, tela, true);
            Assert.True(MovimentoBLL.get(mov.Ide).Produtos.Single(i => i.Ide == ultimo.Ide).isCancelado());
        }

        /// <summary>
        /// BEBIDA (6.50 on the table, cost 4.00) given a discount on the item
        /// (Desconto_PDV.confirmForm: validForm's "prices only upward" check of the unit price, then
        /// the final value against the cost) by a waiter whose group holds both flags: a unit price of
        /// 5.00, or 3.00 final at 6.50, is refused on the table as made and read back (was passed).
        /// </summary>
        [Fact]
        public void an_item_discount_below_the_table_price_or_the_cost_is_refused_on_a_table_read_back()
        {
            var loja = new GourmetLoja();
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO GOURMET", Custo = true };
            new global::DAL.TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var preco = new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = loja.Bebida.Ide, Produto__Codigo = loja.Bebida.Codigo, TabelaPreco = custo, Preco = 4.00m };
            new global::DAL.ProdutoPrecoDAL().save(preco);
            loja.Bebida.Precos.Add(preco);
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            Login.get.User.Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO GARCOM" };
            foreach (var flag in new[] { Tela.ReajustePrecoProdutoSomenteParaCima, Tela.NaoPermiteVenderAbaixoDoCusto })
                PermissaoBLL.save(new Permissao { Grupo__Ide = Login.get.User.Permissao_Grupo.Ide, Permissao_Id = flag.Codigo, Permitir = true });

            foreach (var mesa in new[] { mov, MovimentoBLL.get(mov.Ide) })
            {
                var bebida = mesa.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(loja.Bebida.Ide));
                void confirmar(decimal unitario, decimal final)
                {
                    MovimentoBLL.validReajustePrecoProdutoSomenteParaCima(unitario, bebida.Produto, bebida.Tabela_Preco);
                    if (final < bebida.Produto.getPrecoTabela(Login.get.TabelaPrecoCustoPadrao__Ide, true) && !mesa.Liberou_Saida)
                        PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVenderAbaixoDoCusto, TipoPermissionEnumerator.Permitir);
                }
                Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => confirmar(5.00m, 5.00m));
                Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => confirmar(6.50m, 3.00m));
            }
        }

        /// <summary>
        /// The login and every "back to the tables" (callMesaSearch(1)) reach
        /// Mesa_View.initializeWindow's default table type (TIPO_CONFIG_FOR_DISPLAY_TELA_MESA); the
        /// return after a finished sale (RecebimentoUI: EditorTelaMesaUI) the after-finish setting.
        /// </summary>
        [Fact]
        public void the_tables_screen_takes_the_default_type_at_login_and_back() =>
            Assert.Equal((1, false), (global::Entity.Enumerators.GourmetEnumerators.TipoConfigForDisplayTelaMesaEnumerator.TIPO_CONFIG_FOR_DISPLAY_TELA_MESA.toInt(),
                global::Entity.Enumerators.GourmetEnumerators.TipoConfigForDisplayTelaMesaEnumerator.EditorTelaMesaUI.toInt() == 1));

        /// <summary>
        /// After "Fechar Comanda Sem Produto" (Venda_RapidaUI: mode ComandaSemProdutos)
        /// the next number typed (Mesa_View: getAndValidMesa in that mode) opens a plain table and a
        /// tab open without products, as in the normal mode.
        /// </summary>
        [Fact]
        public void after_closing_a_tab_without_products_the_next_number_opens_as_usual()
        {
            var loja = new GourmetLoja();
            var (mesa, comanda) = (loja.mesa(), new Mesa { Numero = Livre.codigo("Mesa.Numero", 10000, 89999), Tipo = Mesa.TIPO_MESA.COMANDA.toInt() });
            MesaBLL.save(comanda);
            MesaBLL.updateAbertoSemProdutos(comanda = MesaBLL.getByNumero(comanda.Numero), true);
            int modo = global::Entity.Enumerators.GourmetEnumerators.ModoAberturaComandaEnumerator.ComandaSemProdutos.toInt();

            Assert.Equal((mesa.Ide, comanda.Ide), (MesaBLL.getAndValidMesa(mesa.Numero, modo).Ide, MesaBLL.getAndValidMesa(comanda.Numero, modo).Ide));
        }

        /// <summary>
        /// The table register (MesaUI: MesaBLL.save in single mode) deactivates a free table and
        /// refuses to deactivate one with a sale open on it.
        /// </summary>
        [Fact]
        public void a_free_table_is_deactivated_and_one_with_an_open_sale_is_refused()
        {
            var loja = new GourmetLoja();
            var (livre, ocupada) = (loja.mesa(), loja.mesa());
            loja.abrirMesa(ocupada, 1, 1, 1);
            livre.Inativo = ocupada.Inativo = true;

            MesaBLL.save(livre, Mesa.TIPO_CADASTRO.NORMAL, livre.Numero);
            Assert.True(MesaBLL.getByNumero(livre.Numero).Inativo);
            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => MesaBLL.save(ocupada, Mesa.TIPO_CADASTRO.NORMAL, ocupada.Numero));
        }
    }
}

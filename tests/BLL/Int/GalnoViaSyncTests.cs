using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using BLL;
using BLL.GalnoVia;
using BLL.Mappers;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.BLL.Core;
using Tests.DAL;
using Tests.Gourmet;
using Tests.Helpers;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// One table of the cloud sync as GalnoViaBLL runs it: a brand changed here is read from the
    /// SQL Server stand-in, mapped and posted to the cloud (a listener on 127.0.0.1), and once the
    /// cloud lists it back as saved, the local row is marked saved.
    /// </summary>
    public class GalnoViaSyncTests : IDisposable
    {
        readonly Guid ide = Guid.NewGuid();

        public GalnoViaSyncTests()
        {
            ArqIDLocal.write();
            BaseGalnoViaMapper.Initialize();
        }

        public void Dispose()
        {
            var db = new MarcaDAL();
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid> { ide });
            db.del();
        }

        Marca lerLocal()
        {
            var db = new MarcaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        [Fact]
        public void a_brand_changed_here_is_posted_to_the_cloud_and_marked_saved_when_the_cloud_lists_it()
        {
            int codigo = Livre.codigo("Marca", 100000, 899999);
            new MarcaDAL().save(new Marca { Ide = ide, Codigo = codigo, Nome = "Marca da nuvem", Data_Alteracao = DateTime.Now, SaveWeb = false });
            var salvaNaNuvem = DateTime.Now.AddMinutes(1);

            using (var nuvem = new LocalHttpServer(
                (200, "[]"),
                (200, "{\"error\":false}"),
                (200, $"[{{\"ide\":\"{ide}\",\"codigo\":{codigo},\"nome\":\"Marca da nuvem\",\"saveWeb\":true,\"status\":0,\"dataAlteracao\":\"{salvaNaNuvem:s}\"}}]"),
                (200, "{\"error\":false}")))
            {
                Login.get.Bridge = new Bridge_Config();
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia = nuvem.Url + "/api";
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia = Guid.NewGuid();
                GalnoViaBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                GalnoViaBLL.errorHistory = string.Empty;

                // First pass: nothing to download, the brand goes up. Second pass: the cloud
                // lists it back as saved.
                new MarcaSyncWebBLL().sync();
                new MarcaSyncWebBLL().sync();

                Assert.Empty(GalnoViaBLL.errorHistory);
                Assert.StartsWith("/api/marca/bridge?", nuvem.Requests[0].PathAndQuery);
                Assert.Equal("POST", nuvem.Requests[1].Method);
                var enviada = JArray.Parse(nuvem.Requests[1].Body).Single(i => (Guid)i["ide"] == ide);
                Assert.Equal(codigo, (int)enviada["codigo"]);
                Assert.Equal("Marca da nuvem", (string)enviada["nome"]);
                Assert.False((bool)enviada["saveWeb"]);
            }

            Assert.True(lerLocal().SaveWeb);
        }

        /// <summary>
        /// A Gourmet table of this branch's bridge (a dish and a drink) posted
        /// here; the line sync (MovimentoProdutoSyncWebBLL, nothing to download) reads its lines
        /// changed in the range and posts them both to the cloud. So the payment
        /// sync (MovimentoFinanceiroSyncWebBLL) its payments, 20.00 in cash and 30.00 by card.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void the_lines_posted_here_are_read_and_posted_to_the_cloud(bool pagamentos)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            Login.get.TokenBridge = Guid.NewGuid();
            loja.Bebida = loja.produto("BEBIDA", 20.00m);
            var mov = loja.abrirMesa(loja.mesa(), 1, 1, 1);
            var adm = new AdministradoraCartao { Ide = Guid.NewGuid(), Codigo = Livre.codigo("AdministradoraCartao", 900, 99), Nome = "ADM CREDITO", Tipo = "C" };
            new AdministradoraCartaoDAL().save(adm);
            loja.receber(mov, new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "CARTAO", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt(), AdministradoraCartao = adm }, 30.00m);

            using (var nuvem = new LocalHttpServer((200, "[]"), (200, "{\"error\":false}")))
            {
                Login.get.Bridge = new Bridge_Config();
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia = nuvem.Url + "/api";
                Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia = Login.get.TokenBridge;
                GalnoViaBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                GalnoViaBLL.errorHistory = string.Empty;

                if (pagamentos) new MovimentoFinanceiroSyncWebBLL().sync();
                else new MovimentoProdutoSyncWebBLL().sync();

                if (pagamentos) Assert.Equal(new[] { ("D", 20.00m), ("T", 30.00m) }, JArray.Parse(nuvem.Requests[1].Body).Select(i => ((string)i["tipo"], (decimal)i["valor"])).OrderBy(i => i.Item1));
                else Assert.Equal(mov.ProdutosOnlyEntradaSaida.Select(i => i.Ide).OrderBy(i => i), JArray.Parse(nuvem.Requests[1].Body).Select(i => (Guid)i["ide"]).OrderBy(i => i));
            }
        }

        /// <summary>
        /// A line posted at another branch, as the stock sync hands it on (MovimentoProdutoSyncWebBLL
        /// saveLastModified), moves this branch's stock once; reversed there after it was synced,
        /// it moves it back: a purchase line of 10 +10 then -10, a sale line of 3 -3 then +3.
        /// </summary>
        [Theory]
        [InlineData("E", 10)]
        [InlineData("S", -3)]
        public void a_line_synced_moves_the_stock_and_its_reversal_synced_after_takes_it_back(string tipo, int movido)
        {
            CoreLogin.entrar(true);
            var produto = Tests.BLL.Mv.MovimentoDados.produto("SINCRONIZADO");
            var linha = new Movimento_Produto { Ide = Guid.NewGuid(), Tipo = tipo, Filial = Login.get.copyFilial, Produto = new Produto { Ide = produto.Ide }, Qtde = Math.Abs(movido), Efetivado_Estoque = true };
            decimal estoque() => Estoque_AtualBLL.get(Login.get.Filial.Codigo, produto).Qtde;

            Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(linha, null);
            Assert.Equal(movido, estoque());

            Movimento_ProdutoBLL.setaDadosDeEfetivacao(linha, false, false);
            Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(linha, null);
            Assert.Equal(0, estoque());
        }

        /// <summary>
        /// A sale posted at its branch (a Gourmet table received, a PDV sale closed), synced here
        /// as MovimentoProdutoSyncWebBLL does it:
        /// its lines as saved there, mapped up as the upload posts them and listed back as the
        /// page, each mapped (onto this database's copy once it holds one), adjusted with its page
        /// (saveLastModified) and saved; or, by the header sync, its header with the lines whose
        /// marks are still to be applied here (MovimentoSyncWebBLL.saveLastModified). Its reversal
        /// there (after the sync's marks went back) synced the same way. Returns this branch's
        /// stock of the products after the posting and after the reversal.
        /// </summary>
        internal static decimal[] postadaEEstornadaNaFilialESincronizada(Action postar, Movimento mov, bool cabecalho, params Produto[] produtos)
        {
            BaseGalnoViaMapper.Initialize();
            postar();
            // This branch's stock before the sync (the posting above was the other branch's).
            foreach (var p in produtos) GourmetLoja.estocar(p, 10);
            var estoques = new List<decimal>();
            var ides = mov.Produtos.Select(i => i.Ide).ToList();
            var linhas = Movimento_ProdutoBLL.listMovimentoProdutoByIdes(ides);
            for (int vez = 0; vez < 2; vez++)
            {
                if (cabecalho)
                {
                    var local = MovimentoBLL.get(mov.Ide);
                    var pendentes = local.Produtos.Where(i => (i.Efetivado_Estoque && !i.Efetivado_Estoque_Bridge) || (i.Desefetivado_Estoque && !i.Desefetivado_Estoque_Bridge)).Select(i => i.Ide).ToList();
                    MovimentoBLL.saveToBridge(local, Movimento_ProdutoBLL.listMovimentoProdutoByIdesForBridge(pendentes), false, true, false);
                }
                else
                {
                    var pagina = JsonConvert.DeserializeObject<List<MovimentoProdutoWebViewModel>>(JsonConvert.SerializeObject(BaseGalnoViaMapper.mappers.Map<List<MovimentoProdutoWebInputModel>>(linhas)));
                    var locais = vez == 0 ? new List<Movimento_Produto>() : Movimento_ProdutoBLL.listMovimentoProdutoByIdes(ides);
                    linhas = pagina.Select(web => BaseGalnoViaMapper.mappers.Map(web, locais.FirstOrDefault(i => i.Ide.Equals(web.Ide)))).ToList();
                    foreach (var linha in linhas)
                    {
                        Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(linha, pagina);
                        new Movimento_ProdutoDAL().saveLastModified(linha);
                    }
                }
                estoques.AddRange(produtos.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
                if (cabecalho) linhas = Movimento_ProdutoBLL.listMovimentoProdutoByIdes(ides);
                linhas.ForEach(i => Movimento_ProdutoBLL.setaDadosDeEfetivacao(i, false, false));
                if (cabecalho) linhas.ForEach(i => Movimento_ProdutoBLL.save(i, false));
            }
            return estoques.ToArray();
        }

        /// <summary>
        /// A manufactured line synced takes its composition's inputs as the
        /// posting does (BOLO x 2 of 2 FARINHA per unit: 10 -> 6) and its reversal gives them back.
        /// FARINHA's stock at the branch pointed at branch 1, where the posting takes it,
        /// the line synced takes it there too (10 here).
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void a_manufactured_line_synced_takes_its_inputs_and_its_reversal_gives_them_back(bool cabecalho, bool redirecionado)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var (farinha, bolo) = loja.fabricado("BOLO", 2);
            if (redirecionado) Estoque_AtualBLL.updateCamposEmLote(new List<Produto> { farinha }, Login.get.Filial.Codigo, 1);
            var mov = loja.abrirMesa(loja.mesa(), 1, 1, 1);
            Movimento_MesaBLL.lancaDemaisItens(mov, bolo, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, 2, 0, 0, vendedor2: Login.get.Vendedor2);

            Assert.Equal(new[] { redirecionado ? 10m : 6m, 10m }, postadaEEstornadaNaFilialESincronizada(() => loja.receber(mov), mov, cabecalho, farinha));
        }

        /// <summary>
        /// A kit's parts (one each per kit) synced move as the posting moves
        /// them: a Gourmet table of KIT LANCHE x 2 takes 2 PAO and 2 QUEIJO, its reversal gives
        /// them back.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_kits_parts_synced_go_out_for_each_kit_and_their_reversal_gives_them_back(bool cabecalho)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var partes = new[] { loja.produto("PAO", 2.00m), loja.produto("QUEIJO", 3.00m) };
            var kit = loja.kit("KIT LANCHE", partes);
            var mov = loja.mesaDeKits(kit, 2, partes);

            Assert.Equal(new[] { 8m, 8m, 10m, 10m }, postadaEEstornadaNaFilialESincronizada(() => loja.receber(mov), mov, cabecalho, partes));
        }

        /// <summary>
        /// A Gourmet table of PRATO + BACON + QUEIJO hung on BACON, received:
        /// QUEIJO synced goes out as the posting took it (10 -> 9), its reversal gives it back.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void an_add_ons_own_add_on_synced_goes_out_as_the_posting_took_it(bool cabecalho)
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            loja.Operacao.Estoque = true;
            var (mov, _, _, queijo) = loja.mesaComAdicionalDeAdicional();

            Assert.Equal(new[] { 9m, 10m }, postadaEEstornadaNaFilialESincronizada(() => loja.receber(mov), mov, cabecalho, queijo.Produto));
        }

        /// <summary>
        /// A production order's lines (kind P) synced move the stock as the order
        /// moved it, the product in and its inputs out (BOLO 2 from 4 FARINHA: 12 / 6), and their
        /// reversal takes them back.
        /// </summary>
        [Fact]
        public void a_production_orders_lines_synced_move_its_product_and_inputs_and_their_reversal_takes_them_back()
        {
            var loja = new GourmetLoja();
            Login.get.AppVersion = "1.0.0";
            var (farinha, bolo) = loja.fabricado("BOLO", 2);
            var mov = new Movimento();

            Assert.Equal(new[] { 12m, 6m, 10m, 10m }, postadaEEstornadaNaFilialESincronizada(() => mov.Produtos = MovimentoBLL.get(Tests.BLL.Est.ProducaoTests.produzir(bolo, 2m, (farinha, 4m)).Ide).Produtos, mov, false, bolo, farinha));
        }

        /// <summary>
        /// A price table, a table and a subclass made at another branch and listed
        /// by the cloud are saved here by their downloads (each checks first for a duplicate here);
        /// the price table's name being another's here, it is saved renamed.
        /// </summary>
        [Fact]
        public void a_price_table_a_table_and_a_subclass_listed_by_the_cloud_are_saved_here()
        {
            CoreLogin.entrar(true);
            string nome = "TABELA " + Guid.NewGuid().ToString("N").Substring(0, 8);
            TabelaPrecoBLL.saveTransaction(new TabelaPreco { Ide = Guid.NewGuid(), Nome = nome });
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = nome, DataAlteracao = DateTime.Now };
            var mesa = new Mesa { Ide = Guid.NewGuid(), Numero = Livre.codigo("Mesa.Numero", 100000, 89999), Tipo = Mesa.TIPO_MESA.MESA.toInt(), Data_Alteracao = DateTime.Now };
            var subclasse = new Subclasse { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "SUBCLASSE DA NUVEM", DataAlteracao = DateTime.Now };
            void baixar(Action sync, object listada)
            {
                using (var nuvem = new LocalHttpServer((200, JsonConvert.SerializeObject(new[] { listada })), (200, "{\"error\":false}")))
                {
                    Login.get.Bridge = new Bridge_Config();
                    Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia = nuvem.Url + "/api";
                    GalnoViaBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                    GalnoViaBLL.errorHistory = string.Empty;
                    sync();
                    Assert.Empty(GalnoViaBLL.errorHistory);
                }
            }

            baixar(() => new TabelaPrecoSyncWebBLL().sync(), BaseGalnoViaMapper.mappers.Map<TabelaPrecoWebInputModel>(tabela));
            baixar(() => new MesaSyncWebBLL().sync(), BaseGalnoViaMapper.mappers.Map<MesaWebInputModel>(mesa));
            baixar(() => new SubclasseSyncWebBLL().sync(), BaseGalnoViaMapper.mappers.Map<SubclasseWebInputModel>(subclasse));

            Assert.Equal((nome + "Web", mesa.Numero, subclasse.Codigo), (TabelaPrecoBLL.get(tabela.Ide).Nome, MesaBLL.get(mesa.Ide).Numero, SubclasseBLL.listSubclasseByIde(new[] { subclasse.Ide }).Single().Codigo));
        }

        /// <summary>
        /// Tax-burden rows changed at one moment (as a table import leaves them) are each
        /// read once as the upload pages through them, two by two.
        /// </summary>
        [Fact]
        public void tax_burden_rows_changed_at_one_moment_are_each_read_once_across_the_pages()
        {
            var quando = new DateTime(2001, 1, 1).AddMinutes(new Random().Next(1000000));
            var ides = Enumerable.Range(0, 12).Select(k => new Carga_Tributaria { Ide = Guid.NewGuid(), NCM = "0101" + k, Data_Alteracao = quando }).ToList();
            ides.ForEach(c => new Carga_TributariaDAL().save(c));

            var lidas = Enumerable.Range(0, 6).SelectMany(p => global::BLL.Sync.CargaTributariaSyncBLL.listRegistrosToSync(new DateRangeVr(quando, quando), 2, p * 2, true));

            Assert.Equal(ides.Select(i => i.Ide).OrderBy(i => i), lidas.Select(i => i.Ide).OrderBy(i => i));
        }

        /// <summary>
        /// Service orders changed here are read one page at a time as the upload pages through
        /// them (MovimentoOsSyncWebBLL, one by one).
        /// </summary>
        [Fact]
        public void service_orders_changed_here_are_read_one_page_at_a_time()
        {
            Login.get.Bridge = new Bridge_Config();
            Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia = Guid.NewGuid();
            var quando = new DateTime(2001, 1, 1).AddMinutes(new Random().Next(1000000));
            var ordens = Enumerable.Range(0, 3).Select(k => new Movimento_OS { Ide = Guid.NewGuid(), Data_Alteracao = quando.AddSeconds(k), TokenBridge = Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia }).ToList();
            ordens.ForEach(os => { new Movimento_OSDAL().save(os); new MovimentoDAL().save(new Movimento { Ide = Guid.NewGuid(), Movimento_OS = os }); });

            var lidas = Enumerable.Range(0, 3).Select(p => global::BLL.Sync.MovimentoOsSyncBLL.listRegistrosToSync(new DateRangeVr(quando, quando.AddSeconds(2)), 1, p, true).Single().Ide);

            Assert.Equal(ordens.Select(i => i.Ide), lidas);
        }

        /// <summary>
        /// The day's receipts summary the upload sends (RelVendasPorRecebimentoSyncWebBLL): a café
        /// returned by a customer and refunded in cash is netted off the branch's cash sales.
        /// </summary>
        [Fact]
        public void the_days_receipts_summary_nets_a_cash_refund_off_the_cash_sales()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var devolucao = MovimentoBLL.saveTransaction(Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE), (d.Cafe, 1m, 9m)), validarEstoque: false);
            Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = devolucao.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Today, Valor = 9m, Forma_Pagamento = new FormaPagamento() }, devolucao, true);
            MovimentoBLL.efetivarEntrada(devolucao, false, false, new Entrada_Config(), "123");

            var resumo = global::BLL.Sync.RelVendasPorRecebimentoSyncBLL.listRegistrosToSync(new DateRangeVr(DateTime.Today, DateTime.Today), int.MaxValue, 0).Single(i => i.Filial__Codigo == d.Filial.Codigo);

            Assert.Equal((51m, 51m), (resumo.TotalDinheiro, resumo.TotalFinal));
        }
    }
}

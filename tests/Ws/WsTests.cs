using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ApiDroid;
using ApiDroid.Providers;
using ApiDroid.Requests;
using ApiDroid.Responses;
using BLL;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.SqlServer;
using Util.Extensions;
using Xunit;

namespace Tests.Ws
{
    /// <summary>
    /// The ws site (ws.dll and its .svc files, Global.asax and Web.config, laid beside the tests)
    /// served by the IIS stand-in (stubs/WsHost, a process of its own as IIS is) from a copy of the
    /// test folder whose ArqID.txt points at the SQL Server stand-in; two tables saved through the BLL.
    /// </summary>
    public sealed class WsSiteFixture : IDisposable
    {
        private readonly Process host;
        private readonly string install;

        public WsSiteFixture()
        {
            var con = new SqlConnectionStringBuilder(SqlServerFixture.Con);
            var arqID = JsonConvert.SerializeObject(new { Nome = "Default", con.DataSource, User = con.UserID, con.Password, Timeout = 30, Filial__Codigo = 1, Selected = true });
            var tests = AppDomain.CurrentDomain.BaseDirectory;
            // The site sits in a folder of the install, whose parent holds the Gourmet's settings
            // and MibeVio.exe.
            install = Path.Combine(Path.GetTempPath(), "ws-site-" + Guid.NewGuid().ToString("N"));
            var folder = Directory.CreateDirectory(Path.Combine(install, "ws")).FullName;
            foreach (var file in Directory.GetFiles(tests))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            File.Copy(Path.Combine(tests, "MibeVio.exe"), Path.Combine(install, "MibeVio.exe"));
            File.WriteAllText(Path.Combine(folder, "ArqID.txt"), arqID);

            // The branch of the ArqID (the Gourmet's default, 1) and the tables under it, saved as the
            // back office saves them.
            Tests.DAL.ArqIDLocal.write();
            if (FilialBLL.get(1).Codigo == 0)
                FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA TESTE" }, create: true);
            Login.get.Filial = FilialBLL.get(1);
            foreach (var numero in new[] { 901, 902 })
                if (MesaBLL.getByNumero(numero).Ide == Guid.Empty)
                    MesaBLL.save(new Mesa { Numero = numero, Tipo = Mesa.TIPO_MESA.MESA.toInt() });

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(folder, "WsHost.exe")}\" \"{folder}\" {port}") { UseShellExecute = false, RedirectStandardOutput = true });
            // It prints its addresses once every service is open.
            host.StandardOutput.ReadLine();

            ConnectionWSCore.get.Host = "127.0.0.1";
            ConnectionWSCore.get.Port = port;
            ConnectionWSCore.get.Token = Guid.NewGuid();
        }

        public void Dispose()
        {
            host.Kill();
            host.WaitForExit();
            Directory.Delete(install, true);
        }
    }

    public class WsTests : IClassFixture<WsSiteFixture>
    {
        /// <summary>
        /// checkServidor has no provider in ApiDroid: the call goes through its Api as the others do.
        /// </summary>
        private class LoginDroid : Api
        {
            public LoginResponseDroid checkServidor() => request<LoginResponseDroid>(new StringBuilder(URL + "/LoginDroidWS.svc/checkServidor"));
        }

        [Fact]
        public void checkServidor_answers_with_the_branches()
        {
            var resposta = new LoginDroid().checkServidor();

            Assert.False(resposta.hasError(), resposta.Error);
            var filiais = JObject.Parse(JsonConvert.DeserializeObject<string>(resposta.JsonResponse))["filial"];
            Assert.Contains(filiais, f => (int)f["codigo"] == 1);
        }

        /// <summary>
        /// A request with a malformed query value (ideMovimento=None) is refused with 400 Bad
        /// Request, as IIS refuses it, and the site goes on answering.
        /// </summary>
        [Fact]
        public void a_malformed_query_value_is_refused_and_the_site_goes_on()
        {
            var url = $"http://127.0.0.1:{ConnectionWSCore.get.Port}/MovimentoWS.svc/getMovimentoByIde?token={Guid.NewGuid()}&droidVersion=1&ideMovimento=None";

            var erro = Assert.Throws<WebException>(() => new WebClient().DownloadString(url));

            Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)erro.Response).StatusCode);
            Assert.False(new LoginDroid().checkServidor().hasError());
        }

        /// <summary>
        /// The table list is licensed per device (Usuarios_Ativos_LogBLL.validTokenDroid): a device
        /// that holds no licence gets the refusal in the response's Error, as ApiDroid parses it,
        /// and no table.
        /// </summary>
        [Fact]
        public void listMesas_of_a_device_without_licence_comes_back_refused()
        {
            var resposta = new MesaProvider().listMesa(MesaRequest.fillForListMesa(Mesa.FILTRO_TIPO_MESA.MESA.toInt()));

            Assert.True(resposta.hasError());
            Assert.Contains("Gourmet Droid", resposta.Error);
            Assert.Empty(resposta.Mesas);
        }

        /// <summary>
        /// Opening the till from the app (abrirCaixa) reads MibeVio's version beside the site
        /// (CommonBLL.getMibeVioVersionToDroid), then checks the device: a device without licence
        /// is refused there.
        /// </summary>
        [Fact]
        public void the_app_opening_the_till_finds_mibevio_and_reaches_the_device_check()
        {
            var resposta = new AbrirCaixaProvider().confimar(new AbrirCaixaRequest { Token = ConnectionWSCore.get.Token, SaldoInicial = 50 });

            Assert.Contains("Gourmet Droid", resposta.Error);
        }

        /// <summary>
        /// Behind the device check, listMesas lists the tables of the Gourmet's sectors.
        /// </summary>
        [Fact]
        public void the_table_list_behind_the_device_check_holds_the_saved_tables()
        {
            Login.get.Gourmet = global::BLL.Configs.Gourmet_ConfigBLL.get(true, true);

            var mesas = MesaBLL.listMesasComandas(Login.get.Gourmet.Setores, tipoFiltro: Mesa.FILTRO_TIPO_MESA.MESA);

            Assert.Contains(mesas, m => m.Mesa.Numero == 901);
            Assert.Contains(mesas, m => m.Mesa.Numero == 902);
        }

        /// <summary>
        /// Behind the device check, the payment forms of a receipt reach the app as its view models
        /// (FormaPagamentoWsBLL: entity → view model maps the droid mapper makes on first use).
        /// </summary>
        [Fact]
        public void the_payment_forms_behind_the_device_check_reach_the_app_as_its_view_models()
        {
            var formas = new System.Collections.Generic.List<FormaPagamento> { new FormaPagamento { Ide = Guid.NewGuid() } };

            var droid = global::BLL.WS.CommonWsBLL.useMapperForViewModel<global::Entity.Models.View.DroidViewModels.FormaPagamentoDroidViewModel, FormaPagamento>(formas);

            Assert.Equal(formas[0].Ide, Assert.Single(droid).Ide);
        }

        /// <summary>
        /// Behind the device check, the till the app opens (abrirCaixa: not a web till) is the one
        /// its closing screen and fecharCaixa look up (FiltrarCaixa.ListSozinho), and it is closed
        /// by the password as typed, as the opening compares it (saved abc1: xyz refused, abc1 closes).
        /// </summary>
        [Fact]
        public void the_till_opened_from_the_app_is_closed_from_the_app()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            Login.get.User.CryptoSenha = "abc1";
            new global::DAL.FuncionarioDAL().save(Login.get.User);

            var caixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, global::Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.ListSozinho);
            Assert.Equal(loja.CaixaMov.Ide, caixaMov.Ide);
            Assert.Equal("Senha incorreta.", Assert.Throws<Exception>(() => global::BLL.WS.FinanceiroCaixaWsBLL.fecharCaixa(new global::Entity.Models.Input.DroidInputModels.FecharCaixaDroidInputModel { Senha = "xyz", Dinheiro = 50.00m })).Message);
            global::BLL.WS.FinanceiroCaixaWsBLL.fecharCaixa(new global::Entity.Models.Input.DroidInputModels.FecharCaixaDroidInputModel { Senha = "abc1", Dinheiro = 50.00m });

            Assert.False(Financeiro_Caixa_MovBLL.hasCaixaMovAbertoByUsuario(Login.get.User));
        }

        /// <summary>The app's closing with no password typed (Senha null): refused, the till left open.</summary>
        [Fact]
        public void the_app_closing_without_a_password_is_refused()
        {
            var loja = new Tests.Gourmet.GourmetLoja();

            Assert.Equal("Senha incorreta.", Assert.Throws<Exception>(() => global::BLL.WS.FinanceiroCaixaWsBLL.fecharCaixa(new global::Entity.Models.Input.DroidInputModels.FecharCaixaDroidInputModel { Senha = null, Dinheiro = 50.00m })).Message);
            Assert.True(Financeiro_Caixa_MovBLL.hasCaixaMovAbertoByUsuario(Login.get.User));
        }

        /// <summary>
        /// Behind the device check, a table opened from the app (addPrimeiroItemWS), its second item
        /// (addDemaisItensWS: the sale read back and saved by lancaDemaisItens) and the conference
        /// (setMesaConferencia): the sale keeps its table, which stays open and goes to conference.
        /// </summary>
        [Fact]
        public void a_table_opened_from_the_app_keeps_its_table_after_the_second_item()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            var mesa = loja.mesa();
            var vendedor = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
            var aberto = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, loja.Prato, Login.get.Garcom, loja.Cliente, loja.Operacao, loja.Tabela, 1, 1, new Movimento_Mesa(), 0, null,
                isLancarImpressao: true, valorEtiqueta: 0, mesaAssociada: new Mesa(), vendedor: vendedor);

            var movimento = MovimentoBLL.getAndValidMovimento(aberto.Ide);
            Movimento_MesaBLL.lancaDemaisItens(movimento, loja.Bebida, Login.get.Garcom, loja.Tabela, 1, valorEtiqueta: 0, vendedor: vendedor);

            Assert.True(Movimento_MesaBLL.verificaMesaAberta(mesa));
            movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa);
            Assert.Equal(mesa.Numero, movimento.Movimento_Mesa.Mesa.Numero);
            Assert.True(movimento.Movimento_Mesa.getMov_Mesa_Nao_Fechada);
            MovimentoBLL.setaMesaEmConferencia(movimento, Login.get.Garcom, true);
            Assert.Equal(Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt(), MovimentoBLL.getWithMovMesa(aberto.Ide).Movimento_Mesa.StatusMesa);
        }

        /// <summary>
        /// Behind the device check, a table paid (addFinanceiro's efetuaPagamentoDroid) and closed
        /// from the app (efetivaSaidaDroid): the sale is posted, the table freed and it takes a new order.
        /// </summary>
        [Fact]
        public void a_table_closed_from_the_app_takes_a_new_order()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            new global::DAL.FormaPagamentoDAL().save(loja.Dinheiro);
            var mesa = loja.mesa();
            var aberto = loja.abrirMesa(mesa, pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            MovimentoBLL.efetuaPagamentoDroid(new global::Entity.Models.Input.DroidInputModels.RecebimentoDroidInputModel { MovimentoIde = aberto.Ide, ValorRecebimento = 40.00m },
                MovimentoBLL.get(aberto.Ide), FormaPagamentoBLL.get(loja.Dinheiro.Ide), new FormaPagamento(), null);

            var movimento = MovimentoBLL.get(aberto.Ide);
            Login.get.CaixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, global::Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.UTILIZA_DATA_ATUAL);
            MovimentoBLL.EfetivaSaidaPeloOutrosPdv(movimento, Movimento_Financeiro.TIPO.TROCO, movimento.getTrocoValor(), Login.get.Gourmet.VerificarEstoque, true, false);

            Assert.True(MovimentoBLL.isEfetivadoDb(aberto.Ide));
            Assert.False(Movimento_MesaBLL.verificaMesaAberta(mesa));
            Assert.NotEqual(aberto.Ide, loja.abrirMesa(mesa, pessoas: 1, qtdePrato: 1, qtdeBebida: 1).Ide);
        }

        /// <summary>
        /// The app's payment (addFinanceiro) in a form without instalments, as cash: the option
        /// picked is the form's single payment, not a missing one.
        /// </summary>
        [Fact]
        public void the_apps_payment_in_a_form_without_instalments_picks_a_single_payment()
        {
            var dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "DINHEIRO", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            var parcela = MovimentoBLL.getParceladaSelecionada(new global::Entity.Models.Input.DroidInputModels.RecebimentoDroidInputModel { ValorRecebimento = 40.00m },
                new Movimento(), dinheiro, new FormaPagamento(), Guid.Empty);

            Assert.Equal(1, parcela.getParcelaNotZero);
        }

        /// <summary>
        /// Behind the device check, the app's sales list with "only my till" (list, with the dates as
        /// the app sends them): today's sales of the waiter's till, not another till's, newest first by
        /// default and by sequence (the order as its number), by NFC-e/CF-e number; a past day lists none.
        /// </summary>
        [Fact]
        public void the_apps_sales_list_of_only_my_till_lists_that_tills_sales_of_the_day()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            // A sale received at the counter (RecebimentoUI) is booked on the till of the session.
            Func<Movimento> vende = () =>
            {
                var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
                MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, 36.50m, true, 0, false, false);
                var movDesmembrado = new Movimento();
                MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new System.Collections.Generic.List<Guid>(), false, false, false);
                return mov;
            };
            var minhas = new[] { vende(), vende(), vende(), vende(), vende() };
            var outroCaixa = new Financeiro_Caixa_Mov { Filial = Login.get.Filial.Codigo, CaixaObj = new Caixa { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Caixas", 100000, 899999), Nome = "CAIXA BALCAO" },
                Abertura_UsuarioObj = new Funcionario { Ide = Guid.NewGuid(), Nome = "CAIXA" } };
            new global::DAL.CaixaDAL().save(outroCaixa.CaixaObj);
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, outroCaixa, 0, "abertura");
            Login.get.CaixaMov = outroCaixa;
            vende();

            // The order as the app sends it: the number of its OrdemBuscaMovimentoEnumerator.
            Func<string, string, System.Collections.Generic.List<Guid>> lista = (dia, ordem) =>
            {
                var paramBusca = new global::Entity.Parameter.BuscaVendaParameter { OrderBy = ordem };
                paramBusca.DataMovimentoRange.StartDate = dia.toDateTimeOnlyDate();
                paramBusca.DataMovimentoRange.EndDate = dia.toDateTimeOnlyDate();
                paramBusca.CaixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, global::Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.UTILIZA_DATA_ATUAL);
                return MovimentoBLL.listByCaixaMovForDroid(paramBusca).ConvertAll(i => i.Ide);
            };

            var hoje = DateTime.Now.ToString("ddMMyyyy");
            var recentes = minhas.Select(m => m.Ide).Reverse();
            Assert.Equal(recentes, lista(hoje, "0"));
            Assert.Equal(recentes, lista(hoje, "2"));
            Assert.Empty(lista(DateTime.Now.AddDays(-1).ToString("ddMMyyyy"), "1"));

            // "NFC-e/CF-e": the coupons as they are saved (saveNfeTransaction; the SAT gives its CF-e's number) by their
            // numbers, newest first, then the sales without one by date.
            foreach (var (venda, modelo, numero) in new[] { (minhas[0], Movimento_NFe.MODELO.NFCe, 14), (minhas[1], Movimento_NFe.MODELO.CFe, 912), (minhas[2], Movimento_NFe.MODELO.NFCe, 15) })
            {
                var mov = MovimentoBLL.get(venda.Ide);
                mov.setTipo_NFe_Emissao = modelo;
                MovimentoBLL.saveNfeTransaction(mov).Dados_NFe.Numero_Nota = numero;
                Movimento_NFeBLL.save(mov.Dados_NFe);
            }
            Assert.Equal(new[] { minhas[1], minhas[2], minhas[0], minhas[4], minhas[3] }.Select(m => m.Ide), lista(hoje, "3"));
        }

        /// <summary>
        /// Behind the device check, a table of KIT × 2 and PIZZA × 2 whose kit parts (PAO, QUEIJO),
        /// flavours (CALABRESA, MUSSARELA) and an add-on come from the app (incluirCombinadoOuKit,
        /// incluirAdicionalWS, each loading the table again): the table read back holds them and bills
        /// the add-on, and its closing from the app takes 2 of each part.
        /// </summary>
        [Fact]
        public void the_apps_kit_parts_flavours_and_add_on_are_saved_on_the_table_and_posted()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            new global::DAL.FormaPagamentoDAL().save(loja.Dinheiro);
            Login.get.AppVersion = "1.0.0";
            var kit = loja.produto("KIT", 10.00m, kit: true);
            var pizza = loja.produto("PIZZA", 20.00m);
            var partes = new[] { "PAO", "QUEIJO", "CALABRESA", "MUSSARELA" }.Select(n => loja.produto(n, 0m)).ToArray();
            var classificacao = new Classificacao_Mercadologica { Classe = new Classe { Codigo = Livre.codigo("Classes", 100000, 800000), Nome = "KIT" } };
            Classificacao_MercadologicaBLL.save(ref classificacao);
            foreach (var p in partes)
            {
                AdicionalBLL.save(new Adicional { Produto = kit, ProdutoAdicional = p, ClassificacaoMercadologica = classificacao, TipoAdc = Adicional.MODELO_ADICIONAL.Kit.toInt() });
                var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
                estoque.Qtde = 10;
                Estoque_AtualBLL.save(estoque);
            }
            var aberto = Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), kit, Login.get.Garcom, loja.Cliente, loja.Operacao, loja.Tabela, 2, 1, new Movimento_Mesa(), 0, null);
            Movimento_MesaBLL.lancaDemaisItens(aberto, pizza, Login.get.Garcom, loja.Tabela, 2, 0, 0, vendedor2: Login.get.Vendedor2);
            var linhas = aberto.ProdutosOnlyEntradaSaida.ToList();

            for (int i = 0; i < partes.Length; i++)
            {
                var principal = Movimento_ProdutoBLL.getWithListAdicionaisECombinados(linhas[i / 2].Ide, aberto.Ide);
                var movimento = MovimentoBLL.getAndValidMovimento(aberto.Ide);
                Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, principal, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(ProdutoBLL.getAndValidProduto(partes[i].Codigo), principal, movimento, Login.get.Garcom, loja.Tabela), validPermissionIfInBufferMode_Lancar: true);
            }
            var pizzaGravada = Movimento_ProdutoBLL.getAndValidMovimentoProduto(linhas[1].Ide, aberto.Ide);
            var comMesa = MovimentoBLL.getAndValidMovimento(aberto.Ide, pizzaGravada.isCombinado());
            var adicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(ProdutoBLL.getAndValidProduto(loja.Bebida.Codigo), pizzaGravada.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, comMesa, loja.Tabela, 1);
            adicional.Adicional__Tipo = Adicional.TIPO_ADICIONAL.COM.toInt();
            adicional.Qtde = 1;
            Movimento_ProdutoBLL.incluirAdicional(comMesa, pizzaGravada, adicional, validPermissionIfInBufferMode_Lancar: true);

            var gravado = MovimentoBLL.get(aberto.Ide);
            Assert.Equal(partes.Select(p => p.Ide).Concat(new[] { loja.Bebida.Ide }).OrderBy(i => i), gravado.Produtos.Where(i => i.Relacionado__Ide.isNotEmpty() && i.Relacionado__Ide.isNotEquals(i.Ide)).Select(i => i.Produto__Ide).OrderBy(i => i));
            // 2 × 10.00 of the kit, 2 × (20.00 + 6.50 of the charged add-on) of the pizza.
            Assert.Equal(73.00m, gravado.Total_Final);
            MovimentoBLL.efetuaPagamentoDroid(new global::Entity.Models.Input.DroidInputModels.RecebimentoDroidInputModel { MovimentoIde = aberto.Ide, ValorRecebimento = gravado.Total_Final },
                gravado, FormaPagamentoBLL.get(loja.Dinheiro.Ide), new FormaPagamento(), null);
            gravado = MovimentoBLL.get(aberto.Ide);
            // The shop's sale operation moves stock (as VendaTests' kit sale sets it).
            gravado.Operacao.Estoque = true;
            MovimentoBLL.EfetivaSaidaPeloOutrosPdv(gravado, Movimento_Financeiro.TIPO.TROCO, gravado.getTrocoValor(), false, true, false);
            Assert.Equal(new[] { 8m, 8m, 8m, 8m }, partes.Select(p => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde));
        }
    }
}

/*
 * Tests TelriBex sync: sending a changed product and reading waiter calls, then importing orders
 * through PedidosBLL.getTelriBex into sales whose payments follow the bridge settings. Each test
 * points a shared helper at a local listener that gives canned answers, and the asserts pair those
 * answers with the recorded requests in order. The order tests check the sale found by its
 * TelriBex order number.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BLL;
using BLL.TelriBex;
using DAL;
using Newtonsoft.Json;
using Entity;
using Entity.Configs;
using Newtonsoft.Json.Linq;
using Tests.BLL.Core;
using Tests.BLL.Mv;
using Tests.Gourmet;
using Tests.Helpers;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The TelriBex run as TelriBexBLL.runSyncTelriBex makes it behind its serial check, with a
    /// listener on 127.0.0.1 playing TelriBex.
    /// </summary>
    public class TelriBexTests
    {
        /// <summary>
        /// Builds one Bridge_Config and stores it in both Login.get.Bridge and
        /// TelriBexBLL.configTelriBex. Because both hold the same object, the callers' later
        /// changes to the returned config (seller, operation, payment forms) reach both.
        /// TelriBexLastSync one hour back puts rows stamped DateTime.Now inside the sync window,
        /// and a missing table becomes an empty TabelaPreco.
        /// </summary>
        static Bridge_Config configurar(string url, TabelaPreco tabela = null)
        {
            Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoTelriBex = url + "/Api/TelriBex/", TokenTelriBex = "TOKEN", TelriBexLastSync = DateTime.Now.AddHours(-1), TabelaTelriBex = tabela ?? new TabelaPreco() };
            TelriBexBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
            TelriBexBLL.configTelriBex = Login.get.Bridge;
            // These histories are static, so they are cleared here to keep earlier tests from
            // leaking into this run.
            TelriBexBLL.logHistory = TelriBexBLL.errorHistory = string.Empty;
            // fillHostAndToken is called last, after the URL and token have been placed on the
            // bridge.
            TelriBexBLL.fillHostAndToken(Login.get.Bridge);
            return Login.get.Bridge;
        }

        [Fact]
        public void a_product_of_the_price_table_changed_since_the_last_sync_is_sent_and_the_waiter_calls_are_read()
        {
            CoreLogin.entrar(true);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "TABELA TELRIBEX", DataAlteracao = DateTime.Now };
            new TabelaPrecoDAL().save(tabela);
            var produto = new Produto { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo().ToString(), Nome = "PRODUTO TELRIBEX", Tipo = Produto.TIPO.NORMAL.toStringDescription(), Ultima_Alteracao = DateTime.Now, SincronizarNuvemShop = true };
            new ProdutoDAL().save(produto);
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Codigo = produto.Codigo, Produto__Ide = produto.Ide, TabelaPreco__Ide = tabela.Ide, Preco = 9.9m, DataAlteracao = DateTime.Now });

            // The first answer is for the product post, and the second is an empty Mesas list for
            // the waiter-call read.
            using (var telribex = new LocalHttpServer((200, "{\"mensagem\":\"ok\"}"), (200, "{\"Mesas\":[]}")))
            {
                configurar(telribex.Url, tabela);

                // The product sync runs before the waiter read, which makes Requests[0] the
                // product and Requests[1] the call read.
                ProdutoElneMexBLL.sync();
                NotificacaoGarcomBLL.syncWaiter();

                Assert.Equal("POST /Api/TelriBex/NewProduct", telribex.Requests[0].Method + " " + telribex.Requests[0].PathAndQuery);
                var enviado = JObject.Parse(telribex.Requests[0].Body);
                Assert.Equal(produto.Codigo, (string)enviado["CodPdv"]);
                // 9.9 is the product's ProdutoPreco in the table that configurar received, so the
                // price comes from that table.
                Assert.Equal(9.9m, (decimal)enviado["ValorUnit"]);
                Assert.Equal("GET /Api/TelriBex/Table/CallWaiter", telribex.Requests[1].Method + " " + telribex.Requests[1].PathAndQuery);
            }
            // After the sync the product holds a TelriBex id, read here from the database.
            Assert.NotEmpty(ProdutoBLL.get(produto.Ide).IdTelriBex);
        }

        [Fact]
        public void an_order_paid_online_is_saved_with_the_telribex_online_payment_form()
        {
            var loja = new GourmetLoja();
            // The form is saved first so that it can be set below as FormaPgtoOnlineTelriBex.
            var online = new FormaPagamento { Ide = Guid.NewGuid(), Codigo = "T" + Livre.codigo("FormaPagamento", 0, 99999, "T"), Descricao = "ONLINE TELRIBEX", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            new FormaPagamentoDAL().save(online);
            int nroPedido = Livre.codigo("Movimento.NroPedidoTelriBex,Cli_For.CodigoTelriBex", 100000, 899999);
            var pedido = new
            {
                nroPedido = nroPedido.ToString(), CodigoFilial = Login.get.Filial.Codigo, retira = "0", DataHoraPedido = DateTime.Now.ToString("s"), ValorTotal = 30.00m,
                TrocoPara = "0", PagamentoOnline = "1", CodPdvPagamento = "PIX", DescricaoPagamento = "Pago no site", TravaPedido = "", ObsGeraisPedido = "",
                cliente = new { codigo = nroPedido.ToString(), nome = "CLIENTE TELRIBEX", telefone = "11999990000" },
                endereco = new { rua = "RUA B", numero = "2", bairro = "CENTRO", cidade = "SAO PAULO", estado = "SP", cep = "01001000" },
                itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 1, ValorUnit = 30.00m } }
            };

            // getTelriBex reads a list of orders under "pedidos", unlike the single order that the
            // table import fetches.
            using (var telribex = new LocalHttpServer((200, JsonConvert.SerializeObject(new { pedidos = new[] { pedido } })), (200, "{\"mensagem\":\"ok\"}")))
            {
                // The settings the TelriBex tab saves.
                var config = configurar(telribex.Url, loja.Tabela);
                config.VendedorTelriBex = Login.get.User;
                config.OperacaoTelriBex = loja.Operacao;
                // The order has PagamentoOnline "1", so the single active payment asserted below
                // must use this form even though CodPdvPagamento says "PIX".
                config.FormaPgtoOnlineTelriBex = online;

                PedidosBLL.getTelriBex();
            }

            var venda = MovimentoBLL.getByNroPedidoTelriBex(nroPedido.ToString());
            Assert.Equal(online.Ide, MovimentoBLL.get(venda.Ide).FinanceiroOnlyAtivos.Single().Forma_Pagamento.Ide);
        }

        [Fact]
        public void an_order_partly_paid_by_customer_credit_gives_change_on_what_is_left_to_pay()
        {
            var loja = new GourmetLoja();
            // A local helper that saves a money-type payment form with an unused "T" code.
            FormaPagamento forma(string nome)
            {
                var f = new FormaPagamento { Ide = Guid.NewGuid(), Codigo = "T" + Livre.codigo("FormaPagamento", 0, 99999, "T"), Descricao = nome, Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
                new FormaPagamentoDAL().save(f);
                return f;
            }
            var (dinheiro, credito) = (forma("DINHEIRO TELRIBEX"), forma("CREDITO TELRIBEX"));
            int nroPedido = Livre.codigo("Movimento.NroPedidoTelriBex,Cli_For.CodigoTelriBex", 100000, 899999);
            // 2 x 30.00 = 60.00: 10.00 of the customer's credit, 50.00 (ValorTotal) paid with 55.00.
            var pedido = new
            {
                nroPedido = nroPedido.ToString(), CodigoFilial = Login.get.Filial.Codigo, retira = "0", DataHoraPedido = DateTime.Now.ToString("s"), ValorTotal = 50.00m, CreditoUtilizado = 10.00m,
                TrocoPara = "55.00", PagamentoOnline = "0", CodPdvPagamento = dinheiro.Codigo, DescricaoPagamento = "Dinheiro", TravaPedido = "", ObsGeraisPedido = "",
                cliente = new { codigo = nroPedido.ToString(), nome = "CLIENTE TELRIBEX CREDITO", telefone = "11999990003" },
                endereco = new { rua = "RUA B", numero = "2", bairro = "CENTRO", cidade = "SAO PAULO", estado = "SP", cep = "01001000" },
                itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 2, ValorUnit = 30.00m } }
            };

            using (var telribex = new LocalHttpServer((200, JsonConvert.SerializeObject(new { pedidos = new[] { pedido } })), (200, "{\"mensagem\":\"ok\"}")))
            {
                var config = configurar(telribex.Url, loja.Tabela);
                config.VendedorTelriBex = Login.get.User;
                config.OperacaoTelriBex = loja.Operacao;
                // The credit form receives the CreditoUtilizado part of the payment.
                config.FormaPagamentoCreditoClienteTelriBex = credito;

                PedidosBLL.getTelriBex();
            }

            var venda = MovimentoBLL.getByNroPedidoTelriBex(nroPedido.ToString());
            // The change is 55.00 − 50.00 = 5.00, taken on what is left after the 10.00 credit.
            // Taken against the full 60.00, the 55.00 paid would leave no change.
            Assert.Equal(5.00m, MovimentoBLL.get(venda.Ide).FinanceiroOnlyAtivos.Single(i => i.isTroco()).Valor);
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using BLL;
using BLL.TelriBex;
using DAL;
using Entity;
using Entity.Configs;
using Newtonsoft.Json.Linq;
using Tests.BLL.Core;
using Tests.BLL.Mv;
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
        static Bridge_Config configurar(string url, TabelaPreco tabela = null)
        {
            Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoTelriBex = url + "/Api/TelriBex/", TokenTelriBex = "TOKEN", TelriBexLastSync = DateTime.Now.AddHours(-1), TabelaTelriBex = tabela ?? new TabelaPreco() };
            TelriBexBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
            TelriBexBLL.configTelriBex = Login.get.Bridge;
            TelriBexBLL.logHistory = TelriBexBLL.errorHistory = string.Empty;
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

            using (var telribex = new LocalHttpServer((200, "{\"mensagem\":\"ok\"}"), (200, "{\"Mesas\":[]}")))
            {
                configurar(telribex.Url, tabela);

                ProdutoElneMexBLL.sync();
                NotificacaoGarcomBLL.syncWaiter();

                Assert.Equal("POST /Api/TelriBex/NewProduct", telribex.Requests[0].Method + " " + telribex.Requests[0].PathAndQuery);
                var enviado = JObject.Parse(telribex.Requests[0].Body);
                Assert.Equal(produto.Codigo, (string)enviado["CodPdv"]);
                Assert.Equal(9.9m, (decimal)enviado["ValorUnit"]);
                Assert.Equal("GET /Api/TelriBex/Table/CallWaiter", telribex.Requests[1].Method + " " + telribex.Requests[1].PathAndQuery);
            }
            Assert.NotEmpty(ProdutoBLL.get(produto.Ide).IdTelriBex);
        }
    }
}

/*
 * Checks that a product flagged for NuvemShop, priced in a price table, stocked and changed within
 * the last hour is created in the store and gets the store's ids. A local listener gives two
 * canned answers, the create result and then the variant update, and the test sets the static
 * state of NuvemShopBLL before it calls ProductNuvemShopBLL.sendProducts with the table's Ide. The
 * asserts read the recorded requests in order, and then read the product back from the database.
 */
using System;
using System.ComponentModel;
using BLL;
using BLL.NuvemShop;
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
    /// The NuvemShop product push as NuvemShopBLL.uploads runs it behind its serial check: a plain
    /// product of the store's price table, changed since the last sync, is created in the store
    /// with its own variant (a listener on 127.0.0.1 plays the store) and keeps the store's ids.
    /// </summary>
    public class NuvemShopProdutosTests
    {
        [Fact]
        public void a_plain_product_changed_since_the_last_sync_is_created_in_the_store()
        {
            CoreLogin.entrar(true);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "TABELA LOJA", DataAlteracao = DateTime.Now };
            new TabelaPrecoDAL().save(tabela);
            var produto = new Produto { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo().ToString(), Nome = "PRODUTO LOJA", Tipo = Produto.TIPO.NORMAL.toStringDescription(), Ultima_Alteracao = DateTime.Now, SincronizarNuvemShop = true };
            new ProdutoDAL().save(produto);
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Codigo = produto.Codigo, Produto__Ide = produto.Ide, TabelaPreco__Ide = tabela.Ide, Preco = 12.5m, DataAlteracao = DateTime.Now });
            new Estoque_AtualDAL().insert(new Estoque_Atual { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto = produto.Codigo, Produto__Ide = produto.Ide, Qtde = 4, Data_Alteracao = DateTime.Now });

            // The first answer holds the product id 4321 and the variant id 8765. The PUT path
            // asserted below is built from these two ids, and the last assert reads 4321 back from
            // the database.
            using (var loja = new LocalHttpServer((201, "{\"id\":4321,\"variants\":[{\"id\":8765}]}"), (200, "{\"id\":8765}")))
            {
                // A NuvemShopLastSync one hour back puts the rows stamped DateTime.Now above
                // inside the changed-since window, and UserIdNuvemShop "777" becomes the first
                // segment of every request path.
                Login.get.Bridge = new Bridge_Config { NuvemShopLastSync = DateTime.Now.AddHours(-1), UserIdNuvemShop = "777", UrlBaseIntegracaoNuvemShop = loja.Url };
                NuvemShopBLL.configNuvemShop = Login.get.Bridge;
                NuvemShopBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                // The bridge, the worker and the error history are static fields, so they are set
                // again here. Clearing errorHistory makes the Assert.Empty below depend on this
                // push alone.
                NuvemShopBLL.errorHistory = string.Empty;
                NuvemShopBLL.fillConnectionNuvemShop();

                ProductNuvemShopBLL.sendProducts(tabela.Ide);

                Assert.Empty(NuvemShopBLL.errorHistory);
                Assert.Equal(1, ProductNuvemShopBLL.totalEnviados);
                // Requests are indexed in the order they arrive: the create comes first, and the
                // variant update that uses the ids from the first answer comes second.
                Assert.Equal("POST /777/products", loja.Requests[0].Method + " " + loja.Requests[0].PathAndQuery);
                Assert.Equal("PRODUTO LOJA", (string)JObject.Parse(loja.Requests[0].Body)["name"]["pt"]);
                Assert.Equal("PUT /777/products/4321/variants/8765", loja.Requests[1].Method + " " + loja.Requests[1].PathAndQuery);
            }
            // This runs after the listener is disposed and reloads the product, so it proves the
            // store id was saved and not only held in memory.
            Assert.Equal(4321, ProdutoBLL.get(produto.Ide).IdNuvemShop);
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using BLL.Mercos;
using DAL;
using Entity;
using Entity.Configs;
using Newtonsoft.Json.Linq;
using Tests.BLL.Core;
using Tests.BLL.Fin;
using Tests.BLL.Mv;
using Tests.Helpers;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The Mercos uploads as MercosBLL.runSyncMercos runs them behind its serial check: a price
    /// table and a product already known to Mercos, changed in the sync window, are sent again
    /// (a listener on 127.0.0.1 plays Mercos).
    /// </summary>
    public class MercosUploadTests
    {
        [Fact]
        public void a_price_table_and_a_product_changed_in_the_window_are_sent_to_mercos()
        {
            CoreLogin.entrar(true);
            // Rows of a moment of their own, so the window holds these alone.
            var quando = new DateTime(2001, 1, 1).AddMinutes(new Random().Next(500000));
            int idTabela = MovimentoDados.codigo(), idProduto = MovimentoDados.codigo();
            new TabelaPrecoDAL().save(new TabelaPreco { Ide = Guid.NewGuid(), Nome = "TABELA MERCOS", DataAlteracao = quando, IdMercos = idTabela });
            var produto = new Produto { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo().ToString(), Nome = "PRODUTO MERCOS", Tipo = Produto.TIPO.NORMAL.toStringDescription(), Ultima_Alteracao = quando, IdMercos = idProduto, SincronizaWeb = true };
            new ProdutoDAL().save(produto);
            new Estoque_AtualDAL().insert(new Estoque_Atual { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto = produto.Codigo, Produto__Ide = produto.Ide, Qtde = 3, Data_Alteracao = quando });

            using (var mercos = new LocalHttpServer((200, "{}")))
            {
                Login.get.Filial.CompanyTokenMercos = Guid.NewGuid();
                Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoMercos = mercos.Url + "/api/" };
                MercosBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                MercosBLL.errorHistory = string.Empty;
                MercosBLL.fillTokenAndUrl();
                MercosBLL.DateRangeToSync = new DateRangeVr(quando.AddMinutes(-1), quando.AddMinutes(1));

                TabelaPrecoMercosBLL.upTabelaPreco(MercosBLL.worker);
                ProdutoMercosBLL.upProduto(MercosBLL.worker);

                Assert.Empty(MercosBLL.errorHistory);
                var tabela = mercos.Requests.Single(r => r.PathAndQuery == "/api/v1/tabelas_preco/" + idTabela);
                Assert.Equal("PUT", tabela.Method);
                Assert.Equal("TABELA MERCOS", (string)JObject.Parse(tabela.Body)["nome"]);
                var enviado = JObject.Parse(mercos.Requests.Single(r => r.PathAndQuery == "/api/v1/produtos/" + idProduto).Body);
                Assert.Equal(produto.Codigo, (string)enviado["codigo"]);
                Assert.False((bool)enviado["excluido"]);
            }
        }

        /// <summary>
        /// The receivables upload (upFinanceiroConta): an open receivable of a client known to
        /// Mercos, changed in the window and never sent, is created there.
        /// </summary>
        [Fact]
        public void an_open_receivable_never_sent_is_created_in_mercos()
        {
            CoreLogin.entrar(true);
            int idCliente = MovimentoDados.codigo();
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "CLIENTE MERCOS", Tipo = Cli_For.TIPO.CLIENTE.toStringDescription(), IdMercos = idCliente };
            new Cli_ForDAL().save(cliente);
            var conta = FinDados.receber(cliente, FinDados.abrirCaixa(0m).CaixaObj, 123.45m, DateTime.Today.AddDays(30));
            // A moment of its own, so the window holds this receivable alone.
            var quando = new DateTime(2001, 1, 1).AddMinutes(new Random().Next(500000));
            conta.Data_Alteracao = quando;
            new Financeiro_ContaDAL().save(conta);

            using (var mercos = new LocalHttpServer((200, "{}")))
            {
                Login.get.Filial.CompanyTokenMercos = Guid.NewGuid();
                Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoMercos = mercos.Url + "/api/" };
                MercosBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                MercosBLL.errorHistory = string.Empty;
                MercosBLL.fillTokenAndUrl();
                MercosBLL.DateRangeToSync = new DateRangeVr(quando.AddMinutes(-1), quando.AddMinutes(1));

                FinanceiroContaMercosBLL.upFinanceiroConta(MercosBLL.worker);

                var criado = mercos.Requests.Where(r => r.Method == "POST" && r.PathAndQuery == "/api/v1/titulos").Select(r => JObject.Parse(r.Body)).Single(i => (int)i["cliente_id"] == idCliente);
                Assert.Equal(123.45m, (decimal)criado["valor"]);
            }
        }

        /// <summary>
        /// The order download (MovimentoMercosBLL.syncMovimentosMercos): an order pending invoicing
        /// that fails to convert (it has no items) stops the sync under its number and leaves no
        /// transaction open.
        /// </summary>
        [Fact]
        public void an_order_that_fails_to_convert_stops_the_sync_and_leaves_no_transaction_open()
        {
            CoreLogin.entrar(true);
            int id = MovimentoDados.codigo();
            using (var mercos = new LocalHttpServer((200, "[{\"id\":" + id + ",\"status\":2,\"itens\":[]}]")))
            {
                Login.get.Filial.CompanyTokenMercos = Guid.NewGuid();
                Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoMercos = mercos.Url + "/api/" };
                MercosBLL.fillTokenAndUrl();
                MercosBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddMinutes(-1), DateTime.Now);

                Assert.StartsWith("Movimento: " + id, Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => MovimentoMercosBLL.syncMovimentosMercos()).Message);
                Assert.False(DALCore.Databases.DbHelper.instance.isActive);
            }
        }
    }
}

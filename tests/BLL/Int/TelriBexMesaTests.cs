/*
 * Tests PedidosBLL.importarPedido as it brings a TelriBex order onto a gourmet table or tab. Each
 * test builds a GourmetLoja, saves its waiter, takes unused codes from Livre.codigo and sets the
 * TelriBex bridge settings. For each order a local listener returns the order JSON and then an
 * "ok" message, and the bridge URL points at that listener before the import. The asserts read the
 * resulting sale back by its table or by its TelriBex order number, then check the customer, the
 * total, the table links, and that no database transaction is left active.
 */
using System;
using System.ComponentModel;
using BLL;
using BLL.TelriBex;
using Entity;
using Entity.Configs;
using Newtonsoft.Json;
using Tests.Gourmet;
using Tests.Helpers;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The waiter app's import of a TelriBex order to a table (TelriBexWsBLL.importarPedidoWS's
    /// PedidosBLL.importarPedido), with a listener on 127.0.0.1 playing TelriBex.
    /// </summary>
    public class TelriBexMesaTests
    {
        /// <summary>
        /// Imports two orders from one known customer onto two new tables. One order has no address
        /// and the other uses the customer's main street, so neither of them should add an address
        /// for the customer.
        /// </summary>
        [Fact]
        public void a_table_order_of_a_known_customer_is_answered_stored_and_confirmed()
        {
            var loja = new GourmetLoja();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            // The customer takes codigoTelriBex and the two orders take codigoTelriBex + 1 and +
            // 2, so three numbers starting at this code are used, which matches seguidos: 3.
            int codigoTelriBex = Livre.codigo("Movimento.NroPedidoTelriBex,Cli_For.CodigoTelriBex", 100000, 899999, seguidos: 3);
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = "CLIENTE MESA TELRIBEX", CodigoTelriBex = codigoTelriBex, Endereco = "RUA A", Numero = "1", Bairro = "CENTRO", Cidade = "SAO PAULO", UF = "SP" };
            new global::DAL.Cli_ForDAL().save(cliente);
            // UrlBaseIntegracaoTelriBex starts empty and is set on this same object inside the
            // loop, once each listener's URL is known.
            Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoTelriBex = "", TokenTelriBex = "TOKEN", TabelaTelriBex = loja.Tabela, VendedorTelriBex = Login.get.User, OperacaoTelriBex = loja.Operacao };
            TelriBexBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };

            // One order with no address, one to the customer's main address.
            foreach (var (nro, rua) in new[] { (codigoTelriBex + 1, (string)null), (codigoTelriBex + 2, "RUA A") })
            {
                // Each pass takes a new table, so the sale found on it below holds only that
                // pass's 30.00 order.
                var mesa = loja.mesa();
                // The anonymous object is serialised as the listener's first answer, so its
                // property names are the JSON keys the import reads. The second pass sends rua
                // "RUA A" with numero "1", which equal the customer's saved Endereco and Numero.
                var pedido = new
                {
                    nroPedido = nro.ToString(), CodigoFilial = Login.get.Filial.Codigo, retira = "0", DataHoraPedido = DateTime.Now.ToString("s"), ValorTotal = 30.00m, Mesa = mesa.Numero,
                    TrocoPara = "0", CodPdvPagamento = "0", TravaPedido = "", ObsGeraisPedido = "",
                    cliente = new { codigo = codigoTelriBex.ToString(), nome = "CLIENTE MESA TELRIBEX", telefone = "11999990000" },
                    endereco = new { rua, numero = rua == null ? null : "1" },
                    itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 1, ValorUnit = 30.00m } }
                };
                // The order JSON answers the import's fetch, and the "ok" message answers the
                // status update it posts back.
                using (var telribex = new LocalHttpServer((200, JsonConvert.SerializeObject(pedido)), (200, "{\"mensagem\":\"ok\"}")))
                {
                    Login.get.Bridge.UrlBaseIntegracaoTelriBex = telribex.Url + "/Api/TelriBex/";
                    TelriBexBLL.configTelriBex = Login.get.Bridge;

                    // The arguments are the order number as text, the importing user's Ide, a new
                    // response object, then 1 and 0. The last argument is the table number given
                    // for a tab, as the tab test below shows, and 0 gives none.
                    var resposta = PedidosBLL.importarPedido(nro.ToString(), Login.get.User.Ide, new global::ApiWs.Responses.TelriBexResponseWS(Guid.NewGuid()), 1, 0);

                    Assert.Equal(mesa.Numero, resposta.NumeroMesa);
                    // The status request must carry this order's number in its body, which shows
                    // the import confirmed this specific order.
                    Assert.Contains(telribex.Requests, r => r.PathAndQuery == "/Api/TelriBex/Order/Status" && r.Body.Contains(nro.ToString()));
                }
                // getLastByMesaOnlyIfOpen finds the table's open sale, and MovimentoBLL.get
                // reloads it in full so that Cli_For and Total_Final can be read.
                var venda = MovimentoBLL.get(MovimentoBLL.getLastByMesaOnlyIfOpen(mesa, true).Ide);
                Assert.Equal((cliente.Ide, 30.00m), (venda.Cli_For.Ide, venda.Total_Final));
                // This is checked after every import: the import must leave no transaction active
                // on the shared DbHelper instance, whether it commits or fails.
                Assert.False(DALCore.Databases.DbHelper.instance.isActive);
            }
            // Both deliver to the main address: the customer keeps it and gets no other.
            Assert.Equal("RUA A", Cli_ForBLL.get(cliente.Ide).Endereco);
            // There are no extra address rows: neither the order without an address nor the order
            // with the main address created one.
            Assert.Empty(EnderecoPessoaBLL.listByCliFor(cliente.Ide));
        }

        /// <summary>
        /// An order added to a table's open sale keeps that sale on its own table record, also
        /// when another table's order was imported in between (saveMovimentoFromPedidoTransaction).
        /// </summary>
        [Fact]
        public void an_order_added_to_an_open_table_sale_keeps_the_sales_own_table_record()
        {
            var loja = new GourmetLoja();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            // The customer code is nro, and the three orders use nro + 1 to + 3, which are four
            // numbers in all, matching seguidos: 4.
            int nro = Livre.codigo("Movimento.NroPedidoTelriBex,Cli_For.CodigoTelriBex", 100000, 899999, seguidos: 4);
            Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoTelriBex = "", TokenTelriBex = "TOKEN", TabelaTelriBex = loja.Tabela, VendedorTelriBex = Login.get.User, OperacaoTelriBex = loja.Operacao };
            TelriBexBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
            // Two new tables. The loop below sends orders to A, then B, then A again.
            var (mesaA, mesaB) = (loja.mesa(), loja.mesa());

            // Table A, then table B, then table A again (added to A's open sale).
            foreach (var (pedidoNro, mesa) in new[] { (nro + 1, mesaA), (nro + 2, mesaB), (nro + 3, mesaA) })
            {
                // All three orders share the customer code nro, so only the table decides where
                // each order goes.
                var pedido = new
                {
                    nroPedido = pedidoNro.ToString(), CodigoFilial = Login.get.Filial.Codigo, retira = "0", DataHoraPedido = DateTime.Now.ToString("s"), ValorTotal = 30.00m, Mesa = mesa.Numero,
                    TrocoPara = "0", CodPdvPagamento = "0", TravaPedido = "", ObsGeraisPedido = "",
                    cliente = new { codigo = nro.ToString(), nome = "CLIENTE MESA TELRIBEX", telefone = "11999990001" },
                    endereco = new { rua = (string)null, numero = (string)null },
                    itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 1, ValorUnit = 30.00m } }
                };
                // Each order gets its own listener, and the bridge URL is pointed at it before
                // that order is imported.
                using (var telribex = new LocalHttpServer((200, JsonConvert.SerializeObject(pedido)), (200, "{\"mensagem\":\"ok\"}")))
                {
                    Login.get.Bridge.UrlBaseIntegracaoTelriBex = telribex.Url + "/Api/TelriBex/";
                    TelriBexBLL.configTelriBex = Login.get.Bridge;
                    PedidosBLL.importarPedido(pedidoNro.ToString(), Login.get.User.Ide, new global::ApiWs.Responses.TelriBexResponseWS(Guid.NewGuid()), 1, 0);
                }
            }

            // The sale is found by the first order's number. Its 60.00 is A's first 30.00 order
            // plus A's third 30.00 order, and its table record must still point at table A even
            // though table B's order came between them.
            var venda = MovimentoBLL.get(MovimentoBLL.getByNroPedidoTelriBex((nro + 1).ToString()).Ide);
            Assert.Equal((mesaA.Ide, 60.00m), (Movimento_MesaBLL.get(venda.Movimento_Mesa__Ide).Mesa__Ide, venda.Total_Final));
        }

        /// <summary>
        /// A tab's order with the table link required: the first call asks for the table, the
        /// waiter's second call with it opens the tab linked to that table and under that waiter.
        /// </summary>
        [Fact]
        public void a_tab_order_sent_again_with_its_table_is_linked_to_it_under_the_waiter()
        {
            var loja = new GourmetLoja();
            new global::DAL.FuncionarioDAL().save(Login.get.Garcom);
            // A second waiter, not Login.get.Garcom, does both imports, so the last assert can
            // tell that the tab was opened under the waiter who made the call.
            var garcom = new Funcionario { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Funcionario", 100000, 899999), Nome = "GARCOM TELRIBEX", Permissao_Grupo = Login.get.Garcom.Permissao_Grupo };
            new global::DAL.FuncionarioDAL().save(garcom);
            int nro = Livre.codigo("Movimento.NroPedidoTelriBex,Cli_For.CodigoTelriBex", 100000, 899999);
            Login.get.Bridge = new Bridge_Config { UrlBaseIntegracaoTelriBex = "", TokenTelriBex = "TOKEN", TabelaTelriBex = loja.Tabela, VendedorTelriBex = Login.get.User, OperacaoTelriBex = loja.Operacao };
            TelriBexBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
            // With Obriga_Associar_Mesa set, an order for a tab needs the table it sits at.
            Login.get.Gourmet.Obriga_Associar_Mesa = true;
            var comanda = new Mesa { Numero = Livre.codigo("Mesa.Numero", 10000, 89999), Tipo = Mesa.TIPO_MESA.COMANDA.toInt() };
            MesaBLL.save(comanda);
            // The tab is read back by its number to get the Ide stored for it.
            comanda = MesaBLL.getByNumero(comanda.Numero);
            var mesa = loja.mesa();
            var pedido = new
            {
                nroPedido = nro.ToString(), CodigoFilial = Login.get.Filial.Codigo, retira = "0", DataHoraPedido = DateTime.Now.ToString("s"), ValorTotal = 30.00m, Mesa = comanda.Numero,
                TrocoPara = "0", CodPdvPagamento = "0", TravaPedido = "", ObsGeraisPedido = "",
                cliente = new { codigo = nro.ToString(), nome = "CLIENTE COMANDA TELRIBEX", telefone = "11999990002" },
                endereco = new { rua = (string)null, numero = (string)null },
                itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 1, ValorUnit = 30.00m } }
            };
            // The order JSON is served twice, once for each import call, and the status reply
            // comes last.
            using (var telribex = new LocalHttpServer((200, JsonConvert.SerializeObject(pedido)), (200, JsonConvert.SerializeObject(pedido)), (200, "{\"mensagem\":\"ok\"}")))
            {
                Login.get.Bridge.UrlBaseIntegracaoTelriBex = telribex.Url + "/Api/TelriBex/";
                TelriBexBLL.configTelriBex = Login.get.Bridge;
                // The first call passes 0 as the table, so the result reports that the tab's
                // location must be given.
                Assert.True(PedidosBLL.importarPedido(nro.ToString(), garcom.Ide, new global::ApiWs.Responses.TelriBexResponseWS(Guid.NewGuid()), 1, 0).ObrigaInformarLocalizacaoDaComanda);
                // The second call passes the table's number, so the flag clears and the tab is
                // opened.
                Assert.False(PedidosBLL.importarPedido(nro.ToString(), garcom.Ide, new global::ApiWs.Responses.TelriBexResponseWS(Guid.NewGuid()), 1, mesa.Numero).ObrigaInformarLocalizacaoDaComanda);
            }

            var movimentoMesa = Movimento_MesaBLL.get(MovimentoBLL.getLastByMesaOnlyIfOpen(comanda, true).Movimento_Mesa__Ide);
            // The tab's Movimento_Mesa links to the associated table through Mesa_Associada__Ide,
            // and it records the waiter who opened it in Garcom_Abertura__Ide.
            Assert.Equal((mesa.Ide, garcom.Ide), (Movimento_MesaBLL.get(movimentoMesa.Mesa_Associada__Ide).Mesa__Ide, movimentoMesa.Garcom_Abertura__Ide));
        }
    }
}

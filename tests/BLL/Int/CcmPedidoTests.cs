/*
 * Serves canned CCM responses from a LocalHttpServer on the loopback address and points
 * ConnectionCcmPedidosCore at it. It then runs PedidosBLL.getCcmPedido under Bridge settings built
 * from a GourmetLoja. The first test feeds a pickup order for a stored customer along with a
 * delivery order. It checks that each order was confirmed with an importarPedido request, that
 * each was saved as a movement, and that the customer got no address. The second test checks how
 * an order's customer credit and its cash are split into separate payments.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ApiCcmPedido;
using BLL;
using BLL.CcmPedido;
using DAL;
using DALCore.Databases.SqlRecords;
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
    /// The CCM order download as CcmPedidoBLL.runSyncCcmPedido makes it behind its serial check:
    /// an order of the branch paid in cash (a form with no card administrator) is saved as a
    /// delivery sale and confirmed to CCM (a listener on 127.0.0.1). Before it, a known
    /// customer with a main address picks his order up (retira 1, no address): both are imported
    /// and confirmed, and he gets no address.
    /// </summary>
    public class CcmPedidoTests
    {
        [Fact]
        public void an_order_paid_in_cash_is_saved_as_a_delivery_sale_and_confirmed()
        {
            // GourmetLoja supplies the dish, the operation and the price table used in the order
            // and the settings below.
            var loja = new GourmetLoja();
            // A cash-type form with a C-prefixed free code. The order refers to it through
            // CodPdvPagamento.
            var dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Codigo = "C" + Livre.codigo("FormaPagamento", 0, 99999, "C"), Descricao = "DINHEIRO CCM", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            new FormaPagamentoDAL().save(dinheiro);
            // The number must be free both as Movimento.NroPedidoCcm and as
            // Cli_For.CodigoCcmPedido, because nroPedido and nroPedido + 1 are both used.
            int nroPedido = Livre.codigo("Movimento.NroPedidoCcm,Cli_For.CodigoCcmPedido", 100000, 899999, seguidos: 2);
            var cliente = Tests.BLL.Fin.FinDados.pessoa("CLIENTE CCM RETIRA", Cli_For.TIPO.CLIENTE);
            (cliente.CodigoCcmPedido, cliente.Endereco, cliente.Numero) = (nroPedido + 1, "RUA PRINCIPAL", "1");
            new Cli_ForDAL().save(cliente);
            // Anonymous objects are serialised to the JSON field names of the order list. 2 x
            // 30.00 gives the ValorTotal of 60.00.
            var pedido = new
            {
                nroPedido = nroPedido.ToString(), CodigoFilial = Login.get.Filial.Codigo.ToString(), retira = "0", DataHoraPedido = DateTime.Now.ToString("s"),
                ValorTotal = 60.00m, TrocoPara = "0", PagamentoOnline = "0", CodPdvPagamento = dinheiro.Codigo, DescricaoPagamento = "Dinheiro",
                cliente = new { codigo = nroPedido.ToString(), nome = "CLIENTE CCM", telefone = "11999990000" },
                endereco = new { rua = "RUA A", numero = "1", bairro = "CENTRO", cidade = "SAO PAULO", estado = "SP", cep = "01001000" },
                itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 2, ValorUnit = 30.00m } }
            };

            // Pickup order: retira is 1, endereco is empty, and the customer code equals the
            // stored customer's CodigoCcmPedido. The total is 1 x 30.00.
            var retirada = new
            {
                nroPedido = (nroPedido + 1).ToString(), pedido.CodigoFilial, retira = "1", pedido.DataHoraPedido, ValorTotal = 30.00m, pedido.TrocoPara, pedido.PagamentoOnline, pedido.CodPdvPagamento, pedido.DescricaoPagamento,
                cliente = new { codigo = (nroPedido + 1).ToString(), nome = cliente.Nome, telefone = "11999990001" }, endereco = new { }, itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 1, ValorUnit = 30.00m } }
            };

            // The first response lists both orders, the pickup one first; the second response
            // answers ok.
            using (var ccm = new LocalHttpServer((200, JsonConvert.SerializeObject(new { pedidos = new object[] { retirada, pedido } })), (200, "ok")))
            {
                // The settings the CCM tab saves.
                CcmPedidoBLL.configCcm = Login.get.Bridge = new Bridge_Config { VendedorCcm = Login.get.User, OperacaoCcm = loja.Operacao, TabelaCcm = loja.Tabela, FilialPadrao = Login.get.Filial.Codigo };
                // BackgroundWorker.ReportProgress throws unless WorkerReportsProgress is true, so
                // it is set on the static worker.
                CcmPedidoBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                CcmPedidoBLL.logHistory = CcmPedidoBLL.errorHistory = string.Empty;
                // Both URLs end in ?token=, so appending TOKEN produces the /wsccm?token=TOKEN
                // path checked below.
                ConnectionCcmPedidosCore.singleton.UrlBase = ccm.Url + "/wsccm?token=";
                ConnectionCcmPedidosCore.singleton.UrlMesageiro = ccm.Url + "/mensageiro?token=";
                ConnectionCcmPedidosCore.singleton.TokenCcmPedido = "TOKEN";

                PedidosBLL.getCcmPedido();

                // Each order must be both confirmed, by an importarPedido request carrying its
                // number, and saved, found by that number with Guid.Empty.
                foreach (var nro in new[] { nroPedido + 1, nroPedido })
                {
                    Assert.Contains(ccm.Requests, r => r.PathAndQuery == "/wsccm?token=TOKEN" && r.Body.Contains("\"importarPedido\"") && r.Body.Contains(nro.ToString()));
                    Assert.True(MovimentoBLL.existsByNroPedidoCCM(Guid.Empty, nro));
                }
            }
            // Checked after the listener is disposed: the pickup customer's address list must stay
            // empty.
            Assert.Empty(EnderecoPessoaBLL.listByCliFor(cliente.Ide));
        }

        [Fact]
        public void an_order_partly_paid_by_customer_credit_is_paid_its_total_and_no_more()
        {
            var loja = new GourmetLoja();
            // Local helper that saves a new cash-type form under a free C-prefixed code. The two
            // forms differ only in code and description.
            FormaPagamento forma(string nome)
            {
                var f = new FormaPagamento { Ide = Guid.NewGuid(), Codigo = "C" + Livre.codigo("FormaPagamento", 0, 99999, "C"), Descricao = nome, Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
                new FormaPagamentoDAL().save(f);
                return f;
            }
            var (dinheiro, credito) = (forma("DINHEIRO CCM"), forma("CREDITO CCM"));
            int nroPedido = Livre.codigo("Movimento.NroPedidoCcm,Cli_For.CodigoCcmPedido", 100000, 899999);
            // 2 x 30.00 = 60.00: 10.00 of the customer's credit, 50.00 (ValorTotal) to pay.
            var pedido = new
            {
                nroPedido = nroPedido.ToString(), CodigoFilial = Login.get.Filial.Codigo.ToString(), retira = "0", DataHoraPedido = DateTime.Now.ToString("s"),
                ValorTotal = 50.00m, CreditoUtilizado = 10.00m, TrocoPara = "0", PagamentoOnline = "0", CodPdvPagamento = dinheiro.Codigo, DescricaoPagamento = "Dinheiro",
                cliente = new { codigo = nroPedido.ToString(), nome = "CLIENTE CCM CREDITO", telefone = "11999990002" },
                endereco = new { rua = "RUA A", numero = "1", bairro = "CENTRO", cidade = "SAO PAULO", estado = "SP", cep = "01001000" },
                itens = new[] { new { Codigo = "1", CodPdv = loja.Prato.Codigo, NomeItem = "PRATO", ObsItem = "", Quantidade = 2, ValorUnit = 30.00m } }
            };

            using (var ccm = new LocalHttpServer((200, JsonConvert.SerializeObject(new { pedidos = new[] { pedido } })), (200, "ok")))
            {
                // FormaPagamentoCreditoClienteCcmPedido names the form used to pay the credit
                // part.
                CcmPedidoBLL.configCcm = Login.get.Bridge = new Bridge_Config { VendedorCcm = Login.get.User, OperacaoCcm = loja.Operacao, TabelaCcm = loja.Tabela, FilialPadrao = Login.get.Filial.Codigo, FormaPagamentoCreditoClienteCcmPedido = credito };
                CcmPedidoBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                ConnectionCcmPedidosCore.singleton.UrlBase = ccm.Url + "/wsccm?token=";
                ConnectionCcmPedidosCore.singleton.UrlMesageiro = ccm.Url + "/mensageiro?token=";
                PedidosBLL.getCcmPedido();
            }

            // Finds the saved movement by its CCM order number, then loads it in full to read its
            // active payments.
            var db = new MovimentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.NroPedidoCcm);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NroPedidoCcm), System.Data.SqlDbType.Int, nroPedido));
            var pagamentos = MovimentoBLL.get(db.get().Ide).FinanceiroOnlyAtivos;
            // The expected split is 10.00 on the credit form and 50.00 in cash, together 60.00 = 2
            // x 30.00.
            Assert.Equal((10.00m, 50.00m), (pagamentos.Single(i => i.Forma_Pagamento.Ide == credito.Ide).Valor, pagamentos.Single(i => i.Forma_Pagamento.Ide == dinheiro.Ide).Valor));
        }
    }
}

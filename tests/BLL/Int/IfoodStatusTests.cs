using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using ApiIfood;
using ApiIfood.Responses.Order;
using BLL;
using BLL.Ifood;
using BLL.Ifood.Order;
using DAL;
using Entity;
using Entity.Configs;
using Tests.BLL.Core;
using Tests.BLL.Mv;
using Tests.Helpers;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The iFood status upload as IfoodBLL.runSyncIfood makes it for each store behind its serial
    /// check (the store's token, then the pending statuses): an order still pending in
    /// preparation is confirmed to iFood (a listener on 127.0.0.1).
    /// </summary>
    public class IfoodStatusTests
    {
        [Fact]
        public void a_pending_order_in_preparation_is_confirmed_to_ifood()
        {
            CoreLogin.entrar(true);
            var venda = MovimentoDados.movimento(MovimentoDados.operacao("VENDA IFOOD", "S", Operacao.TIPO.VENDA));
            venda.IdIfood = Guid.NewGuid();
            venda.ReferenceIfood = Guid.NewGuid().ToString();
            new MovimentoDAL().save(venda);
            Movimento_Delivery_StatusBLL.genNewDeliveryStatus(venda.Ide, Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO, true);

            using (var ifood = new LocalHttpServer((202, "")))
            {
                ConnectionIfoodCore.get.Host = ifood.Url;
                IfoodBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                IfoodBLL.logHistory = IfoodBLL.errorHistory = string.Empty;
                // A store whose token is still valid asks for no new one.
                TokenIfoodBLL.generateAccessToken(new BridgeConfigIFood { AccessTokenIFood = "TOKEN", DateExpireInIFood = DateTime.Now.AddHours(1), NomeLojaIFood = "LOJA", IdLojaIFood = Guid.NewGuid() });

                typeof(IfoodBLL).GetMethod("uploadDeliverysPendentes", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Contains(ifood.Requests, r => r.Method == "POST" && r.PathAndQuery == $"/order/v1.0/orders/{venda.ReferenceIfood}/confirm");
            }
        }

        /// <summary>
        /// The catalog sync (syncTabelas: listAdicionaisForIfood) lists an extra
        /// the register stores as Com, the kind the iFood import gives the extras it receives.
        /// </summary>
        [Fact]
        public void the_catalog_sync_lists_an_extra_stored_as_com()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            IfoodBLL.DateToSync = DateTime.Now.AddMinutes(-1);
            var classificacao = new Classificacao_Mercadologica { Classe = new Classe { Codigo = Livre.codigo("Classes", 100000, 800000), Nome = "ADICIONAIS" } };
            Classificacao_MercadologicaBLL.save(ref classificacao);
            var bacon = loja.produto("BACON", 2.00m);
            bacon.Adicional = true;
            bacon.Classificacao_Mercadologica = classificacao;
            new ProdutoDAL().save(bacon);
            AdicionalBLL.save(new Adicional { Produto = loja.Prato, ProdutoAdicional = bacon, Tipo = (int)Adicional.TIPO_ADICIONAL.COM });

            Assert.Contains(bacon.Ide, AdicionalBLL.listAdicionaisForIfood().Select(i => i.ProdutoAdicional.Ide));
        }

        [Fact]
        public void an_order_out_for_delivery_is_dispatched_to_ifood_once_and_its_dispatched_event_settles_it()
        {
            CoreLogin.entrar(true);
            // The statuses other tests left pending are not this run's.
            Movimento_Delivery_StatusBLL.updateToNotPendenteIfood(Movimento_Delivery_StatusBLL.listMovimentosPendenteIfood().Select(i => (Guid)i.Ide).ToList());
            var venda = MovimentoDados.movimento(MovimentoDados.operacao("VENDA IFOOD", "S", Operacao.TIPO.VENDA));
            venda.IdIfood = Guid.NewGuid();
            venda.ReferenceIfood = Guid.NewGuid().ToString();
            new MovimentoDAL().save(venda);
            MovimentoBLL.updateDeliveryStatus(venda, Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA, updateInIfood: true);

            // iFood answers the dispatch, then the polling with the DISPATCHED event it made, then the acknowledgment.
            var evento = Guid.NewGuid();
            using (var ifood = new LocalHttpServer((202, ""), (200, $"[{{\"id\":\"{evento}\",\"orderId\":\"{venda.ReferenceIfood}\",\"fullCode\":\"DISPATCHED\",\"createdAt\":\"{DateTime.UtcNow:s}Z\"}}]"), (202, "")))
            {
                ConnectionIfoodCore.get.Host = ifood.Url;
                IfoodBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                IfoodBLL.logHistory = IfoodBLL.errorHistory = string.Empty;
                TokenIfoodBLL.generateAccessToken(new BridgeConfigIFood { AccessTokenIFood = "TOKEN", DateExpireInIFood = DateTime.Now.AddHours(1), NomeLojaIFood = "LOJA", IdLojaIFood = Guid.NewGuid() });

                var pendentes = (List<Movimento_Delivery_Status>)typeof(IfoodBLL).GetMethod("uploadDeliverysPendentes", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                PollingIfoodBLL.eventPolling(pendentes);

                Assert.Empty(IfoodBLL.errorHistory);
                Assert.Single(ifood.Requests, r => r.Method == "POST" && r.PathAndQuery == $"/order/v1.0/orders/{venda.ReferenceIfood}/dispatch");
                Assert.Contains(ifood.Requests, r => r.Method == "POST" && r.Body.Contains(evento.ToString()));
                Assert.DoesNotContain(Movimento_Delivery_StatusBLL.listMovimentosPendenteIfood(), i => i.Movimento__Ide == venda.Ide);
            }
        }

        /// <summary>
        /// The iFood import's customer (parseCustomerToCliForTransaction) of a known
        /// customer with RUA DAS FLORES, 20 saved: three orders there deliver to that address, two
        /// to a new one add it once. One to his main address RUA PRINCIPAL, 1 delivers
        /// to it (no delivery address) and adds no row.
        /// </summary>
        [Fact]
        public void orders_to_a_saved_address_deliver_to_it_and_a_new_address_is_added_once()
        {
            CoreLogin.entrar(true);
            var cliente = Tests.BLL.Fin.FinDados.pessoa("CLIENTE IFOOD", Cli_For.TIPO.CLIENTE);
            (cliente.IdIfood, cliente.Endereco, cliente.Numero, cliente.CEP) = (Guid.NewGuid(), "RUA PRINCIPAL", "1", "01001-000");
            new Cli_ForDAL().save(cliente);
            var salvo = new EnderecoPessoa { Pessoa__Ide = cliente.Ide, Logradouro = "RUA DAS FLORES", Numero = "20", Cep = "01001-000", Descricao = "Entrega" };
            EnderecoPessoaBLL.save(salvo);

            var entregas = new[] { "RUA DAS FLORES", "RUA DAS FLORES", "RUA DAS FLORES", "RUA NOVA", "RUA NOVA", "RUA PRINCIPAL" }.Select(rua =>
            {
                var pedido = new Movimento { Ide = Guid.NewGuid() };
                CustomerIfoodBLL.parseCustomerToCliForTransaction(pedido, new OrderCustomer { id = cliente.IdIfood, name = cliente.Nome },
                    new OrderAddress { streetName = rua, streetNumber = rua == "RUA PRINCIPAL" ? "1" : "20", postalCode = "01001000", city = "SAO PAULO", state = "SP" });
                return pedido.EnderecoEntrega.Ide;
            }).ToList();

            Assert.Equal(new[] { salvo.Ide, salvo.Ide, salvo.Ide }, entregas.Take(3));
            Assert.Equal(Guid.Empty, entregas.Last());
            Assert.Equal(new[] { "RUA DAS FLORES", "RUA NOVA" }, EnderecoPessoaBLL.listByCliFor(cliente.Ide).Select(i => i.Logradouro).OrderBy(i => i));
        }

        /// <summary>
        /// An iFood order's combo priced through its options (ItemIfoodBLL.parseItemsToMovimentoProduto):
        /// COMBO at 0.00 with a drink option of 10.00 that matches no product (the bridge's generic
        /// product takes it as an add-on) keeps the order's 10.00 and gets no one-cent cash payment.
        /// </summary>
        [Fact]
        public void a_combo_priced_through_its_options_gets_no_one_cent_payment()
        {
            CoreLogin.entrar(true);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "IFOOD" };
            new TabelaPrecoDAL().save(tabela);
            var dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "DINHEIRO IFOOD", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            new FormaPagamentoDAL().save(dinheiro);
            Login.get.Bridge = new Bridge_Config();
            (Login.get.Bridge.ProdutoIfood, Login.get.Bridge.TabelaPrecoIfood, Login.get.Bridge.FuncionarioIfood, Login.get.Bridge.FormaPagamentoIfoodDinheiro) =
                (MovimentoDados.produto("PRODUTO IFOOD"), tabela, Login.get.copyUser, dinheiro);
            var combo = MovimentoDados.produto("COMBO");
            combo.Combinado = true;
            new ProdutoDAL().save(combo);
            var venda = MovimentoDados.operacao("VENDA IFOOD", "S", Operacao.TIPO.VENDA);
            venda.Financeiro = true;
            new OperacaoDAL().save(venda);
            var pedido = MovimentoDados.movimento(venda);

            ItemIfoodBLL.parseItemsToMovimentoProduto(pedido, new List<OrderItem> { new OrderItem { externalCode = combo.Codigo, name = "COMBO", quantity = 1, unitPrice = 0, totalPrice = 10,
                options = new List<OrderSubItem> { new OrderSubItem { externalCode = "REFRI-" + combo.Codigo, name = "REFRI", quantity = 1, price = 10 } } } });

            Assert.Equal((10m, 0), (pedido.Produtos.First(i => i.Produto.Ide == combo.Ide).Valor_Unit, pedido.FinanceiroOnlyAtivos.Count));
        }
    }
}

using System;
using System.Linq;
using BLL;
using BLL.Ifood;
using Entity;
using Entity.Configs;
using Entity.Models.View.GoogleApiViewModels;
using Entity.Models.View.IfoodViewModels;
using Entity.Reports;
using Tests.Gourmet;
using Util.Extensions;
using Xunit;
using FILTRO = Entity.Movimento_Delivery_Status.FILTRO_QUERY;
using STATUS = Entity.Movimento_Delivery_Status.DELIVERY_STATUS;

namespace Tests.BLL.Com
{
    /// <summary>
    /// The delivery monitor (Estoque/Transporte, MonitorDeliveryUI) on the Gourmet's delivery
    /// orders: its poll (listPedidosEmEsperaAsync with the monitor's settings and filter) and its
    /// jobs on the orders it lists.
    /// </summary>
    [Collection("ArqID.txt")]
    public class MonitorDeliveryTests
    {
        /// <summary>A delivery order of 36.50 (and the products mais) and the fixed fee, going to AVENIDA BEIRA MAR 500 (Venda_RapidaUI.setMovimentoAsDelivery), paid in cash.</summary>
        static Movimento pedido(GourmetLoja loja, params Produto[] mais)
        {
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            foreach (var p in mais) Movimento_MesaBLL.lancaDemaisItens(mov, p, Login.get.Garcom, loja.Tabela, 1, 0, 0, vendedor2: Login.get.Vendedor2);
            mov.Cli_For = loja.Cliente;
            mov.EnderecoEntrega = new EnderecoPessoa { Ide = Guid.NewGuid(), Pessoa__Ide = loja.Cliente.Ide, Logradouro = "AVENIDA BEIRA MAR", Numero = "500", Cidade = "FLORIANOPOLIS", Uf = "SC", Cep = "88015-700" };
            EnderecoPessoaBLL.save(mov.EnderecoEntrega);
            MovimentoBLL.setMovimentoAsDeliveryTransaction(mov, Gourmet_Config.COBRANCA_TAXA_ENTREGA.FIXA, 0);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, mov.Total_Final, true, 0, false, false);
            return mov;
        }

        static System.Collections.Generic.List<Movimento> monitor(FILTRO filtro = FILTRO.TODOS, bool confirmarIntegracoes = false) =>
            MovimentoBLL.listPedidosEmEsperaAsync(false, confirmarIntegracoes, filtro).Result;

        /// <summary>The orders sent out with the courier ("Despachar": setEntregadorForPedidoTransaction, leaving now).</summary>
        static System.Collections.Generic.List<Movimento> despachar(Funcionario motoboy, params Movimento[] pedidos)
        {
            DeliveryBLL.setEntregadorForPedidoTransaction(pedidos.ToList(), motoboy, true, true);
            return pedidos.ToList();
        }

        /// <summary>A courier; the waiter (the orders' seller) and the customer saved as the employee and customer they are.</summary>
        static Funcionario motoboy(GourmetLoja loja)
        {
            new global::DAL.FuncionarioDAL().save(Login.get.User);
            new global::DAL.Cli_ForDAL().save(loja.Cliente);
            var motoboy = new Funcionario { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Funcionario", 70000, 9000), Nome = "MOTOBOY" };
            new global::DAL.FuncionarioDAL().save(motoboy);
            return motoboy;
        }

        /// <summary>"Baixar entregas" of the courier selects his orders out for delivery from the monitor's list.</summary>
        static System.Collections.Generic.List<Movimento> doEntregador(Funcionario motoboy) =>
            monitor().Where(i => i.Delivery.Entregador__Ide.Equals(motoboy.Ide) && i.isSaiuPraEntrega()).ToList();

        /// <summary>
        /// Two orders sent out with a courier: the monitor's orders carry their delivery (its
        /// courier, for "Baixar entregas" of him) and their delivery address, which "Acionar
        /// entregador" sends to iFood.
        /// </summary>
        [Fact]
        public void the_monitors_orders_carry_their_courier_and_delivery_address()
        {
            var loja = new GourmetLoja();
            var entregador = motoboy(loja);
            despachar(entregador, pedido(loja), pedido(loja));

            var lista = doEntregador(entregador);

            Assert.Equal(2, lista.Count);
            var endereco = ShippingIfoodBLL.createShippingRequestByMovimento(lista[0], Guid.NewGuid(), new LocationViewModel()).delivery.deliveryAddress;
            Assert.Equal(("AVENIDA BEIRA MAR", "500", "FLORIANOPOLIS"), (endereco.streetName, endereco.streetNumber, endereco.city));
        }
    
        /// <summary>
        /// The delivery summary report ("Entregas resumido", ResumoNotaEntregaRelatorioUI) on the
        /// courier's 2 orders sent out just now, for a period ending a second before: by day it
        /// counts them, by hour (the date type chosen in the window) it leaves them out.
        /// </summary>
        [Fact]
        public void the_delivery_summary_reads_the_period_by_the_date_type_chosen()
        {
            var loja = new GourmetLoja();
            var entregador = motoboy(loja);
            var fim = DateTime.Now.AddSeconds(-1);
            despachar(entregador, pedido(loja), pedido(loja));

            int entregas(Rel_Entregas_Resumido.TIPO_DATA tipo) => global::BLL.Reports.Rel_Entregas_ResumidoBLL.listEntregasResumidoPorPeriodo(fim.Date, fim, tipo.toInt())
                .Where(i => i.Entregador.Ide.Equals(entregador.Ide)).Sum(i => i.QtdeEntrega);
            Assert.Equal(2, entregas(Rel_Entregas_Resumido.TIPO_DATA.DIA));
            Assert.Equal(0, entregas(Rel_Entregas_Resumido.TIPO_DATA.HORA));
        }
    
        /// <summary>
        /// "Baixar entregas" of the courier's 2 orders (efetivarDeliveryTransaction): his run is
        /// closed (return date set), "Baixados" lists both, and his next order leaves in a new run.
        /// </summary>
        [Fact]
        public void settling_a_couriers_orders_closes_his_run_and_lists_them_as_settled()
        {
            var loja = new GourmetLoja();
            var entregador = motoboy(loja);
            var pedidos = despachar(entregador, pedido(loja), pedido(loja));
            var corrida = MovimentoBLL.get(pedidos[0].Ide).Delivery__Ide;

            MovimentoBLL.efetivarDeliveryTransaction(doEntregador(entregador), false, true);

            Assert.False(DeliveryBLL.get(corrida).Retorno_Data.isDefaultDate());
            Assert.Equal(2, monitor(FILTRO.BAIXADOS).Count(i => i.isBaixado() && pedidos.Any(p => p.Ide.Equals(i.Ide))));
            Assert.NotEqual(corrida, MovimentoBLL.get(despachar(entregador, pedido(loja))[0].Ide).Delivery__Ide);
        }
    
        /// <summary>
        /// Two orders marked ready ("Pronto para entrega": setProntoPraEntregaTransaction), one of
        /// them then cancelled (cancelDeliveryFromMonitorDeliveryTransaction): "Todos" lists and
        /// counts the ready one, "Cancelados" lists the cancelled one.
        /// </summary>
        [Fact]
        public void todos_lists_the_orders_ready_and_cancelados_the_cancelled_ones()
        {
            var loja = new GourmetLoja();
            motoboy(loja);
            var (pronto, cancelado) = (pedido(loja), pedido(loja));
            DeliveryBLL.setProntoPraEntregaTransaction(new[] { pronto, cancelado }.ToList(), true);

            DeliveryBLL.cancelDeliveryFromMonitorDeliveryTransaction(cancelado, new CancellationViewModel());

            Assert.Contains(monitor(), i => i.Ide.Equals(pronto.Ide) && Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status));
            Assert.Contains(monitor(FILTRO.CANCELADOS), i => i.Ide.Equals(cancelado.Ide) && i.isCancelado());
        }

        /// <summary>
        /// Closing the till under "Bloquear fechamento com delivery aberto" (FechamentoCaixaUI ->
        /// isvalidFecharCaixa): refused while an order is out for delivery; once it is settled and
        /// the other cancelled, the plain sale and those orders leave the till free to close.
        /// </summary>
        [Fact]
        public void the_till_closes_once_no_delivery_is_open_beside_plain_sales()
        {
            var loja = new GourmetLoja();
            var entregador = motoboy(loja);
            var caixa = new Caixa { BloquearFechamentoDeliveryAberto = true };
            // The check reads every branch: orders other tests left open are settled first.
            DALCore.Databases.DataWorker.db.executeNonQuery("UPDATE Movimento SET Delivery_Status = 4 WHERE Delivery_Status NOT IN (0, 4, 5)");
            loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var (entregue, cancelado) = (pedido(loja), pedido(loja));
            despachar(entregador, entregue);

            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => CaixaBLL.isvalidFecharCaixa(caixa));
            MovimentoBLL.efetivarDeliveryTransaction(doEntregador(entregador), false, true);
            DeliveryBLL.cancelDeliveryFromMonitorDeliveryTransaction(cancelado, new CancellationViewModel());
            CaixaBLL.isvalidFecharCaixa(caixa);
        }

        /// <summary>
        /// A CCM order saved as the integration saves it (saveMovimentoForDeliveryTransaction:
        /// waiting for confirmation) is listed under "Todos"; with "Confirmar integração
        /// automaticamente" the monitor's poll confirms it (in preparation).
        /// </summary>
        [Fact]
        public void an_integration_order_waiting_is_listed_and_confirmed_when_the_monitor_confirms_automatically()
        {
            var loja = new GourmetLoja();
            motoboy(loja);
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            mov.Cli_For = loja.Cliente;
            mov.NroPedidoCcm = Livre.codigo("Movimento.NroPedidoCcm", 100000, 800000);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, mov.Total_Final, true, 0, false, false);
            Login.get.Bridge = new Bridge_Config();
            DeliveryBLL.saveMovimentoForDeliveryTransaction(mov, 0);

            Assert.Contains(monitor(), i => i.Ide.Equals(mov.Ide) && Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status));
            monitor(confirmarIntegracoes: true);
            Assert.Equal(STATUS.PREPARACAO.toInt(), MovimentoBLL.get(mov.Ide).Delivery_Status);
        }

        /// <summary>
        /// A delivery order of PRATO (area COZINHA), BEBIDA and SUCO (area BAR) confirmed on the
        /// monitor ("Confirmar": setConfirmacaoDeliveryAsync): each area gets its own lines, one
        /// ticket each as a table's send, and the lines are marked sent.
        /// </summary>
        [Fact]
        public void the_monitors_confirm_sends_each_area_its_own_lines()
        {
            var loja = new GourmetLoja();
            var suco = loja.produto("SUCO", 8.00m);
            ImpressaoAreasTests.areas(("COZINHA", new[] { loja.Prato }), ("BAR", new[] { loja.Bebida, suco }));
            var mov = pedido(loja, suco);
            var selecionados = monitor().Where(i => i.Ide.Equals(mov.Ide)).ToList();

            DeliveryBLL.setNewDeliveryStatusTransaction(selecionados, STATUS.CONFIRMADO);
            var tickets = ImpressaoAreasTests.tickets(() => MovimentoBLL.printMovimentosAreaImpressao(selecionados));

            Assert.Equal(new[] { "BAR", "BAR", "COZINHA" }, tickets.Select(i => i.impressora).OrderBy(i => i));
            Assert.All(MovimentoBLL.get(mov.Ide).ProdutosOnlyEntradaSaida, i => Assert.True(i.Impressao_Data.isNotDefaultDate()));
        }

        /// <summary>
        /// Three orders confirmed together on the monitor ("Confirmar": setNewDeliveryStatusTransaction
        /// CONFIRMADO), the middle one awaiting cancellation: that one is cancelled, the one after it
        /// is confirmed.
        /// </summary>
        [Fact]
        public void confirming_orders_after_one_awaiting_cancellation_confirms_them()
        {
            var loja = new GourmetLoja();
            motoboy(loja);
            var (a, b, c) = (pedido(loja), pedido(loja), pedido(loja));
            MovimentoBLL.updateDeliveryStatus(b, STATUS.AGUARDANDO_CANCELAMENTO);
            var selecionados = new[] { a, b, c }.Select(i => MovimentoBLL.get(i.Ide)).ToList();

            DeliveryBLL.setNewDeliveryStatusTransaction(selecionados, STATUS.CONFIRMADO);

            Assert.Equal(STATUS.CANCELAR.toInt(), MovimentoBLL.get(b.Ide).Delivery_Status);
            Assert.Equal(STATUS.CONFIRMADO.toInt(), MovimentoBLL.get(c.Ide).Delivery_Status);
        }

        /// <summary>
        /// Of two orders out with the courier, A received (RecebimentoUI) and
        /// reversed (Venda_RapidaUI.cancelaMovimento; with a reason, MotivoCancelamentoSearchUI) is
        /// cancelled; B settled then closes the run, and the next order leaves in a new one.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_posted_order_out_for_delivery_reversed_is_cancelled_and_leaves_the_run(bool comMotivo)
        {
            var loja = new GourmetLoja();
            var entregador = motoboy(loja);
            var (a, b) = (pedido(loja), pedido(loja));
            despachar(entregador, a, b);
            var corrida = MovimentoBLL.get(a.Ide).Delivery__Ide;
            var nada = new Movimento();
            MovimentoBLL.concluiRecebimentoGourmetTransaction(a, ref nada, ref a, new System.Collections.Generic.List<Guid>(), false, false, false);

            if (comMotivo) MovimentoBLL.desefetivaSaidasWithMotivoCancelamento(new[] { MovimentoBLL.get(a.Ide) }.ToList(), new MotivoCancelamento { Ide = Guid.NewGuid() });
            else MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(a.Ide), Tela.Desefetivar_Saida, true);
            Assert.Equal(STATUS.CANCELADO.toInt(), MovimentoBLL.get(a.Ide).Delivery_Status);
            MovimentoBLL.efetivarDeliveryTransaction(doEntregador(entregador), false, true);
            Assert.False(DeliveryBLL.get(corrida).Retorno_Data.isDefaultDate());
            Assert.NotEqual(corrida, MovimentoBLL.get(despachar(entregador, pedido(loja))[0].Ide).Delivery__Ide);
        }
    }
}

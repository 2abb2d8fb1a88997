/*
 * Imports NuvemShop orders as outgoing Movimento records and cancels the ones marked for
 * cancellation. Orders updated since the last sync are fetched page by page. Each order with
 * products either becomes a new Movimento or updates the existing one, inside its own database
 * transaction. A failed order is rolled back, logged to NuvemShopBLL's histories and skipped, so
 * the rest still run. setOrderPayment uses the order's payment state to decide whether to save,
 * effect or mark the Movimento for cancellation. cancelarMovimentosMarcadosParaCancelar then
 * cancels each pending order in the store and reverses it locally. Static counters feed the
 * summary lines and are cleared after each one.
 */
using ApiCcmPedido;
using ApiNuvemShop.Model;
using ApiNuvemShop.Provider;
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.NuvemShop
{
    public class OrderNuvemShopBLL
    {
        /// <summary>
        /// Shared by all the import and cancel methods; limparContadoresDeRegistros zeroes both
        /// after each summary line.
        /// </summary>
        private static int totalSincronizadosComSucesso;
        private static int totalCanceladosComSucesso;

        public static void getAllOrdersFromNuvemShop()
        {
            try
            {
                List<OrderResponse> listOrderResponse = new List<OrderResponse>();

                int paginaAtual = 0;
                int totalPaginas = 0;
                int countRegs = 0;

                OrderRequest orderRequest = new OrderRequest { };

                do
                {
                    // Pages start at 1 because the counter is incremented before each request.
                    orderRequest.page = paginaAtual += 1;
                    // The lower bound is the last sync time in UTC minus 10 minutes, so orders
                    // updated near the previous run are fetched again; they then take the update
                    // path, because a Movimento with their Id already exists.
                    orderRequest.updated_at_min = Entity.Login.@get.Bridge.NuvemShopLastSync.ToUniversalTime().AddMinutes(-10);
                    listOrderResponse = new OrderProvider().getAllOrders(orderRequest);
                    // Each page is converted as soon as it arrives, so the summary line and
                    // counter reset inside convertOrdersResponseIntoMovimentos happen once per
                    // page.
                    convertOrdersResponseIntoMovimentos(listOrderResponse);
                    countRegs += listOrderResponse.Count();
                    // The loop ends once the converted count reaches itemsTotal from the first
                    // order of the page; with itemsTotal 120 and 50 orders per page, the counts go
                    // 50, 100, 120 and the loop stops after page 3.
                    totalPaginas = listOrderResponse.FirstOrDefault().itemsTotal;
                }
                while (countRegs < totalPaginas);
            }
            catch (Exception e)
            {
                // An error whose message contains the NotFound code 404 ends the download with no
                // log line; any other error adds a skip message that contains no "Erro".
                if (!Entity.Extensions.getExceptionMessage(e).Contains(System.Net.HttpStatusCode.NotFound.toInt().ToString()))
                {
                    string skipMsg = $"{NuvemShopBLL.step}{">------ Falha ao realizar o download de movimentos:"}{Environment.NewLine}";
                    NuvemShopBLL.logHistory += skipMsg;
                    NuvemShopBLL.errorSkipHistory += skipMsg;
                }
            }
        }

        public static void convertOrdersResponseIntoMovimentos(List<OrderResponse> listOrdersResponse)
        {
            // Orders with no products are ignored and create no Movimento.
            foreach (OrderResponse orderResponse in listOrdersResponse.Where(i => i.products.Count().isGreaterThanZero()))
            {
                Movimento movimento = new Movimento();

                if (notExistsByIdNuvemShop(orderResponse.Id))
                    startMovimentoNuvemShopTransaction(movimento, orderResponse);
                else
                {
                    // An existing order is reloaded from its stored Ide, so the update path works
                    // on the saved Movimento rather than the new empty one.
                    movimento = MovimentoBLL.get(getIdeMovimentoByIdNuvemShop(orderResponse.Id), 0);
                    updateMovimentoNuvemShopTransaction(movimento, orderResponse);
                }
            }

            // The count covers only the orders converted in this call, because the counters are
            // cleared right after.
            NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}{">------ Movimentos sincronizados com sucesso:"} ({totalSincronizadosComSucesso} {"registros"}){Environment.NewLine}";
            limparContadoresDeRegistros();
        }

        public static void cancelarPedidoNuvemShop(long orderToCancelId)
        {
            try
            {
                // The response is not used; success is simply no exception.
                OrderResponse orderResponse = new OrderProvider().cancelAnOrder(OrderRequest.fillForSaveRequestToCancel("inventory", orderToCancelId), orderToCancelId);
            }
            catch (Exception e)
            {
                // The failure is only appended to logHistory and not rethrown, so
                // cancelarMovimentoAndNuvemShopOrder goes on to reverse the Movimento locally
                // either way.
                NuvemShopBLL.logHistory += $"Erro ao tentar cancelar o movimento id: {orderToCancelId} - Erro: " + Entity.Extensions.getExceptionMessage(e);
            }
        }

        public static void verificaEstoqueFromMovimento(Movimento movimento, ApiNuvemShop.Response.OrderResponse orderResponse, MovimentoNuvemShopStatus movimentoNuvemShopStatus)
        {
            try
            {
                // The stock check is skipped when the bridge is set to effect orders without
                // stock.
                if (!Login.@get.Bridge.NuvemShopEfetivaSemEstoque)
                    MovimentoBLL.checkEstoque(movimento);
            }
            catch (Exception)
            {
                // A failed stock check does not stop the import: the status is marked for
                // cancellation and the caller saves the Movimento as usual.
                MovimentoNuvemShopStatusBLL.setOrderStatusToCancel(movimentoNuvemShopStatus);
            }
        }

        public static void cancelarMovimentoAndNuvemShopOrder(MovimentoNuvemShopStatus movimentoNuvemShopStatus)
        {
            // Loaded before the try so its Ide is available to the error message.
            Movimento movimentoToCancel = MovimentoBLL.get(movimentoNuvemShopStatus.MovimentoIde, 0);

            try
            {
                cancelarPedidoNuvemShop(movimentoNuvemShopStatus.NuvemShopOrderId);

                // The local reversal runs only when the Movimento is not already reversed, so a
                // repeated pass does not reverse it twice.
                if (!movimentoToCancel.Desefetivado)
                    MovimentoBLL.desefetivarSaidaMovimento(movimentoToCancel, Tela.Desefetivar_Saida);

                // The status is read again by order Id before it is set to cancelled, instead of
                // reusing the object from the pending list.
                MovimentoNuvemShopStatusBLL.setOrderStatusToCancelled(MovimentoNuvemShopStatusBLL.getByOrderId(movimentoNuvemShopStatus.NuvemShopOrderId));
                totalCanceladosComSucesso++;
            }
            catch (Exception e)
            {
                string skipMsg = $"Erro ao tentar cancelar o movimento ide: {movimentoToCancel.Ide} - Erro: {Entity.Extensions.getExceptionMessage(e)}";
                NuvemShopBLL.logHistory += skipMsg;
                NuvemShopBLL.errorSkipHistory += skipMsg;
            }
        }

        public static void cancelarMovimentosMarcadosParaCancelar()
        {
            // Each pending cancellation is handled on its own; a failure is logged and the loop
            // moves on to the next.
            List<MovimentoNuvemShopStatus> listMovimentoCancel = MovimentoNuvemShopStatusBLL.listarMovimentosComCancelamentoPendente();

            foreach (MovimentoNuvemShopStatus movimentoStatusToCancel in listMovimentoCancel)
                cancelarMovimentoAndNuvemShopOrder(movimentoStatusToCancel);

            NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}{">------ Movimentos cancelados com sucesso:"} ({totalCanceladosComSucesso} {"registros"}) {Environment.NewLine}";
            limparContadoresDeRegistros();
        }

        public static void startMovimentoNuvemShopTransaction(Movimento movimento, OrderResponse orderResponse)
        {
            try
            {
                // Everything up to the commit, including the customer save, runs in one
                // transaction, so a failure in any step rolls back the whole order.
                DbHelper.instance.BeginTransaction();

                movimento.Ide = movimento.Ide.genGuidIfEmpty();
                movimento.IdNuvemShop = orderResponse.Id;

                movimento.Total_Desconto = orderResponse.discount.toDecimal();
                movimento.Total_Final = orderResponse.total.toDecimal();
                movimento.Peso_Liquido = orderResponse.weight.toDecimal();
                // Without a creation date, the current local time is used.
                movimento.Data = orderResponse.created_at ?? DateTime.Now;
                movimento.Vendedor = Login.@get.Bridge.FuncionarioNuvemShop;
                movimento.Cli_For = CustomerNuvemShopBLL.convertCustomerIntoCliForFromOrderResponse(orderResponse.customer.Id, orderResponse);
                movimento.Filial__Codigo = Login.@get.Bridge.FilialPadrao;
                movimento.Tipo = Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription();
                movimento.Operacao = Login.@get.Bridge.OperacaoPadraoNuvemShop;
                movimento.Tipo_Operacao = Entity.Operacao.TIPO.VENDA.toStringDescription();
                movimento.Caixa = Login.@get.CaixaMov.CaixaObj;
                movimento.Caixa_MovIde = Login.@get.CaixaMov.Ide;
                movimento.Observacao = orderResponse.owner_note;
                // The pickup name and address each add a line; when pickup details are missing,
                // the null-conditional yields null and only the line break is added.
                movimento.Observacao += orderResponse.shipping_pickup_details?.name?.toString() + Environment.NewLine;
                movimento.Observacao += orderResponse.shipping_pickup_details?.address?.getAddress() + Environment.NewLine;

                foreach (ProductRequest productRequest in orderResponse.products)
                {
                    Entity.Movimento_Produto fMovimento_Produto = new Movimento_Produto();
                    // Each line is matched to a local product by its variant Id and added at the
                    // price from the order, using the bridge's NuvemShop price table.
                    fMovimento_Produto = MovimentoBLL.addOutgoingItem(
                        movimento,
                        ProdutoBLL.getByIdVariantNuvemShop(productRequest.variant_id),
                        movimento.Vendedor,
                        productRequest.quantity,
                        TabelaPrecoBLL.get(Login.@get.Bridge.TabelaPrecoNuvemShop__Ide),
                        Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(),
                        decimal.Zero, true, false, false,
                        productRequest.price,
                        Movimento_Produto.TIPO.Saida,
                        null, "", false, decimal.Zero,
                        null, true, false, false, false, false, true);
                }

                if (orderResponse.discount.toDecimal().isGreaterThanZero())
                    MovimentoBLL.aplicaDescontoVenda(movimento, orderResponse.discount.toDecimal(), orderResponse.discount.toDecimal() / orderResponse.subtotal.toDecimal() * 100, true);

                if (orderResponse.shipping_cost_customer.toDecimal().isGreaterThanZero())
                    MovimentoBLL.setTaxaDeliveryAndSaveMovimento(movimento, Entity.Configs.Gourmet_Config.COBRANCA_TAXA_ENTREGA.DESATIVADO, orderResponse.shipping_cost_customer.toDecimal());

                // The status record is created before setOrderPayment, which needs it to mark the
                // order for cancellation.
                MovimentoNuvemShopStatus movimentoNuvemShopStatus = MovimentoNuvemShopStatusBLL.createOrderStatusNuvemShop(movimento, orderResponse);

                setOrderPayment(orderResponse, movimento, movimentoNuvemShopStatus);

                // A cancelled store order is still imported and then marked, so the cancellation
                // pass reverses it.
                if (orderResponse.status.Equals(OrderStatusNuvemShop.Cancelled.toStringDescription()))
                    MovimentoNuvemShopStatusBLL.setOrderStatusToCancel(movimentoNuvemShopStatus);

                DbHelper.instance.Commit();
                totalSincronizadosComSucesso++;
            }
            catch (Exception e)
            {
                string skipMsg = $"{NuvemShopBLL.step}{">------ Erro: Falha ao baixar o movimento (Id):"} {orderResponse.Id} - Cliente: {orderResponse.customer?.name} - {Entity.Extensions.getExceptionMessage(e)} {Environment.NewLine}";
                NuvemShopBLL.logHistory += skipMsg;
                NuvemShopBLL.errorSkipHistory += skipMsg;
                DbHelper.instance.Rollback();
            }
        }

        public static void updateMovimentoNuvemShopTransaction(Movimento movimento, OrderResponse orderResponse)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                MovimentoNuvemShopStatus fMovimentoStatus = MovimentoNuvemShopStatusBLL.getByOrderId(movimento.IdNuvemShop);

                // An existing Movimento without a status record, found by an empty Ide, gets a new
                // one before it is used.
                if (fMovimentoStatus.Ide.isEmpty())
                    fMovimentoStatus = MovimentoNuvemShopStatusBLL.createOrderStatusNuvemShop(movimento, orderResponse);

                // Here the cancelled check runs before the payment step, while the new-order path
                // runs it after.
                if (orderResponse.status.Equals(OrderStatusNuvemShop.Cancelled.toStringDescription()))
                    MovimentoNuvemShopStatusBLL.setOrderStatusToCancel(fMovimentoStatus);

                setOrderPayment(orderResponse, movimento, fMovimentoStatus);
                DbHelper.instance.Commit();
                totalSincronizadosComSucesso++;
            }
            catch (Exception e)
            {
                // The rollback comes before the log line, so logging cannot leave the transaction
                // open.
                DbHelper.instance.Rollback();
                string skipMsg = $"{NuvemShopBLL.step}{"> Falha ao tentar atualizar o movimento Ide:"} {movimento.Ide} - {Entity.Extensions.getExceptionMessage(e)} {Environment.NewLine}";
                NuvemShopBLL.logHistory += skipMsg;
                NuvemShopBLL.errorSkipHistory += skipMsg;
            }
        }

        public static void setOrderPayment(OrderResponse orderResponse, Movimento movimento, MovimentoNuvemShopStatus movimentoNuvemShopStatus)
        {
            // True while no stored Movimento carries this order Id, which tells a first import
            // apart from an update.
            bool isNuvemShop = notExistsByIdNuvemShop(orderResponse.Id);

            // Paid or authorized orders are booked only while the Movimento has no active
            // financial entries, so an update of an order already paid does not book a second
            // payment; such an order matches no branch and is left as it is.
            if ((orderResponse.isPaid() || orderResponse.isAuthorized()) && movimento.FinanceiroOnlyAtivos.isEmpty())
            {
                movimento = PaymentDetailsNuvemShopBLL.setOrderPaymentDetails(orderResponse, movimento);

                if (isNuvemShop)
                {
                    verificaEstoqueFromMovimento(movimento, orderResponse, movimentoNuvemShopStatus);
                    movimento.Operacao = setOperacaoTipoBaixaEstoque(movimento, orderResponse);
                    MovimentoBLL.save(movimento, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERADO, false, false, true, true, true, true, false, false);
                }

                // Runs for a first import and an update alike, after the first-import save.
                MovimentoBLL.efetivarSaida(movimento, Movimento_Financeiro.TIPO.OUTRO);
            }
            else if (orderResponse.isPending() & isNuvemShop)
            {
                verificaEstoqueFromMovimento(movimento, orderResponse, movimentoNuvemShopStatus);
                movimento.Operacao = setOperacaoTipoBaixaEstoque(movimento, orderResponse);
                MovimentoBLL.save(movimento, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERADO, false, false, true, true, true, true, false, false);
            }

            else if (orderResponse.isAbandoned() || orderResponse.isRefunded() || orderResponse.isVoided())
            {
                movimento = PaymentDetailsNuvemShopBLL.setOrderPaymentDetails(orderResponse, movimento);

                if (isNuvemShop)
                {
                    movimento.Operacao = setOperacaoTipoBaixaEstoque(movimento, orderResponse);
                    MovimentoBLL.save(movimento, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERADO, false, false, true, true, true, true, false, false);
                }

                if (movimento.isNotEfetivado())
                    MovimentoBLL.efetivarSaida(movimento, Movimento_Financeiro.TIPO.OUTRO);

                MovimentoNuvemShopStatusBLL.setOrderStatusToCancel(movimentoNuvemShopStatus);
            }
        }

        static void limparContadoresDeRegistros()
        {
            totalCanceladosComSucesso = totalSincronizadosComSucesso = 0;
        }

        /// <summary>
        /// Counts on a BigInt parameter match of IdNuvemShop, the same key
        /// getIdeMovimentoByIdNuvemShop uses.
        /// </summary>
        public static bool notExistsByIdNuvemShop(long IdNuvemShop)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.IdNuvemShop) + "";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, IdNuvemShop));
            return db.notExists();
        }

        /// <summary>
        /// Selects only the Ide column and reads it as a single Guid.
        /// </summary>
        public static Guid getIdeMovimentoByIdNuvemShop(long idNuvemShop)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Ide) + "";
            db.where = SqlFilter.equal(() => db.tbl.IdNuvemShop) + "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, idNuvemShop) };
            return db.execScalarGuid();
        }

        /// <summary>
        /// Changes the Movimento's own Operacao so stock is lowered when it is saved, and returns
        /// that same object; the callers assign it back just before saving.
        /// </summary>
        public static Operacao setOperacaoTipoBaixaEstoque(Movimento movimento, OrderResponse orderResponse)
        {
            movimento.Operacao.Estoque = true;
            movimento.Operacao.Tipo_Baixa_Estoque = Operacao.TIPO_BAIXA_ESTOQUE.AO_GRAVAR.toInt();
            return movimento.Operacao;
        }
    }
}

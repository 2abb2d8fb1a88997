/*
 * Builds a payment order for a Stone POS terminal from a financial entry, posts it through
 * CriaPedidoProvider with the entry's associated POS key, and stores the resulting TEF movement
 * back on the entry. The request is filled with one item, the device serial and the payment type,
 * then validated before it is returned. An incomplete configuration therefore throws before
 * anything is posted.
 */
using System.Linq;
using ApiStonePos.Enums;
using ApiStonePos.Provider;
using ApiStonePos.Request;
using Entity;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Tef.StonePos {
    public class TransacaoVendaStonePosBLL {

        public static void sendPedidoPos(Movimento movimento,Movimento_Financeiro financeiro,Cli_For cliente) {
            CriaPedidoRequest request = createPedidoRequest(movimento,financeiro,cliente);
            ApiStonePos.Response.CriaPedidoResponse response = new CriaPedidoProvider(financeiro.getChavePosAssociada()).post(request);
            // This replaces Movimento_TEF, so it must come after the request is built, because the
            // item description reads the previous TextoVisorPos.
            financeiro.Movimento_TEF = MovimentoTEFBLL.createMovimentoTefForPos(request,response,financeiro);
        }
        private static CriaPedidoRequest createPedidoRequest(Movimento movimento,Movimento_Financeiro financeiro,Cli_For cliente) {
            CriaPedidoRequest request = new CriaPedidoRequest(financeiro,cliente);
            // The order always carries a single item with quantity "1" whose amount is the whole
            // entry value in base units.
            request.items.Add(new ItemStonePosRequest {
                amount = financeiro.Valor.convertDecimalToBaseInt(),
                description = financeiro.Movimento_TEF?.TextoVisorPos ?? getNomeProduto(movimento),
                quantity = "1"
            });
            request.poi_payment_settings.devices_serial_number.Add(getSerial(financeiro));
            request.poi_payment_settings.payment_setup.type = getTipoFormaDePagamento(financeiro.Forma_Pagamento);
            // Validation runs last because the serial and payment-type checks inspect the filled
            // request, not the entry.
            validRequest(financeiro,request);
            return request;
        }
        private static void validRequest(Movimento_Financeiro finaceiro,CriaPedidoRequest request) {
            // Checks run in order and only the first failing one is reported.
            if(finaceiro.AdministradoraCartao.Codigo.isZero())
                throw new ExceptionFP("Administradora de cartão não configurada");

            if(finaceiro.AdministradoraCartao.TipoPosIntegrado.isZero())
                throw new ExceptionFP("Tipo Pos não foi informado");

            if(finaceiro.AdministradoraCartao.ChaveUnicaEmpresaPos.isEmpty())
                throw new ExceptionFP("Chave única do Pos é obrigatório");

            // Only the first serial is checked, since getSerial adds exactly one, possibly empty
            // from the login config.
            if(request.poi_payment_settings.devices_serial_number.FirstOrDefault().isEmpty())
                throw new ExceptionFP("Sem serial Pos informado");

            if(request.poi_payment_settings.payment_setup.type.isEmpty())
                throw new ExceptionFP("Tipo de forma de pagamento inválida para Pos");
        }
        /// <summary>
        /// A serial set on the card administrator takes precedence over the login-level
        /// configuration.
        /// </summary>
        private static string getSerial(Movimento_Financeiro financeiro) {
            if(financeiro.AdministradoraCartao.SerialPos.isNotEmpty())
                return financeiro.AdministradoraCartao.SerialPos;

            return Login.get.getConfigSerialPos();
        }
        private static string getNomeProduto(Movimento movimento) {
            // The sequence is appended only when the movement exists, has an Ide and the login is
            // not a sync bridge.
            return !(movimento is null) && !movimento.Ide.isEmpty() && !Login.get.IsSyncBridge
                            ? $"Recebimento {movimento.Sequencia}"
                            : "Recebimento";
        }
        /// <summary>
        /// PIX is tested first, and voucher is tested before card, so a voucher card never maps to
        /// credit or debit.
        /// </summary>
        private static string getTipoFormaDePagamento(FormaPagamento formaPagamento) {
            if(formaPagamento.isPix())
                return FormaDePagamentoStoneEnumerator.PIX.toStringDescription();

            if(formaPagamento.AdministradoraCartao.Voucher)
                return FormaDePagamentoStoneEnumerator.VOUCHER_REFEICAO.toStringDescription();

            if(formaPagamento.isCartao())
                return formaPagamento.AdministradoraCartao.isCredito()
                            ? FormaDePagamentoStoneEnumerator.CARTAO_CREDITO.toStringDescription()
                            : FormaDePagamentoStoneEnumerator.CARTAO_DEBITO.toStringDescription();
                
            // An empty type makes validRequest reject the order.
            return string.Empty;
        }
    }
}

/*
 * Builds the body of a Scanntech movement post from a local sale: one line per product, one
 * payment per net financial entry, and totals for discount, surcharge and amount. Payments first
 * go through getFinanceiroToScanntech, which folds change entries into the other payments by
 * editing their values, and any shortfall against the total is then filled with a cash payment.
 * fillForSendMovimento also stores the sale's register code on the shared connection, which the
 * movement path builder reads when posting, so each movement should be posted before the next one
 * is built.
 */
using ApiScanntech.Enums;
using ApiScanntech.Models;
using ApiScanntech.Utilities;
using Entity;
using Entity.Enumerators;
using ScanntechEnumerators = Entity.Enumerators.ScanntechEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace ApiScanntech.Requests
{
    //https://doc.scanntech.com/movimiento-api#operation/movimientos
    [JsonObject(MemberSerialization.OptOut)]
    public class MovimientoRequest : ModelBaseScanntech
    {

        public const String MovimientosEndPoint = "movimientos";

        public String fecha { get; set; }
        public String numero { get; set; }
        public decimal descuentoTotal { get; set; }
        public decimal recargoTotal { get; set; }
        public String codigoMoneda { get; set; }
        public decimal cotizacion { get; set; }
        public decimal total { get; set; }
        public Boolean cancelacion { get; set; }
        public int codigoCanalVenta { get; set; }
        public String descripcionCanalVenta { get; set; }
        public String documentoCliente { get; set; }
        public List<MovimientoDetalleRequest> detalles { get; set; }
        public List<MovimientoPagoRequest> pagos { get; set; }

        /// <summary>
        /// New requests default to the cash-register sales channel and start with empty detail and
        /// payment lists, so items can be added at once.
        /// </summary>
        public MovimientoRequest()
        {
            this.codigoCanalVenta = ScanntechEnumerators.CanaisVendaScanntechEnumerator.CAIXA.toInt();
            this.descripcionCanalVenta = ScanntechEnumerators.CanaisVendaScanntechEnumerator.CAIXA.toStringDescription();
            this.detalles = new List<MovimientoDetalleRequest>();
            this.pagos = new List<MovimientoPagoRequest>();
        }

        public static MovimientoRequest fillForSendMovimento(Movimento movimento, Boolean cancelamento = false)
        {
            var request = new MovimientoRequest();
            // Shared state: MovimientoProviderParameter takes the register path segment from this
            // IdCaja.
            ConnectionScanntechCore.get.IdCaja = movimento.Caixa.Codigo;
            request.fecha = movimento.Data.toScanntechFormat();
            request.numero = movimento.getCupomToScanntech(cancelamento);
            request.cancelacion = cancelamento;
            // Amounts are always in reais, so the currency is the BRL code and the exchange rate
            // is 1.
            request.codigoMoneda = CODIGO_MONEDA.BRL.toInt().ToString();
            request.cotizacion = 1;

            foreach (var produtoMovimento in movimento.ProdutosOnlyEntradaSaida)
            {
                // Each line's amount is net of its promotion: Valor_Total 10 with Valor_Promocao 2
                // gives importe 8 and descuento 2, while the per-line surcharge stays 0.
                request.detalles.Add(new MovimientoDetalleRequest
                {
                    codigoArticulo = produtoMovimento.Produto.Codigo.right(15),
                    codigoBarras = produtoMovimento.Produto.Codigo_EAN.right(15),
                    descripcionArticulo = produtoMovimento.Produto.getNome.toNFeRemoveEspeciais(),
                    cantidad = produtoMovimento.Qtde,
                    importeUnitario = produtoMovimento.Valor_Unit,
                    importe = produtoMovimento.Valor_Total - produtoMovimento.Valor_Promocao,
                    descuento = produtoMovimento.Valor_Promocao,
                    recargo = 0,
                });
            }

            // Payments come from the entries left after change is netted out; this call edits
            // Valor on the movement's own entries.
            foreach (var financeiro in getFinanceiroToScanntech(movimento))
            {
                request.pagos.Add(new MovimientoPagoRequest
                {
                    codigoTipoPago = financeiro.getCodigoMonedaByTipoMovimentoFinanceiro(),
                    codigoMoneda = CODIGO_MONEDA.BRL.toInt().ToString(),
                    cotizacion = 1,
                    importe = financeiro.Valor
                });
            }

            // The header totals sum over the same products as the lines; the surcharge adds other
            // charges, freight, commissions flagged SomaComissao, payment interest and IPI.
            request.descuentoTotal = movimento.ProdutosOnlyEntradaSaida.Sum(i => i.getValorDescontoTotal);
            request.recargoTotal = movimento.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Outro) +
                                    movimento.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Frete) +
                                    movimento.ProdutosOnlyEntradaSaida.Where(i => i.SomaComissao).Sum(i => i.Comissao) +
                                    movimento.ProdutosOnlyEntradaSaida.Sum(i => i.FormaPagamentoJuros) +
                                    movimento.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_IPI);
            // Example: Valor_Total summing to 100 with discounts of 5 and freight of 3 gives a
            // total of 98.
            request.total = movimento.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Total) - request.descuentoTotal + request.recargoTotal;

            // If payments fall short of the total, the gap is paid in cash: a total of 98 with
            // payments of 90 adds an EFECTIVO payment of 8; overpayment is left as is.
            if ((request.total - request.pagos.Sum(i => i.importe)).isGreaterThanZero())
            {
                request.pagos.Add(new MovimientoPagoRequest
                {
                    codigoTipoPago = MovimientoPagoRequest.CODIGO_TIPO_PAGO.EFECTIVO.toInt(),
                    codigoMoneda = CODIGO_MONEDA.BRL.toInt().ToString(),
                    cotizacion = 1,
                    importe = request.total - request.pagos.Sum(i => i.importe)
                });
            }

            // Throws ExceptionFP when there are no lines or no payments; because of the cash
            // fill-in, payments end up empty only when the total is zero or less.
            validRequest(request);

            return request;
        }

        private static void validRequest(MovimientoRequest request)
        {
            if (!request.detalles.Any())
                throw new ExceptionFP("Movimento não possui produtos.");

            if (!request.pagos.Any())
                throw new ExceptionFP("Movimento não possui forma de pagamento.");
        }

        /// <summary>
        ///  FAZ O CANCELAMENTO DO TROCO
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<Movimento_Financeiro> getFinanceiroToScanntech(Movimento obj)
        {
            // Entry types whose descriptions mark change given back; they are netted out of the
            // other payments and never sent.
            var tiposTroco = new List<String>
            {
                Movimento_Financeiro.TIPO.R.toStringDescription(),
                Movimento_Financeiro.TIPO.A.toStringDescription(),
                Movimento_Financeiro.TIPO.E.toStringDescription(),
                Movimento_Financeiro.TIPO.W.toStringDescription(),
                Movimento_Financeiro.TIPO.B.toStringDescription()
            };

            // Adjusts values only when change entries exist and the total does not already equal
            // the sum of the other entries.
            if (obj.FinanceiroOnlyAtivos.Any(i => tiposTroco.Contains(i.Tipo)) && !obj.Total_Final.Equals(obj.FinanceiroOnlyAtivos.Where(i => !tiposTroco.Contains(i.Tipo)).Sum(i => i.Valor)))
            {
                var valorTroco = obj.FinanceiroOnlyAtivos.Where(i => tiposTroco.Contains(i.Tipo)).Sum(i => i.Valor);

                //maquina de cartao com troco
                if (obj.FinanceiroOnlyAtivos.Where(i => !tiposTroco.Contains(i.Tipo)).Count().Equals(1))
                {
                    // With a single real payment the whole change comes off it: a card payment of
                    // 100 with change of 20 leaves 80.
                    obj.FinanceiroOnlyAtivos.FirstOrDefault(i => !tiposTroco.Contains(i.Tipo)).Valor -= valorTroco;
                }
                //dinheiro com troco
                else if (((obj.FinanceiroOnlyAtivos.Where(i => i.isDinheiro()).FirstOrDefault() ?? new Movimento_Financeiro()).Valor - valorTroco).isGreaterThanZero())
                {
                    // Otherwise the change comes off the first cash entry when that leaves a
                    // positive amount; with no cash entry, a new empty Movimento_Financeiro is
                    // used in the test so the lookup does not fail.
                    obj.FinanceiroOnlyAtivos.Where(i => i.isDinheiro()).FirstOrDefault().Valor -= valorTroco;
                }
                else if (obj.FinanceiroOnlyAtivos.Any(i => !tiposTroco.Contains(i.Tipo)))
                {
                    // Last resort: the largest payment takes the whole net amount and every other
                    // entry is zeroed, so payments of 60 and 50 with change of 30 turn 60 into 80
                    // and 50 into 0.
                    var valorTotal = obj.FinanceiroOnlyAtivos.Where(i => !tiposTroco.Contains(i.Tipo)).Sum(i => i.Valor);
                    var pagamentoMaisAlto = obj.FinanceiroOnlyAtivos.Where(i => !tiposTroco.Contains(i.Tipo)).OrderByDescending(i => i.Valor).FirstOrDefault().Ide;

                    //SALVA O PAYMENT MAIS CARO COM O VALOR LIQUIDO
                    obj.FinanceiroOnlyAtivos.Where(i => i.Ide.Equals(pagamentoMaisAlto)).FirstOrDefault().Valor = valorTotal - valorTroco;

                    // ZERA OS OUTROS PAGAMENTOS
                    obj.FinanceiroOnlyAtivos.Where(i => !i.Ide.Equals(pagamentoMaisAlto)).ToList().ForEach(i => i.Valor = 0);
                }
            }

            // Returned entries exclude deleted ones, change types and any with zero or negative
            // value, so payments zeroed above drop out here.
            return obj.FinanceiroOnlyAtivos.Where(i => !i.Status.Equals(Util.Enumerators.Registro.Status.Deletado.toInt()) && !tiposTroco.Contains(i.Tipo) && i.Valor.isGreaterThanZero()).ToList();
        }
    }
}

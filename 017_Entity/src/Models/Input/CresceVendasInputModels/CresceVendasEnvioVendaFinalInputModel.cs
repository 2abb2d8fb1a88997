/*
 * Assembles the final sale payload from a Movimento: registration from the client's formatted
 * CNPJ, payment data, product discounts, a subtotal discount marker and one item per entry/exit
 * product. The constructor creates payment, discounts and items so that fromMovimento can add to
 * them; discounts_subtotal is not created and stays null. descontoFormaPagamento is JSON-ignored
 * and is not set here.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.CresceVendasInputModels
{
    public class CresceVendasEnvioVendaFinalInputModel
    {
        public string registration { get; set; }
        public CresceVendasEnvioVendaFinalIdentificationInputModel identification { get; set; }
        public CresceVendasEnvioVendaFinalPaymentInputModel payment { get; set; }
        public List<CresceVendasEnvioVendaFinalDiscountsInputModel> discounts { get; set; }
        public List<CresceVendasEnvioVendaFinalDiscountsSubTotalInputModel> discounts_subtotal { get; set; }
        public List<CresceVendasEnvioVendaFinalItemsInputModel> items { get; set; }

        public CresceVendasEnvioVendaFinalInputModel()
        {
            payment = new CresceVendasEnvioVendaFinalPaymentInputModel();
            discounts = new List<CresceVendasEnvioVendaFinalDiscountsInputModel>();
            items = new List<CresceVendasEnvioVendaFinalItemsInputModel>();
        }

        [JsonIgnore]
        public decimal descontoFormaPagamento { get; set; }

        public static CresceVendasEnvioVendaFinalInputModel fromMovimento(Movimento movimento)
        {
            var envioVendaFinalInputModel = new CresceVendasEnvioVendaFinalInputModel();
            envioVendaFinalInputModel.registration = movimento.Cli_For.getFormatCNPJ;//CPF
            envioVendaFinalInputModel.payment = CresceVendasEnvioVendaFinalPaymentInputModel.fromMovimento(movimento);
            // Product discount entries are added only when some product has
            // DescontoValeComprasCresceVendas or Desc_Valor above zero, and even then only for
            // products whose QtdePromocaoCresceVendas is positive.
            if (movimento.ProdutosOnlyEntradaSaida.Exists(i => i.DescontoValeComprasCresceVendas.isGreaterThanZero() || i.Desc_Valor.isGreaterThanZero()))
            {
                var movimentosProdutosComDescontoCresceVendas = movimento.ProdutosOnlyEntradaSaida.Where(i => i.QtdePromocaoCresceVendas.isGreaterThanZero());
                foreach (var movimentoProduto in movimentosProdutosComDescontoCresceVendas)
                    envioVendaFinalInputModel.discounts.Add(new CresceVendasEnvioVendaFinalDiscountsInputModel(movimentoProduto));
            }

            // A positive vale-compras total adds the fixed subtotal entry (code "0", quantity 1)
            // after any product entries.
            if (movimento.TotalDescontoValeComprasCresceVendas.isGreaterThanZero())
                envioVendaFinalInputModel.discounts.Add(CresceVendasEnvioVendaFinalDiscountsInputModel.createDescontoSubtotal());

            // Every entry/exit product becomes an item, whether or not it was discounted.
            foreach (var movimentoProduto in movimento.ProdutosOnlyEntradaSaida)
                envioVendaFinalInputModel.items.Add(CresceVendasEnvioVendaFinalItemsInputModel.fromMovimento(movimentoProduto));
            return envioVendaFinalInputModel;
        }
    }
}

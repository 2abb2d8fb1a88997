using Newtonsoft.Json;
using Util.Extensions;

namespace Entity.Models.Input.CresceVendasInputModels
{
    /// <summary>
    /// One discount entry. The code is the product EAN for per-product discounts, "0" for a
    /// subtotal discount, or "P" for a payment-method discount.
    /// </summary>
    public class CresceVendasEnvioVendaFinalDiscountsInputModel
    {
        public string code { get; set; } //= ean; obrigatório / Código do desconto aplicado 1) quando for desconto concedido por produto preencher com o código EAN do produto 2) quando for desconto no subtotal, preencher com "0". 3) quando for desconto por forma de pagamento, preencher com "P" maiúsculo
        public decimal quantity { get; set; } //= 0; obrigatorio /Quantidade do desconto aplicado em cada produto, referente ao codigo de cada desconto
        public CresceVendasEnvioVendaFinalDiscountsInputModel(Movimento_Produto movimentoProduto)
        {
            // Uses the internal product code when the EAN is empty, the same rule as the item
            // code, so each discount matches its item entry.
            code = movimentoProduto.Produto.Codigo_EAN.whenDefaultReturn(movimentoProduto.Produto.Codigo);//o correto é o código de barras piorou o cresce vendas em alguns produtos nomes: "SALADA 454 G", "KIT GEE MAYONESE", "CITRUS 300G", "FRANGO INTEIRO", "BEXIGA DE BOI PC. KG", "PESSEGO AMARELO" 
            quantity = movimentoProduto.QtdePromocaoCresceVendas;
        }

        public CresceVendasEnvioVendaFinalDiscountsInputModel(string code, decimal quantity)
        {
            this.code = code;
            this.quantity = quantity;
        }

        /// <summary>
        /// A subtotal discount is reported with code "0" and quantity 1.
        /// </summary>
        public static CresceVendasEnvioVendaFinalDiscountsInputModel createDescontoSubtotal()
        {
            //code = 0; quantity = 1; Quando for desconto no subtotal
            return new CresceVendasEnvioVendaFinalDiscountsInputModel("0", 1);
        }

        /// <summary>
        /// A payment-method discount carries the total discount amount in quantity rather than a
        /// unit count.
        /// </summary>
        public static CresceVendasEnvioVendaFinalDiscountsInputModel createDescontoFormaPagamento(decimal totalDescontoFormaPagamento)
        {
            //code = P; quantity = total da quantidade do desconto aplicados na forma paagamento; Quando for desconto por forma de pagamento
            return new CresceVendasEnvioVendaFinalDiscountsInputModel("P", totalDescontoFormaPagamento);
        }
    }

    public class CresceVendasEnvioVendaFinalDiscountsSubTotalInputModel
    {
        public decimal value { get; set; }//valor do subtotal do desconto concedido
        public int partner { get; set; }//discountPartner (1: REDE; 2: PAYPEGUE; 3: CRESCEVENDAS)

    }
}

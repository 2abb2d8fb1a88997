/*
 * Builds a Shipay order for a Pix payment from a movement, an amount and a wallet. create fills in
 * the order fields and adds a single item, whose title and rounding depend on whether the payment
 * is partial.
 */
using Entity.Models.View.ShipayViewModels;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.ShipayInputModels
{
    public class OrderInputModel
    {
        public string order_ref { get; set; }
        public List<OrderItemInputModel> items { get; set; }
        public decimal total { get; set; }
        public string wallet { get; set; }
        public string pix_dict_key { get; set; }

        /// <summary>
        /// The private constructor makes create the only way for code outside the class to obtain
        /// an order.
        /// </summary>
        OrderInputModel() { }

        public static OrderInputModel create(Movimento movimento, decimal valorPix, WalletViewModel walletViewModel, bool isPagamentoParcial)
        {
            var request = new OrderInputModel() 
            { 
                order_ref = movimento.Ide.ToString(),
                items = new List<OrderItemInputModel>(),
                total = valorPix,
                wallet = walletViewModel.wallet,
                pix_dict_key = walletViewModel.pix_dict_key
            };

            // Exactly one item with quantity 1 is added: a partial payment keeps valorPix as it
            // is, while a full payment passes it through two-place rounding.
            if (isPagamentoParcial)
                request.items.Add(OrderItemInputModel.fromPartialPayment(valorPix));
            else
                request.items.Add(OrderItemInputModel.fromMovimento(valorPix));

            return request;
        }
    }

    public class OrderItemInputModel
    {
        public string item_title { get; set; }
        public decimal quantity { get; set; }
        public decimal unit_price { get; set; }

        /// <summary>
        /// The title names the logged-in branch, and the price goes through getRound with two
        /// places and the Compra rounding mode; a value such as 25.50 is already at two places.
        /// </summary>
        internal static OrderItemInputModel fromMovimento(decimal valor) => new OrderItemInputModel() 
        { 
            item_title = "Pagamento para " + Login.get.Filial.Nome,
            quantity = 1,
            unit_price = valor.getRound(2, Util.Enumerators.TipoArredondamento.Compra)
        };

        internal static OrderItemInputModel fromPartialPayment(decimal valorPix) => new OrderItemInputModel()
        {
            item_title = "Pagamento Parcial em Carteira Digital",
            quantity = 1,
            unit_price = valorPix
        };
    }
}

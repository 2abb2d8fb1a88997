using System.Collections.Generic;

namespace ApiIfood.Requests.Shipping
{
    /// <summary>
    /// How the store's own order is paid: each method (CASH, CREDIT, DEBIT, PIX, ...), whether it
    /// was paid already (type ONLINE) or is collected at the door (OFFLINE), its value and, for
    /// cash, the note the customer pays with.
    /// </summary>
    public class ShippingPayment
    {
        public List<ShippingPaymentMethod> methods { get; set; }

        public ShippingPayment()
        {
            methods = new List<ShippingPaymentMethod>();
        }
    }

    public class ShippingPaymentMethod
    {
        public string method { get; set; }
        public string type { get; set; }
        public decimal value { get; set; }
        public decimal? changeFor { get; set; }
    }
}

using System.Collections.Generic;

namespace ApiIfood.Responses.Order
{
    /// <summary>
    /// How the order is paid: what was paid online (prepaid), what the store collects (pending)
    /// and each method with its value.
    /// </summary>
    public class OrderPayments
    {
        public decimal prepaid { get; set; }
        public decimal pending { get; set; }
        public List<OrderPaymentMethod> methods { get; set; }

        public OrderPayments()
        {
            methods = new List<OrderPaymentMethod>();
        }
    }

    /// <summary>
    /// method is the kind (CASH, CREDIT, DEBIT, PIX, ...), type ONLINE or OFFLINE; cash.changeFor is
    /// the note the customer pays with.
    /// </summary>
    public class OrderPaymentMethod
    {
        public decimal value { get; set; }
        public string method { get; set; }
        public string type { get; set; }
        public OrderPaymentCash cash { get; set; }

        public OrderPaymentMethod()
        {
            method = type = string.Empty;
            cash = new OrderPaymentCash();
        }
    }

    public class OrderPaymentCash
    {
        public decimal changeFor { get; set; }
    }
}

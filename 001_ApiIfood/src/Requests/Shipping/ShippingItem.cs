using System.Collections.Generic;

namespace ApiIfood.Requests.Shipping
{
    /// <summary>
    /// An item of the store's own order; price is quantity times unit price, totalPrice adds the
    /// options.
    /// </summary>
    public class ShippingItem
    {
        public string externalCode { get; set; }
        public string name { get; set; }
        public int quantity { get; set; }
        public decimal unitPrice { get; set; }
        public decimal price { get; set; }
        public decimal optionsPrice { get; set; }
        public decimal totalPrice { get; set; }
        public List<ShippingSubItem> options { get; set; }
    }

    public class ShippingSubItem
    {
        public string externalCode { get; set; }
        public string name { get; set; }
        public int quantity { get; set; }
        public decimal unitPrice { get; set; }
        public decimal price { get; set; }
    }
}

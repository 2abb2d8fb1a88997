using System.Collections.Generic;

namespace ApiIfood.Responses.Order
{
    /// <summary>
    /// An item of an order; externalCode holds the local product code, options its add-ons.
    /// </summary>
    public class OrderItem
    {
        public string externalCode { get; set; }
        public string ean { get; set; }
        public string name { get; set; }
        public string observations { get; set; }
        public decimal quantity { get; set; }
        public decimal unitPrice { get; set; }
        public decimal totalPrice { get; set; }
        public List<OrderSubItem> options { get; set; }

        public OrderItem()
        {
            externalCode = ean = name = observations = string.Empty;
            options = new List<OrderSubItem>();
        }
    }

    /// <summary>
    /// An option of an item; price is the option's total (quantity times unit price).
    /// </summary>
    public class OrderSubItem
    {
        public string externalCode { get; set; }
        public string name { get; set; }
        public string observations { get; set; }
        public decimal quantity { get; set; }
        public decimal price { get; set; }

        public OrderSubItem()
        {
            externalCode = name = observations = string.Empty;
        }

        public string getObs() => observations ?? string.Empty;
    }
}

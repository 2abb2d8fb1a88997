/*
 * Holds who placed the order: the inherited ModelBaseCustomer fields plus an id, a document and a
 * phone, which start empty, so on a new customer phone.number reads as an empty string.
 */
using ApiIfood.Abstracts;
using System;

namespace ApiIfood.Responses.Order
{
    public class OrderCustomer : ModelBaseCustomer
    {
        public Guid id { get; set; }
        public string documentNumber { get; set; }
        public OrderPhone phone { get; set; }

        public OrderCustomer()
        {
            documentNumber = string.Empty;
            phone = new OrderPhone();
        }
    }

    public class OrderPhone
    {
        public string number { get; set; }

        public OrderPhone()
        {
            number = string.Empty;
        }
    }
}

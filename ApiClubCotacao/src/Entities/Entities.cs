using ApiClubCotacao.Responses;
using System.Collections.Generic;

namespace ApiClubCotacao.Entities
{
    /// <summary>
    /// The store (buyer) of a quotation or order, by CNPJ.
    /// </summary>
    public class Store
    {
        public string cnpj { get; set; }
    }

    /// <summary>
    /// A product asked for in a quotation.
    /// </summary>
    public class ProdutoClubCotacao
    {
        public string ean { get; set; }
        public string internal_code { get; set; }
        public string name { get; set; }
        public decimal quantity { get; set; }
        public decimal last_offer_price { get; set; }
        public decimal stock { get; set; }
        public string packing { get; set; }
    }

    /// <summary>
    /// A page of orders.
    /// </summary>
    public class DataHeaderPedido
    {
        public List<HeaderPedidoClubResponse> data { get; set; }

        public DataHeaderPedido()
        {
            data = new List<HeaderPedidoClubResponse>();
        }
    }

    /// <summary>
    /// The supplier who won the order.
    /// </summary>
    public class Provider
    {
        public string cnpj { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string contact { get; set; }
    }

    public class itemPedido
    {
        public product product { get; set; }
        public decimal quantity { get; set; }
        public string packing { get; set; }
        public decimal unit_price { get; set; }
    }

    public class product
    {
        public int id { get; set; }
        public string name { get; set; }
        public string ean { get; set; }
        public string internal_code { get; set; }
    }

    /// <summary>
    /// Present on an order already brought into the system (its id there).
    /// </summary>
    public class Integrated
    {
        public long id { get; set; }
    }
}

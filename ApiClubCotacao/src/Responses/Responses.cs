using ApiClubCotacao.Entities;
using System;
using System.Collections.Generic;

namespace ApiClubCotacao.Responses
{
    public class AutenticacaoResponse
    {
        public string token { get; set; }
    }

    public class CotacaoResponse
    {
        public int status { get; set; }
    }

    public class PedidoBaseResponse
    {
        public int id { get; set; }
        public DateTime generation_date { get; set; }
        public string status { get; set; }
        public decimal value { get; set; }
        public string observation { get; set; }
    }

    /// <summary>
    /// An order of the list; integrated is null until it is brought into the system.
    /// </summary>
    public class HeaderPedidoClubResponse : PedidoBaseResponse
    {
        public Provider provider { get; set; }
        public Store store { get; set; }
        public Integrated integrated { get; set; }
    }

    public class PedidoClubResponse : PedidoBaseResponse
    {
        public List<itemPedido> items { get; set; }

        public PedidoClubResponse()
        {
            items = new List<itemPedido>();
        }
    }

    /// <summary>
    /// Reply of marking an order integrated; nothing in it is read.
    /// </summary>
    public class PedidoIntegradoResponse
    {
    }
}

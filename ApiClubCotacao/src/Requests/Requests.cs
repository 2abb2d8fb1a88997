using ApiClubCotacao.Entities;
using System;
using System.Collections.Generic;

namespace ApiClubCotacao.Requests
{
    public class AutenticacaoRequest
    {
        public string email { get; set; }
        public string password { get; set; }

        public static AutenticacaoRequest createRequest() => new AutenticacaoRequest
        {
            email = ConnectionClubCotacaoCore.get.Usuario,
            password = ConnectionClubCotacaoCore.get.Senha
        };
    }

    /// <summary>
    /// A quotation: what the store wants, until when and on what payment terms.
    /// </summary>
    public class CotacaoRequest
    {
        public string id { get; set; }
        public string name { get; set; }
        public DateTime due_date { get; set; }
        public string payment_term { get; set; }
        public string obs { get; set; }
        public bool is_public { get; set; }
        public Store store { get; set; }
        public List<ProdutoClubCotacao> items { get; set; }
    }

    /// <summary>
    /// Marks an order as brought into the system, with the number it got there.
    /// </summary>
    public class PedidoIntegradoRequest
    {
        public int order_id { get; set; }
        public int internal_id { get; set; }

        public static PedidoIntegradoRequest createRequest(int pedidoIdClub, int sequencia) => new PedidoIntegradoRequest
        {
            order_id = pedidoIdClub,
            internal_id = sequencia
        };
    }
}

/*
 * Pairs a product id with its stock location text. There is no constructor, so Localizacao starts
 * null.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoEstoqueAtualLocalizacaoForTicketViewModel
    {
        public Guid Produto__Ide { get; set; }
        public String Localizacao { get; set; }
    }
}

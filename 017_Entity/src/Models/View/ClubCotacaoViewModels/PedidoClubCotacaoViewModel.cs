using System;
using System.Collections.Generic;

namespace Entity.Models.View.ClubCotacaoViewModels
{
    /// <summary>
    /// Header fields shared by the quotation order; property names are lower case to match the
    /// service's JSON fields.
    /// </summary>
    public class PedidoClubCotacaoBaseViewModel
    {
        /// <summary>
        ///CODIGO DA COTAÇAÕ
        /// </summary>
        public int id { get; set; }
        /// <summary>
        ///  DATA DA COTAÇÃO code:201
        /// </summary>
        public DateTime generation_date { get; set; }
        /// <summary>
        /// SITUAÇÃO DA COTAÇÃO code:202
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// VALOR TOTAL code:203
        /// </summary>
        public decimal value { get; set; }
        /// <summary>
        /// OBSERVAÇÃO     code:204 
        /// </summary>
        public string observation { get; set; }
    }

    /// <summary>
    /// Full quotation order: the header plus its items.
    /// </summary>
    public class PedidoClubCotacaoViewModel : PedidoClubCotacaoBaseViewModel
    {
        /// <summary>
        /// LISTA DOS ITENS code:209
        /// </summary>
        public List<ItemPedidoClubCotacaoViewModel> items { get; set; }

        /// <summary>
        /// Items start as an empty list, never null, so an order with no items serializes as an
        /// empty array and can be iterated safely.
        /// </summary>
        public PedidoClubCotacaoViewModel()
        {
            this.items = new List<ItemPedidoClubCotacaoViewModel>();
        }
    }
}

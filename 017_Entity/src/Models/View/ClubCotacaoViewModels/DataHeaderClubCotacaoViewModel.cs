/*
 * Holds a list of quotation order headers under a single lowercase data property.
 */
using System.Collections.Generic;


namespace Entity.Models.View.ClubCotacaoViewModels
{
    public class DataHeaderClubCotacaoViewModel
    {
        public List<HeaderPedidoClubCotacaoViewModel> data { get; set; }
    }
}

/*
 * Maps a movement id to its payment method description. Both start empty, so a new instance holds
 * no null string.
 */
using System;

namespace Entity.Models.View.MovimentoViewModels
{
    public class FormaPagamentoDescricaoForBuscaVendaViewModel
    {
        public Guid MovimentoIde { get; set; }
        public String FormaPagamentoDescricao { get; set; }

        public FormaPagamentoDescricaoForBuscaVendaViewModel()
        {
            MovimentoIde = Guid.Empty;
            FormaPagamentoDescricao = String.Empty;
        }
    }
}

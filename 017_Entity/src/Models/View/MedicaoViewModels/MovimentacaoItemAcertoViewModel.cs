/*
 * One adjustment movement: its date, the product movement Ide and a quantity.
 */
using System;

namespace Entity.Models.View.MedicaoViewModels
{
    public class MovimentacaoItemAcertoViewModel
    {
        public DateTime DataMovimentacao { get; set; }

        public Guid MovimentoProduto__Ide { get; set; }

        public decimal Qtde { get; set; }
    }
}

/*
 * Pairs a movement product id with a price. A new instance starts them at Guid.Empty and zero.
 */
using System;

namespace Entity.Models.View.ProdutoPrecoViewModels
{
    public class PrecoForContagemViewModel
    {
        public Guid MovimentoProdutoIde { get; set; }
        public decimal Preco { get; set; }

        public PrecoForContagemViewModel()
        {
            MovimentoProdutoIde = Guid.Empty;
            Preco = decimal.Zero;
        }
    }
}

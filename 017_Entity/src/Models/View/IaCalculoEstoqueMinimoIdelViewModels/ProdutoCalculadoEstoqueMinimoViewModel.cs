/*
 * One calculated minimum and ideal stock value for a product, or a grade, in a filial, keyed by
 * the same three ids as the calculation input.
 */
using System;

namespace Entity.Models.View.IaCalculoEstoqueMinimoIdelViewModels
{
    public class ProdutoCalculadoEstoqueMinimoViewModel
    {
        public int Filial { get; set; }

        public Guid ProdutoIde { get; set; }

        public Guid ProdutoGradeIde { get; set; }

        public decimal Minimo { get; set; }

        public decimal Ideal { get; set; }
    }
}

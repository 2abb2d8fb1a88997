/*
 * Serializable search key made of a product Ide and a filial, with a quantity; all three start at
 * empty or zero.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.EstoqueAtualViewModels
{
    [Serializable]
    public class EstoqueProdutoSearchViewModel
    {
        public Guid Produto__Ide { get; set; }

        public int Filial { get; set; }

        public decimal Qtde { get; set; }

        public EstoqueProdutoSearchViewModel()
        {
            Produto__Ide = Guid.Empty;
            Filial = 0;
            this.Qtde = 0;
        }
    }
}

/*
 * Identifies the filial, product and grade to prepare stock for; the constructor sets the three to
 * 0, Guid.Empty and Guid.Empty.
 */
using System;

namespace Entity.Models.View.IaCalculoEstoqueMinimoIdelViewModels
{
    public class ProdutoPreparaEstoqueViewModel
    {
        public int Filial__Codigo { get; set; }

        public Guid Produto__Ide { get; set; }

        public Guid ProdutoGrade__Ide { get; set; }

        public ProdutoPreparaEstoqueViewModel()
        {
            Filial__Codigo = 0;
            Produto__Ide = ProdutoGrade__Ide = Guid.Empty;
        }
    }
}

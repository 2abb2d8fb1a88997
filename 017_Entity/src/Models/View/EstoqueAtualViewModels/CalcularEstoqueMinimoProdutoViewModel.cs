/*
 * Describes one product, or one grade of it, in a filial for the minimum and ideal stock
 * calculation, with its current stock and monthly sales averages.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace Entity.Models.View.EstoqueAtualViewModels
{
    public class CalcularEstoqueMinimoProdutoViewModel
    {
        public Guid EstoqueAtual__Ide { get; set; }

        public int Filial { get; set; }

        public Guid ProdutoIde { get; set; }

        public Guid ProdutoGradeIde { get; set; }

        public decimal EstoqueAtual { get; set; }

        public decimal Minimo { get; set; }

        public decimal Ideal { get; set; }

        /// <summary>
        /// No constructor sets this list, so it stays null until assigned.
        /// </summary>
        public List<CalcularEstoqueMinimoMediaProdutoViewModel> MediaVendasMensais { get; set; }

        public int QtdeDecimal { get; set; }

        public string ProdutoGrade__Cor { get; set; }

        public string ProdutoGrade__Tamanho { get; set; }

        /// <summary>
        /// Returns the grade's Ide when ProdutoGradeIde is not empty; otherwise it returns the
        /// product's Ide.
        /// </summary>
        public Guid getProduto__Ide()
        {
            return ProdutoGradeIde.isEmpty() ? ProdutoIde : ProdutoGradeIde;
        }

        public string CodigoPadraoFilial { get; set; }

        public string CodigoGrade { get; set; }
    }
}

/*
 * Holds a product search row with stock limits. The two flags test whether EstoqueAtual is
 * strictly below EstoqueMinimo or EstoqueIdeal, so stock equal to a limit does not count as below
 * it. For example, 5 against a minimum of 5 gives false.
 */
using System;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoPesquisaPadraoViewModel
    {
        public Guid Ide { get; set; }
        public String CodigoPadrao { get; set; }
        public String Nome { get; set; }
        public decimal EstoqueAtual { get; set; }
        public decimal Preco { get; set; }
        public Int32 QtdeDecimal { get; set; }
        public Int32 PrecoDecimal { get; set; }
        public decimal EstoqueIdeal { get; set; }
        public decimal EstoqueMinimo { get; set; }

        public bool estaAbaixoDoMinimo => EstoqueAtual < EstoqueMinimo;
        public bool estaAbaixoDoIdeal => EstoqueAtual < EstoqueIdeal;
    }
}

/*
 * Pairs a parent identifier with the identifier it is compared against.
 */
using System;

namespace Entity.Models.View.ContaBancariaViewModels
{
    public class FinanceiroCaixaLinkForContaBancariaMovViewModel
    {
        public Guid IdePai { get; set; }
        public Guid IdeComparison { get; set; }
    }
}

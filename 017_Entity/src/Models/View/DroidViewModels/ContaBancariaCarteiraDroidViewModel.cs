/*
 * Bank account wallet data with carteira and convênio strings. The constructor sets both to empty
 * and Ide to Guid.Empty, so none of them starts null.
 */
using System;

namespace Entity.Models.View.DroidViewModels
{
    public class ContaBancariaCarteiraDroidViewModel
    {
        public Guid Ide { get; set; }
        public string Carteira { get; set; }
        public string Convenio { get; set; }

        public ContaBancariaCarteiraDroidViewModel()
        {
            Ide = Guid.Empty;
            Carteira = Convenio = string.Empty;
        }
    }
}

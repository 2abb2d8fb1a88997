/*
 * Bank account summary with identifiers, name and wallet. The constructor fills every field,
 * including a new empty Carteira, so readers can reach Carteira.Convenio without a null check.
 */
using System;

namespace Entity.Models.View.DroidViewModels
{
    public class ContaBancariaDroidViewModel
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public ContaBancariaCarteiraDroidViewModel Carteira { get; set; }

        public ContaBancariaDroidViewModel()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            Carteira = new ContaBancariaCarteiraDroidViewModel();
        }
    }
}

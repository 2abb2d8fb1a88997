/*
 * Groups a tax class Ide with its operation view models, both defaulted in the constructor so
 * Operacoes starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace Entity.Sped.ViewModel
{
    public class ClasseImpostoSpedViewModel
    {
        public Guid Ide { get; set; }

        public ClasseImpostoSpedViewModel()
        {
            Ide = Guid.Empty;
            Operacoes = new List<ClasseImpostoOperacaoSpedViewModel>();
        }

        public List<ClasseImpostoOperacaoSpedViewModel> Operacoes { get; set; }
    }
}

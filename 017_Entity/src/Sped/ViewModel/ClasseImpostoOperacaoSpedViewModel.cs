/*
 * Carries one tax class operation's ICMS and IPI rates, its ICMS CST and an ICMS base for SPED
 * output, built by copying from a ClasseImpostoOperacao.
 */
using System;

namespace Entity.Sped.ViewModel
{
    public class ClasseImpostoOperacaoSpedViewModel
    {
        public Guid Ide { get; set; }
        public Guid ClasseImposto__Ide { get; set; }
        public decimal IcmsPerc { get; set; }
        public string IcmsCst { get; set; }
        public decimal IpiPerc { get; set; }
        public decimal IcmsPercRedBc { get; set; }

        public ClasseImpostoOperacaoSpedViewModel()
        {
            Ide = Guid.Empty;
            ClasseImposto__Ide = Guid.Empty;
            IcmsPerc = decimal.Zero;
            IcmsCst = string.Empty;
            IpiPerc = decimal.Zero;
            IcmsPercRedBc = decimal.Zero;
        }

        public decimal Base { get; set; }

        /// <summary>
        /// Returns Base only when IcmsCst equals "500" exactly under an ordinal comparison. For
        /// example, Base 100 gives 100, and any other CST gives 0. A null IcmsCst throws
        /// NullReferenceException.
        /// </summary>
        public decimal getBaseIcmsSt() => IcmsCst.Equals("500") ? Base : decimal.Zero;

        /// <summary>
        /// Uses nothing from the instance it is called on. Base is not copied, so the returned
        /// object's Base stays 0 until it is set.
        /// </summary>
        public ClasseImpostoOperacaoSpedViewModel convertClasseImpostoOperacaoForSped(ClasseImpostoOperacao classeImpostoOperacao)
        {
            var viewModel = new ClasseImpostoOperacaoSpedViewModel
            {
                Ide = classeImpostoOperacao.Ide,
                ClasseImposto__Ide = classeImpostoOperacao.ClasseImposto__Ide,
                IcmsCst = classeImpostoOperacao.IcmsCst,
                IcmsPerc = classeImpostoOperacao.IcmsPerc,
                IpiPerc = classeImpostoOperacao.IpiPerc,
                IcmsPercRedBc = classeImpostoOperacao.IcmsPercRedBc
            };
            return viewModel;
        }
    }
}

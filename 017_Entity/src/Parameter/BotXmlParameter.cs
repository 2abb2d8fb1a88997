/*
 * Holds six lists of fiscal documents waiting for integration. Five lists use
 * MovimentoNfeForIntegracaoViewModel and the manifest list uses ManifestoDestinatarioXmlViewModel.
 * The constructor starts every list empty, so a fresh instance reports no documents. containsDfe
 * tells whether any list has work in it.
 */
using System.Collections.Generic;
using Entity.Models.View.BotXmlViewModels;
using Util.Extensions;

namespace Entity.Parameter
{
    public class BotXmlParameter
    {
        public List<MovimentoNfeForIntegracaoViewModel> NfeForIntegracao { get; set; }
        public List<MovimentoNfeForIntegracaoViewModel> NfceForIntegracao { get; set; }
        public List<MovimentoNfeForIntegracaoViewModel> CfeForIntegracao { get; set; }
        public List<MovimentoNfeForIntegracaoViewModel> NfeEntradaForIntegracao { get; set; }
        public List<ManifestoDestinatarioXmlViewModel> ManifestoDestinatarioForIntegracao { get; set; }
        public List<MovimentoNfeForIntegracaoViewModel> NfseForIntegracao { get; set; }


        /// <summary>
        /// Every list gets a new empty instance here, so containsDfe can read all six properties on
        /// a freshly built object.
        /// </summary>
        public BotXmlParameter()
        {
            NfeForIntegracao = new List<MovimentoNfeForIntegracaoViewModel>();
            NfceForIntegracao = new List<MovimentoNfeForIntegracaoViewModel>();
            CfeForIntegracao = new List<MovimentoNfeForIntegracaoViewModel>();
            NfeEntradaForIntegracao = new List<MovimentoNfeForIntegracaoViewModel>();
            ManifestoDestinatarioForIntegracao = new List<ManifestoDestinatarioXmlViewModel>();
            NfseForIntegracao = new List<MovimentoNfeForIntegracaoViewModel>();
        }

        /// <summary>
        /// Checks the lists in declared order and stops at the first non-empty one. It returns
        /// false only when all six are empty.
        /// </summary>
        public bool containsDfe()
        {
            return (NfeForIntegracao.isNotEmpty() ||
                    NfceForIntegracao.isNotEmpty() ||
                    CfeForIntegracao.isNotEmpty() ||
                    NfeEntradaForIntegracao.isNotEmpty() ||
                    ManifestoDestinatarioForIntegracao.isNotEmpty() ||
                    NfseForIntegracao.isNotEmpty());
        }
    }
}

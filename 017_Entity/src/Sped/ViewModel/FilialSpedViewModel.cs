/*
 * Holds a branch's document-issuing settings, namely series, model and environment for NFe, NFCe
 * and MDFe, along with its tax regime and Simples credit percentage. The constructor defaults
 * every series and environment to 1, the models to 55, 65 and 58, the percentage to zero and the
 * regime to Simples, so a new instance counts as a Simples filer.
 */
using System;
using Entity;
using Util;
using Util.Extensions;

namespace Entity.Sped.ViewModel
{
    public class FilialSpedViewModel
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public int NFeSerie { get; set; }
        public int NFeModelo { get; set; }
        public int NFeAmbiente { get; set; }
        public int NFCeSerie { get; set; }
        public int NFCeModelo { get; set; }
        public int NFCeAmbiente { get; set; }
        public int MDFeSerie { get; set; }
        public int MDFeAmbiente { get; set; }
        public int MDFeModelo { get; set; }

        public decimal SimplesPercAprov { get; set; }
        public int RegimeTributario { get; set; }

        public FilialSpedViewModel()
        {
            Codigo = 0;
            Nome = string.Empty;
            SimplesPercAprov = 0.00m;
            RegimeTributario = Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Simples.toInt();
            NFeSerie = 1;
            NFeModelo = 55;
            NFeAmbiente = 1;
            NFCeSerie = 1;
            NFCeModelo = 65;
            NFCeAmbiente = 1;
            MDFeSerie = 1;
            MDFeAmbiente = 1;
            MDFeModelo = 58;
        }

        /// <summary>
        /// True only for the Simples and Mei regimes. Any other RegimeTributario value returns
        /// false.
        /// </summary>
        public bool OptanteSimples() => RegimeTributario.Equals(Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Simples.toInt()) || RegimeTributario.Equals(Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Mei.toInt());
    }
}

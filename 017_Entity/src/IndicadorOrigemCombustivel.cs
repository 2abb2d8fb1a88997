/*
 * Serializable pair of ints holding a fuel import indicator from DfeEnumerators and a UF code.
 */
using System;
using static Entity.Enumerators.DfeEnumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class IndicadorOrigemCombustivel
    {
        public int IndicadorImportacao { get; set; }

        public int Uf { get; set; }

        /// <summary>
        /// Fixed at 100 for every instance; neither field affects it.
        /// </summary>
        public decimal PercentualOriginarioParaUf
        {
            get => 100;
        }
        
        /// <summary>
        /// Defaults to the Nacional import indicator with Uf 0.
        /// </summary>
        public IndicadorOrigemCombustivel()
        {
            IndicadorImportacao = IndicadorImportacaoCombustivelEnumerator.Nacional.toInt();
            Uf = 0;
        }

        public IndicadorOrigemCombustivel(int indicadorImportacao, int ufCombustivel)
        {
            IndicadorImportacao = indicadorImportacao;
            Uf = ufCombustivel;
        }

    }
}

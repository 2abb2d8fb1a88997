/*
 * Writes a non-negative amount in Portuguese words by splitting it into whole reais and centavos.
 * toExtenso picks the unit words and the joining "e". inteiroPorExtenso breaks the reais into
 * groups of three digits and names each group with its scale. ateMil writes every number from 1 to
 * 999, and serves both the groups and the centavos. The lookup arrays are only read.
 */
using System;
using System.Collections.Generic;

namespace Util.CustomClasses
{
    /// <summary>
    /// Writes an amount in reais in Portuguese words, as receipts and promissory notes print it:
    /// 1.234,56 gives "mil, duzentos e trinta e quatro reais e cinquenta e seis centavos".
    /// </summary>
    public static class ConversorDinheiroPorExtenso
    {
        private static readonly string[] unidades = { "", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove",
            "dez", "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        /// <summary>
        /// Each scale holds its singular and then its plural; the row index is the count of
        /// three-digit groups, so the names reach the trillions.
        /// </summary>
        private static readonly string[,] escalas = { { "", "" }, { "mil", "mil" }, { "milhão", "milhões" }, { "bilhão", "bilhões" }, { "trilhão", "trilhões" } };

        public static string toExtenso(decimal valor)
        {
            // The sign is dropped and the amount is rounded to cents first, so 2,345 becomes 2,35
            // and -3 is written as three reais.
            valor = Math.Abs(decimal.Round(valor, 2, MidpointRounding.AwayFromZero));
            long inteiro = (long)decimal.Truncate(valor);
            // After the rounding, the fraction times 100 is a whole number: 12,07 gives 12 and 7.
            int centavos = (int)((valor - inteiro) * 100);

            if (inteiro == 0 && centavos == 0)
                return "zero reais";

            string texto = string.Empty;
            // A whole number of millions takes "de": 2.000.000 gives "dois milhões de reais",
            // while 1 gives "um real".
            if (inteiro > 0)
                texto = inteiroPorExtenso(inteiro) + (inteiro == 1 ? " real" : (inteiro % 1000000 == 0 ? " de reais" : " reais"));
            if (centavos > 0)
                texto += (texto.Length > 0 ? " e " : string.Empty) + ateMil(centavos) + (centavos == 1 ? " centavo" : " centavos");
            return texto;
        }

        private static string inteiroPorExtenso(long valor)
        {
            var grupos = new List<string>();
            int ultimo = -1;
            // Groups come from the lowest up, so each is inserted at the front; zero groups are
            // skipped, so 1.000.005 gives "um milhão e cinco".
            for (int escala = 0; valor > 0; escala++, valor /= 1000)
            {
                int grupo = (int)(valor % 1000);
                if (grupo == 0)
                    continue;
                if (ultimo < 0)
                    ultimo = grupo;
                // A thousand is just "mil", never "um mil".
                string nome = escala == 0 ? ateMil(grupo)
                    : escala == 1 && grupo == 1 ? escalas[1, 0]
                    : ateMil(grupo) + " " + escalas[escala, grupo == 1 ? 0 : 1];
                grupos.Insert(0, nome.Trim());
            }
            // "e" before a last group under a hundred or a round hundred: "mil e duzentos".
            if (grupos.Count > 1 && (ultimo < 100 || ultimo % 100 == 0))
                return string.Join(", ", grupos.GetRange(0, grupos.Count - 1)) + " e " + grupos[grupos.Count - 1];
            return string.Join(", ", grupos);
        }

        private static string ateMil(int valor)
        {
            // 100 alone is "cem", while 101 takes "cento e um" from the table.
            if (valor == 100)
                return "cem";
            var partes = new List<string>();
            if (valor >= 100)
                partes.Add(centenas[valor / 100]);
            int resto = valor % 100;
            if (resto >= 20)
            {
                partes.Add(dezenas[resto / 10]);
                if (resto % 10 > 0)
                    partes.Add(unidades[resto % 10]);
            }
            else if (resto > 0)
                partes.Add(unidades[resto]);
            return string.Join(" e ", partes);
        }
    }
}

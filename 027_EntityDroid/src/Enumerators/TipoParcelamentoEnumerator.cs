/*
 * Installment type whose values are char codes equal to its Description letter, so Carne holds 'T'
 * and Boleta holds 'B'.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum TipoParcelamentoEnumerator
    {
        [Description("C")]
        Carteira = 'C', 
        [Description("T")]
        Carne = 'T',
        [Description("B")]
        Boleta = 'B',
        [Description("O")]
        Outro = 'O',
        [Description("D")]
        Dinheiro = 'D'
    }
}

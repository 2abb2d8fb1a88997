/*
 * Sector orderings stored as characters, each Description repeating its letter: Codigo is 'C', so
 * casting to char gives C.
 */
using System.ComponentModel;

namespace Entity.Enumerators.SetorEnumerators
{
    /// <summary>
    /// indica valor da coluna ordem da tabela setor
    /// </summary>
    public enum TipoOrdemSetorEnumerator
    {
        [Description("C")]
        Codigo = 'C',
        [Description("N")]
        Nome = 'N',
        [Description("M")]
        Manual = 'M',
        /// <summary>
        /// ORDEM_ORDENADA is Nome ('N'), ORDEM_ORDENAMENTO is Codigo ('C') and Ordem is Manual
        /// ('M').
        /// </summary>
        [System.ComponentModel.Description("N")] ORDEM_ORDENADA = Nome,
        [System.ComponentModel.Description("C")] ORDEM_ORDENAMENTO = Codigo,
        [System.ComponentModel.Description("M")] Ordem = Manual
    }
}

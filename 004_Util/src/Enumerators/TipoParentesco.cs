/*
 * Kinship choices with display texts in Description attributes; Titular is 0, so a field of this
 * type left unset reads as Titular.
 */
using System.ComponentModel;

namespace Util.Enumerators
{
    public enum TipoParentesco
    {
        [Description("Titular")] Titular = 0,
        [Description("Filho(a)")] Filho = 1,
        [Description("Mãe")] Mae = 2,
        [Description("Pai")] Pai = 3,
        [Description("Avô(ó)")] Avo = 4,
        [Description("Neto(a)")] Neto = 5,
        [Description("Irmão(ã)")] Irmao = 6,
        [Description("Outros")] Outros = 7,
        [Description("Pet")] Pet = 8,
        /// <summary>
        /// Indefinido shares Outros' value 7, so once stored the two cannot be told apart.
        /// </summary>
        [System.ComponentModel.Description("Outros")] Indefinido = Outros
    }
}

/*
 * Each product type's value is the character code of its Description letter. Iss compares the
 * product's type string with Servico's letter.
 */
using System.ComponentModel;

namespace DFe.Util.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    enum TipoProduto
    {
        [Description("T")]
        None = 84,

        [Description("N")]
        Normal = 78,

        [Description("G")]
        Grade = 71,

        [Description("R")]
        Servico = 82,

        [Description("V")]
        Variante = 86
    }
}

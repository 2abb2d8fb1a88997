/*
 * Receipt copy to reprint, with uppercase Description keys CLIENT and MERCHANT.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum TipoReimpressaoStonePosEnumerator
    {
        [Description("CLIENT")]
        Cliente, 
        [Description("MERCHANT")]
        Lojista
    }
}

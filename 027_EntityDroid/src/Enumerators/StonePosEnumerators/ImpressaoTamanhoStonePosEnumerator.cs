/*
 * Print size with implicit values 0 to 2 and Description keys small, medium and big.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum ImpressaoTamanhoStonePosEnumerator
    {
        [Description("small")]
        Pequeno, 
        [Description("medium")]
        Medio, 
        [Description("big")]
        Grande
    }
}

/*
 * Installment type for the terminal with implicit values 0 to 2 and lowercase Description keys.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum TipoParcelamentoStonePosEnumerator
    {
        [Description("none")]
        None, 
        [Description("merchant")]
        Comerciante,
        [Description("issuer")]
        Emissor
    }
}

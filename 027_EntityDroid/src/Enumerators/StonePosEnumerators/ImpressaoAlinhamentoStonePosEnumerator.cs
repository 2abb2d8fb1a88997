/*
 * Print alignment with implicit values 0 to 2 and lowercase Description keys.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum ImpressaoAlinhamentoStonePosEnumerator
    {
        [Description("center")]
        Centro, 
        [Description("right")]
        Direita, 
        [Description("left")]
        Esquerda
    }
}

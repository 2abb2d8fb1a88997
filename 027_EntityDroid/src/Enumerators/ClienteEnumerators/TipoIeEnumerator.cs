/*
 * Registration type for a customer, where each member's value is a char code and Description gives
 * display text.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.ClienteEnumerators
{
    public enum TipoIeEnumerator
    {
        /// <summary>
        /// A char converts to its code as the enum value, so (char)Isento gives back 'I' and
        /// Contribuinte holds 67.
        /// </summary>
        [Description("")]
        None = ' ', 
        [Description("Contribuinte")]
        Contribuinte = 'C', 
        [Description("Isento")]
        Isento = 'I',
        [Description("Não Contribuinte")]
        NaoContribuinte = 'N'
    }
}

/*
 * Card type whose values are the char codes 'D' and 'C', repeated in Description.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum TipoCartaoAdministradoraEnumerator
    {        
        [Description("D")]
        Debito = 'D',
        [Description("C")]
        Credito = 'C'
    }
}

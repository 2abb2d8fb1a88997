/*
 * Person type as char codes, so Fisica holds 'F' and None holds a space.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum TipoFisicaJuridicaEnumerator
    {
        [Description("")]
        None = ' ',
        [Description("Física")]
        Fisica = 'F',
        [Description("Jurídica")]
        Juridica = 'J'
    }
}

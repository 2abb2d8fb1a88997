/*
 * Price-check terminal brands, numbered 1 to 4 and labelled in upper case. The value 0 has no
 * name.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum MarcaBuscaPreco
    {
        [Description("GERTEC")]
        Gertec = 1,
        [Description("SWEDA")]
        Sweda = 2,
        [Description("MUXX")] Muxx = 3,
        [Description("TIGGO")] Tiggo = 4
    }
}

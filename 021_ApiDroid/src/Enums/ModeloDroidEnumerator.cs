/*
 * Defines device models, each paired with a display name in its Description attribute.
 */
using System.ComponentModel;

namespace ApiDroid.Enums
{
    public enum ModeloDroidEnumerator
    {
        [Description("Android")]
        Android = 1,
        /// <summary>
        /// Explicit values keep stored numbers stable even if members are reordered.
        /// </summary>
        [Description("Stone POS")]
        StonePos = 50,
        [Description("Gertec Sitef")]
        GertecSitef = 51,
        [Description("PagBank POS")]
        PagbankPos = 52,
    }
}

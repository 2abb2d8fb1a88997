/*
 * What the XML bot does with a document: NaoFazerNada (0, the default), Inutilizar (1) or
 * Autorizar (2).
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators
{
    public enum ComportamentoBotXmlEnumerator
    {
        [Description("Não fazer nada")]
        NaoFazerNada = 0,
        [Description("Inutilizar")]
        Inutilizar = 1,
        [Description("Autorizar")]
        Autorizar = 2,
    }
}

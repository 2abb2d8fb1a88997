/*
 * Entry or exit direction, numbered implicitly: Entrada is 0 and the default, Saida is 1.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators
{
    public enum QuestorEntradaSaidaEnumerator
    {
        [Description("Entrada")]
        Entrada,
        [Description("Saida")]
        Saida,
    }
}

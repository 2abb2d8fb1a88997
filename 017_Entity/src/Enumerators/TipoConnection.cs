/*
 * Connection kind: LOCAL is 0 and the default, BRIDGE is 1.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum TipoConnection
    {
        [Description("Local")]
        LOCAL,
        [Description("Bridge")]
        BRIDGE,
    }
}

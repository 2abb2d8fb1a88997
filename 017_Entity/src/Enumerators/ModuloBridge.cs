/*
 * Bridge modules as [Flags] bits 1, 2 and 4. ALL is 7, their union, so CcmPedido | TelriBex is 5;
 * CCM and IFOOD are second names for 1 and 2.
 */
using System;
using System.ComponentModel;

namespace Entity.Enumerators
{
    [Flags]
    public enum ModuloBridge
    {
        [Description("None")]
        None = 0b000,
        [Description("CcmPedido")]
        CcmPedido = 0b001,
        [Description("IFood")]
        IFood = 0b010,
        [Description("TelriBex")]
        TelriBex = 0b100,
        ALL = 0b111,

        // The names the Bridge's timers use for the same modules.
        [System.ComponentModel.Description("CcmPedido")] CCM = CcmPedido,
        [System.ComponentModel.Description("IFood")] IFOOD = IFood,
    }
}

using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;

/// <summary>
/// None has no Description, so reading its description must cope with a missing attribute.
/// </summary>
public enum VersaoImendesEnumerator {
    // The names callers also use for these values.
    [Description("IMendes v3.0")]
    Beta = ImendesV30,
    None        = 0,
    [Description("IMendes v2.0")]
    ImendesV20  = 1,
    [Description("IMendes v3.0")]
    ImendesV30  = 2,
    [Description("IMendes v3.0")]
    V30 = ImendesV30
}

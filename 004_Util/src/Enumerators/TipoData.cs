using System.ComponentModel;

namespace Util.Enumerators;

/// <summary>
/// Members start at 1, so default(TipoData), which is 0, matches no member.
/// </summary>
public enum TipoData
{
    /// <summary>
    /// The Description text is the label shown for each member.
    /// </summary>
    [Description("Data")] Data = 1,
    [Description("Data e hora")] DataHora = 2, 
    [Description("Data e hora efetivado")] DataHoraEfetivado = 3
}

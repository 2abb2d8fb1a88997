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
    [Description("Data e hora efetivado")] DataHoraEfetivado = 3,

    // The names the callers also use: the plain date (the default of the reports and searches)
    // and the date with its time.
    [Description("Data")] DataViewer = Data,
    [Description("Data")] Movimento = Data,
    [Description("Data")] DataLancamento = Data,
    [Description("Data")] EntradaSaida = Data,
    [Description("Data e hora")] MovimentoIntegracao = DataHora,
    [Description("Data e hora")] Cadastro = DataHora
}

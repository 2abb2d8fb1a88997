/*
 * After-print screen behaviour. NOVO_MOVIMENTO and FechaMovimento both equal LimparTela (2), so
 * all three names compare equal.
 */
using System.ComponentModel;

namespace Entity.Enumerators.PdvEnumerators
{
    public enum ComportamentoAposImpressaoEnumerator
    {
        [Description("")]
        None = 0,
        [Description("Manter estado da tela")]
        ManterEstadoTela = 1,
        [Description("Limpar tela")]
        LimparTela = 2,
        // The names the PDV's callers use
        [System.ComponentModel.Description("Limpar tela")] NOVO_MOVIMENTO = LimparTela,
        [System.ComponentModel.Description("Limpar tela")] FechaMovimento = LimparTela
    }
}

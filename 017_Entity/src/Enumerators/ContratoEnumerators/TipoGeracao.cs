using System.ComponentModel;

namespace Entity.Enumerators.ContratoEnumerators
{
    /// <summary>
    /// How the receivables generator decides how many receivables to create for each contract: a
    /// given number of due dates, or every due date falling within a chosen period.
    /// </summary>
    public enum TipoGeracao
    {
        [Description("Quantidade de vencimentos")]
        QuantidadeVencimentos = 0,
        [Description("Período específico")]
        PeriodoEspecifico = 1,
        // The name the generator screen uses for the same value.
        [Description("Quantidade de vencimentos")]
        QTDE = QuantidadeVencimentos
    }
}

/*
 * Dispatch status coded 0 to 2, each described by one letter: N, A or F. Four extra names map onto
 * these, and two of them, Expedido and Expedida, both map onto the finished state.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;

public enum StatusExpedicao {
    [Description("N")]
    ExpedicaoNaoIniciada = 0,
    [Description("A")]
    ExpedicaoEmAndamento = 1,
    [Description("F")]
    ExpedicaoFinalizada = 2,
    [System.ComponentModel.Description("N")] NaoExpedido = ExpedicaoNaoIniciada,
    [System.ComponentModel.Description("A")] Expedindo = ExpedicaoEmAndamento,
    [System.ComponentModel.Description("F")] Expedido = ExpedicaoFinalizada,
    [System.ComponentModel.Description("F")] Expedida = ExpedicaoFinalizada
}

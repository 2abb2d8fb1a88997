using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

public enum OperacaoTipoEntradaSaidaEnumerator {
    // The names callers also use for these values.
    [Description("S")]
    SAIDA = Saida,
    [Description("")]
    Todos = ' ',
    [Description("E")]
    Entrada = 'E',
    [Description("S")]
    Saida = 'S',
    AMBOS = Todos,
    E = Entrada,
    ENTRADA = Entrada,
    S = Saida,
    VENDA = Saida,
    SaidaMercadoria = Saida,
    OutraSaidaRomaneio = Saida
}

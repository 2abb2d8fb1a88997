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
    // The names the Gourmet's callers use
    TODOS = Todos
}

using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

public enum OperacaoTipoEntradaSaidaEnumerator {
    [Description("")]
    Todos = ' ',
    [Description("E")]
    Entrada = 'E',
    [Description("S")]
    Saida = 'S',
}

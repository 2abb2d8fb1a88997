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
    [System.ComponentModel.Description("E")] ENTRADA = Entrada,
    [System.ComponentModel.Description("E")] E = Entrada,
    [System.ComponentModel.Description("S")] S = Saida,
    // The names the Estoque screens use for the same values.
    [System.ComponentModel.Description("E")] OperacaoTipoEntradaSaidaEnumerator_E = Entrada,
    [System.ComponentModel.Description("S")] OperacaoTipoEntradaSaidaEnumerator_S = Saida,
    [System.ComponentModel.Description("")] AMBOS = Todos,
    [System.ComponentModel.Description("S")] VENDA = Saida,
    [System.ComponentModel.Description("S")] SaidaMercadoria = Saida,
    [System.ComponentModel.Description("S")] OutraSaidaRomaneio = Saida,
    // The names the Gourmet's callers use
    [System.ComponentModel.Description("")] TODOS = Todos,
    // The names the PDV's configuration uses: operations of either direction.
    [System.ComponentModel.Description("")] Todas = Todos,
    [System.ComponentModel.Description("")] EntrandoSaindo = Todos,
    // The names the PDV's callers use
    [System.ComponentModel.Description("S")] SAIDA_VAREJO = Saida
}

/*
 * Payment screen types 0 to 3 with five second names. Financeiro = 3 comes after the aliases but
 * is a value of its own.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;

public enum TipoTelaRecebimentoEnumerator {
    [Description("")]
    None = 0,
    [Description("Padrão")]
    Padrao = 1,
    [Description("PDV")]
    Pdv = 2,
    /// <summary>
    /// TELA and SaidaUI_Recebimento map to Padrao (1), while the similarly named SaidaUIRecebimento
    /// maps to Pdv (2).
    /// </summary>
    [Description("Padrão")] TELA = Padrao,
    [Description("Padrão")] SaidaUI_Recebimento = Padrao,
    [Description("PDV")] FORMA_PAGAMENTO = Pdv,
    [Description("PDV")] SaidaUIRecebimento = Pdv,
    [Description("PDV")] GridFormaPagamento = Pdv,
    [Description("Financeiro")]
    Financeiro = 3

}

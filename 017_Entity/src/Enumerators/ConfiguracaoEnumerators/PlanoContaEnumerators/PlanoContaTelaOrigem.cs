using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators;

/// <summary>
/// The ContaBancaria member has the label "Contas a receber". Go by the label, not the member name.
/// </summary>
public enum PlanoContaTelaOrigem {
    [Description("Contas a receber")]
    ContaBancaria = 1,
    [Description("Contas a pagar")]
    ContaPagar    = 2,
    [Description("Recebíveis")]
    Recebiveis    = 3,
}

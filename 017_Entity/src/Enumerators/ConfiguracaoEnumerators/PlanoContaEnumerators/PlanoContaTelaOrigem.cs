/*
 * Origin screens numbered 1 to 3, with upper-case and other second names that share their target's
 * value and Description.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators;

public enum PlanoContaTelaOrigem {
    /// <summary>
    /// The member ContaBancaria carries the caption Contas a receber, so its name and its text
    /// differ; Carteiras is another name for the same value, 1.
    /// </summary>
    [Description("Contas a receber")]
    ContaBancaria = 1,
    [Description("Contas a pagar")]
    ContaPagar    = 2,
    [Description("Recebíveis")]
    Recebiveis    = 3,
    [System.ComponentModel.Description("Contas a receber")] CONTA_BANCARIA = ContaBancaria,
    [System.ComponentModel.Description("Contas a receber")] Carteiras = ContaBancaria,
    [System.ComponentModel.Description("Contas a pagar")] CONTA_PAGAR = ContaPagar,
    [System.ComponentModel.Description("Contas a pagar")] ContasAPagar = ContaPagar,
    [System.ComponentModel.Description("Recebíveis")] RECEBIVEIS = Recebiveis
}

/*
 * Small shared enums: document kind, direction, how a selection returns, which financial date to
 * filter on, and whether a date editor shows the time. Several have second names; where
 * Descriptions exist, each second name repeats its target's value and Description.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CommonEnumerators;

public enum CnpjCpfEnumerator {
    [Description("")]
    None  = 0,
    [Description("CNPJ")]
    Cnpj  = 1,
    [Description("CPF")]
    Cpf   = 2,
    [System.ComponentModel.Description("")] BRANCO = None,
    [System.ComponentModel.Description("CNPJ")] CNPJ = Cnpj,
    [System.ComponentModel.Description("CPF")] CPF = Cpf
}

/// <summary>
/// No explicit numbers, so Direita is 0 and Esquerda is 1.
/// </summary>
public enum DirecaoEnumerator {
    Direita,
    Esquerda
}

/// <summary>
/// Starts at 1, so 0 has no name. Sim = 4 is a separate value, not an alias of Yes (3), so the two
/// never compare equal.
/// </summary>
public enum ReturnAllSelectEnumerator {
    ReturnEmpty = 1,
    ReturnDefault = 2,
    ReturnSelected = 3,
    // The names the Estoque screens use for the same values.
    OnlyIde = ReturnSelected,
    SELECIONE = ReturnSelected,
    RETURN_ALL = ReturnSelected,
    Yes = ReturnSelected,
    // The names the Gourmet's callers use
    Sim = 4
}

/// <summary>
/// The upper-case names come first and refer forward; PAGAMENTO maps to Quitacao = 3 rather than to
/// a value of its own.
/// </summary>
public enum TipoDataFinanceiroEnumerators {
    // The names callers also use for these values.
    [Description("Emissão")]
    EMISSAO = Emissao,
    [Description("Vencimento")]
    VENCIMENTO = Vencimento,
    [Description("Quitação")]
    PAGAMENTO = Quitacao,
    [Description("")]
    None = 0,
    [Description("Vencimento")]
    Vencimento = 1,
    [Description("Emissão")]
    Emissao = 2,
    [Description("Quitação")]
    Quitacao = 3
}

public enum TipoDataForDateEditEnumerator {
    [Description("Data")]
    Data = 0,
    [Description("Data hora")]
    DataHora = 1
}

namespace Entity.Enumerators.ContaBancariaMovEnumerators;

/// <summary>
/// Normal = 0, so a default value is a normal movement and not a transfer.
/// </summary>
public enum TipoEnumerator {
    // The names callers also use for these values.
    Despesas = 1000,
    SumarizadorCaixa = 1001,
    Normal           = 0,
    Transferencia    = 1
}

namespace Entity.Enumerators.ContaBancariaMovEnumerators;

/// <summary>
/// Normal = 0, so a default value is a normal movement and not a transfer.
/// </summary>
public enum TipoEnumerator {
    Normal           = 0,
    Transferencia    = 1
}

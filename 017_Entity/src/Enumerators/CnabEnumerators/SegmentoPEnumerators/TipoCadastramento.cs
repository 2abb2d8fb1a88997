namespace Entity.Enumerators.CnabEnumerators.SegmentoPEnumerators;

/// <summary>
/// None = 0 means that no registration type has been chosen.
/// </summary>
public enum TipoCadastramento {
    None = 0,
    CobrancaComRegistro = 1,
    CobrancaSemRegistro = 2
}

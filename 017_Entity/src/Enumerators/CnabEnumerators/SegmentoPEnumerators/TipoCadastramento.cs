namespace Entity.Enumerators.CnabEnumerators.SegmentoPEnumerators;

/// <summary>
/// None = 0 means that no registration type has been chosen.
/// </summary>
public enum TipoCadastramento {
    // The names callers also use for these values.
    CadastroSimples = CobrancaComRegistro,
    CobrancaSimples = CobrancaComRegistro,
    None = 0,
    CobrancaComRegistro = 1,
    CobrancaSemRegistro = 2
}

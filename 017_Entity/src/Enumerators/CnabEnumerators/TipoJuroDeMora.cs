namespace Entity.Enumerators.CnabEnumerators;

/// <summary>
/// Numbering starts at 1, so 0 names no interest type. Isento is 3.
/// </summary>
public enum TipoJuroDeMora {
	// The names callers also use for these values.
	TAXAMENSAL = TaxaMensal,
	ValorPorDia = 1,
	TaxaMensal = 2,
	Isento = 3
}

namespace Entity.Enumerators.CnabEnumerators.SegmentoREnumerators;

/// <summary>
/// None = 0 means no fine. Valor and Percentual decide how the fine amount is read.
/// </summary>
public enum TipoCodigoMulta {
	// The names callers also use for these values.
	VALORFIXO = Valor,
	None  =	0,
	Valor =	1,
	Percentual = 2
}

namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    /// <summary>
    /// Tipo de calculo.
    /// </summary>
    public enum TipoCalculo
    {
        // The names callers also use for these values.
        JurosMulta = Juros,
        #region Descontos

        /// <summary>
        /// Descontos.
        /// </summary>
        Descontos = 0,

        #endregion

        #region Juros

        /// <summary>
        /// Juros.
        /// </summary>
        Juros = 1
        #endregion
    }
}

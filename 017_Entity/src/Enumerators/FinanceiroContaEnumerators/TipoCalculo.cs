namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    /// <summary>
    /// Tipo de calculo.
    /// </summary>
    public enum TipoCalculo
    {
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

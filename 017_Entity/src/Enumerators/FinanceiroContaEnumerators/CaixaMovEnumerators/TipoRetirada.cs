namespace Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators
{
    /// <summary>
    /// Tipo de retirada.
    /// </summary>
    public enum TipoRetirada
    {
        #region Total

        /// <summary>
        /// Total.
        /// </summary>
        Total = 0,

        #endregion

        #region Parcial

        /// <summary>
        /// Parcial.
        /// </summary>
        Parcial = 1,
        #endregion
        TOTAL = Total,
        PARCIAL = Parcial
    }
}

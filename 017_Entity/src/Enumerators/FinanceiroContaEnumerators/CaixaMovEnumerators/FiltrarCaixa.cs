namespace Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators
{
    /// <summary>
    /// Filtrar caixa.
    /// </summary>
    public enum FiltrarCaixa
    {
        #region Ambos

        /// <summary>
        /// Ambos.
        /// </summary>
        Ambos = 0,

        #endregion

        #region CaixaMibevio

        /// <summary>
        /// Caixa de uso exclusivo do MibeVio.
        /// </summary>
        CaixaMibevio = 1,

        #endregion

        #region CaixaWeb

        /// <summary>
        /// Caixa de uso exclusivo do Web.
        /// </summary>
        CaixaWeb = 2,
        #endregion
        ApenasCaixasDosFuncionarios = CaixaMibevio
    }
}

namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.BalancaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Layouts que as balanças Toledo operam.
    /// </summary>
    public enum LayoutToledoEnumerator
    {

        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Rdc359

        /// <summary>
        /// RDC 359/360.
        /// </summary>
        [Description("RDC 359/360")]
        Rdc359,

        #endregion

        #region Rdc359And429

        /// <summary>
        /// RDC 359/360/429.
        /// </summary>
        [Description("RDC 359/360/429")]
        Rdc359And429,

        #endregion

        #region Rdc429

        /// <summary>
        /// RDC 429.
        /// </summary>
        [Description("RDC 429")]
        Rdc429,

        #endregion

        #region Rdc359MGV6

        /// <summary>
        /// RDC 359/360 MGV6.
        /// </summary>
        [Description("RDC 359/360 MGV6")]
        Rdc359MGV6,
        #endregion
        [System.ComponentModel.Description("RDC 359/360")] INDUSTRIALIZADO_V3 = Rdc359,
        [System.ComponentModel.Description("RDC 359/360/429")] INDUSTRIALIZADO_V4 = Rdc359And429,
        [System.ComponentModel.Description("RDC 429")] INDUSTRIALIZADO_V5 = Rdc429
    }
}

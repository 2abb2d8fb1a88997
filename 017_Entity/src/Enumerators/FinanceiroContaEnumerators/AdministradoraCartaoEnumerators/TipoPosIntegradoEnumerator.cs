namespace Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de pos do campo: PosIntegrado.
    /// </summary>
    public enum TipoPosIntegradoEnumerator
    {
        #region Null

        /// <summary>
        /// Null.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Stone

        /// <summary>
        /// Stone.
        /// </summary>
        [Description("Stone")]
        Stone,
        #endregion
    }
}

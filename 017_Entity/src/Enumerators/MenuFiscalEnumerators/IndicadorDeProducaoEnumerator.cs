namespace Entity.Enumerators.MenuFiscalEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerator que representa o indicador de produção.
    /// </summary>
    public enum IndicadorDeProducaoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Propria

        /// <summary>
        /// Próprio.
        /// </summary>
        [Description("P")]
        Propria = 1,

        #endregion

        #region Terceiro

        /// <summary>
        /// Terceiro.
        /// </summary>
        [Description("T")]
        Terceiro = 2,

        #endregion
    }
}

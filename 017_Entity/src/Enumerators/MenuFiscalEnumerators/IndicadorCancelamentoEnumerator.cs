namespace Entity.Enumerators.MenuFiscalEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerator que representa o indicador de cancelamento do produto.
    /// </summary>
    public enum IndicadorCancelamentoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Cancelado

        /// <summary>
        /// Cancelado.
        /// </summary>
        [Description("S")]
        Cancelado = 1,

        #endregion

        #region NaoCancelado

        /// <summary>
        /// Não cancelado.
        /// </summary>
        [Description("N")]
        NaoCancelado = 2,
        #endregion
    }
}

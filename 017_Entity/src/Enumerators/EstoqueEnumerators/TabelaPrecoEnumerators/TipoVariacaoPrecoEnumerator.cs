namespace Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de variação de preço.
    /// </summary>
    public enum TipoVariacaoPrecoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Acrescimo

        /// <summary>
        /// Acréscimo.
        /// </summary>
        [Description("Acréscimo")]
        Acrescimo,

        #endregion

        #region Desconto

        /// <summary>
        /// Desconto.
        /// </summary>
        [Description("Desconto")]
        Desconto,

        #endregion

        #region Manter

        /// <summary>
        /// Manter.
        /// </summary>
        [Description("Manter")]
        Manter
        #endregion
    }
}

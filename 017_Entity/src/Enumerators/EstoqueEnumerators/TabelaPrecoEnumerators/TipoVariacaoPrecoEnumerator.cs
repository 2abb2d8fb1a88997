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
        Manter,
        #endregion
        [System.ComponentModel.Description("Acréscimo")] Aumento = Acrescimo,
        [System.ComponentModel.Description("")] Nenhum = None,
        [System.ComponentModel.Description("Acréscimo")] MarkupPorCusto = Acrescimo,
        [System.ComponentModel.Description("Desconto")] DescontoPorCusto = Desconto,
        [System.ComponentModel.Description("Manter")] MarkupPadrao = Manter,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Acréscimo")] Margem = Acrescimo,
        [System.ComponentModel.Description("Manter")] ValorFixo = Manter,
        [System.ComponentModel.Description("Manter")] POR_DIAS = Manter,
    }
}

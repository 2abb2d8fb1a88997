namespace Entity.Enumerators.EstoqueEnumerators.PromocaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipos de conflito de produtos.
    /// </summary>
    public enum TipoConflitoProdutoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Preco

        /// <summary>
        /// Preço.
        /// </summary>
        [Description("Preço")]
        Preco,

        #endregion

        #region Promocao

        /// <summary>
        /// Promoção.
        /// </summary>
        [Description("Promoção")]
        Promocao,

        #endregion
    }
}

namespace Entity.Enumerators.GourmetEnumerators
{
    /// <summary>
    /// Modo de abertura da comanda do gourmet.
    /// </summary>
    public enum ModoAberturaComandaEnumerator
    {
        #region None

        /// <summary>
        /// Nenhum.
        /// </summary>
        None,

        #endregion

        #region AbrirSemProduto

        /// <summary>
        /// Abrir a comanda sem inserir um produto.
        /// </summary>
        AbrirSemProduto,

        #endregion

        #region FecharSemProduto

        /// <summary>
        /// Fechar a comanda sem inserir um produto.
        /// </summary>
        FecharSemProduto,

        #endregion
        Abrir = AbrirSemProduto,
        Fechar = FecharSemProduto,
        // The names the Gourmet's callers use
        ADD_ITEM_IN_CARD = 3,
        APELIDO_CARD = 4,
        ComandaSemProdutos = ADD_ITEM_IN_CARD
    }
}

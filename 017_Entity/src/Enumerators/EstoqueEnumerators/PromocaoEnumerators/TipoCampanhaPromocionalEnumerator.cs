namespace Entity.Enumerators.EstoqueEnumerators.PromocaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerador de tipos de campanha promocional.
    /// </summary>
    public enum TipoCampanhaPromocionalEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region CampanhaPorProduto

        /// <summary>
        /// Campanha por produto.
        /// </summary>
        [Description("Por produto")]
        CampanhaPorProduto,

        #endregion

        #region CampanhaPorClasse

        /// <summary>
        /// Campanha por classe.
        /// </summary>
        [Description("Por classe")]
        CampanhaPorClasse,

        #endregion
        [System.ComponentModel.Description("Por produto")] Padrao = CampanhaPorProduto,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Por classe")] Classe = CampanhaPorClasse,
    }
}

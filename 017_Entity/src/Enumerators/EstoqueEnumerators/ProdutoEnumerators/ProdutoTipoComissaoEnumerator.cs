namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerador de tipo de comissão do produto.
    /// </summary>
    public enum ProdutoTipoComissaoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Fixa

        /// <summary>
        /// Fixa.
        /// </summary>
        [Description("Fixa")]
        Fixa,

        #endregion

        #region Variavel

        /// <summary>
        /// Variável.
        /// </summary>
        [Description("Variável")]
        Variavel,

        #endregion
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Fixa")] FIXA = Fixa,
        [System.ComponentModel.Description("Variável")] VARIAVEL = Variavel,
        [System.ComponentModel.Description("")] ParComissao = None,
    }
}

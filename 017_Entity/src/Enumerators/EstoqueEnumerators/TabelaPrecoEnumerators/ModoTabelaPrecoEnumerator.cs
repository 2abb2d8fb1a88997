namespace Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Modo da tabela de preço.
    /// </summary>
    public enum ModoTabelaPrecoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Padrao

        /// <summary>
        /// Padrão.
        /// </summary>
        [Description("Padrão")]
        Padrao,

        #endregion

        #region Calculado

        /// <summary>
        /// Calculado.
        /// </summary>
        [Description("Calculada")]
        Calculado,

        #endregion
        Simples = Padrao,
        [System.ComponentModel.Description("Calculada")] Calculada = Calculado,
        [System.ComponentModel.Description("")] Nenhum = None,
        // The names the Estoque screens use for the same values.
        Venda = Padrao,
        Preco_De_Venda = Padrao,
        GERENCIADOR = Calculado,
        PERCENTUAL = Calculado,
    }
}

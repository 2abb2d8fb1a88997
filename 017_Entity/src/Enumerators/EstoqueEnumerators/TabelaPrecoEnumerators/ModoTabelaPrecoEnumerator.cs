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
        [System.ComponentModel.Description("Padrão")] Simples = Padrao,
        [System.ComponentModel.Description("Calculada")] Calculada = Calculado,
        [System.ComponentModel.Description("")] Nenhum = None,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Padrão")] Venda = Padrao,
        [System.ComponentModel.Description("Padrão")] Preco_De_Venda = Padrao,
        // The repricing window's list: every mode (listByModoTabela filters only Simples and
        // Calculada); no description, so the mode combo leaves it out.
        [System.ComponentModel.Description("")] GERENCIADOR = 3,
        [System.ComponentModel.Description("Calculada")] PERCENTUAL = Calculado,
    }
}

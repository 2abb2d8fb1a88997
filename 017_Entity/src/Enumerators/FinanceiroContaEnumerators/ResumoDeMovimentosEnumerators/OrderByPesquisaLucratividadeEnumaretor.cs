namespace Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Order by para pesquisa de lucratividade.
    /// </summary>
    public enum OrderByPesquisaLucratividadeEnumaretor
    {
        // The names callers also use for these values.
        [Description("Lucro")]
        Lucratividade = Lucro,
        [Description("Qtde")]
        Quantidade = Qtde,
        [Description("Nome")]
        PRODUTO_ASCENDENTE = Nome,
        #region Lucro

        /// <summary>
        /// Lucro.
        /// </summary>
        [Description("Lucro")]
        Lucro = 0,

        #endregion

        #region Nome

        /// <summary>
        /// Nome.
        /// </summary>
        [Description("Nome")]
        Nome = 1,

        #endregion

        #region Qtde

        /// <summary>
        /// Qtde.
        /// </summary>
        [Description("Qtde")]
        Qtde = 2,

        #endregion

        #region Valor

        /// <summary>
        /// Valor.
        /// </summary>
        [Description("Valor")]
        Valor = 3,
        #endregion
    }
}

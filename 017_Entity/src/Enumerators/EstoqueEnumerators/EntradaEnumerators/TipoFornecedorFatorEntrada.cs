namespace Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Forma de entrada via fator.
    /// </summary>
    public enum TipoFornecedorFatorEntrada
    {
        #region None

        /// <summary>
        /// Nenhum.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region CustoUnitario

        /// <summary>
        /// Custo unitário.
        /// </summary>
        [Description("Custo unitário")]
        CustoUnitario = 1,

        #endregion

        #region CustoFinal

        /// <summary>
        /// Custo final.
        /// </summary>
        [Description("Custo final")]
        CustoFinal = 2,

        #endregion

        #region Quantidade

        /// <summary>
        /// Quantidade.
        /// </summary>
        [Description("Quantidade")]
        Quantidade = 3,

        #endregion
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Custo unitário")] VALOR_FIXO = CustoUnitario,
    }
}

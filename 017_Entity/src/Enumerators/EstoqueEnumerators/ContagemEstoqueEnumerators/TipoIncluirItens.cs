namespace Entity.Enumerators.EstoqueEnumerators.ContagemEstoqueEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo incluir itens.
    /// </summary>
    public enum TipoIncluirItens
    {
        #region Inativos

        /// <summary>
        /// Inativos.
        /// </summary>
        [Description("Inativos")]
        Inativos = 1,

        #endregion

        #region BloqueadoParaVenda

        /// <summary>
        /// Bloqueado para venda.
        /// </summary>
        [Description("Bloqueados para venda")]
        BloqueadoParaVenda = 2,

        #endregion
    }
}

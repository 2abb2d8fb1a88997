namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    /// <summary>
    /// Tipo de importacao de produto.
    /// </summary>
    public enum ProdutoImportTipo
    {
        /// <summary>
        /// Produto.
        /// </summary>
        Produto,

        /// <summary>
        /// Produto e estoque.
        /// </summary>
        Estoque,

        /// <summary>
        /// Produto e tabelas.
        /// </summary>
        Tabela
    }
}

namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ProdutoGradeEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de grade.
    /// </summary>
    public enum TipoGrade
    {
        #region Tamanho

        /// <summary>
        /// Tamanho.
        /// </summary>
        [Description("Tamanho")]
        Tamanho,

        #endregion

        #region Cor

        /// <summary>
        /// Cor.
        /// </summary>
        [Description("Cor")]
        Cor,

        #endregion

        // The grid axis the branch settings start with.
        [Description("Tamanho")]
        VERTICAL = Tamanho
    }
}

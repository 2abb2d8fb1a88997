namespace Entity.Enumerators.MenuFiscalEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerator que representa o tipo de alteração.
    /// </summary>
    public enum TipoAlteracaoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Alteracao

        /// <summary>
        /// Alteração.
        /// </summary>
        [Description("A")]
        Alteracao = 1,

        #endregion

        #region Exclusao

        /// <summary>
        /// Exclusão.
        /// </summary>
        [Description("E")]
        Exclusao = 2,

        #endregion

        #region Inclusao

        /// <summary>
        /// Inclusão.
        /// </summary>
        [Description("I")]
        Inclusao = 3,
        #endregion
    }
}

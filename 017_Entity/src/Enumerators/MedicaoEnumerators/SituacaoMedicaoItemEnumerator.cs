namespace Entity.Enumerators.MedicaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Situação de medição do item.
    /// </summary>
    public enum SituacaoMedicaoItemEnumerator
    {
        // The names callers also use for these values.
        [Description("D")]
        DEVOLVIDO = Devolvido,
        #region None

        /// <summary>
        /// Nenhum.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Pendente

        /// <summary>
        /// Pendente.
        /// </summary>
        [Description("P")]
        Pendente = 1,

        #endregion

        #region Devolvido

        /// <summary>
        /// Devolvido.
        /// </summary>
        [Description("D")]
        Devolvido = 2,

        #endregion
    }
}

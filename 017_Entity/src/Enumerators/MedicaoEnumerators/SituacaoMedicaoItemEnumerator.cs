namespace Entity.Enumerators.MedicaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Situação de medição do item.
    /// </summary>
    public enum SituacaoMedicaoItemEnumerator
    {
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

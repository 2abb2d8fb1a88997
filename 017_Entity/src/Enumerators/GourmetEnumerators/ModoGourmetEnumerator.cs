namespace Entity.Enumerators.GourmetEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerador de modo de operação do Gourmet.
    /// </summary>
    public enum ModoGourmetEnumerator
    {
        #region Gourmet

        /// <summary>
        /// Gourmet.
        /// </summary>
        [Description("Gourmet")]
        Gourmet = 2,

        #endregion

        #region Autoatendimento

        /// <summary>
        /// Autoatendimento.
        /// </summary>
        [Description("Autoatendimento")]
        Autoatendimento = 3,
        #endregion
        // The names the Gourmet's callers use
        [System.ComponentModel.Description("Autoatendimento")] AUTO_ATENDIMENTO = Autoatendimento
    }
}

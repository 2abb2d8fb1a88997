namespace Entity.Enumerators.GourmetDroidEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Ordem de busca dos movimentos.
    /// </summary>
    public enum OrdemBuscaMovimentoDroidEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Data

        /// <summary>
        /// Data.
        /// </summary>
        [Description("Data")]
        Data,

        #endregion

        #region Sequencial

        /// <summary>
        /// Sequencial.
        /// </summary>
        [Description("Sequência")]
        Sequencia,

        #endregion

        #region SerieNfce

        /// <summary>
        /// NFC-e.
        /// </summary>
        [Description("NFC-e/CF-e")]
        SerieNfce
        #endregion
    }
}

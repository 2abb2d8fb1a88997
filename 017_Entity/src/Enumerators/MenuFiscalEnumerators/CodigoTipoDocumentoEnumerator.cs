namespace Entity.Enumerators.MenuFiscalEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerator que representa o tipo de documento fiscal.
    /// </summary>
    public enum CodigoTipoDocumentoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Nfce

        /// <summary>
        /// Nota fiscal de consumidor eletrônica.
        /// </summary>
        [Description("NFC-e")]
        Nfce = 1,

        #endregion

        #region Nfe

        /// <summary>
        /// Nota fiscal eletrônica.
        /// </summary>
        [Description("NF-e")]
        Nfe = 2,

        #endregion

        #region OperacaoNaoTributavel

        /// <summary>
        /// Operação não tributável.
        /// </summary>
        [Description("Operação não tributável")]
        OperacaoNaoTributavel = 3,

        #endregion
    }
}

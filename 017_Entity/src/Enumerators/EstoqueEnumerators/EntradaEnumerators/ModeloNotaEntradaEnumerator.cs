namespace Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerador com os modelos de nota de entrada.
    /// </summary>
    public enum ModeloNotaEntradaEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Modelo1
        /// <summary>
        /// Modelo 1/1A.
        /// </summary>
        [Description("1/1A")]
        Modelo1 = 1,

        #endregion

        #region Nfe
        /// <summary>
        /// Modelo NF-e.
        /// </summary>
        [Description("NF-e")]
        Nfe = 55,

        #endregion

        #region Nfce
        /// <summary>
        /// Modelo NFC-e.
        /// </summary>
        [Description("NFC-e")]
        Nfce = 65,

        #endregion
        // The names the SPED and SINTEGRA code uses for the same values.
        [Description("NF-e")]
        NFe = Nfe,
        [Description("1/1A")]
        NotaFiscal = Modelo1,
        [Description("1/1A")]
        Nota_Fiscal_ECF = Modelo1,
    }
}

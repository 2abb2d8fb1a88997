namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de conta de recebto: carn ou boleto.
    /// </summary>
    public enum TipoContaEnumerator
    {
        #region Null

        /// <summary>
        /// Null.
        /// </summary>
        [Description("")]
        None = ' ',

        #endregion

        #region Boleto

        /// <summary>
        /// Boleto.
        /// </summary>
        [Description("Boleto")]
        Boleto = 'B',

        #endregion

        #region Carteira

        /// <summary>
        /// Carteira.
        /// </summary>
        [Description("Carteira")]
        Carteira = 'C',

        #endregion

        #region Carne

        /// <summary>
        /// Carnê.
        /// </summary>
        [Description("Carnê")]
        Carne = 'T',

        #endregion
        [System.ComponentModel.Description("Boleto")] BOLETO = Boleto,
    }
}

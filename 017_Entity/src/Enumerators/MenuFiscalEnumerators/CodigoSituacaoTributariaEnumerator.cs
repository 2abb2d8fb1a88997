namespace Entity.Enumerators.MenuFiscalEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Enumerator que representa o tipo de venda.
    /// </summary>
    public enum CodigoSituacaoTributariaEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Isento

        /// <summary>
        /// Isento.
        /// </summary>
        [Description("I")]
        Isento = 1,

        #endregion

        #region NaoTributado

        /// <summary>
        /// Não tributado.
        /// </summary>
        [Description("N")]
        NaoTributado = 2,

        #endregion

        #region SubstituicaoTributaria

        /// <summary>
        /// Substituição tributária.
        /// </summary>
        [Description("F")]
        SubstituicaoTributaria = 3,

        #endregion

        #region TributadoIcms

        /// <summary>
        /// Tributado por ICMS.
        /// </summary>
        [Description("T")]
        TributadoIcms = 4,

        #endregion

        #region TributadoIssqn

        /// <summary>
        /// Tributado por ISSQN.
        /// </summary>
        [Description("S")]
        TributadoIssqn = 5
        #endregion
    }
}

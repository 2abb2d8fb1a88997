namespace Entity.Enumerators.ManifestoDestinatarioEnumarators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de operacao.
    /// </summary>
    public enum TipoOperacaoMDeEnumerator
    {
        #region Entrada

        /// <summary>
        /// Entrada.
        /// </summary>
        [Description("Entrada")]
        Entrada = 0,

        #endregion

        #region Saida

        /// <summary>
        /// Saida.
        /// </summary>
        [Description("Saída")]
        Saida = 1
        #endregion
    }
}

namespace Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Filtro de data no resumo de movimentos.
    /// </summary>
    public enum ResumoTipoPesquisaDataMovimentoEnumerator
    {
        #region DataEfetivacao

        /// <summary>
        /// Data de efetivacão.
        /// </summary>
        [Description("Data efetivação")]
        DataEfetivacao = 0,

        #endregion

        #region DataMovimento

        /// <summary>
        /// Data de movimento.
        /// </summary>
        [Description("Data movimento")]
        DataMovimento = 1
        
        #endregion
    }
}

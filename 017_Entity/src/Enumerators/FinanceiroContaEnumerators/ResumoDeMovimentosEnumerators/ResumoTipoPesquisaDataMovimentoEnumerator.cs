namespace Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Filtro de data no resumo de movimentos.
    /// </summary>
    public enum ResumoTipoPesquisaDataMovimentoEnumerator
    {
        // The names callers also use for these values.
        [Description("Data efetivação")]
        EFETIVACAO = DataEfetivacao,
        [Description("Data efetivação")]
        EfetivacaoData = DataEfetivacao,
        [Description("Data efetivação")]
        efetivado_data = DataEfetivacao,
        [Description("Data movimento")]
        data_movimento = DataMovimento,
        [Description("Data movimento")]
        CADASTRO = DataMovimento,
        [Description("Data movimento")]
        DataEmissao = DataMovimento,
        // The posting date: its one caller (the monthly sales chart) reads the posting date
        // under this name and the movement date under DataEmissao.
        [Description("Data efetivação")]
        DataEnviado = DataEfetivacao,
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

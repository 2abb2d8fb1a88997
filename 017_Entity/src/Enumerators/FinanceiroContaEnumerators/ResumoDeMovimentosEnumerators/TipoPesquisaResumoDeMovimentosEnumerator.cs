namespace Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de pesquisa do resumo de movimentos.
    /// </summary>
    public enum TipoPesquisaResumoDeMovimentosEnumerator
    {
        // The names callers also use for these values.
        [Description("Dfe")]
        mFiscal = Dfe,
        [Description("Ticket")]
        mNaoFiscal = Ticket,
        #region Todos

        /// <summary>
        /// Todos.
        /// </summary>
        [Description("Todos")]
        Todos = 0,

        #endregion

        #region Dfe

        /// <summary>
        /// Apenas DFEs.
        /// </summary>
        [Description("Dfe")]
        Dfe = 1,

        #endregion

        #region Ticket

        /// <summary>
        /// Apenas não DFEs.
        /// </summary>
        [Description("Ticket")]
        Ticket = 2,
        #endregion
        [System.ComponentModel.Description("Dfe")] Fiscal = Dfe,
        [System.ComponentModel.Description("Ticket")] TicketPapel = Ticket
    }
}

namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de movimentação do caixa financeiro.
    /// </summary>
    public enum TipoMovimentacaoFinanceiroCaixaEnumerator
    {
        #region AberturaCaixa

        /// <summary>
        /// Abertura de caixa.
        /// </summary>
        [Description("Abertura de caixa")]
        AberturaCaixa = 0,

        #endregion

        #region MovimentacaoManual

        /// <summary>
        /// Movimentação manual.
        /// </summary>
        [Description("Movimentação manual")]
        MovimentacaoManual = 1,

        #endregion

        #region Venda

        /// <summary>
        /// Venda.
        /// </summary>
        [Description("Venda")]
        Venda = 2,

        #endregion

        #region FechamentoCaixa

        /// <summary>
        /// Fechamento de caixa.
        /// </summary>
        [Description("Fechamento de caixa")]
        FechamentoCaixa = 3,

        #endregion

        #region Recebimento

        /// <summary>
        /// Recebimento.
        /// </summary>
        [Description("Recebimento")]
        Recebimento = 4,

        #endregion

        #region TransferenciaSaida

        /// <summary>
        /// Transferência saída.
        /// </summary>
        [Description("Transferência saída")]
        TransferenciaSaida = 5,

        #endregion

        #region TransferenciaEntrada

        /// <summary>
        /// Transferência entrada.
        /// </summary>
        [Description("Transferência entrada")]
        TransferenciaEntrada = 6,

        #endregion

        #region Devolucao

        /// <summary>
        /// Devolução.
        /// </summary>
        [Description("Devolução")]
        Devolucao = 7,

        #endregion

        #region Compra

        /// <summary>
        /// Compra.
        /// </summary>
        [Description("Compra")]
        Compra = 8,

        #endregion

        #region Pagamento

        /// <summary>
        /// Pagamento.
        /// </summary>
        [Description("Pagamento")]
        Pagamento = 9,

        #endregion

        #region RecebimentoFechamento

        /// <summary>
        /// Recebimento fechamento.
        /// </summary>
        [Description("Recebimento fechamento")]
        RecebimentoFechamento = 10,

        #endregion

        #region Outros

        /// <summary>
        /// Outros.
        /// </summary>
        [Description("Outros")]
        Outros = 11
        #endregion
    }
}

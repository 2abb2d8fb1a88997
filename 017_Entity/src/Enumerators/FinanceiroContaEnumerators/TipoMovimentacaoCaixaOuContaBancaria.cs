namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    /// <summary>
    /// Tipo de movimentação do caixa por transferência.
    /// </summary>
    public enum TipoMovimentacaoCaixaOuContaBancaria
    {
        #region TransfereOutroCaixa

        /// <summary>
        /// Transfere para outro caixa.
        /// </summary>
        TransfereOutroCaixa = 0,

        #endregion

        #region TransfereContaBancaria

        /// <summary>
        /// Transfere para conta bancária.
        /// </summary>
        TransfereContaBancaria,
        #endregion
        CAIXA = TransfereOutroCaixa,
        CONTA_BANCARIA = TransfereContaBancaria
    }
}

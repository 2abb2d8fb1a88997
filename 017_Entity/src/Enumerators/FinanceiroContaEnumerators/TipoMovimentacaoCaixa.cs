namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    /// <summary>
    /// Tipo de movimentação de caixa.
    /// </summary>
    public enum TipoMovimentacaoCaixa
    {
        #region ApenasRetirada

        /// <summary>
        /// Apenas retirar.
        /// </summary>
        ApenasRetirada = 0,

        #endregion

        #region RetiraGeraContaPaga

        /// <summary>
        /// Retirada, gera conta de pagar.
        /// </summary>
        RetiraGeraContaPaga = 1,

        #endregion

        #region TransfereOutroCaixa

        /// <summary>
        /// Transfere para outro caixa.
        /// </summary>
        TransfereOutroCaixa = 2,

        #endregion

        #region TransfereContaBancaria

        /// <summary>
        /// Transfere para conta bancária.
        /// </summary>
        TransfereContaBancaria = 3,
        #endregion
        Pagar_Conta = RetiraGeraContaPaga,
        Transferencia_Para_Caixa = TransfereOutroCaixa,
        Transferencia_Para_Conta_Bancaria = TransfereContaBancaria
    }
}

namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    /// <summary>
    /// Enumerator que informa se vai gerar um crédito ou débito na movimentação do caixa.
    /// </summary>
    public enum TipoMovimentacaoCaixaDinheiro
    {
        #region Credito

        /// <summary>
        /// Crédito.
        /// </summary>
        Credito = 0,

        #endregion

        #region Debito

        /// <summary>
        /// Débito.
        /// </summary>
        Debito = 1
        #endregion
    }
}

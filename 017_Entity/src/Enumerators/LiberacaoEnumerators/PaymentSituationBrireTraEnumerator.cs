namespace Entity.Enumerators.LiberacaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Situação de pagamento no Briretra.
    /// </summary>
    public enum PaymentSituationBrireTraEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Pending

        /// <summary>
        /// Pendente.
        /// </summary>
        [Description("PENDING")]
        Pending = 1,

        #endregion

        #region Received

        /// <summary>
        /// Recebido.
        /// </summary>
        [Description("RECEIVED")]
        Received = 2,

        #endregion

        #region Confirmed

        /// <summary>
        /// Confirmado.
        /// </summary>
        [Description("CONFIRMED")]
        Confirmed = 3,

        #endregion

        #region Overdue

        /// <summary>
        /// Vencido.
        /// </summary>
        [Description("OVERDUE")]
        Overdue = 4,

        #endregion

        #region Refunded

        /// <summary>
        /// Devolvido.
        /// </summary>
        [Description("REFUNDED")]
        Refunded = 5,

        #endregion

        #region ReceivedInCash

        /// <summary>
        /// Recebido em dinheiro.
        /// </summary>
        [Description("RECEIVED_IN_CASH")]
        ReceivedInCash = 6,

        #endregion

        #region RefundRequested

        /// <summary>
        /// Devolução solicitada.
        /// </summary>
        [Description("REFUND_REQUESTED")]
        RefundRequested = 7,

        #endregion

        #region ChargebackRequested

        /// <summary>
        /// Chargeback solicitado.
        /// </summary>
        [Description("CHARGEBACK_REQUESTED")]
        ChargebackRequested = 8,

        #endregion

        #region ChargebackDispute

        /// <summary>
        /// Disputa de chargeback.
        /// </summary>
        [Description("CHARGEBACK_DISPUTE")]
        ChargebackDispute = 9,

        #endregion

        #region AwaitingChargebackReversal

        /// <summary>
        /// Aguardando reembolso do chargeback.
        /// </summary>
        [Description("AWAITING_CHARGEBACK_REVERSAL")]
        AwaitingChargebackReversal = 10,

        #endregion

        #region DunningRequested

        /// <summary>
        /// Solicitação de negociação.
        /// </summary>
        [Description("DUNNING_REQUESTED")]
        DunningRequested = 11,

        #endregion

        #region DunningReceived

        /// <summary>
        /// Negociação aceita.
        /// </summary>
        [Description("DUNNING_RECEIVED")]
        DunningReceived = 12,

        #endregion

        #region AwaitingRiskAnalysis

        /// <summary>
        /// Aguardando análise de risco.
        /// </summary>
        [Description("AWAITING_RISK_ANALYSIS")]
        AwaitingRiskAnalysis = 13
        #endregion
    }
}

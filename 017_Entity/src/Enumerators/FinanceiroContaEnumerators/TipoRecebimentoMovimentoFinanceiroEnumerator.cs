namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de recebimento referente ao campo AICMS no financeiroMovimento.
    /// </summary>
    public enum TipoRecebimentoMovimentoFinanceiroEnumerator
    {
        // The names callers also use for these values.
        [Description("Cheque")]
        SCR_Cheque = Cheque,
        [Description("Dinheiro")]
        SCR_Dinheiro = Dinheiro,
        [Description("Outro")]
        SCR_Outros = Outro,
        [Description("Parcelamento")]
        SCR_Boleto = Parcelamento,
        [Description("Parcelamento")]
        SCR_Crediario = Parcelamento,
        #region Dinheiro

        /// <summary>
        /// Dinheiro.
        /// </summary>
        [Description("Dinheiro")]
        Dinheiro = 0,

        #endregion

        #region Cheque

        /// <summary>
        /// Cheque.
        /// </summary>
        [Description("Cheque")]
        Cheque = 1,

        #endregion

        #region Cartao

        /// <summary>
        /// Cartão.
        /// </summary>
        [Description("Cartão")]
        Cartao = 2,

        #endregion

        #region Parcelamento

        /// <summary>
        /// Parcelamento.
        /// </summary>
        [Description("Parcelamento")]
        Parcelamento = 3,

        #endregion

        #region Troco

        /// <summary>
        /// Troco.
        /// </summary>
        [Description("Troco")]
        Troco = 4,

        #endregion

        #region Outro

        /// <summary>
        /// Outro.
        /// </summary>
        [Description("Outro")]
        Outro = 5,

        #endregion

        #region ContaBancaria

        /// <summary>
        /// Conta bancária.
        /// </summary>
        [Description("Conta bancária")]
        ContaBancaria = 6,

        #endregion

        #region DepositoBancario

        /// <summary>
        /// Depósito bancário.
        /// </summary>
        [Description("Depósito bancário")]
        DepositoBancario = 7,

        #endregion

        #region CreditoGerado

        /// <summary>
        /// Gerado o crédito.
        /// </summary>
        [Description("Gerado crédito")]
        GeradoCredito = 8,

        #endregion

        #region CreditoUsado

        /// <summary>
        /// Usado o crédito.
        /// </summary>
        [Description("Crédito")]
        UsadoCredito = 9,

        #endregion

        #region CreditoTroca

        /// <summary>
        /// Utilizado o crédito na troca.
        /// </summary>
        [Description("Crédito de troca")]
        CreditoTroca = 10,

        #endregion

        #region CreditoDevolucao

        /// <summary>
        /// Utilizado o crédito em devolução.
        /// </summary>
        [Description("Crédito de devolução")]
        CreditoDevolucao = 11,

        #endregion

        #region ContaPagar

        /// <summary>
        /// Conta a pagar.
        /// </summary>
        [Description("Conta a pagar")]
        ContaPagar = 12,

        #endregion

        #region TrocoEntrada

        /// <summary>
        /// Troco dinheiro em entrada.
        /// </summary>
        [Description("Troco entrada")]
        TrocoEntrada = 13,
        #endregion

        #region DinheiroEntrada

        /// <summary>
        /// Dinheiro em entrada.
        /// </summary>
        [Description("Dinheiro entrada")]
        DinheiroEntrada = 14,
        #endregion

        #region Pix

        /// <summary>
        /// Pix.
        /// </summary>
        [Description("Pix")]
        Pix = 15,

        #endregion

        #region CreditoGeradoTrocaMaior
        /// <summary>
        /// Crédito gerado devido a troca menor ou igual a compra.
        /// </summary>
        [Description("Crédito troca maior")]
        CreditoGeradoTrocaMaior = 16,

        #endregion
    }
}

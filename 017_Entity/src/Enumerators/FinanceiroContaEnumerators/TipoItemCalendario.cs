namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo do item da lista de calendário.
    /// </summary>
    public enum TipoItemCalendario
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Receber

        /// <summary>
        /// Receber.
        /// </summary>
        [Description("R")]
        Receber = 1,

        #endregion

        #region Pagar

        /// <summary>
        /// Pagar.
        /// </summary>
        [Description("P")]
        Pagar = 2,

        #endregion

        #region Lucro

        /// <summary>
        /// Lucro.
        /// </summary>
        [Description("Lucro")]
        Lucro = 3,

        #endregion

        #region TicketMedio

        /// <summary>
        /// Tick m.
        /// </summary>
        [Description("Tick.M.")]
        TicketMedio = 4,

        #endregion

        #region Quantidade

        /// <summary>
        /// Qtde.
        /// </summary>
        [Description("Qtde")]
        Quantidade = 5,
        #endregion
        [Description("R")] receber = Receber,
        [Description("P")] pagar = Pagar,
        [Description("Tick.M.")] TicketMedioValor = TicketMedio,
        [Description("Qtde")] TicketMedioQuantidade = Quantidade,
        [Description("Valor")] ValorNota = 6
    }
}

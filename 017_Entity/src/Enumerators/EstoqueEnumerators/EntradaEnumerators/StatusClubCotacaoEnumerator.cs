namespace Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Status club de cotação.
    /// </summary>
    public enum StatusClubCotacaoEnumerator
    {

        #region EmDigitacao

        /// <summary>
        /// Em digitação.
        /// </summary>
        [Description("Em digitação")]
        EmDigitacao = 1,

        #endregion

        #region NaoDigitada

        /// <summary>
        /// Não digitada.
        /// </summary>
        [Description("Não digitada")]
        NaoDigitada = 7,

        #endregion

        #region PedidoGerado

        /// <summary>
        /// Pedido gerado.
        /// </summary>
        [Description("Pedido gerado")]
        PedidoGerado = 4,

        #endregion

        #region EnviadoParaCentral

        /// <summary>
        /// Enviado para central.
        /// </summary>
        [Description("Enviado para central")]
        EnviadoParaCentral = 8,

        #endregion

        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Aberta

        /// <summary>
        /// Aberta.
        /// </summary>
        [Description("Aberta")]
        Aberta = 100
        #endregion
    }
}

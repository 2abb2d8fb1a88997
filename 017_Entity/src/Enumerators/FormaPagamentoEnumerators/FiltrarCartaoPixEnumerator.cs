namespace Entity.Enumerators.FormaPagamentoEnumerators
{
    /// <summary>
    /// Enumerator para filtrar campos de pix e cartão.
    /// </summary>
    public enum FiltrarCartaoPixEnumerator
    {
        /// <summary>
        /// Todos.
        /// </summary>
        None,

        /// <summary>
        /// Mostra apenas cartões com cpf ou cnpj.
        /// </summary>
        OnlyCartao,

        /// <summary>
        /// Mostrar apenas com pix.
        /// </summary>
        OnlyPix,

        /// <summary>
        /// Mostrar apenas com pixSaque.
        /// </summary>
        OnlyPixSaque,

        /// <summary>
        /// Mostrar apenas pix e cartão.
        /// </summary>
        CartaoAndPix,
        NONE = None,
        CARTAO = OnlyCartao,
        PIX = OnlyPix,
        QRCODE_PIX_SAQUE = OnlyPixSaque,
        QRCODE_TROCO = CartaoAndPix,
        NaoFiltrar = None,
        Todos = None,
        // The names the Gourmet's callers use
        FILTRAR_CARTAO_PIX = CartaoAndPix,
        // The name the PDV's Pix withdrawal uses: methods paid at once, card and Pix.
        AVISTA = CartaoAndPix
    }
}

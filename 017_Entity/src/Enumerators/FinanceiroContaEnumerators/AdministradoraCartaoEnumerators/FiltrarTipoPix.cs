namespace Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators
{
    /// <summary>
    /// Filtra tipo de Pix para comboBox.
    /// </summary>
    public enum FiltrarTipoPix
    {
        /// <summary>
        /// Todos.
        /// </summary>
        None,

        /// <summary>
        /// Com Pix.
        /// </summary>
        ComPix,

        /// <summary>
        /// Sem Pix.
        /// </summary>
        SemPix,
        Todos = None,
        Sim = ComPix,
        NORMAL = None,
        PIX = ComPix,
        CARTAO = SemPix,
        TODOS = None,
        Sem = SemPix,
        Somente = ComPix,
        SomentePix = ComPix,
        Todas = None,
        FiltrarSomenteSemTipoPix = SemPix,
        NaoFiltrar = None,
        SomenteTipoPix = ComPix,
        PIX_NAO_PERMITIDO = SemPix,
        PIX_PERMITIDO = ComPix,
        Nao_Filtrar = None,
        Ignorar = None,
        // The names the Gourmet's callers use
        APENAS_ENTRADA = ComPix,
    }
}

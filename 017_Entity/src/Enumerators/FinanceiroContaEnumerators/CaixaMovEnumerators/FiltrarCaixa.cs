namespace Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators
{
    /// <summary>
    /// Filtrar caixa.
    /// </summary>
    public enum FiltrarCaixa
    {
        // The names callers also use for these values.
        MostrarTodosCaixasDasFiliais = Ambos,
        NOTFILTER = Ambos,
        Padrao = CaixaMibevio,
        Sim = CaixaMibevio,
        Todos = Ambos,
        Exceto_Filial_E_Caixa = Ambos,
        Aberto = CaixaMibevio,
        PDV = CaixaMibevio,
        CaixaDoPdv = CaixaMibevio,
        Filial = CaixaMibevio,
        ListSozinho = CaixaMibevio,
        POR_SUBCONTA = CaixaMibevio,
        UTILIZA_DATA_ATUAL = CaixaMibevio,
        #region Ambos

        /// <summary>
        /// Ambos.
        /// </summary>
        Ambos = 0,

        #endregion

        #region CaixaMibevio

        /// <summary>
        /// Caixa de uso exclusivo do MibeVio.
        /// </summary>
        CaixaMibevio = 1,

        #endregion

        #region CaixaWeb

        /// <summary>
        /// Caixa de uso exclusivo do Web.
        /// </summary>
        CaixaWeb = 2,
        #endregion
        ApenasCaixasDosFuncionarios = CaixaMibevio
    }
}

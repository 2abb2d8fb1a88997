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
        // The names the Gourmet's callers use
        TODOS = Todos
    }
}

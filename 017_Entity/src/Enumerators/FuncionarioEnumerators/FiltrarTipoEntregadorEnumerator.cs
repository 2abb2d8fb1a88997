namespace Entity.Enumerators.FuncionarioEnumerators
{
    /// <summary>
    /// Filtra tipo de entregador para comboBox.
    /// </summary>
    public enum FiltrarTipoEntregadorEnumerator
    {
        /// <summary>
        /// Todos.
        /// </summary>
        None,

        /// <summary>
        /// Com entregador.
        /// </summary>
        ComEntregador,

        /// <summary>
        /// Sem entregador.
        /// </summary>
        SemEntregador,
        Nenhum = None,
        Sim = ComEntregador
    }
}

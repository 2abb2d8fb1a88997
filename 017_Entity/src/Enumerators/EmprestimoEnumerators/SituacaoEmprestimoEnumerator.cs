namespace Entity.Enumerators.EmprestimoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// The loan settlements a search lists: all of them (0, the search's unset value), the open
    /// ones (not yet posted) or the complete ones (posted).
    /// </summary>
    public enum SituacaoEmprestimoEnumerator
    {
        [Description("Todos")]
        TODOS = 0,
        [Description("Aberto")]
        ABERTO = 1,
        [Description("Completo")]
        COMPLETO = 2
    }
}

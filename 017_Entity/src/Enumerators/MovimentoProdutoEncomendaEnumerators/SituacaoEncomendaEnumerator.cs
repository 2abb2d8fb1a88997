using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEncomendaEnumerators
{
    /// <summary>
    /// The numeric values are what gets stored, so existing members must not be renumbered.
    /// </summary>
    public enum SituacaoEncomendaEnumerator
    {
        [Description("")]
        None = 0,
        [Description("Pendente")]
        Pendente = 1,
        [Description("Entregue")]
        Entregue = 2,
        [Description("Cancelado")]
        Cancelado = 3
    }
}

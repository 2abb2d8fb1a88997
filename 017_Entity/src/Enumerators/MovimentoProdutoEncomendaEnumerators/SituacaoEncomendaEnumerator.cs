/*
 * Order states from None (0) to Cancelado (3). CANCELADO, ENTREGUE and SEM_STATUS are second names
 * for 3, 2 and 1, with the same Description.
 */
using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEncomendaEnumerators
{
    public enum SituacaoEncomendaEnumerator
    {
        // The names callers also use for these values.
        [Description("Cancelado")]
        CANCELADO = Cancelado,
        [Description("Entregue")]
        ENTREGUE = Entregue,
        /// <summary>
        /// SEM_STATUS is 1, so it compares equal to Pendente.
        /// </summary>
        [Description("Pendente")]
        SEM_STATUS = Pendente,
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

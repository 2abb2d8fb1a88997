/*
 * Delivery types numbered 0 to 4. Every other member is a second name for one of them, so the enum
 * holds only five distinct values.
 */
using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEncomendaEnumerators
{
    public enum TipoEntregaEnumerator
    {
        // The names callers also use for these values.
        [Description("Encomenda - entrega")]
        Entrega_Futura = EncomendaEntrega,
        [Description("")]
        NaoDefinido = None,
        [Description("Entrega")]
        Venda = Entrega,
        [Description("Retirada")]
        Disponibilidade_Estoque = Retirada,
        [Description("")]
        None = 0,
        [Description("Entrega")]
        Entrega = 1,
        [Description("Retirada")]
        Retirada = 2,
        [Description("Encomenda - entrega")]
        EncomendaEntrega = 3,
        [Description("Encomenda - retirada")]
        EncomendaRetirada = 4,
        /// <summary>
        /// ENTREGA_IMEDIATA, Entrega_Terceiro and Acerto_Venda, like Venda, all equal Entrega (1),
        /// so a switch cannot list two of them as separate cases.
        /// </summary>
        [System.ComponentModel.Description("Entrega")] ENTREGA_IMEDIATA = Entrega,
        [System.ComponentModel.Description("Retirada")] RETIRADA_LOJA = Retirada,
        [System.ComponentModel.Description("Entrega")] Entrega_Terceiro = Entrega,
        [System.ComponentModel.Description("Entrega")] Acerto_Venda = Entrega

    }
}

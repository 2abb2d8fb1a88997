namespace BLL
{
    /// <summary>
    /// Why an item is sent to its printing area (and to the kitchen monitor): a new item, a
    /// reprint, a cancellation, an item put on hold to be produced later, or every item of the
    /// order.
    /// </summary>
    public enum TIPO_IMPRESSAO_ITEM
    {
        NOVO,
        REIMPRESSAO,
        CANCELAMENTO,
        Deixar_Produzir,
        IMPRIMIR_TODOS_ITENS,
        Reimpresso = REIMPRESSAO
    }
}

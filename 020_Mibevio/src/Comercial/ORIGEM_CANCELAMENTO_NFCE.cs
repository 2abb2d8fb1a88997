namespace MibeVio.Comercial
{
    /// <summary>
    /// Screen that started a cancellation/desefetivation of a sale (Gourmet's Venda_RapidaUI
    /// picks the movement from it: the open sale, the sales search selection or the sales list).
    /// </summary>
    public enum ORIGEM_CANCELAMENTO_NFCE
    {
        GOURMET = 1,
        BUSCAR_VENDAS = 2,
        VENDAS = 3
    }
}

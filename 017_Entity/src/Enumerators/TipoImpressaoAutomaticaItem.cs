using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>
    /// When an item is printed or launched. Values start at 1, and 0 means unset.
    /// </summary>
    public enum TipoImpressaoAutomaticaItem 
    {
        // The names callers also use for these values.
        [Description("Ao incluir o item")]
        Normal = AoIncluirItem,
        [Description("Não imprimir/lançar")]
        NaoImprimir = 1,

        [Description("Ao incluir o item")]
        AoIncluirItem = 2,

        [Description("Ao fechar pedido ou sair da mesa")]
        AoFecharPedido = 3,
        // The names the Gourmet's callers use
        [System.ComponentModel.Description("Ao fechar pedido ou sair da mesa")] IMPRIME_COZINHA_BALCAO_LANCA_KDS_61 = AoFecharPedido,
        // The names the PDV's callers use
        [System.ComponentModel.Description("Ao incluir o item")] LANCAR_ITEM_TRANCAR_TELA = AoIncluirItem,
        [System.ComponentModel.Description("Ao fechar pedido ou sair da mesa")] FECHAR_TELA = AoFecharPedido
    }
}

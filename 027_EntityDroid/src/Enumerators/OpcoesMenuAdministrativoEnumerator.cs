/*
 * Administrative menu choices numbered 1 to 6, each Description carrying the "- " prefix that
 * appears in the listed menu text.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum OpcoesMenuAdministrativoEnumerator
    {
        [Description("- Abrir Caixa")]
        AbrirCaixa = 1,
        [Description("- Fechar Caixa")]
        FecharCaixa = 2,
        [Description("- Buscar Movimentos")]
        BuscarMovimentos = 3,
        [Description("- Menu Administrativo POS")]
        MenuAdministrativoPos = 4,
        [Description("- Comanda vazia")]
        ComandaVazia = 5,
        [Description("- Ler QR Code pedido")]
        LerQrCodePedido = 6,
    }
}

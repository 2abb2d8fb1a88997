/*
 * Terminal admin menu choices for reprinting the last merchant or customer receipt, numbered 1 and
 * 2.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.PagBankPosEnumerators
{
    public enum OpcoesMenuAdministrativoPagBankEnumerator
    {
        [Description("- Imprimir última via do estabelecimento")]
        ViaEstabelecimento = 1,
        [Description("- Imprimir última via do cliente")]
        ViaCliente = 2
    }
}

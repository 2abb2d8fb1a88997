/*
 * Terminal behaviours whose Description texts are the same host strings held in
 * StoneMessageConstant.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum ComportamentoStonePosEnumerator
    {
        [Description("pay-response")]
        Pagamento, 
        [Description("cancel")]
        Cancelamento,
        [Description("print")]
        Impressao,
        [Description("reprint")]
        Reimpressao
    }
}

/*
 * Payment forms with implicit values 0 to 3 and lowercase Description keys.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum FormaDePagamentoStonePosEnumerator
    {
        [Description("debit")]
        Debito,
        [Description("credit")]
        Credito, 
        [Description("voucher")]
        Voucher, 
        [Description("pix")]
        Pix
    }
}

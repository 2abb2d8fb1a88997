/*
 * Payment form types where Description holds a one-letter code; values are implicit, from 0
 * upward.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum TipoFormaPagamentoEnumerator
    {
        /// <summary>
        /// None has no Description and is the default 0 value; Dinheiro is 1 and Pix is 8.
        /// </summary>
        None,
        [Description("D")]
        Dinheiro,
        [Description("T")]
        Cartao,
        [Description("C")]
        Cheque,
        [Description("P")]
        Parcelado,
        [Description("L")]
        CreditoCliente,
        [Description("O")]
        Outros,
        [Description("I")]
        ContaBancaria,
        [Description("X")]
        Pix,
    }
}

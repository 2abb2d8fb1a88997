using System.ComponentModel;

namespace ApiStonePos.Enums
{
    /// <summary>
    /// How an order sent to the POS is closed; the Description is the status sent.
    /// </summary>
    public enum StatusPedidoStoneEnumerator
    {
        [Description("paid")]
        CONFIRMADO = 1,
        [Description("canceled")]
        CANCELADO = 2,
        [Description("failed")]
        IGNORADO = 3
    }

    /// <summary>
    /// The payment the POS is set up to take; the Description is the type sent.
    /// </summary>
    public enum FormaDePagamentoStoneEnumerator
    {
        [Description("Credit")]
        CARTAO_CREDITO = 1,
        [Description("Debit")]
        CARTAO_DEBITO = 2,
        [Description("Voucher")]
        VOUCHER_REFEICAO = 3,
        [Description("Pix")]
        PIX = 4
    }
}

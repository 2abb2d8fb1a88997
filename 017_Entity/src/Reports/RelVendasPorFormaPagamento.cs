using System;

namespace Entity.Reports
{
    /// <summary>
    /// A payment method in the sales by payment method report: how many sales it received and the
    /// value it received (change not taken off).
    /// </summary>
    [Serializable]
    public class RelVendasPorFormaPagamento
    {
        public string FormaPagamento { get; set; }
        public int QtdeVendas { get; set; }
        public decimal Valor { get; set; }

        public RelVendasPorFormaPagamento()
        {
            FormaPagamento = string.Empty;
        }
    }
}

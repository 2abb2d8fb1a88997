using System;

namespace Entity.Reports
{
    /// <summary>
    /// One day (or one sale) of the sales by receipt report: what was received in each form of
    /// payment, the change given and the sale total.
    /// </summary>
    [Serializable]
    public class RelVendasPorRecebimentoDiario
    {
        public DateTime Data { get; set; }
        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal Cartao { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal Parcelado { get; set; }
        public decimal Troco { get; set; }
        public decimal ContaBancaria { get; set; }
        public decimal Outro { get; set; }
        public decimal movTotalFinal { get; set; }
        public decimal Pix { get; set; }
        public decimal Credito { get; set; }
        public decimal Entrada_Dinheiro { get; set; }
        public decimal ContaPagar { get; set; }
        public decimal TrocoEntrada { get; set; }
        public decimal Credito_Troca { get; set; }
        public decimal ContaBancariaEntrada { get; set; }
        public decimal Credito_Devolucao { get; set; }

        /// <summary>
        /// Cash net of the change given back.
        /// </summary>
        public decimal getDinheiro => Dinheiro - Troco;

        /// <summary>
        /// The forms that the report does not show on their own: other forms, store credit, bank
        /// account and the credits of exchanges and returns.
        /// </summary>
        public decimal getOutros => Outro + Credito + ContaBancaria + Credito_Troca + Credito_Devolucao;

        /// <summary>Net cash, cheque, credit and debit cards, instalments and pix; the others are left out.</summary>
        public decimal SubTotal => getDinheiro + Cheque + Cartao + CartaoDebito + Parcelado + Pix;

        /// <summary>The day's total: the sub total and the others.</summary>
        public decimal Total_Dia => SubTotal + getOutros;
        public string Tipo__Operacao { get; set; }
        public Caixa Caixa { get; set; }

        public RelVendasPorRecebimentoDiario()
        {
            Data = Util.Tool.getDefaultDateTime();
            Tipo__Operacao = string.Empty;
            Caixa = new Caixa();
        }
    }
}

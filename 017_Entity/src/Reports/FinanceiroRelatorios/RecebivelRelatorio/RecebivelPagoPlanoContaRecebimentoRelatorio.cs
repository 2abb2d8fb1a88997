/*
 * Receipts per day and account plan, split by payment means. The getters combine the parts into
 * totals.
 */
using System;

namespace Entity.Reports.FinanceiroRelatorios.RecebivelRelatorio
{
    public class RecebivelPagoPlanoContaRecebimentoRelatorio
    {
        public DateTime Data { get; set; }

        public int PlanoConta__Codigo { get; set; }
        public string PlanoConta__Nome { get; set; }

        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal CartaoCredito { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal ParceladoBoleto { get; set; }
        public decimal ParceladoCarne { get; set; }
        public decimal ParceladoCarteira { get; set; }
        public decimal Pix { get; set; }
        public decimal Outro { get; set; }
        public decimal Troco { get; set; }

        /// <summary>
        /// Sum of the three installment kinds, e.g. 10 + 20 + 30 gives 60.
        /// </summary>
        public decimal Parcelado
        {
            get => ParceladoBoleto + ParceladoCarne + ParceladoCarteira;
        }
        /// <summary>
        /// Cash net of change, e.g. 100 received with 20 change gives 80.
        /// </summary>
        public decimal getDinheiro
        {
            get => Dinheiro - Troco;
        }
        /// <summary>
        /// Uses net cash and leaves out Outro. For example, net cash 80 plus 50 in card and 0
        /// elsewhere gives 130.
        /// </summary>
        public decimal SubTotal
        {
            get => getDinheiro + Cheque + CartaoCredito + CartaoDebito + Parcelado + Pix;
        }
        /// <summary>
        /// Adds Outro on top of SubTotal, e.g. 130 + 10 gives 140.
        /// </summary>
        public decimal Total_Dia
        {
            get => SubTotal + Outro;
        }
    }
}

/*
 * One installment option with count, total and the texts for the first and remaining installments;
 * the helper methods format these for display and classify the option.
 */
using EntityDroid.Util;
using System;

namespace EntityDroid
{
    public class FormaPagamentoParcelaDroid
    {
        public Guid Ide { get; set; }
        public int Parcela { get; set; }
        public string TotalFormat { get; set; }
        public decimal ValorTotal { get; set; }
        public string DemaisParcela { get; set; }
        public string PrimeiraParcela { get; set; }

        public FormaPagamentoParcelaDroid()
        {
            this.Ide = Guid.Empty;
            this.Parcela = 0;
            this.ValorTotal = 0;
            this.PrimeiraParcela = this.TotalFormat = this.DemaisParcela = string.Empty;
        }

        /// <summary>
        /// Empty PrimeiraParcela yields DemaisParcela alone; otherwise both are joined, e.g.
        /// "100,00" and "90,00" give "100,00 / 90,00".
        /// </summary>
        public string getDescricaoParcelaFormat()
            => this.PrimeiraParcela.isEmpty() ? this.DemaisParcela : this.PrimeiraParcela + " / " + this.DemaisParcela;
        public string getParcelaFormat()
            => string.Format("{0}x", this.Parcela);
        public string getTotalFormat()
            => "R$ " + this.TotalFormat;
        /// <summary>
        /// Parcela 0 or 1 counts as a single payment, 2 and above as installments, and a negative
        /// count also counts as single.
        /// </summary>
        public bool isPagamentoAvista()
            => this.Parcela < 2;
        public bool isNotPagamentoAvista()
            => !this.isPagamentoAvista();
    }
}

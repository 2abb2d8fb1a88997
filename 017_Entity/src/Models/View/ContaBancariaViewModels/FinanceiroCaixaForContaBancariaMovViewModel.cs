/*
 * Carries one cash register's amounts, split by payment kind, for a bank account movement, and
 * derives totals from them. The constructor zeroes every amount and clears the text fields, so the
 * totals are 0.00 until amounts are set. getTotalLinha sums all kinds, taking the three
 * installment kinds together through ParceladoTotal. getTotalLinhaAwaysPositivo returns the
 * absolute value of that sum.
 */
using System;

namespace Entity.Models.View.ContaBancariaViewModels
{
    public class FinanceiroCaixaForContaBancariaMovViewModel
    {
        public Guid ContaBancariaMov__Ide { get; set; }
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public int Caixa__Codigo { get; set; }
        public string CaixaNome { get; set; }
        public string Descricao { get; set; }

        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal CartaoCredito { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal ParcelamentoBoleto { get; set; }
        public decimal ParcelamentoCarne { get; set; }
        public decimal ParcelamentoCarteira { get; set; }
        public decimal Pix { get; set; }
        public decimal Outros { get; set; }

        public FinanceiroCaixaForContaBancariaMovViewModel()
        {
            ContaBancariaMov__Ide = Ide = Guid.Empty;
            Filial__Codigo = 0;
            CaixaNome = Descricao = string.Empty;
            Dinheiro = Cheque = CartaoCredito = CartaoDebito = ParcelamentoBoleto
                     = ParcelamentoCarne = ParcelamentoCarteira = Pix = Outros = 0.00M;
        }

        /// <summary>
        /// Groups the boleto, carnê and carteira installment amounts so getTotalLinha counts each
        /// of them once.
        /// </summary>
        public decimal ParceladoTotal
        {
            get => this.ParcelamentoBoleto + this.ParcelamentoCarne + this.ParcelamentoCarteira;
        }

        /// <summary>
        /// Flips the sign of a negative total, so a line total of -150.00 becomes 150.00 and 150.00
        /// stays as is. It reads getTotalLinha up to twice, recomputing the sum each time.
        /// </summary>
        public decimal getTotalLinhaAwaysPositivo
        {
            get => getTotalLinha < 0.00M ? getTotalLinha * -1.00M : getTotalLinha;
        }

        /// <summary>
        /// Adds every payment amount. For example, Dinheiro 100.00, Pix 50.00 and
        /// ParcelamentoBoleto 30.00 give 180.00; refunds entered as negatives can make the result
        /// negative.
        /// </summary>
        public decimal getTotalLinha
        {
            get => Dinheiro + Cheque + CartaoCredito + CartaoDebito + ParceladoTotal + Pix + Outros;
        }
    }
}

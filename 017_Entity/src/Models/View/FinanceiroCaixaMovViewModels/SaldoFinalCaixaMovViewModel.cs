/*
 * Holds the closing totals of a cash movement for each payment kind, adds them into a final
 * balance and copies them into a Financeiro_Caixa.
 */
namespace Entity.Models.View.FinanceiroCaixaMovViewModels
{
    public class SaldoFinalCaixaMovViewModel
    {
        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal Cartao { get; set; }
        public decimal Cartao_Credito { get; set; }
        public decimal Cartao_Debito { get; set; }
        public decimal Parcelamento_Boleto { get; set; }
        public decimal Parcelamento_Carne { get; set; }
        public decimal Parcelamento_Carteira { get; set; }
        public decimal Outros { get; set; }
        public decimal Troco { get; set; }
        public decimal Pix { get; set; }
        public decimal CartaoVoucher { get; set; }
        public decimal ContaBancaria { get; set; }

        /// <summary>
        /// Adds eleven fields and leaves out Cartao and Troco, so Dinheiro 100, Cartao_Credito 50,
        /// Cartao 50 and Troco 10 give 150.
        /// </summary>
        public decimal SaldoFinal() => Dinheiro + Cheque + Cartao_Credito + Cartao_Debito + Parcelamento_Boleto + Parcelamento_Carne + Parcelamento_Carteira + Pix + Outros + CartaoVoucher + ContaBancaria;

        /// <summary>
        /// Sum of the three Parcelamento fields; for example, 10 + 20 + 30 gives 60.
        /// </summary>
        public decimal ParceladoTotal() => Parcelamento_Boleto + Parcelamento_Carne + Parcelamento_Carteira;

        /// <summary>
        /// Copies each field one to one and fills Saldo_Final from SaldoFinal() at call time, so
        /// later changes to this object don't reach the returned one.
        /// </summary>
        public Financeiro_Caixa toFinanceiroCaixa() => new Financeiro_Caixa() {
            Dinheiro = Dinheiro,
            Cheque = Cheque,
            Cartao = Cartao,
            Cartao_Credito = Cartao_Credito,
            Cartao_Debito = Cartao_Debito,
            Parcelamento_Boleto = Parcelamento_Boleto,
            Parcelamento_Carne = Parcelamento_Carne,
            Parcelamento_Carteira = Parcelamento_Carteira,
            Outros = Outros,
            Troco = Troco,
            Pix = Pix,
            CartaoVoucher = CartaoVoucher,
            ContaBancaria = ContaBancaria,
            Saldo_Final = SaldoFinal()
        };
    }
}

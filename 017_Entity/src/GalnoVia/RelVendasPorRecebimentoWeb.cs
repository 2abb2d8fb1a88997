/*
 * One row of sales totals by payment method for a branch and operation type: cash, cheque, credit
 * and debit card, installments, Pix and others, change, credits, bank-account entries, payables,
 * subtotal and final total.
 */
using System;
using Util.Enumerators;
using Util.Extensions;
using static Util.Tool;

namespace Entity.GalnoVia
{
    public class RelVendasPorRecebimentoWeb
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public string Tipo_Operacao { get; set; }
        public decimal TotalDinheiro { get; set; }
        public decimal TotalCheque { get; set; }
        public decimal TotalCartaoCred { get; set; }
        public decimal TotalCartaoDeb { get; set; }
        public decimal TotalParcelamento { get; set; }
        public decimal TotalPix { get; set; }
        public decimal TotalOutros { get; set; }
        public decimal Troco { get; set; }
        public decimal Credito { get; set; }
        public decimal CreditoTroca { get; set; }
        public decimal CreditoDevolucao { get; set; }
        public decimal EntradaDinheiro { get; set; }
        public decimal ContaBancaria { get; set; }
        public decimal ContaBancariaEntrada { get; set; }
        public decimal TrocoEntrada { get; set; }
        public decimal ContaPagar { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TotalFinal { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// The constructor gives every field a neutral start value, so no amount, date or text
        /// starts undefined.
        /// </summary>
        public RelVendasPorRecebimentoWeb()
        {
            this.Ide = Guid.Empty;
            this.Filial__Codigo = 0;
            // Chained assignment runs right to left, so every amount in the chain ends at 0.0m; a
            // new amount field added to the class needs adding here to get the same start.
            this.TotalFinal = this.SubTotal = this.ContaPagar = this.TrocoEntrada = this.ContaBancariaEntrada = this.TotalCartaoDeb = this.TotalCartaoDeb = this.ContaBancaria = this.CreditoDevolucao = this.EntradaDinheiro = this.CreditoTroca = this.Credito = this.Troco = this.TotalOutros = this.TotalPix = this.TotalParcelamento = this.TotalCartaoDeb = this.TotalCartaoCred = this.TotalCheque = this.TotalDinheiro = 0.0m;
            this.Data = this.DataAlteracao = getDefaultDateTime();
            // Status is stored as the int of Registro.Status.Aguardando, and Tipo_Operacao starts
            // as string.Empty.
            this.Status = Registro.Status.Aguardando.toInt();
            this.Tipo_Operacao = string.Empty;
        }
    }
}

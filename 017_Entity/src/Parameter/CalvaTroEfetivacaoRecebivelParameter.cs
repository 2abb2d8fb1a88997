/*
 * Gathers everything a receivable settlement needs. That covers the accounts to settle, the cash
 * box, customer, seller, account plan, and each means of payment (cheques, cards, installments,
 * Pix, cash, bank account), plus the credit, change and amount-still-due figures. The constructor
 * fills every reference with an empty object or list, sets amounts to zero and sets dates to
 * Tool.getDefaultDateTime. possuiRenegociavel looks at those means of payment to decide whether
 * anything beyond plain cash is involved.
 */
using System;
using System.Collections.Generic;
using Util;
using System.Linq;
using Util.Extensions;

namespace Entity.Parameter
{
    public class CalvaTroEfetivacaoRecebivelParameter
    {
        public List<Financeiro_Conta> ContasParaQuitar { get; set; }
        public Financeiro_Caixa FinanceiroCaixa { get; set; }
        public bool IsTrocoCredito { get; set; }
        public decimal Credito { get; set; }
        public ContaBancaria ContaBancaria { get; set; }
        public DateTime DataContaBancaria { get; set; }
        public decimal ValorContaBancaria { get; set; }
        public decimal CreditoDisponivel { get; set; }
        public List<Movimento_Financeiro> Cheques { get; set; }
        public List<Movimento_Financeiro> Cartoes { get; set; }
        public List<Movimento_Financeiro> Parcelas { get; set; }
        public Cli_For Cliente { get; set; }
        public Funcionario Vendedor { get; set; }
        public PlanoConta1 PlanoConta { get; set; }
        public Caixa Caixa { get; set; }
        public DateTime DataPagamento { get; set; }
        public decimal Dinheiro { get; set; }
        public decimal Troco { get; set; }
        public decimal FaltaReceber { get; set; }
        public Movimento_Financeiro Pix { get; set; }
        public DateTime Vencimento { get; set; }

        public CalvaTroEfetivacaoRecebivelParameter()
        {

            ContasParaQuitar = new List<Financeiro_Conta>();
            FinanceiroCaixa = new Financeiro_Caixa();
            IsTrocoCredito = false;
            Credito = 0;
            ContaBancaria = new ContaBancaria();
            DataContaBancaria = Tool.getDefaultDateTime();
            ValorContaBancaria = 0;
            CreditoDisponivel = 0;
            Cheques = new List<Movimento_Financeiro>();
            Cartoes = new List<Movimento_Financeiro>();
            Parcelas = new List<Movimento_Financeiro>();
            Cliente = new Cli_For();
            Vendedor = new Funcionario();
            PlanoConta = new PlanoConta1();
            Caixa = new Caixa();
            // A chained assignment: Vencimento gets the default date first and DataPagamento takes
            // the same value.
            DataPagamento = Vencimento = Tool.getDefaultDateTime();
            // A chained assignment that sets Dinheiro, Troco and FaltaReceber to zero.
            FaltaReceber = Troco = Dinheiro = 0;
            // Pix must be non-null because possuiRenegociavel reads Pix.Valor.
            Pix = new Movimento_Financeiro();
        }

        /// <summary>
        /// True when any cheque, card or installment is listed, or Pix.Valor is above zero, or cash
        /// and a bank-account value are both non-zero. For example, Dinheiro 50 with
        /// ValorContaBancaria 0 and empty lists gives false. Dinheiro 50 with ValorContaBancaria 30
        /// gives true.
        /// </summary>
        public bool possuiRenegociavel() => (
            Cheques.Any() ||
            Cartoes.Any() ||
            Parcelas.Any() ||
            Pix.Valor.isGreaterThanZero() ||
            (Dinheiro.isNotZero() && ValorContaBancaria.isNotZero())
        );
    }
}

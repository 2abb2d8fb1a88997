/*
 * Describes a payable or receivable account entry as linked to a bank account movement. The
 * constructor sets every string to empty and the identifiers to Guid.Empty. That lets isReceber,
 * isPagar and getSituacao call Equals on their strings with no null check, unless a caller later
 * assigns null. Direction and status are stored as the description texts of Financeiro_Conta
 * enums. getSituacao maps the status text to a readable label.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.View.ContaBancariaViewModels
{
    public class FinanceiroContaForContaBancariaMovViewModel
    {
        public Guid ContaBancariaMov__Ide { get; set; }
        public Guid Ide { get; set; }
        public string Nome { get; set; }
        public string CliForNome { get; set; }
        public decimal Valor { get; set; }
        public string PagarReceber { get; set; }
        public string PlanoContaNome { get; set; }
        public int Filial__Codigo { get; set; }
        public DateTime Vencimento { get; set; }
        public Guid IdeDestino { get; set; }
        public string Situacao { get; set; }
        public string Descricao { get; set; }

        /// <summary>
        /// PagarReceber must hold the enum's exact description text, because the comparison is
        /// ordinal and case-sensitive. A null value assigned after construction makes these calls
        /// throw.
        /// </summary>
        public bool isReceber() => PagarReceber.Equals(Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription());
        public bool isPagar() => PagarReceber.Equals(Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription());

        public FinanceiroContaForContaBancariaMovViewModel()
        {
            Ide = IdeDestino = ContaBancariaMov__Ide = Guid.Empty;
            Situacao = Descricao = PlanoContaNome = PagarReceber = CliForNome = Nome = string.Empty;
            Filial__Codigo = 0;
            // Vencimento starts at the value returned by Tool.getDefaultDateTime instead of being
            // left unset.
            Vencimento = Tool.getDefaultDateTime();
        }

        public string getSituacao
        {
            get
            {
                // Checks the four known status descriptions in order and returns a label for the
                // first match. Any other value, including the empty default, yields an empty
                // string.
                if (Situacao.Equals(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription())) return "Aberta";
                else if (Situacao.Equals(Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription())) return "Renegociada";
                else if (Situacao.Equals(Financeiro_Conta.SITUACAO.QUITADA.toStringDescription())) return "Quitada";
                else if (Situacao.Equals(Financeiro_Conta.SITUACAO.Estornado.toStringDescription())) return "Estornado";
                else return string.Empty;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it starts as false.
        /// </summary>
        public bool IsSugestao { get; set; }
    }
}

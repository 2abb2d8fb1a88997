/*
 * Carries the state of one payment receipt: the movement, the chosen payment form and any down
 * payment, the amount to receive, card controls, barcode history, the installment summary, both
 * TEF legs and the change. The constructor fills every reference property with an empty instance
 * or list so callers can read them at once, and the second constructor runs the first and then
 * sets the movement and amount. getParcelaSelecionada looks up the installment whose Ide matches
 * ParcelaIdeParaAlterarVencimento.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityDroid.Parameter
{
    public class RecebimentoParameter
    {
        public MovimentoDroid Movimento { get; set; }
        public FormaPagamentoWrapperDroid FormaPagamento { get; set; }
        public FormaPagamentoWrapperDroid Entrada { get; set; }
        public decimal ValorReceber { get; set; }
        public decimal ValorDinheiroComDesconto { get; set; }
        public DateTime VencimentoFinanceiro { get; set; }
        public string ControleCartao { get; set; }
        public string ControleCartaoEntrada { get; set; }
        public string CodigoOrValorCreditoCliente { get; set; }
        public List<string> HistoricoCodigoBarras { get; set; }
        public bool IsPagamentoPorCodigoBarras { get; set; }
        public Guid ParcelaIdeParaAlterarVencimento { get; set; }
        public List<MovimentoFinanceiroDroid> ResumoParcelas { get; set; }
        public bool IsPagamentoEntrada { get; set; }
        public MovimentoTefDroid MovimentoTef { get; set; }
        public MovimentoTefDroid MovimentoTefEntrada { get; set; }
        public decimal ValorTroco { get; set; }

        public RecebimentoParameter()
        {
            Movimento = new MovimentoDroid();       
            ValorReceber = 0.00M;
            ValorDinheiroComDesconto = 0.00M;
            FormaPagamento = new FormaPagamentoWrapperDroid();
            Entrada = new FormaPagamentoWrapperDroid();
            VencimentoFinanceiro = new DateTime(1900, 01, 01);
            // A chained assignment, so all three strings start as string.Empty rather than null.
            ControleCartaoEntrada = CodigoOrValorCreditoCliente = ControleCartao = string.Empty;
            HistoricoCodigoBarras = new List<string>();
            // Barcode payment is on by default; it must be turned off to take another path.
            IsPagamentoPorCodigoBarras = true;
            ParcelaIdeParaAlterarVencimento = Guid.Empty;            
            ResumoParcelas = new List<MovimentoFinanceiroDroid>();
            IsPagamentoEntrada = false;
            // Each TEF leg gets its own MovimentoTefDroid instance, so filling one leg never
            // changes the other.
            MovimentoTef = new MovimentoTefDroid();
            MovimentoTefEntrada = new MovimentoTefDroid();
            ValorTroco = 0.00M;
        }

        /// <summary>
        /// Runs the default constructor first, so every other property keeps its default; a null
        /// movimento replaces the default movement with null.
        /// </summary>
        public RecebimentoParameter(MovimentoDroid movimento, decimal valorReceber) : this()
        {
            Movimento = movimento;           
            ValorReceber = valorReceber;            
        }

        /// <summary>
        /// Returns the first installment whose Ide equals ParcelaIdeParaAlterarVencimento, or null
        /// if none matches or the list is empty. Since that id starts as Guid.Empty, it finds a
        /// match only if an installment also has an empty Ide; setting ResumoParcelas to null makes
        /// FirstOrDefault throw.
        /// </summary>
        public MovimentoFinanceiroDroid getParcelaSelecionada => ResumoParcelas.FirstOrDefault(i => i.Ide.Equals(ParcelaIdeParaAlterarVencimento));
    }
}

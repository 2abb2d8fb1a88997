/*
 * Defines one link of the chain. setNext stores the successor, and the default handler forwards
 * every argument to it unchanged, ending silently when no successor is set.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL
{
    public interface IFinanceiroContaHandler
    {
        IFinanceiroContaHandler setNext(IFinanceiroContaHandler handlerFinanceiroConta);
        void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false);
    }

    public abstract class FinanceiroContaHandler : IFinanceiroContaHandler
    {
        /// <summary>
        /// Null on the last link, where the default handler simply stops.
        /// </summary>
        private IFinanceiroContaHandler nextHandler;
        /// <summary>
        /// Returns the handler passed in rather than this, so the calls can be chained to build the
        /// list front to back.
        /// </summary>
        public IFinanceiroContaHandler setNext(IFinanceiroContaHandler handlerFinanceiroConta)
        {
            nextHandler = handlerFinanceiroConta;
            return handlerFinanceiroConta;
        }

        /// <summary>
        /// Subclasses override this and call base when the record is not theirs.
        /// </summary>
        public virtual void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            nextHandler?.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

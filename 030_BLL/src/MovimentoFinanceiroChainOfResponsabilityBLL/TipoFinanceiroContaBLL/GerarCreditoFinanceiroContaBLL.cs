/*
 * When the movement generates credit, replaces the Financeiro_Conta with the one built by
 * Financeiro_ContaBLL.gerarFinanceiroContaCreditoCliente for the account's customer, then saves
 * it.
 */
using BLL.Configs;
using DAL;
using Entity;
using System.Collections.Generic;
using System;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL.TipoFinanceiroContaBLL
{
    public class GerarCreditoFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento? movimento = null, List<Guid>? idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // On no match, the base handler receives null for the movement, while the other
            // handlers pass the movement on.
            if (movimentoFinanceiro.isGerarCredito())
            {
                financeiroConta = Financeiro_ContaBLL.gerarFinanceiroContaCreditoCliente(financeiroConta, movimentoFinanceiro, financeiroCaixa.Ide, movimento, financeiroCaixa, financeiroConta.Cliente);

                Financeiro_ContaBLL.save(financeiroConta);
            }
            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, null, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

/*
 * Does nothing: it neither changes nor saves the account, and it does not call the base handler,
 * so handling ends here.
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
    public class NoneFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento? movimento = null, List<Guid>? idesFinanceiroContaParaQuitar = null, bool possuiRenegociavel = false)
        {
        }
    }
}

/*
 * For an instalment movement, sets the account as a PARCELA with the movement's instalment type,
 * chooses its plan account, copies the bridge token if it matches, and saves it. Other movements
 * go to the base handler unchanged.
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
    public class ParceladoFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento? movimento = null, List<Guid>? idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            if (movimentoFinanceiro.isParcelado())
            {
                // No settlement fields are set here, so the account keeps the Situacao and settled
                // values it arrived with.
                financeiroConta.Tipo = TIPO.PARCELA.toStringDescription();
                financeiroConta.Tipo_Conta = movimentoFinanceiro.Tipo_Parcelamento;
                // Freight uses the freight account; a zero account code falls back to the default
                // instalment account (PARCELADO, 10004).
                financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.Credito_Loja.toInt());
                // The token is copied only when it is non-empty and equals the private bridge
                // token.
                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;
                Financeiro_ContaBLL.save(financeiroConta);
            }
            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

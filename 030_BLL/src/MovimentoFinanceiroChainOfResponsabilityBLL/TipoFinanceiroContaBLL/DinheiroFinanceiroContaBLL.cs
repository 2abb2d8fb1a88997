/*
 * Marks a Financeiro_Conta as a cash instalment settled now into the given caixa and saves it,
 * when the movement is cash. Other movements go to the base handler. The plan account and the
 * token follow the same selection as the payable handler.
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
    public class DinheiroFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento? movimento = null, List<Guid>? idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            if (movimentoFinanceiro.isDinheiro())
            {
                financeiroConta.Tipo = TIPO.PARCELA.toStringDescription();
                financeiroConta.Tipo_Conta = TIPO_CONTA.DINHEIRO.toStringDescription();
                // When the movement is not freight and the account has no code above zero, the
                // fallback here is the Caixa plan account.
                financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.Caixa.toInt());

                // Quitacao and Quitacao_Original come from two separate DateTime.Now calls, so
                // they can differ by a few ticks.
                financeiroConta.Quitacao = DateTime.Now;
                financeiroConta.Quitacao_Original = DateTime.Now;
                // The settled amount is the full final value, so the account is settled in full.
                financeiroConta.Valor_Quitado = financeiroConta.Valor_Final;
                financeiroConta.Tela_Destino = TELA_LINK.Caixa.ToString();
                financeiroConta.Ide_Destino = financeiroCaixa.Ide;
                financeiroConta.Tipo_Recebimento = TIPO.DINHEIRO.toStringDescription();
                financeiroConta.Situacao = SITUACAO.QUITADA.toStringDescription();
                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;
                // The description is built only when a movement is passed; without one, Descricao
                // keeps its incoming value. Receber gives "Recebimento em Dinheiro - Saída" and
                // anything else gives "Pagamento em Dinheiro - Entrada". The movement's sequence
                // or id and the optional financial description follow.
                if (movimento != null)
                    financeiroConta.Descricao = (financeiroConta.Pagar_Receber.Equals(PAGAR_RECEBER.Receber.toStringDescription()) ? "Recebimento" : "Pagamento") + " em Dinheiro - "
                        + (financeiroConta.Pagar_Receber.Equals(PAGAR_RECEBER.Receber.toStringDescription()) ? "Saída" : "Entrada") + " " + movimento.getSeqOrIde
                        + (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty);
                Financeiro_ContaBLL.save(financeiroConta);
            }
            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

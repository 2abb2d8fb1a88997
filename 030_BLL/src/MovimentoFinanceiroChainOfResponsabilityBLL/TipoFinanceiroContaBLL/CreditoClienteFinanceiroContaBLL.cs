/*
 * Turns a Financeiro_Conta into a settled credit entry, links it to the caixa and saves it. This
 * happens when the movement is customer credit, exchange credit, return credit or a supplier
 * credit payment; any other case goes to the base handler. The sign of the value depends on the
 * direction of the movement, and the description names the movement when one is given.
 */
using BLL.Configs;
using DAL;
using Entity;
using System.Collections.Generic;
using System;
using Util;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL.TipoFinanceiroContaBLL
{
    public class CreditoClienteFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento? movimento = null, List<Guid>? idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            if (movimentoFinanceiro.isCreditoCliente()
                || movimentoFinanceiro.isCreditoTroca()
                || movimentoFinanceiro.isCreditoDevolucao()
                || movimentoFinanceiro.isPagamentoFornecedorCredito()
            )
            {
                financeiroConta.Pagar_Receber = PAGAR_RECEBER.Credito.toStringDescription();
                financeiroConta.Tipo = TIPO.CREDITOTIPOFINANCEIROCONTA.toStringDescription();
                financeiroConta.Tipo_Conta = TIPO_CONTA.CREDITO.toStringDescription();
                financeiroConta.Situacao = SITUACAO.QUITADA.toStringDescription();
                // Settlement, original due and due dates all receive the same current timestamp.
                // The competence date is set to Tool's default date, not to now.
                financeiroConta.Quitacao_Original = financeiroConta.Vencimento_Original = financeiroConta.Vencimento = DateTime.Now;
                financeiroConta.DataCompetencia = Tool.getDefaultDateTime();
                // With a movement, the description gives its direction, then its sequence or id,
                // then the financial description if there is one. SAIDA gives Saída and anything
                // else gives Entrada. Without a movement, the description says which kind of
                // settlement used the credit.
                if (movimento != null)
                    financeiroConta.Descricao = "Usado na " + (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription())
                            ? "Saída" : "Entrada") + ": " + movimento.getSeqOrIde + (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty);
                else
                    financeiroConta.Descricao = "Usado na " +
                        (movimentoFinanceiro.isCreditoCliente() ? "quitação de recebíveis" : "quitação de conta a pagar");

                // Credit used is negated: any credit on an outgoing movement, the customer's credit
                // settling receivables (no movement) and a supplier credit payment; an incoming
                // movement (exchange, return) adds its credit.
                if ((movimento == null ? movimentoFinanceiro.isCreditoCliente() : movimento.isSaida()) || movimentoFinanceiro.isPagamentoFornecedorCredito())
                {
                    financeiroConta.Valor = movimentoFinanceiro.Valor.toNegativeValue();

                    // Valor_Final and Valor_Quitado copy the value just set, so all three hold the
                    // same amount. In the other branch Valor keeps its incoming value and only
                    // Valor_Quitado is set from it; Valor_Final is left as it was.
                    financeiroConta.Valor_Final = financeiroConta.Valor;
                    financeiroConta.Valor_Quitado = financeiroConta.Valor;
                }
                else
                    financeiroConta.Valor_Quitado = financeiroConta.Valor;

                // Each call appends a new link, with a fresh Guid, from this account (Ide_Pai) to
                // the caixa (Ide_Filho). Repeated calls therefore add further links.
                financeiroConta.Link.Add(new Financeiro_Caixa_Link()
                {
                    Ide = Guid.NewGuid(),
                    Ide_Pai = financeiroConta.Ide,
                    Ide_Filho = financeiroCaixa.Ide,
                    DataAlteracao = DateTime.Now
                });
                // The token is copied only on an exact match with the private bridge token.
                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;
                Financeiro_ContaBLL.save(financeiroConta);
            }
            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

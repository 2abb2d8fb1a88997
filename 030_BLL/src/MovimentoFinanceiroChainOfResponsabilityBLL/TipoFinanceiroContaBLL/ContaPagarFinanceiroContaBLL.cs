/*
 * Fills a Financeiro_Conta as a payable account and saves it when the financial movement is a
 * payable, or a cash return that comes with a movement, and is not a supplier credit payment. Any
 * other case is passed to the base handler with the same arguments.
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
    public class ContaPagarFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento? movimento = null, List<Guid>? idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // A cash return counts only when a movement is passed in. Supplier credit payments are
            // excluded here and match the condition in CreditoClienteFinanceiroContaBLL instead.
            if ((movimentoFinanceiro.isContaPagar() || (movimentoFinanceiro.isDevolveDinheiro() && movimento != null))
                && movimentoFinanceiro.isNotPagamentoFornecedorCredito())
            {
                financeiroConta.Tipo = (TIPO.CONTATAREAPAGAR).toStringDescription();
                financeiroConta.Tipo_Conta = movimentoFinanceiro.Tipo_Parcelamento;
                // An empty Situacao on the movement defaults to ABERTA; otherwise the movement's
                // value is copied as is.
                financeiroConta.Situacao = movimentoFinanceiro.Situacao.isEmpty() ? SITUACAO.ABERTA.toStringDescription() : movimentoFinanceiro.Situacao;
                financeiroConta.Tipo_Recebimento = movimentoFinanceiro.Tipo_Recebimento;
                // Account code choice: freight uses the movement's freight code; otherwise a code
                // above zero already on the account is kept; otherwise the default Contas_a_Pagar
                // code is used. For example, code 0 on a movement that is not freight resolves to
                // Contas_a_Pagar.
                financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.Contas_a_Pagar.toInt());
                financeiroConta.Centro_Custo__Ide = movimentoFinanceiro.CentroCusto__Ide;
                financeiroConta.ConfirmacaoEntregue = movimentoFinanceiro.Entregue;
                // An account that is already settled is stamped as settled now into the caixa
                // passed in, with its full final value and the logged-in user.
                if (financeiroConta.isQuitado())
                {
                    financeiroConta.Tela_Destino = TELA_LINK.Caixa.ToString();
                    financeiroConta.Ide_Destino = financeiroCaixa.Ide;
                    financeiroConta.Quitacao = financeiroConta.Quitacao_Original = DateTime.Now;
                    financeiroConta.Valor_Quitado = financeiroConta.Valor_Final;
                    financeiroConta.FuncionarioQuitacao = Login.get.copyUser;
                }
                // The token is copied only when it is non-empty and equal to the private bridge
                // token from Bridge_ConfigBLL.
                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;
                Financeiro_ContaBLL.save(financeiroConta);
            }
            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

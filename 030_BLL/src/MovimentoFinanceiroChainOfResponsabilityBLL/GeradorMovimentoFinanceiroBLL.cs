/*
 * Turns one Movimento_Financeiro into a Financeiro_Conta, runs it through a newly built handler
 * chain, then updates the cash register totals from the movement. The three overloads differ in
 * where the account's starting data comes from: a Movimento, data passed in from another account,
 * or a CalvaTro receivable parameter. Every overload returns without generating anything when the
 * financial movement's status marks it as deleted.
 */
using BLL.Configs;
using BLL.MovimentoFinanceiroChainOfResponsabilityBLL;
using ConstantManager;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL
{
    public class GeradorMovimentoFinanceiroBLL
    {
        #region " Métodos "
        /// <summary>
        /// trocoOrCredito is passed by ref into the initializer, so any change the initializer
        /// makes reaches the caller.
        /// </summary>
        public void gerarFinanceiroConta(Movimento_Financeiro movimentoFinanceiro, Movimento movimento, Financeiro_Caixa financeiroCaixa, ref decimal trocoOrCredito, string fatura = "")
        {
            // Saving happens before the deleted-status check, so a deleted movement is still
            // persisted here; only the account is not generated.
            Movimento_FinanceiroBLL.save(movimentoFinanceiro);

            if (movimentoFinanceiro.Status.isApagado()) return;

            Cli_For cli_for = null;
            // The carrier's data is loaded only for freight movements with a non-zero carrier id;
            // otherwise the initializer receives null.
            if (movimentoFinanceiro.isFinalidadeFrete() && movimento.Transportadora_ID.isNotZero())
                cli_for = Cli_ForBLL.getLight(movimento.Transportadora_ID);

            var financeiroConta = new Financeiro_Conta().initializeFinanceiroContaFromMovimentoFinanceiro(
               movimento,
               movimentoFinanceiro,
               cli_for,
               ref trocoOrCredito,
               PlanoConta1BLL.get(movimentoFinanceiro.PlanoConta__Codigo),
               fatura
            );

            // The chain's head receives the account together with the Movimento, which handlers
            // use for descriptions and links.
            FinanceiroContaHandler handlerFinanceiroConta = new FinanceiroContaChainOfResponsabilityBLL().configChainOfResponsability();
            handlerFinanceiroConta.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento);

            // Cash totals are filled after the chain, once the handlers have saved their accounts.
            Financeiro_CaixaBLL.fillValoresCaixaByMovimentoFinanceiro(
                financeiroCaixa,
                movimentoFinanceiro,
                movimento
            );
        }

        /// <summary>
        /// No Movimento exists here, so handlers receive null for it. financeiroCaixa is passed by
        /// ref so the initializer can replace the caller's register. Unlike the first overload,
        /// this one does not save the movement itself.
        /// </summary>
        public void gerarFinanceiroConta(
            Movimento_Financeiro movimentoFinanceiro,
            ref Financeiro_Caixa financeiroCaixa,
            Cli_For cliente,
            Funcionario vendedor,
            PlanoConta1 planoConta,
            string tipoContaPagarOuReceber,
            List<Guid> idesFinanceiroContaParaBaixar,
            bool possuiRenegociavel,
            int sequencia = 0
        )
        {
            if (movimentoFinanceiro.Status.isApagado()) return;

            var financeiroConta = new Financeiro_Conta().initializeFinanceiroContaFromOutraFinanceiroConta(
                    movimentoFinanceiro,
                    ref financeiroCaixa,
                    cliente,
                    vendedor,
                    planoConta,
                    tipoContaPagarOuReceber,
                    sequencia
                );

            FinanceiroContaHandler handlerFinanceiroConta = new FinanceiroContaChainOfResponsabilityBLL().configChainOfResponsability();
            handlerFinanceiroConta.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, null, idesFinanceiroContaParaBaixar, possuiRenegociavel);

            // The third argument tells the cash fill whether this is a payable, found by comparing
            // the type string with PAGAR's description.
            Financeiro_CaixaBLL.fillValoresCaixaByMovimentoFinanceiro(
                financeiroCaixa,
                movimentoFinanceiro,
                tipoContaPagarOuReceber.Equals(Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription())
            );
        }

        /// <summary>
        /// Overload for receivables effected through CalvaTro; the cash register and the
        /// renegotiation flag come from the parameter.
        /// </summary>
        public void gerarFinanceiroConta(
            Movimento_Financeiro movimentoFinanceiro,
            Entity.Parameter.CalvaTroEfetivacaoRecebivelParameter parameter,
            List<Guid> idesFinanceiroContaParaBaixar,
            string tipoContaPagarOuReceber
        )
        {
            if (movimentoFinanceiro.Status.isApagado()) return;

            var financeiroConta = new Financeiro_Conta().initializeFinanceiroContaFromCalvaTroParameter(movimentoFinanceiro, parameter, tipoContaPagarOuReceber);
            FinanceiroContaHandler handlerFinanceiroConta = new FinanceiroContaChainOfResponsabilityBLL().configChainOfResponsability();
            // The list of account ids is forwarded so the bank-account receiving handler can link
            // each one to its new bank movement when no Movimento is involved.
            handlerFinanceiroConta.handler(movimentoFinanceiro, financeiroConta, parameter.FinanceiroCaixa, null, idesFinanceiroContaParaBaixar, parameter.possuiRenegociavel());
            Financeiro_CaixaBLL.fillValoresCaixaByMovimentoFinanceiro(
                parameter.FinanceiroCaixa,
                movimentoFinanceiro,
                tipoContaPagarOuReceber.Equals(Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription())
            );
        }
        #endregion
    }
}

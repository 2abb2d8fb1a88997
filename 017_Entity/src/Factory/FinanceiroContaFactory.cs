/*
 * Creates a receivable account entry for a Pix withdrawal, filling session data from Login.get
 * (branch, machine name, MAC, app version, user) at the moment of the call.
 */
using System;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace Entity.Factory
{
    public static class FinanceiroContaFactory
    {
        /// <summary>
        /// Open receivable of card type with account type OUTRO, issued and due now, with Valor and
        /// Valor_Final equal and installment 1. The description is prefixed: "Cliente" becomes "Pix
        /// saque - Cliente". Vendedor is the logged-in user, not a parameter.
        /// </summary>
        public static Financeiro_Conta createFinanceiroContaPixSaque(Caixa caixa, string descricao, decimal valor, Guid clienteIde, PlanoConta1 planoConta1, AdministradoraCartao administradoraCartao) => new Financeiro_Conta
        {
            Ide = Guid.NewGuid(),
            Filial = Login.get.Filial,
            Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription(),
            Tipo = TIPO.CARTAO.toStringDescription(),
            Tipo_Conta = TIPO_CONTA.OUTRO.toStringDescription(),
            Situacao = SITUACAO.ABERTA.toStringDescription(),
            Caixa = caixa,
            Descricao = $"Pix saque - {descricao}",
            Emissao = DateTime.Now,
            Vencimento = DateTime.Now,
            Valor = valor,
            Valor_Final = valor,
            Data_Alteracao = DateTime.Now,
            Machine_Name = Login.get.Machine_Name,
            Save_Machine_Mac = Login.get.Machine_Mac,
            Versao = Login.get.AppVersion,
            Vendedor = Login.get.User,
            Cli_For__Ide = clienteIde,
            Plano_Conta = planoConta1,
            AdministradoraCartao = administradoraCartao,
            Parcela_Numero = 1
        };
    }
}

/*
 * Creates a manual cash-register entry tied to an existing register movement, taking branch,
 * register and link from that movement and the user from the caller.
 */
using System;
using Util.Extensions;
using static Entity.Financeiro_Caixa;

namespace Entity.Factory
{
    public static class FinanceiroCaixaFactory
    {
        /// <summary>
        /// Filial and Caixa come from financeiroCaixaMov's objects, and its Ide goes into
        /// Caixa_MovIde. The sale-movement fields Movimento_Filial and Movimento_Sequencia are
        /// zero, and the date is the current time.
        /// </summary>
        public static Financeiro_Caixa createFinanceiroCaixa(Financeiro_Caixa_Mov financeiroCaixaMov, Funcionario funcionario, string descricao) => new Financeiro_Caixa()
        {
            Filial = financeiroCaixaMov.FilialObj,
            Caixa = financeiroCaixaMov.CaixaObj,
            Usuario_Caixa = funcionario,
            Movimento_Filial = 0,
            Movimento_Sequencia = 0,
            Tipo_Movimentacao = TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL.toStringDescription(),
            Data = DateTime.Now,
            Descricao = descricao,
            Caixa_MovIde = financeiroCaixaMov.Ide,
        };
    }
}

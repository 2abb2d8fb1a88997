using System;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// The cash movement type under which an account of this movement was paid out: a
        /// customer return pays the refund as a return (DEV), anything else (or no movement) as a
        /// payment (PAG). The receipt of a payable prints the till's last entry of that type.
        /// </summary>
        public static string getTipoOperacaoFromMovimento(Guid movimentoIde)
        {
            var movimento = movimentoIde.isNotEmpty() ? get(movimentoIde) : null;
            return movimento?.Operacao != null && movimento.isDevolucaoCliente()
                ? Financeiro_Caixa.TIPO_MOVIMENTACAO.DEVOLUCAO.toStringDescription()
                : Financeiro_Caixa.TIPO_MOVIMENTACAO.PAGAMENTO.toStringDescription();
        }
    }
}

/*
 * Request that lists the installment options of a payment method for one movement and amount.
 */
using EntityDroid.Parameter;
using System;

namespace ApiDroid.Requests
{
    public class FormaPagamentoParcelaRequest : BaseEntity
    {
        public Guid FormaPagamentoIde { get; set; }
        public Guid MovimentoIde { get; set; }
        public decimal ValorRecebimento { get; set; }

        /// <summary>
        /// Reads parameter.FormaPagamento and parameter.Movimento directly, so both must be
        /// non-null in the RecebimentoParameter.
        /// </summary>
        public static FormaPagamentoParcelaRequest fillForListParcelas(RecebimentoParameter parameter) => new FormaPagamentoParcelaRequest()
        {
            FormaPagamentoIde = parameter.FormaPagamento.Ide,
            MovimentoIde = parameter.Movimento.Ide,
            ValorRecebimento = parameter.ValorReceber
        };
    }
}

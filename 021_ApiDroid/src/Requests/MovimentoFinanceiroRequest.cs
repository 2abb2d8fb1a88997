/*
 * Request for the financial entries of a movement: listing receipts, showing an installment
 * summary, fetching one entry, and removing or un-settling one. Removal and un-settling both take
 * a MovimentoFinanceiroDroid and convert its TEF data through
 * MovimentoTefRequest.fillForRemoveMovimentoFinanceiro, so card-transaction details travel with
 * the request. Of those two, only removal also sends the payment method id.
 */
using EntityDroid;
using EntityDroid.Parameter;
using System;

namespace ApiDroid.Requests
{
    public class MovimentoFinanceiroRequest : BaseEntity
    {
        public Guid Ide { get; set; }
        public Guid MovimentoIde { get; set; }
        public Guid FormaPagamentoIde { get; set; }
        public decimal ValorRecebimento { get; set; }
        public Guid FormaPagamentoParcelaIde { get; set; }
        /// <summary>
        /// Nullable, and left null by every factory that does not handle TEF data.
        /// </summary>
        public MovimentoTefRequest? Movimento_TEF { get; set; }

        /// <summary>
        /// Sets only the movement id, so the whole movement is the scope of the listing.
        /// </summary>
        public static MovimentoFinanceiroRequest fillForListRecebimento(Guid movimentoIde) => new MovimentoFinanceiroRequest()
        {
            MovimentoIde = movimentoIde
        };

        /// <summary>
        /// Usado para exibir o resumo de parcelamento no formulario ResumoParcelasFormPage
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static MovimentoFinanceiroRequest fillForListResumoPagamentoParcelado(RecebimentoParameter parameter) => new MovimentoFinanceiroRequest()
        {
            MovimentoIde = parameter.Movimento.Ide,
            FormaPagamentoIde = parameter.FormaPagamento.Ide,
            ValorRecebimento = parameter.ValorReceber,
            FormaPagamentoParcelaIde = parameter.FormaPagamento.FormaPagamentoParcela.Ide

        };
        

        /// <summary>
        /// Utilizado na chamada da funcao RemoveMovimentoFinanceiro
        /// </summary>
        /// <param name="movimentoIde"></param>
        /// <param name="movimentoFinanceiro"></param>
        /// <returns></returns>
        public static MovimentoFinanceiroRequest fillForRemoveMovimentoFinanceiro(Guid movimentoIde, MovimentoFinanceiroDroid movimentoFinanceiro) => new MovimentoFinanceiroRequest()
        {
            MovimentoIde = movimentoIde,
            Ide = movimentoFinanceiro.Ide,
            FormaPagamentoIde = movimentoFinanceiro.Forma_Pagamento.Ide,
            Movimento_TEF = MovimentoTefRequest.fillForRemoveMovimentoFinanceiro(movimentoFinanceiro.Movimento_TEF)
        };


        /// <summary>
        /// Sets Ide to the financial entry's own id, not MovimentoIde, which stays Guid.Empty.
        /// </summary>
        public static MovimentoFinanceiroRequest fillForGetFinanceiroByIde(Guid movimentoFinanceiroIde) => new MovimentoFinanceiroRequest()
        {
            Ide = movimentoFinanceiroIde
        };


        /// <summary>
        /// Builds the same request as fillForRemoveMovimentoFinanceiro but without
        /// FormaPagamentoIde. It uses a target-typed new().
        /// </summary>
        public static MovimentoFinanceiroRequest fillForDesefetivaMovimentoFinanceiro(Guid movimentoIde, MovimentoFinanceiroDroid movimentoFinanceiro) => new()
        {
            MovimentoIde = movimentoIde,
            Ide = movimentoFinanceiro.Ide,
            Movimento_TEF = MovimentoTefRequest.fillForRemoveMovimentoFinanceiro(movimentoFinanceiro.Movimento_TEF)
        };
    }
}

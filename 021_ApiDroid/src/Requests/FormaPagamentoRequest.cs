/*
 * Shared request for the payment-receiving flow: listing payment methods, validating a payment,
 * listing down-payment options and recording the financial entry. Each factory fills its own
 * subset of fields. fillForAddFinanceiro maps nearly the whole RecebimentoParameter, including a
 * main side and an Entrada (down-payment) side for card administrator, card number and TEF data.
 * fillForListFormaPagamento gives strings, the list and the nested TEF objects non-null defaults,
 * while listEntradasForRecebimento and fillForValidPagamento leave unset references null.
 */
using EntityDroid;
using EntityDroid.Parameter;
using EntityDroid.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ApiDroid.Requests
{
    public class FormaPagamentoRequest : BaseEntity
    {
        public Guid MovimentoIde { get; set; }
        public Guid ContaBancariaIde { get; set; }
        /// <summary>
        /// Wallet of the payment method's bank account. fillForAddFinanceiro reads
        /// FormaPagamento.ContaBancaria.Carteira.Ide, so a null link anywhere in that chain throws
        /// before the request exists.
        /// </summary>
        public Guid ContaBancariaCarteiraIde { get; set; }
        public Guid AdministradoraCartaoIde { get; set; }
        /// <summary>
        /// Down-payment counterparts of AdministradoraCartaoIde and FormaPagamentoIde, filled from
        /// parameter.Entrada, which must therefore be non-null along with its AdministradoraCartao.
        /// </summary>
        public Guid AdministradoraCartaoEntradaIde { get; set; }
        public Guid FormaPagamentoIde { get; set; }
        public Guid FormaPagamentoEntradaIde { get; set; }
        /// <summary>
        /// Acting employee. Only fillForAddFinanceiro sets it, together with BaseEntity's
        /// MacAddress and HostName.
        /// </summary>
        public Guid FuncionarioIde { get; set; }
        /// <summary>
        /// Selected installment option, read from FormaPagamento.FormaPagamentoParcela, so that
        /// nested object must be present in every factory that uses it.
        /// </summary>
        public Guid FormaPagamentoParcelaIde { get; set; }
        
        /// <summary>
        /// Due date of the financial entry. fillForListFormaPagamento sets it to
        /// Tool.getDefaultDateTime() instead of leaving DateTime's default.
        /// </summary>
        public DateTime VencimentoFinanceiro { get; set; }

        /// <summary>
        /// Set only by fillForAddFinanceiro, from parameter.IsPagamentoPorCodigoBarras.
        /// </summary>
        public bool IsPagamentoPorCodigoBarra { get; set; }

        /// <summary>
        /// Number of installments, taken from FormaPagamento.FormaPagamentoParcela.Parcela.
        /// </summary>
        public int ParcelaQtde { get; set; }

        public decimal ValorRecebimento { get; set; }
        /// <summary>
        /// Cash amount after discount. Only fillForAddFinanceiro sends it alongside
        /// ValorRecebimento.
        /// </summary>
        public decimal ValorDinheiroComDesconto { get; set; }

        public string CartaoNumero { get; set; }
        public string CartaoNumeroEntrada { get; set; }
        /// <summary>
        /// Copied unchanged from parameter.CodigoOrValorCreditoCliente, and empty in
        /// fillForListFormaPagamento.
        /// </summary>
        public string CodigoOrValorCreditoCliente { get; set; }

        /// <summary>
        /// Due date of each installment, projected in order from parameter.ResumoParcelas. For
        /// example, three summary rows give a three-date list. It is an empty list, not null, in
        /// fillForListFormaPagamento.
        /// </summary>
        public List<DateTime> VencimentosParcela { get; set; }

        /// <summary>
        /// TEF data for the main payment and for the down payment. fillForAddFinanceiro builds both
        /// through MovimentoTefRequest.fillForAddFinanceiro, and listing creates them as new empty
        /// objects.
        /// </summary>
        public MovimentoTefRequest MovimentoTef { get; set; }
        public MovimentoTefRequest MovimentoTefEntrada { get; set; }

        /// <summary>
        /// Device model, read from the shared ConnectionWSCore.get instance at the moment
        /// fillForListFormaPagamento runs.
        /// </summary>
        public int ModeloDroid { get; set; }

        /// <summary>
        /// Only the amount and the device model carry data here. The other assignments give
        /// non-null placeholders, so this request never holds null strings, lists or TEF objects.
        /// </summary>
        public static FormaPagamentoRequest fillForListFormaPagamento(decimal valorReceber) => new FormaPagamentoRequest()
        {
            ValorRecebimento = valorReceber,
            CartaoNumero = string.Empty,
            CartaoNumeroEntrada = string.Empty,
            CodigoOrValorCreditoCliente = string.Empty,
            VencimentosParcela = new List<DateTime>(),
            VencimentoFinanceiro = Tool.getDefaultDateTime(),
            MovimentoTef = new MovimentoTefRequest(),
            MovimentoTefEntrada = new MovimentoTefRequest(),
            ModeloDroid = ConnectionWSCore.get.ModeloDroid
        };


        /// <summary>
        /// Utilizado na chamada do metodo AddFinanceiro
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="funcionarioIde"></param>
        /// <param name="macAddress"></param>
        /// <param name="hostName"></param>
        /// <returns></returns>
        public static FormaPagamentoRequest fillForAddFinanceiro(RecebimentoParameter parameter, Guid funcionarioIde, string macAddress, string hostName) => new FormaPagamentoRequest()
        {
            FuncionarioIde = funcionarioIde,
            MacAddress = macAddress,
            HostName = hostName,
            FormaPagamentoIde = parameter.FormaPagamento.Ide,
            MovimentoIde = parameter.Movimento.Ide,
            ValorRecebimento = parameter.ValorReceber,
            ValorDinheiroComDesconto = parameter.ValorDinheiroComDesconto,
            ContaBancariaIde = parameter.FormaPagamento.ContaBancaria.Ide,
            ContaBancariaCarteiraIde = parameter.FormaPagamento.ContaBancaria.Carteira.Ide,
            VencimentoFinanceiro = parameter.VencimentoFinanceiro,
            ParcelaQtde = parameter.FormaPagamento.FormaPagamentoParcela.Parcela,
            AdministradoraCartaoIde = parameter.FormaPagamento.AdministradoraCartao.Ide,
            AdministradoraCartaoEntradaIde = parameter.Entrada.AdministradoraCartao.Ide,
            CartaoNumero = parameter.ControleCartao,
            CartaoNumeroEntrada = parameter.ControleCartaoEntrada,
            CodigoOrValorCreditoCliente = parameter.CodigoOrValorCreditoCliente,
            IsPagamentoPorCodigoBarra = parameter.IsPagamentoPorCodigoBarras,
            FormaPagamentoEntradaIde = parameter.Entrada.Ide,
            FormaPagamentoParcelaIde = parameter.FormaPagamento.FormaPagamentoParcela.Ide,
            VencimentosParcela = parameter.ResumoParcelas.Select(i => i.Vencimento).ToList(),
            MovimentoTef = MovimentoTefRequest.fillForAddFinanceiro(parameter.MovimentoTef),
            MovimentoTefEntrada = MovimentoTefRequest.fillForAddFinanceiro(parameter.MovimentoTefEntrada)
        };

        /// <summary>
        /// utilizado na chamada da function ListEntradasForRecebimento
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static FormaPagamentoRequest listEntradasForRecebimento(RecebimentoParameter parameter) => new FormaPagamentoRequest()
        {
            FormaPagamentoIde = parameter.FormaPagamento.Ide,
            MovimentoIde = parameter.Movimento.Ide,
            ValorRecebimento = parameter.ValorReceber,
            ContaBancariaIde = parameter.FormaPagamento.ContaBancaria.Ide,
            FormaPagamentoParcelaIde = parameter.FormaPagamento.FormaPagamentoParcela.Ide
        };


        /// <summary>
        /// utilizado na chamada da function IsValidPagamento
        /// </summary>
        public static FormaPagamentoRequest fillForValidPagamento(Guid movimentoIde, Guid formaPagamentoIde, decimal valorReceber) => new FormaPagamentoRequest()
        {
            MovimentoIde = movimentoIde,
            FormaPagamentoIde = formaPagamentoIde,
            ValorRecebimento = valorReceber
        };
    }
}

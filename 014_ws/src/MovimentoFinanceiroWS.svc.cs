/*
 * Serves financial-movement operations: fetching one movement, listing its receipts, listing an
 * installment payment summary, removing a movement and running desefetiva on it. Each call sets
 * Login.get.isWebService, passes a ParameterWS built from the token and droid version to
 * MovimentoFinanceiroWsBLL, and returns JSON. Errors from the first two operations come back as
 * MovimentoFinanceiroResponseWs and errors from the other three as FormaPagamentoResponseWs, so a
 * client parsing failures must expect either shape.
 */
using System;
using System.ServiceModel;
using BLL.WS;
using Entity;
using ApiWs.Responses;

using Entity.Models.Input.DroidInputModels;

namespace ws
{
    /// <summary>
    /// No ServiceBehavior attribute is declared here, so WCF's default instancing applies instead
    /// of the single shared instance the other services use.
    /// </summary>
    public class MovimentoFinanceiroWS : IMovimentoFinanceiroWS
    {
        //Recebe o ide de um movimento financeiro e seta o mibevio como WebService;
        //Retorna o movimento financeiro caso o mesmo é encotrado, ou mensagem de erro caso não é encotrado;
        public string getMovimentoFinanceiroByIde(Guid token, string droidVersion, Guid movimentoFinanceiroIde)
        {
            try
            {
                Login.get.isWebService = true;

                return MovimentoFinanceiroWsBLL.getMovimentoFinanceiroByIde(new ParameterWS(token, droidVersion), movimentoFinanceiroIde).ToJson();
            }
            catch (Exception e)
            {
                return new MovimentoFinanceiroResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string listRecebimentos(Guid token, string droidVersion, Guid movimentoIde)
        {
            try
            {
                Login.get.isWebService = true;

                return MovimentoFinanceiroWsBLL.listRecebimentos(new ParameterWS(token, droidVersion), movimentoIde).ToJson();
            }
            catch (Exception e)
            {
                return new MovimentoFinanceiroResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string listResumoPagamentoParcelado(Guid token, string droidVersion, Guid formaPagamentoIde, Guid formaPagamentoParcelaIde, Guid movimentoIde, decimal valorRecebimento)
        {
            try
            {
                Login.get.isWebService = true;

                // The four loose query values are packed into a RecebimentoDroidInputModel; for
                // example, movimentoIde and a valorRecebimento of 150.00 become MovimentoIde and
                // ValorRecebimento on the model.
                return MovimentoFinanceiroWsBLL.listResumoPagamentoParcelado(new ParameterWS(token, droidVersion), new RecebimentoDroidInputModel()
                {
                    MovimentoIde = movimentoIde,
                    FormaPagamentoIde = formaPagamentoIde,
                    FormaPagamentoParcelaIde = formaPagamentoParcelaIde,
                    ValorRecebimento = valorRecebimento,
                }).ToJson();
            }
            catch (Exception e)
            {
                // This error type differs from the MovimentoFinanceiroResponseWs used by the two
                // operations above.
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string removeMovimentoFinanceiro(Guid token, string droidVersion, MovimentoFinanceiroDroidInputModel financeiroInputModel)
        {
            try
            {
                Login.get.isWebService = true;

                // The caller's model is forwarded unchanged, with no checks at this layer.
                return MovimentoFinanceiroWsBLL.removeMovimentoFinanceiro(new ParameterWS(token, droidVersion), financeiroInputModel).ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string desefetivaMovimentoFinanceiro(Guid token, string droidVersion, MovimentoFinanceiroDroidInputModel financeiroInputModel)
        {
            try
            {
                Login.get.isWebService = true;

                return MovimentoFinanceiroWsBLL.desefetivaMovimentoFinanceiro(new ParameterWS(token, droidVersion), financeiroInputModel).ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}

/*
 * Static entry points for the Droid web service around financial movement records. Each method
 * first passes the request parameters to Usuarios_Ativos_LogBLL.validTokenDroid, then hands the
 * lookup or change to other BLL classes, and wraps the result in a MovimentoFinanceiroResponseWs
 * built from the caller's token. No state is kept between calls.
 */
using ApiWs.Responses;
using Entity;
using Entity.Models.Input.DroidInputModels;

namespace BLL.WS
{
    public class MovimentoFinanceiroWsBLL
    {
        #region Droid

        /// <summary>
        /// Loads the record by its Ide, then fills its Movimento_TEF and Forma_Pagamento properties
        /// from the foreign keys it carries, so the response includes both along with the record.
        /// </summary>
        public static MovimentoFinanceiroResponseWs getMovimentoFinanceiroByIde(ParameterWS paramWS, System.Guid movimentoFinanceiroIde)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var movimentoFinanceiro = Movimento_FinanceiroBLL.get(movimentoFinanceiroIde);

            movimentoFinanceiro.Movimento_TEF = MovimentoTEFBLL.get(movimentoFinanceiro.Movimento_TEF__Ide);
            movimentoFinanceiro.Forma_Pagamento = FormaPagamentoBLL.get(movimentoFinanceiro.Forma_Pagamento__Ide);

            return new MovimentoFinanceiroResponseWs(paramWS.Token) { MovimentoFinanceiro = movimentoFinanceiro };
        }

        public static MovimentoFinanceiroResponseWs listRecebimentos(ParameterWS paramWS, System.Guid movimentoIde)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            return new MovimentoFinanceiroResponseWs(paramWS.Token)
            {
                Recebimentos = Movimento_FinanceiroBLL.listAllSemTroco(movimentoIde, true)
            };
        }

        public static MovimentoFinanceiroResponseWs listResumoPagamentoParcelado(ParameterWS paramWS, RecebimentoDroidInputModel parameter)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var movimento = MovimentoBLL.get(parameter.MovimentoIde);
            var formaPagamento = FormaPagamentoBLL.get(parameter.FormaPagamentoIde);

            // fillValorCondicao receives the received amount on the same formaPagamento object
            // that getParcelaByComportamento and the summary builder read next, so this call must
            // come before them.
            FormaPagamentoBLL.fillValorCondicao(formaPagamento, parameter.ValorRecebimento);

            var formaPagamentoParcela = FormaPagamentoBLL.getParcelaByComportamento(
                formaPagamento,
                parameter.FormaPagamentoParcelaIde
            );

            return new MovimentoFinanceiroResponseWs(paramWS.Token)
            {
                ResumoParcelas = FormaPagamentoBLL.createListMovimentoFinanceiroResumoFormaPagamento(
                    movimento,
                    formaPagamento,
                    formaPagamentoParcela
                )
            };
        }

        public static MovimentoFinanceiroResponseWs removeMovimentoFinanceiro(ParameterWS paramWS, MovimentoFinanceiroDroidInputModel financeiroInputModel)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var movimento = MovimentoBLL.get(financeiroInputModel.MovimentoIde);

            // The TEF cancellation fields are updated from the input before removeFinanceiro runs.
            // The Movimento is loaded beforehand and passed in together with the record's Ide.
            MovimentoTEFBLL.updateFieldsCancelamentoPosDroid(financeiroInputModel);

            MovimentoBLL.removeFinanceiro(movimento, financeiroInputModel.Ide);

            return new MovimentoFinanceiroResponseWs(paramWS.Token);
        }

        /// <summary>
        /// Unlike removeMovimentoFinanceiro, this only updates the TEF cancellation fields: no
        /// Movimento is loaded and removeFinanceiro is not called.
        /// </summary>
        public static MovimentoFinanceiroResponseWs desefetivaMovimentoFinanceiro(ParameterWS paramWS, MovimentoFinanceiroDroidInputModel financeiroInputModel)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            MovimentoTEFBLL.updateFieldsCancelamentoPosDroid(financeiroInputModel);

            return new MovimentoFinanceiroResponseWs(paramWS.Token);
        }

        #endregion Droid
    }
}

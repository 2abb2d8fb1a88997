/*
 * Sends a billing record to the Mercos API through FaturamentoProvider, built from the movement
 * and the response total, only when the movement is financially settled and the response passes
 * isNotFaturadoAndCancelado; a specific 502 failure is retried after a pause.
 */
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using Entity;
using Util.Exceptions;
using System;
using System.Threading;

namespace BLL.Mercos
{
    public class FaturamentoMercosBLL
    {
        public static void enviarFaturamento(Movimento movimento, MovimentoResponse movimentoResponse, int tentativa = 1)
        {
            try
            {

                if (movimento.EfetivadoFinanceiro && movimentoResponse.isNotFaturadoAndCancelado())
                    new FaturamentoProvider().post(new FaturamentoRequest().create(movimento, movimentoResponse.total));
            }
            catch (Exception ex)
            {
                // Only the exact 502 message is retried, after 60 seconds, with tentativa
                // incremented. Starting from 1, that is at most 10 retries and 11 posts; when
                // attempt 11 fails, 11 <= 10 is false and it is wrapped. Any other error is
                // wrapped at once in ExceptionFP with the sequence and Ide.
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10)
                {
                    Thread.Sleep(60 * 1000); // 60 segundos
                    enviarFaturamento(movimento, movimentoResponse, ++tentativa);
                }
                else
                    throw new ExceptionFP($"Erro ao enviar faturamento do movimento: {movimento.Sequencia} - {movimento.Ide}  - error: {ex.getCompleteExceptionMessage()}");
            }
        }
    }
}

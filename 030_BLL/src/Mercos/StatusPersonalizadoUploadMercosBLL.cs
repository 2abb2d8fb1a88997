/*
 * Maps local movement situations to Mercos custom order statuses and applies them to orders.
 * initializeStatusPedidoPersonalizado creates in Mercos any configured status that still lacks an
 * id and returns the configured mappings, which upMovimentoMercos passes to enviarStatusPedido for
 * each movement.
 */
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Models.View.MercosViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Mercos
{
    public class StatusPersonalizadoUploadMercosBLL
    {
        public static void enviarStatusPedido(Movimento movimento, MovimentoResponse movimentoResponse, List<SituacaoMovimentoMercosViewModel> situacoesMercos, int tentativa = 1)
        {
            try
            {
                // A status is sent only when the movement has a situation other than NONE, the
                // Mercos order is not cancelled, and the config maps that situation.
                if (!movimento.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.NONE.toInt()) &&
                movimentoResponse.isNotCancelado() &&
                situacoesMercos.Any(i => i.SituacaoId.Equals(movimento.SituacaoMovimento)))
                {
                    var statusProvider = new StatusPedidoCustomizadoProvider();

                    SituacaoMovimentoMercosViewModel situacao = situacoesMercos.FirstOrDefault(i => i.SituacaoId.Equals(movimento.SituacaoMovimento));

                    statusProvider.setStatusPedido(movimento.IdMercos, AlterarStatusPedidoMercosRequest.create(situacao.IdMercos, situacao.SituacaoNome));
                }
            }
            catch (Exception ex)
            {
                // Only the 502 message is retried, after a one-minute wait, and tentativa 1 to 10
                // allow ten retries. Any other error, or an eleventh failure, is wrapped in
                // ExceptionFP.
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10)
                {
                    Thread.Sleep(60000);

                    enviarStatusPedido(movimento, movimentoResponse, situacoesMercos, ++tentativa);
                }
                else
                    throw new ExceptionFP($"Erro ao enviar faturamento do movimento: {movimento.Sequencia} - {movimento.Ide}  - error: {ex.getCompleteExceptionMessage()}");
            }
        }

        internal static List<SituacaoMovimentoMercosViewModel> initializeStatusPedidoPersonalizado()
        {
            MercosStatusMovimentoConfig config = MercosStatusMovimentoConfigBLL.get();

            if (config.SituacoesMercos.Any(i => i.IdMercos.isZero()))
            {
                foreach (var item in config.SituacoesMercos.Where(i => i.IdMercos.isZero()))
                {
                    var statusProvider = new StatusPedidoCustomizadoProvider();

                    var statusPedidoCustomizadoResponse = statusProvider.create(StatusPedidoCustomizadoRequest.create(item));

                    item.IdMercos = statusPedidoCustomizadoResponse.IdMercos.toInt();

                    // Saving after each creation keeps the ids already created if a later create
                    // call throws.
                    MercosStatusMovimentoConfigBLL.save(config);
                }
            }
            // The returned list includes the entries whose ids were just filled in above.
            return config.SituacoesMercos;
        }
    }
}

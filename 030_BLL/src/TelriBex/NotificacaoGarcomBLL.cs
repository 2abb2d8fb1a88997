/*
 * Polls the waiter-call endpoint and records each pending call against the matching Mesa. The
 * provider returns the calls, and MesaBLL resolves all their table numbers in one query. Each
 * matched call becomes a saved GarcomNotificacao and stamps the table's notification date, and
 * every call is then removed from the provider.
 */
using ApiTelriBex.Providers;
using ApiTelriBex.Response;
using Entity;
using System;
using System.Linq;
using Util.Extensions;

namespace BLL.TelriBex
{
    class NotificacaoGarcomBLL
    {
        #region SyncPedidos : 

        public static void syncWaiter()
        {
            TelriBexBLL.insertLog("> Verificando se tem chamada de mesa...");
            var provider = new WaiterProvider();
            var waiterResponse = provider.get();
            if (waiterResponse != null && waiterResponse.Mesas.isNotEmpty())
            {
                // One batch lookup covers all the called table numbers, and each call is matched
                // to the result in memory by Numero. A number with no match falls back to an empty
                // new Mesa.
                var listMesa = MesaBLL.listByNumeros(waiterResponse.Mesas.Select(i => i.Mesa.toInt()).ToList());

                TelriBexBLL.insertLog($"{"> Salvando chamadas de mesa..."}: {waiterResponse.Mesas.Count} chamadas");
                foreach (var callWaiter in waiterResponse.Mesas)
                {
                    #region cadastrar GarcomNotificacao no SAV 
                    var beanGarcomNotificacao = new GarcomNotificacao()
                    {
                        Ide = Guid.NewGuid(),
                        SolicitacaoData = callWaiter.Emissao,
                        Mesa = listMesa.FirstOrDefault(i => i.Numero.Equals(callWaiter.Mesa.toInt())) ?? new Mesa()
                    };
                    if (beanGarcomNotificacao.Mesa.Ide.isNotEmpty())
                    {
                        GarcomNotificacaoBLL.save(beanGarcomNotificacao);
                        beanGarcomNotificacao.Mesa.GarcomNotificacaoData = callWaiter.Emissao;
                        MesaBLL.save(beanGarcomNotificacao.Mesa);
                    }
                    #endregion

                    // This runs whether or not a Mesa matched, so a call for an unknown table
                    // number is still removed from the provider without being saved.
                    provider.remove(callWaiter.Mesa.toInt());
                }
            }
            TelriBexBLL.insertLog("> Finalizado verificação chamada de mesa.");
        }
        #endregion
    }
}

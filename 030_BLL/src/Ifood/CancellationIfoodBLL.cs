/*
 * Cancels iFood orders and courier requests through CancellationProvider. requestCancellation
 * first fetches the allowed reasons with getCancellationReason, picks one and posts it. Both of
 * those methods ignore errors whose message contains "is already cancelled", so cancelling an
 * order twice does not raise an error. The other two methods forward a single provider call each.
 */
using ApiIfood.Providers;
using ApiIfood.Requests;
using Entity.Models.View.IfoodViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Entity;

namespace BLL.Ifood
{
    public class CancellationIfoodBLL
    {
        public static void requestCancellation(string referenceIfood, int motivoCodigo)
        {
            try
            {
                List<CancellationViewModel> cancellationReasons = getCancellationReason(referenceIfood);
                if (cancellationReasons.isEmpty())
                    return;
                // The reason whose cancelCodeId, converted with toInt, equals motivoCodigo is
                // used, or else the first reason. Example: for reasons 501 and 502, motivoCodigo
                // 502 picks 502, and 999 picks 501.
                CancellationViewModel reason = cancellationReasons.FirstOrDefault(i => i.cancelCodeId.toInt().Equals(motivoCodigo))
                    ?? cancellationReasons.First();
                new CancellationProvider().postCancellationRequest(new CancellationRequest().createRequest(reason), referenceIfood);
            }
            catch (Exception err)
            {
                if (!err.getExceptionMessage().Contains("is already cancelled"))
                    throw err;
            }
        }

        public static void cancelPedidoForRequestDriver(string referenceIfood, CancellationViewModel motivo)
            => new CancellationProvider().postCancelOrderForRequestDriver(new CancellationRequest().createRequest(motivo), referenceIfood);

        public static void cancelRequestDriver(string referenceIfood)
        {
            new CancellationProvider().postCancelRequestDriver(referenceIfood);
        }

        /// <summary>
        /// Returns an empty list when the order is already cancelled, which requestCancellation
        /// then treats as success; any other failure is rethrown.
        /// </summary>
        public static List<CancellationViewModel> getCancellationReason(string referenceIfood)
        {
            List<CancellationViewModel> cancellationReasons = new List<CancellationViewModel>();
            try
            {
                List<ApiIfood.Responses.CancellationResponse> cancResponseReasons = new CancellationProvider().getCancellationReasonsResponse(referenceIfood);
                // An empty reason list is turned into an exception here. Its message lacks "is
                // already cancelled", so the catch below rethrows it instead of returning an empty
                // list.
                if (cancResponseReasons.isEmpty())
                    throw new Exception("Não é possível cancelar este pedido.");
                foreach (var cancResponseReason in cancResponseReasons)
                    cancellationReasons.Add(new CancellationViewModel(cancResponseReason.cancelCodeId, cancResponseReason.description));
            }
            catch (Exception err)
            {
                if (!err.getExceptionMessage().Contains("is already cancelled"))
                    throw err;
            }

            return cancellationReasons;
        }

    }
}

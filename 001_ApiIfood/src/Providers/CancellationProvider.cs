/*
 * Each call targets one order by id: reasons and cancellation go under /order, courier
 * cancellations under /shipping.
 */
using ApiIfood.Abstracts;
using ApiIfood.Requests;
using ApiIfood.Responses;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Cancelling a marketplace order (with one of its reasons) and a courier request.
    /// </summary>
    public class CancellationProvider : API
    {
        /// <summary>
        /// The reasons offered for this order; a reply with no content gives an empty list.
        /// </summary>
        public List<CancellationResponse> getCancellationReasonsResponse(string orderId) => requestList<CancellationResponse>(HttpMethod.Get, getUri($"/order/v1.0/orders/{orderId}/cancellationReasons"));

        public BaseResponse postCancellationRequest(CancellationRequest request, string orderId) => request<BaseResponse>(HttpMethod.Post, getUri($"/order/v1.0/orders/{orderId}/requestCancellation"), request);

        /// <summary>
        /// Same body as postCancellationRequest, sent to the shipping path instead.
        /// </summary>
        public BaseResponse postCancelOrderForRequestDriver(CancellationRequest request, string orderId) => request<BaseResponse>(HttpMethod.Post, getUri($"/shipping/v1.0/orders/{orderId}/cancel"), request);

        /// <summary>
        /// Passes no body, so the request goes out with no content.
        /// </summary>
        public BaseResponse postCancelRequestDriver(string orderId) => request<BaseResponse>(HttpMethod.Post, getUri($"/shipping/v1.0/orders/{orderId}/cancelRequestDriver"));
    }
}

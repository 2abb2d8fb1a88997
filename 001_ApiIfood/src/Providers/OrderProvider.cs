/*
 * Reads one order and reports its status steps, each step a POST with no body to an action under
 * the order's path.
 */
using ApiIfood.Abstracts;
using ApiIfood.Responses;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// An order and the status changes the store reports for it: /order/v1.0/orders/{id}.
    /// </summary>
    public class OrderProvider : API
    {
        /// <summary>
        /// The order id is appended as given, with no encoding.
        /// </summary>
        static string path(string orderId) => "/order/v1.0/orders/" + orderId;

        public OrderResponse get(string orderId) => request<OrderResponse>(HttpMethod.Get, getUri(path(orderId)));

        public BaseResponse postConfirmation(string orderId) => request<BaseResponse>(HttpMethod.Post, getUri(path(orderId) + "/confirm"));

        public BaseResponse postDispatch(string orderId) => request<BaseResponse>(HttpMethod.Post, getUri(path(orderId) + "/dispatch"));

        /// <summary>
        /// Posts to the readyToPickup action.
        /// </summary>
        public BaseResponse postReadyToDeliver(string orderId) => request<BaseResponse>(HttpMethod.Post, getUri(path(orderId) + "/readyToPickup"));
    }
}

/*
 * Wraps the store's order endpoint. getUri builds the base orders URL from the shared connection.
 * getAllOrders adds optional paging and date filters as query parameters. cancelAnOrder posts the
 * request to a cancel path under one order.
 */
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using System.Collections.Generic;
using System.Text;

namespace ApiNuvemShop.Provider
{
    /// <summary>
    /// The store's orders: /{store}/orders.
    /// </summary>
    public class OrderProvider : Api
    {
        static StringBuilder getUri()
        {
            var requestUri = new StringBuilder(ConnectionNuvemShopCore.singleton.UrlBase);
            addUriPath(requestUri, ConnectionNuvemShopCore.singleton.UserId);
            addUriPath(requestUri, OrderRequest.OrderEndPoint);
            return requestUri;
        }

        /// <summary>
        /// One page of the orders changed since updated_at_min; each carries the total count the
        /// store reports in itemsTotal.
        /// </summary>
        public List<OrderResponse> getAllOrders(OrderRequest request)
        {
            var requestUri = getUri();
            // Only filters that hold a value are added; with neither set, the request goes to the
            // bare orders URL. For example, page 2 is sent as the text 2 under the name page.
            if (request.page.HasValue)
                addUriParameter(requestUri, "page", request.page.ToString());
            if (request.updated_at_min.HasValue)
                addUriParameter(requestUri, "updated_at_min", request.updated_at_min.Value.ToString("yyyy-MM-ddTHH:mm:ssZ"));
            return requestGetList<OrderResponse>(requestUri);
        }

        public OrderResponse cancelAnOrder(OrderRequest request, long orderId)
        {
            var requestUri = getUri();
            // The order is chosen by the orderId argument, not by request.Id; the request only
            // supplies the POST body.
            addUriPath(requestUri, orderId.ToString());
            addUriPath(requestUri, OrderRequest.CancelEndPoint);
            return requestPost<OrderResponse, OrderRequest>(requestUri, request);
        }
    }
}

/*
 * Courier calls, some addressed by the current merchantId and some by order id; the calls that
 * take no request send no content.
 */
using ApiIfood.Abstracts;
using ApiIfood.Requests;
using ApiIfood.Responses;
using Entity.Models.View.GoogleApiViewModels;
using System.Globalization;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// Couriers of the marketplace: quotes, requesting one for a marketplace order or for the
    /// store's own order, and the customer's address changes.
    /// </summary>
    public class ShippingProvider : API
    {
        public ShippingDeliveryAvailabilitiesResponse getDeliveryAvailabilitiesUsingMerchant(LocationViewModel location)
        {
            var requestUri = getUri($"/shipping/v1.0/merchants/{merchantId}/deliveryAvailabilities");
            // Coordinates go in the query string in invariant culture so the decimal point stays a
            // dot; under a Brazilian culture -23.5 would print as "-23,5".
            requestUri.Append("?latitude=" + location.Lat.ToString(CultureInfo.InvariantCulture) + "&longitude=" + location.Lng.ToString(CultureInfo.InvariantCulture));
            return request<ShippingDeliveryAvailabilitiesResponse>(HttpMethod.Get, requestUri);
        }

        public ShippingDeliveryAvailabilitiesResponse getDeliveryAvailabilitiesUsingOrder(string orderId) => request<ShippingDeliveryAvailabilitiesResponse>(HttpMethod.Get, getUri($"/shipping/v1.0/orders/{orderId}/deliveryAvailabilities"));

        /// <summary>
        /// Requests a courier for an existing marketplace order; the reply carries nothing that is
        /// kept.
        /// </summary>
        public BaseResponse postRequestDriverOrder(string orderId, ShippingRequest request) => request<BaseResponse>(HttpMethod.Post, getUri($"/shipping/v1.0/orders/{orderId}/requestDriver"), request);

        /// <summary>
        /// Creates a courier order for the store's own sale under the merchant path and returns
        /// what the reply carries.
        /// </summary>
        public ShippingRequestDriverResponse postRequestDriverMerchant(ShippingRequest request) => request<ShippingRequestDriverResponse>(HttpMethod.Post, getUri($"/shipping/v1.0/merchants/{merchantId}/orders"), request);

        /// <summary>
        /// Accept and deny differ only in the action name, and neither sends a body.
        /// </summary>
        public BaseResponse postAcceptDeliveryAddressChange(string orderId) => request<BaseResponse>(HttpMethod.Post, getUri($"/shipping/v1.0/orders/{orderId}/acceptDeliveryAddressChange"));

        public BaseResponse postDenyDeliveryAddressChange(string orderId) => request<BaseResponse>(HttpMethod.Post, getUri($"/shipping/v1.0/orders/{orderId}/denyDeliveryAddressChange"));
    }
}

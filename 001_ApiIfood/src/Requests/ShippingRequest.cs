using ApiIfood.Requests.Shipping;
using System;
using System.Collections.Generic;

namespace ApiIfood.Requests
{
    /// <summary>
    /// Asking for a courier: for a marketplace order only the quote; for the store's own order the
    /// customer, the delivery (address, fee, quote), the items and how it is paid.
    /// </summary>
    public class ShippingRequest
    {
        public Guid? quoteId { get; set; }
        public ShippingCustomer customer { get; set; }
        public ShippingDelivery delivery { get; set; }
        public List<ShippingItem> items { get; set; }
        public ShippingPayment payments { get; set; }

        public ShippingRequest createPostRequestDriverOder(Guid quoteId)
        {
            this.quoteId = quoteId;
            return this;
        }

        public ShippingRequest createPostRequestDriverMerchant(ShippingRequest request)
        {
            customer = request.customer;
            delivery = request.delivery;
            items = request.items;
            payments = request.payments;
            return this;
        }
    }
}

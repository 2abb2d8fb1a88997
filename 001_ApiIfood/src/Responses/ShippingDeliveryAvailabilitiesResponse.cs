using System;

namespace ApiIfood.Responses
{
    /// <summary>
    /// A quote for a courier; its id is passed on when the courier is requested.
    /// </summary>
    public class ShippingDeliveryAvailabilitiesResponse
    {
        public Guid id { get; set; }
    }
}

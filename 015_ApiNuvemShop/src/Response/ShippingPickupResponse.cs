/*
 * Pickup point for an order: its name, an address in the shipping address shape, and opening hours
 * per day.
 */
using System.Collections.Generic;

namespace ApiNuvemShop.Response
{
    public class ShippingPickupResponse
    {
        #region Properties

        public string name { get; set; }
        public ShippingAddressResponse address { get; set; }
        public List<ShippingHoursResponse> hours { get; set; }

        #endregion Properties
    }
}

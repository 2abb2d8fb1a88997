/*
 * Carries an order_id and a status string, with no behavior.
 */
using System;

namespace Entity.Models.View.ShipayViewModels
{
    public class CancelOrderViewModel 
    {
        public String order_id { get; set; }
        public String status { get; set; }
    }
}

using System;

namespace ApiIfood.Responses.Order
{
    public class OrderDelivery
    {
        public string observations { get; set; }
        public OrderAddress deliveryAddress { get; set; }

        public OrderDelivery()
        {
            observations = string.Empty;
            deliveryAddress = new OrderAddress();
        }
    }

    /// <summary>
    /// The delivery window of a scheduled order (UTC).
    /// </summary>
    public class OrderSchedule
    {
        public DateTime deliveryDateTimeStart { get; set; }
        public DateTime deliveryDateTimeEnd { get; set; }
    }

    /// <summary>
    /// Where an order eaten at the store is served.
    /// </summary>
    public class OrderIndoor
    {
        public string table { get; set; }

        public OrderIndoor()
        {
            table = string.Empty;
        }
    }
}

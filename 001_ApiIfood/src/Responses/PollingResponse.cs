using ApiIfood.Responses.Order;
using System;

namespace ApiIfood.Responses
{
    /// <summary>
    /// One pending event of a store's orders: its id (acknowledged later), the order it refers to,
    /// its code (fullCode) and the data some events carry in metadata.
    /// </summary>
    public class PollingResponse
    {
        public Guid id { get; set; }
        public string orderId { get; set; }
        public string fullCode { get; set; }
        public DateTime createdAt { get; set; }
        public PollingMetadata metadata { get; set; }

        public PollingResponse()
        {
            orderId = fullCode = string.Empty;
            // Events without metadata get an empty one, so reading its fields gives empty values.
            metadata = new PollingMetadata();
        }
    }

    /// <summary>
    /// The courier's name (driver events), the handover code (drop code events) and the new address
    /// (address change events).
    /// </summary>
    public class PollingMetadata
    {
        public string WorkerName { get; set; }
        public string CODE { get; set; }
        public OrderAddress Address { get; set; }
    }
}

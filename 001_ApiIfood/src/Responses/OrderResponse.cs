/*
 * Maps an order returned by the marketplace, with its customer, items, discounts, fees, payments,
 * totals and its delivery, schedule or indoor data. The constructor creates every nested object
 * and list, so on a new response nested fields can be read without null checks. The enums give the
 * texts that orderType and orderTiming, kept as strings, are compared with by isScheduled and
 * isIndoor.
 */
using ApiIfood.Responses.Order;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Util.Extensions;

namespace ApiIfood.Responses
{
    /// <summary>
    /// An order as the marketplace returns it: who ordered, what, the discounts and fees, how it is
    /// paid and how it leaves the store.
    /// </summary>
    public class OrderResponse
    {
        public enum OrderType
        {
            [Description("DELIVERY")]
            DELIVERY,
            [Description("TAKEOUT")]
            TAKEOUT,
            [Description("INDOOR")]
            INDOOR,
            [Description("CONSUMPTION")]
            CONSUMPTION
        }

        public enum OrderTiming
        {
            [Description("IMMEDIATE")]
            IMMEDIATE,
            [Description("SCHEDULED")]
            SCHEDULED
        }

        public Guid id { get; set; }
        public string displayId { get; set; }
        public string orderType { get; set; }
        public string orderTiming { get; set; }
        public DateTime createdAt { get; set; }
        public OrderCustomer customer { get; set; }
        public List<OrderItem> items { get; set; }
        public List<OrderBenefit> benefits { get; set; }
        public List<OrderAdditionalFees> additionalFees { get; set; }
        public OrderPayments payments { get; set; }
        public OrderTotal total { get; set; }
        public OrderDelivery delivery { get; set; }
        /// <summary>
        /// Created by the constructor even for an immediate order, so check isScheduled before
        /// relying on its dates.
        /// </summary>
        public OrderSchedule schedule { get; set; }
        public OrderIndoor indoor { get; set; }

        public OrderResponse()
        {
            displayId = orderType = orderTiming = string.Empty;
            customer = new OrderCustomer();
            items = new List<OrderItem>();
            benefits = new List<OrderBenefit>();
            additionalFees = new List<OrderAdditionalFees>();
            payments = new OrderPayments();
            total = new OrderTotal();
            delivery = new OrderDelivery();
            schedule = new OrderSchedule();
            indoor = new OrderIndoor();
        }

        /// <summary>
        /// Exact, case-sensitive comparison of orderTiming with the text toStringDescription gives
        /// for SCHEDULED; the empty orderTiming of a new response gives false.
        /// </summary>
        public bool isScheduled() => orderTiming.Equals(OrderTiming.SCHEDULED.toStringDescription());

        /// <summary>
        /// The same comparison, for orderType against INDOOR.
        /// </summary>
        public bool isIndoor() => orderType.Equals(OrderType.INDOOR.toStringDescription());
    }
}

/*
 * Models an order's discounts as the marketplace sends them: each benefit's value and target, the
 * share each sponsor pays, and any extra fees. Strings and lists start empty, so a field the reply
 * leaves out reads as empty rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ApiIfood.Responses.Order
{
    /// <summary>
    /// A discount on the order: what it applies to (target, and targetId for an item line) and who
    /// pays for it (sponsorshipValues).
    /// </summary>
    public class OrderBenefit
    {
        /// <summary>
        /// Lists, as Description attributes, the texts the target string may carry; target itself
        /// stays a plain string.
        /// </summary>
        public enum Target
        {
            [Description("CART")]
            CART,
            [Description("ITEM")]
            ITEM,
            [Description("OPTION")]
            OPTION,
            [Description("DELIVERY_FEE")]
            DELIVERY_FEE
        }

        public decimal value { get; set; }
        public string target { get; set; }
        public string targetId { get; set; }
        public List<OrderSponsorshipValues> sponsorshipValues { get; set; }

        public OrderBenefit()
        {
            target = targetId = string.Empty;
            sponsorshipValues = new List<OrderSponsorshipValues>();
        }
    }

    /// <summary>
    /// One sponsor's share of a benefit's value.
    /// </summary>
    public class OrderSponsorshipValues
    {
        public enum Name
        {
            [Description("OTHER")]
            OTHER
        }

        public string name { get; set; }
        public decimal value { get; set; }

        public OrderSponsorshipValues()
        {
            name = string.Empty;
        }
    }

    public class OrderAdditionalFees
    {
        public decimal value { get; set; }
    }
}

/*
 * Holds one order's delivery method as data that Newtonsoft.Json reads and writes; with OptOut,
 * every public property is mapped unless it is marked to be ignored.
 */
using Newtonsoft.Json;

namespace ApiIfood.Responses.Order
{
    [JsonObject(MemberSerialization.OptOut)]
    public class OrderDeliveryMethod
    {
        public string id { get; set; }
        public decimal value { get; set; }
        public long minTime { get; set; }
        public long maxTime { get; set; }
        public string mode { get; set; }
        public string deliveredBy { get; set; }
        /// <summary>
        /// Starts every string as empty and every number at zero, so a field that the JSON leaves
        /// out keeps that value rather than null.
        /// </summary>
        public OrderDeliveryMethod()
        {
            id = mode = deliveredBy = string.Empty;
            value = decimal.Zero;
            minTime = maxTime = 0;
        }

        /// <summary>
        /// Each Description text here and in MODE is spelled exactly like its member name.
        /// </summary>
        public enum DELIVERED_BY
        {
            [System.ComponentModel.Description("IFOOD")]
            IFOOD,
            [System.ComponentModel.Description("MERCHANT")]
            MERCHANT,
        }

        public enum MODE
        {
            [System.ComponentModel.Description("DELIVERY")]
            DELIVERY,
            [System.ComponentModel.Description("TAKEOUT")]
            TAKEOUT
        }
    }
}

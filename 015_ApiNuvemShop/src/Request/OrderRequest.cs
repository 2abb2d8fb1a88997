using System;

namespace ApiNuvemShop.Request
{
    /// <summary>
    /// Filters of the order list (page, orders changed since updated_at_min) and the body of a
    /// cancellation (reason, whether the customer is e-mailed and the stock put back).
    /// </summary>
    public class OrderRequest : Model.ModelBaseNuvemShop
    {
        public static string OrderEndPoint = "orders";
        public static string CancelEndPoint = "cancel";

        public int? page { get; set; }
        public DateTime? updated_at_min { get; set; }
        public string reason { get; set; }
        public bool? email { get; set; }
        public bool? restock { get; set; }

        public static OrderRequest fillForSaveRequestToCancel(string reason, long orderId)
        {
            return new OrderRequest
            {
                Id = orderId,
                reason = reason,
                email = true,
                restock = true
            };
        }
    }
}

/*
 * Holds the order's amount and its delivery fee.
 */
namespace ApiIfood.Responses.Order
{
    public class OrderTotal
    {
        public decimal orderAmount { get; set; }
        public decimal deliveryFee { get; set; }
    }
}

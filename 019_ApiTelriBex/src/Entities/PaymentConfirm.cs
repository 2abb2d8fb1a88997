/*
 * Request body that PedidoProvider posts to the payment confirm and cancel endpoints.
 */
using ApiTelriBex.Models;

namespace ApiTelriBex.Entities
{
    public class PaymentConfirm : BaseEntity
    {
        public int OrderId { get; set; }
        public string TransactionKey { get; set; }
        public string Reason { get; set; }
    }
}

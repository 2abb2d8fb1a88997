/*
 * Wraps the coupon identifier of a sale to cancel in a request body.
 */
namespace Entity.Models.Input.CresceVendasInputModels
{
    public class CancelVendaInputModel
    {
        public string coupon { get; set; }
        public CancelVendaInputModel(string coupon)
        {
            this.coupon = coupon;
        }
    }
}

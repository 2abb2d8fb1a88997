/*
 * Payment method, card company and installments of an order; installments is kept as text.
 */
namespace ApiNuvemShop.Response
{
    public class PaymentDetailsResponse
    {
        #region Properties

        public string method { get; set; }
        public string credit_card_company { get; set; }
        public string installments { get; set; }

        #endregion Properties
    }
}

/*
 * Holds the payment result fields on top of the shared status fields and checks. The constructor
 * sets every field before anything is read, so a field that is never assigned reads as an empty
 * string or a fixed date instead of null.
 */
using System;

namespace ApiDroid.Deeplink.Response
{
    public class PagamentoStonePosResponse : BaseStonePosResponse
    {
        public string cardholder_name { get; set; }
        public string itk { get; set; }
        public string atk { get; set; }
        public DateTime authorization_date_time { get; set; }
        public string brand { get; set; }
        public string order_id { get; set; }
        public string authorization_code { get; set; }
        public string installment_count { get; set; }
        public string pan { get; set; }
        public string type { get; set; }
        public string entry_mode { get; set; }
        public string account_id { get; set; }
        public string customer_wallet_provider_id { get; set; }

        public PagamentoStonePosResponse()
        {
            // 1 January 1900 is the starting value here, rather than DateTime's default of year 1.
            this.authorization_date_time = new DateTime(1900, 1, 1);
            this.cardholder_name = this.itk = this.atk = this.brand = this.order_id = this.authorization_code = this.installment_count = this.pan = this.type = this.entry_mode = this.account_id = this.customer_wallet_provider_id = string.Empty;
        }
    }
}

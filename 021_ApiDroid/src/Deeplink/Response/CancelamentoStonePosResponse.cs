/*
 * Adds the cancellation result fields to the shared status fields and checks. Unlike the base
 * fields, these start as null until assigned.
 */
namespace ApiDroid.Deeplink.Response
{
    public class CancelamentoStonePosResponse : BaseStonePosResponse
    {
        public string orderid { get; set;  }
        public string authorizationcode { get; set; }
        public string atk { get; set; }
        public string canceledamount { get; set; }
        public string paymenttype { get; set; }
        public string transctionamount { get; set; }
    }
}

/*
 * Browser IP and user agent reported with an order, nested in OrderResponse.
 */
namespace ApiNuvemShop.Response
{
    public class ClientDetailsResponse
    {
        #region Properties

        public string browser_ip { get; set; }
        public string user_agent { get; set; }

        #endregion Properties
    }
}

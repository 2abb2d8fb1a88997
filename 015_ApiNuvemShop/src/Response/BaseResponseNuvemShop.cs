/*
 * Base for every response model Api returns, as its generic constraints require. requestGetList
 * writes the X-Total-Count header into itemsTotal on each item; the constructor starts every field
 * empty or zero.
 */
using ApiNuvemShop.Model;

namespace ApiNuvemShop.Response
{
    public class BaseResponseNuvemShop : ModelBaseNuvemShop
    {
        #region Properties

        public string HttpRequest { get; set; }
        public string JsonResponse { get; set; }
        public int itemsTotal { get; set; }

        #endregion Properties

        #region Constructor

        public BaseResponseNuvemShop()
        {
            HttpRequest = string.Empty;
            JsonResponse = string.Empty;
            itemsTotal = 0;
        }

        #endregion Constructor
    }
}

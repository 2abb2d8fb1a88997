/*
 * Carries the path segment and page parameter name for customer endpoints, plus a CustomerPage
 * number for paging.
 */
using Entity;

namespace ApiNuvemShop.Request
{
    public class CustomerRequest : Model.ModelBaseNuvemShop
    {
        #region Atributtes

        public static string CustomerEndPoint = "customers";
        /// <summary>
        /// This is the query parameter name; the page number itself is kept in CustomerPage.
        /// </summary>
        public static string Page = "page";

        #endregion Atributtes

        #region Properties

        public int CustomerPage { get; set; }

        #endregion Properties

        #region Methods

        public static CustomerRequest fillForSave(Cli_For customer)
        {
            CustomerRequest request = new CustomerRequest();
            return request;
        }

        #endregion Methods
    }
}

/*
 * Customer as read from the API, including a nested default address and address list. No property
 * has a JsonProperty attribute, so each binds to the JSON field with exactly the same name;
 * renaming a property changes which field it reads. Default values are set so that fields missing
 * from the JSON hold empty values.
 */
using System.Collections.Generic;

namespace ApiNuvemShop.Response
{
    public class CustomerResponse : BaseResponseNuvemShop
    {
        #region Properties

        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string identification { get; set; }
        public string note { get; set; }
        public CustomerAddressResponse default_address { get; set; }
        public List<CustomerAddressResponse> addresses { get; set; }
        public string biling_address { get; set; }
        public string biling_number { get; set; }
        public string biling_floor { get; set; }
        public string biling_locality { get; set; }
        public string biling_zipcode { get; set; }
        public string biling_city { get; set; }
        public string biling_province { get; set; }
        public string biling_country { get; set; }
        public object extra { get; set; }
        public decimal total_spent { get; set; }
        public string total_spent_currency { get; set; }
        public int last_order_id { get; set; }
        public bool active { get; set; }
        public string city { get; set; }
        public string locality { get; set; }
        public string address { get; set; }
        public string province { get; set; }
        public string zipcode { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// city, locality, address, province and zipcode are not set here, so they stay null when
        /// the JSON lacks them.
        /// </summary>
        public CustomerResponse()
        {
            default_address = new CustomerAddressResponse();
            addresses = new List<CustomerAddressResponse>();
            name = email = phone = identification = note = biling_address = biling_number = biling_floor = biling_locality = biling_zipcode =
                biling_city = biling_province = biling_country = total_spent_currency = string.Empty;
            // Any JSON value in extra replaces this empty object.
            extra = new object();
            total_spent = 0.00M;
            last_order_id = 0;
            // A customer whose JSON omits active therefore reads as active.
            active = true;
        }

        #endregion Constructor
    }
}

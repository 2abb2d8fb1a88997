/*
 * Customer address as read from the API, used both as a customer's default address and as an entry
 * in its address list.
 */
using Newtonsoft.Json;

namespace ApiNuvemShop.Response
{
    public class CustomerAddressResponse : BaseResponseNuvemShop
    {
        #region Properties

        public string address { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        /// <summary>
        /// The JSON field default is mapped onto Default, since default is a C# keyword. Ignoring
        /// null keeps the constructor's false when the field is null.
        /// </summary>
        [JsonProperty("default", NullValueHandling = NullValueHandling.Ignore)]
        public bool Default { get; set; }
        public string floor { get; set; }
        public string locality { get; set; }
        public string number { get; set; }
        public string phone { get; set; }
        public string province { get; set; }
        public string zipcode { get; set; }

        #endregion Properties

        #region Construtor

        /// <summary>
        /// Fields missing from the JSON therefore read as empty text rather than null.
        /// </summary>
        public CustomerAddressResponse()
        {
            address = string.Empty;
            city = string.Empty;
            country = string.Empty;
            Default = false;
            floor = string.Empty;
            locality = string.Empty;
            number = string.Empty;
            phone = string.Empty;
            province = string.Empty;
            zipcode = string.Empty;
        }

        #endregion Construtor
    }
}

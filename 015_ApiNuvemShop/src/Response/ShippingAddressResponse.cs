/*
 * Postal address of an order's delivery or pickup point, with getAddress giving it as one line of
 * text.
 */
namespace ApiNuvemShop.Response
{
    public class ShippingAddressResponse
    {
        #region Properties

        public string name { get; set; }
        public string address { get; set; }
        public string number { get; set; }
        public string floor { get; set; }
        public string locality { get; set; }
        public string city { get; set; }
        public string province { get; set; }
        public string zipcode { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
        public string customs { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Joins fields in fixed order; floor is left out. Null fields add nothing but their
        /// separators still appear, so with empty number and locality the text shows runs like ", ,
        /// , ".
        /// </summary>
        public string getAddress() => name + ". " + address + ", " + number + ", " + locality + ", " + city + ", " + province + ", " + country + ", " + zipcode + ". " + phone + " " + customs;

        #endregion Methods
    }
}

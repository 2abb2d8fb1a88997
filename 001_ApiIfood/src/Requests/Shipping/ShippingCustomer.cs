using System;
using System.Linq;
using Util.Extensions;

namespace ApiIfood.Requests.Shipping
{
    public class ShippingCustomer
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public ShippingPhone phone { get; set; }
    }

    /// <summary>
    /// A Brazilian phone split as the courier service takes it: country 55, the area code (first
    /// two digits) and the number.
    /// </summary>
    public class ShippingPhone
    {
        public string type { get; set; }
        public string countryCode { get; set; }
        public string areaCode { get; set; }
        public string number { get; set; }

        public static ShippingPhone getCustomerPhone(string fone)
        {
            var digits = new string((fone ?? string.Empty).Where(char.IsDigit).ToArray());

            return new ShippingPhone
            {
                type = "CUSTOMER",
                countryCode = "55",
                areaCode = digits.Length > 2 ? digits.Substring(0, 2) : string.Empty,
                number = digits.Length > 2 ? digits.Substring(2) : digits
            };
        }
    }
}

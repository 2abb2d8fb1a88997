/*
 * One day's pickup opening window, with day, start and end all kept as text.
 */
namespace ApiNuvemShop.Response
{
    public class ShippingHoursResponse
    {
        #region Properties

        public string day { get; set; }
        public string start { get; set; }
        public string end { get; set; }

        #endregion Properties
    }
}

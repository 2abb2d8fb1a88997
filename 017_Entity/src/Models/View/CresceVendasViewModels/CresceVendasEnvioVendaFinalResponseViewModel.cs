/*
 * Models the response to the final sale submission. An outer wrapper holds a response with a
 * status code, the points and balance from this sale, and user data with cumulative point and
 * balance totals, a token and an address.
 */
namespace Entity.Models.View.CresceVendasViewModels
{
    public class CresceVendasEnvioVendaFinalResponseViewModel
    {
        public int code { get; set; }
        public decimal points { get; set; }
        public decimal balance { get; set; }
        public CresceVendasEnvioVendaFinalUserViewModel user { get; set; }
    }

    public class CresceVendasEnvioVendaFinalUserViewModel
    {
        public string name { get; set; }
        public decimal total_points { get; set; }
        public decimal total_balance { get; set; }
        public string st_token { get; set; }
        public CresceVendasEnvioVendaFinalAddressViewModel address { get; set; }
    }

    /// <summary>
    /// Outermost type: everything in this payload is reached through response.
    /// </summary>
    public class CresceVendasEnvioVendaFinalViewModel
    {
        public CresceVendasEnvioVendaFinalResponseViewModel response { get; set; }
    }
}

/*
 * User returned by the initial sale submission. Here total_points is an int, while the final
 * response's user holds it as a decimal.
 */
namespace Entity.Models.View.CresceVendasViewModels
{
    public class CresceVendasEnvioVendaInicialUserViewModel
    {
        public string name { get; set; }
        public int total_points { get; set; }
        public decimal total_balance { get; set; }
        public bool email_validated { get; set; }
        public string st_token { get; set; }
    }
}

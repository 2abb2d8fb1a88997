/*
 * Content of the initial submission response: the shop identifier, the user data and the discounts
 * applied.
 */
namespace Entity.Models.View.CresceVendasViewModels
{
    public class EnvioInicialResponseViewModel
    {
        public string shop_id { get; set; }
        public CresceVendasEnvioVendaInicialUserViewModel user { get; set; }
        public CresceVendasEnvioVendaInicialDiscountsViewModel discounts { get; set; }
    }
}

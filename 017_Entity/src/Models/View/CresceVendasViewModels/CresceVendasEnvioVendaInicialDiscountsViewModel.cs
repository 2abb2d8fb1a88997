/*
 * Lists the discounted products from the initial sale submission together with their subtotal.
 */
using System.Collections.Generic;

namespace Entity.Models.View.CresceVendasViewModels
{
    public class CresceVendasEnvioVendaInicialDiscountsViewModel
    {
        public List<CresceVendasEnvioVendaInicialProductsViewModel> products { get; set; }
        public decimal subtotal { get; set; }
    }
}

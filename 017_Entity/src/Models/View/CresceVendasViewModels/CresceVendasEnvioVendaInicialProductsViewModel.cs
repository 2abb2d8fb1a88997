namespace Entity.Models.View.CresceVendasViewModels
{
    /// <summary>
    /// A product discount in the reply to the initial sale: the product code (EAN or internal
    /// code), the quantity the discount covers and its value.
    /// </summary>
    public class CresceVendasEnvioVendaInicialProductsViewModel
    {
        public string code { get; set; }
        public decimal quantity { get; set; }
        public decimal discount_value { get; set; }
    }
}

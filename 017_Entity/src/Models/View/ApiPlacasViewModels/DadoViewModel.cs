namespace Entity.Models.View.ApiPlacasViewModels
{
    /// <summary>
    /// One row of the price table (FIPE) reply: its code, value text and reference month.
    /// </summary>
    public class DadoViewModel
    {
        public string codigo_fipe { get; set; }
        public string texto_valor { get; set; }
        public string mes_referencia { get; set; }
    }
}

namespace Entity.Models.View.ClubCotacaoViewModels
{
    /// <summary>
    /// Identifies the store to the service only by its CNPJ.
    /// </summary>
    public class StoreClubCotacaoViewModel
    {
        /// <summary>
        /// CNPJ DA LOJA
        /// </summary>
        public string cnpj { get; set; }
    }
}

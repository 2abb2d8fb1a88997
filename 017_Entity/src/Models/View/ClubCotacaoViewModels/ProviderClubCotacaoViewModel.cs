namespace Entity.Models.View.ClubCotacaoViewModels
{
    /// <summary>
    /// Supplier data of a quotation, identified by its CNPJ.
    /// </summary>
    public class ProviderClubCotacaoViewModel
    {
        /// <summary>
        /// CNPJ DO FORNECEDOR 
        /// </summary>
        public string cnpj { get; set; }
        /// <summary>
        /// NOME DO FORNECEDOR
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// TELEFONE DO FORNECEDOR
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// CONTATO DO FORNECEDOR
        /// </summary>
        public string contact { get; set; }
    }
}

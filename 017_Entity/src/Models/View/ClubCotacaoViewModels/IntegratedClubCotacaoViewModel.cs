namespace Entity.Models.View.ClubCotacaoViewModels
{
    /// <summary>
    /// Carries only the identifier of a quotation on the integrated service, so it serializes to a
    /// single id field.
    /// </summary>
    public class IntegratedClubCotacaoViewModel
    {
        /// <summary>
        /// id_cotacao no cotação INTEGRATED  
        /// </summary>
        public long id { get; set; }
    }
}

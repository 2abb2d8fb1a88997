namespace Entity.Models.Input.ClubCotacaoInputModels
{
    /// <summary>
    /// The CNPJ may be sent with or without its mask.
    /// </summary>
    public class StoreClubCotacaoInputModel
    {
        public string cnpj { get; set; }//no caso do CNPJ poderá aceitar no formato pre-existente de máscara ou sem máscara.
    }
}

namespace Entity.Models.View.ClubCotacaoViewModels
{
    /// <summary>
    /// Product as sent by the service; any one of id, ean or internal_code may be the key used to
    /// find the local product.
    /// </summary>
    public class ProductClubCotacaoViewModel
    {
        /// <summary>
        /// ID DO PRODUTO, SUBSTITUI O CACODIGOPRODUTO NO ITEM
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// NOME DO PRODUTO 
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// EAN DO PRODUTO , SUBSTITUI O CACODIGOPRODUTO OU REFERENCIA  NO ITEM
        /// </summary>
        public string ean { get; set; }

        /// <summary>
        /// REFERENCIA DO PRODUTO , SUBSTITUI O CACODIGOPRODUTO OU REFERENCIA  NO ITEM
        /// </summary>
        public string internal_code { get; set; }
    }
}

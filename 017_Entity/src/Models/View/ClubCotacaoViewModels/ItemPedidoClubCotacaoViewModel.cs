using Newtonsoft.Json;

namespace Entity.Models.View.ClubCotacaoViewModels
{
    public class ItemPedidoClubCotacaoViewModel
    {
        //OS ITENS PODEM VIR COM O PRODUTO CODIGO,EAN OU REFERENCIA
        /// <summary>
        /// produto do integrated club cotacao
        /// </summary>

        public ProductClubCotacaoViewModel product { get; set; }

        public decimal quantity { get; set; }


        /// <summary>
        /// embalagem do produto cotado da integrated club cotação
        /// </summary>
        public string packing { get; set; }

        public decimal unit_price { get; set; }

        /// <summary>
        /// Local product resolved after matching; JsonIgnore keeps it out of the payload exchanged
        /// with the service.
        /// </summary>
        [JsonIgnore]
        public Produto Produto { get; set; }

        /// <summary>
        /// The product is created up front so callers can set its fields without a null check.
        /// </summary>
        public ItemPedidoClubCotacaoViewModel()
        {
            this.product = new ProductClubCotacaoViewModel();
        }
    }
}

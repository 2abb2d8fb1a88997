/*
 * Extends the base order view model with provider, store and integration objects, and derives an
 * Integrado flag from whether integration data is present.
 */
using Newtonsoft.Json;

namespace Entity.Models.View.ClubCotacaoViewModels
{
    public class HeaderPedidoClubCotacaoViewModel : PedidoClubCotacaoBaseViewModel
    {
        public ProviderClubCotacaoViewModel provider { get; set; }
        public StoreClubCotacaoViewModel store { get; set; }
        public IntegratedClubCotacaoViewModel integrated { get; set; }

        /// <summary>
        /// JsonIgnore keeps this derived flag out of Newtonsoft.Json serialization; it is true
        /// exactly when integrated is non-null.
        /// </summary>
        [JsonIgnore]
        public bool Integrado { get => integrated != null; }
    }
}

/*
 * Describes one quoted product. The raw codes are JSON-ignored and feed
 * Produto.getCodigoPadraoFilial, and its result is sent as internal_code and, when no EAN is set,
 * as ean.
 */
using Newtonsoft.Json;
using System;
using Util.Extensions;
using static Entity.Produto;

namespace Entity.Models.Input.ClubCotacaoInputModels
{
    public class ProdutoCotacaoInputModel
    {
        [JsonIgnore]
        public Guid Ide { get; set; }

        [JsonIgnore]
        public string Codigo { get; set; }

        [JsonIgnore]
        public string CodigoFabricante1 { get; set; }

        [JsonIgnore]
        public string CodigoFabricante2 { get; set; }

        [JsonIgnore]
        public string CodigoEan { get; set; }

        /// <summary>
        /// When CodigoEan is empty, ean falls back to the branch default code, so ean then equals
        /// internal_code; otherwise the EAN is sent as it is.
        /// </summary>
        public string ean => CodigoEan.isEmpty() ? getCodigoPadraoFilial : CodigoEan;
        public string name { get; set; }
        public decimal quantity { get; set; }
        public decimal last_offer_price { get; set; }   
        public string internal_code => getCodigoPadraoFilial;
        public decimal stock { get; set; }
        public string packing { get; set; }

        [JsonIgnore]
        public string getCodigoPadraoFilial => Produto.getCodigoPadraoFilial(Codigo, CodigoFabricante1, CodigoFabricante2, CodigoEan, null);

    }
}

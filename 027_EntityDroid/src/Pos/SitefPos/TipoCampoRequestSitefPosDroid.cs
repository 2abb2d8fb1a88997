using Newtonsoft.Json;

namespace EntityDroid.Pos.SitefPos
{
    public class TipoCampoRequestSitefPosDroid
    {
        /// <summary>
        /// Parâmetro onde será informado o valor da venda à ser cancelada
        /// </summary>
        [JsonProperty("147")]
        public string ValorCancelamento { get; set; }
        
        /// <summary>
        /// Parâmetro que voltará o NSU da venda
        /// </summary>
        [JsonProperty("516")]
        public string NumeroDocumentoCancelamentoOrReimpressao { get; set; }

        /// <summary>
        /// Data da venda para cancelamento ou reimpressão
        /// </summary>
        [JsonProperty("515")]
        public string DataCancelamentoOrReimpressao { get; set; }
    }
}

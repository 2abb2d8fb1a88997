/*
 * Carries the extra vehicle details as settable string properties with no logic or constructor, so
 * each starts as null. Values that look numeric, such as eixos, cilindradas or peso_bruto_total,
 * stay text that callers must parse.
 */
namespace Entity.Models.View.ApiPlacasViewModels
{
    /// <summary>
    /// Extra vehicle details of the plate lookup reply.
    /// </summary>
    public class ExtraViewModel
    {
        /// <summary>
        /// ano_fabricacao is kept apart from the parent reply's ano and anoModelo; nothing here
        /// ties the three together.
        /// </summary>
        public string ano_fabricacao { get; set; }
        public string caixa_cambio { get; set; }
        public string cap_maxima_tracao { get; set; }
        public string carroceria { get; set; }
        public string cilindradas { get; set; }
        public string combustivel { get; set; }
        public string di { get; set; }
        public string eixo_traseiro_dif { get; set; }
        public string eixos { get; set; }
        public string especie { get; set; }
        public string grupo { get; set; }
        public string peso_bruto_total { get; set; }
        /// <summary>
        /// The old and new plate formats are two independent strings; neither is derived from the
        /// other or from the parent reply's placa.
        /// </summary>
        public string placa_modelo_antigo { get; set; }
        public string placa_modelo_novo { get; set; }
        public string quantidade_passageiro { get; set; }
        public string sespecie { get; set; }
        public string segmento { get; set; }
        public string situacao_chassi { get; set; }
        public string situacao_veiculo { get; set; }
        public string sub_segmento { get; set; }
        public string terceiro_eixo { get; set; }
        public string tipo_carroceria { get; set; }
        public string tipo_doc_faturado { get; set; }
        public string tipo_doc_importadora { get; set; }
        public string tipo_doc_prop { get; set; }
        public string tipo_montagem { get; set; }
        public string tipo_veiculo { get; set; }
        public string uf_faturado { get; set; }
        public string uf_placa { get; set; }
    }
}

/*
 * Holds a plate lookup reply as plain properties with no logic. Every value, year and code fields
 * included, is a string, and since there is no constructor every property starts as null.
 */
namespace Entity.Models.View.ApiPlacasViewModels
{
    /// <summary>
    /// Reply of the plate lookup service: the vehicle's details, the extra details and the price
    /// table (FIPE) rows.
    /// </summary>
    public class ApiPlacasViewModel
    {
        public string marca { get; set; }
        public string modelo { get; set; }
        public string SUBMODELO { get; set; }
        public string VERSAO { get; set; }
        public string ano { get; set; }
        public string anoModelo { get; set; }
        public string chassi { get; set; }
        public string cor { get; set; }
        public string data { get; set; }
        public string situacao { get; set; }
        public string municipio { get; set; }
        public string uf { get; set; }
        public string placa { get; set; }
        public string placa_alternativa { get; set; }
        public string marcaModelo { get; set; }
        public string origem { get; set; }
        public string mensagemRetorno { get; set; }
        public string codigoSituacao { get; set; }
        /// <summary>
        /// extra and fipe are never created here, so they stay null unless set; read their fields
        /// only after a null check.
        /// </summary>
        public ExtraViewModel extra { get; set; }
        public FipeViewModel fipe { get; set; }
    }
}

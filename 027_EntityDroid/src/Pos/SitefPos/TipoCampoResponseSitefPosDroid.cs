/*
 * Newtonsoft maps the numeric JSON keys onto named properties, each read as a list of strings, so
 * those keys must hold arrays.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EntityDroid.Pos.SitefPos
{
    public class TipoCampoResponseSitefPosDroid
    {
        [JsonProperty("122")]
        public List<string> SegundaViaComprovanteCliente { get; set; }
        
        [JsonProperty("800")]
        public List<string> GerPdv { get; set; }
        
        [JsonProperty("105")]
        public List<string> DataTransacao { get; set; }
    }
}

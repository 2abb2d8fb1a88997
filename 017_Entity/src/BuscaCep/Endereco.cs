namespace Entity.BuscaCep
{
    /// <summary>
    /// An address as the public CEP lookup service answers it (JSON fields in lower case; erro is
    /// true when the CEP is not found).
    /// </summary>
    public class Endereco
    {
        /// <summary>
        /// The lookup service's address; a run on another machine points it elsewhere.
        /// </summary>
        public static string UrlBase = "https://viacep.com.br/ws/";

        public string cep { get; set; }
        public string logradouro { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string localidade { get; set; }
        public string uf { get; set; }
        public string ibge { get; set; }
        public bool erro { get; set; }

        public static string getUrl(string cep) => UrlBase + cep + "/json/";
    }
}

using ConstantManager.Exceptions;
using Entity;
using Newtonsoft.Json;
using System.Net.Http;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.ReceitaWs
{
    /// <summary>
    /// Company data by CNPJ from the registry lookup service the branch holds a token for
    /// (Filial.TokenConsultaClienteApi), and the balance of lookups left on a token. UrlBase is a
    /// setting, so runs here can point it at this machine.
    /// </summary>
    public class ReceitaWsBLL
    {
        public static string UrlBase = "https://www.sintegraws.com.br/api/v1/";

        class ConsultaResponse
        {
            public string status { get; set; }
            public string message { get; set; }
            public string nome { get; set; }
            public string fantasia { get; set; }
            public string logradouro { get; set; }
            public string numero { get; set; }
            public string complemento { get; set; }
            public string bairro { get; set; }
            public string municipio { get; set; }
            public string uf { get; set; }
            public string cep { get; set; }
            public string email { get; set; }
            public string telefone { get; set; }
            public string qtd_consultas_disponiveis { get; set; }
        }

        /// <summary>
        /// The state's Sintegra page is opened by the caller; both values are needed for it.
        /// </summary>
        public static void isValidInformacaoIeSintegra(string cnpj, string uf)
        {
            if (cnpj.removeCaracteresEspeciais().isEmpty()) throw new ExceptionFP(ReceitaWsExceptionConstant.INFORME_CNPJ);
            if (uf.isEmpty()) throw new ExceptionFP(ReceitaWsExceptionConstant.INFORME_UF);
        }

        public static Cli_For getDadosCliente(string cnpj)
        {
            if (cnpj.removeCaracteresEspeciais().isEmpty()) throw new ExceptionFP(ReceitaWsExceptionConstant.INFORME_CNPJ);
            if (Login.get.Filial.TokenConsultaClienteApi.isEmpty()) throw new ExceptionFP(ReceitaWsExceptionConstant.INFORME_TOKEN);
            var dados = get($"execute-api.php?token={Login.get.Filial.TokenConsultaClienteApi}&cnpj={cnpj.removeCaracteresEspeciais()}&plugin=RF");
            return new Cli_For
            {
                Nome = dados.nome.formatMaxLenght(60),
                Fantasia = dados.fantasia.formatMaxLenght(60),
                Endereco = dados.logradouro.formatMaxLenght(255),
                Numero = dados.numero.formatMaxLenght(60),
                Complemento = dados.complemento,
                Bairro = dados.bairro.formatMaxLenght(60),
                Cidade = dados.municipio.formatMaxLenght(60),
                UF = dados.uf,
                CEP = dados.cep.formatMaxLenght(10),
                Email = dados.email,
                Fone1 = dados.telefone.formatMaxLenght(30)
            };
        }

        public static string consultaSaldoSintegraWs(string token)
        {
            if (token.isEmpty()) throw new ExceptionFP(ReceitaWsExceptionConstant.INFORME_TOKEN);
            return $"Consultas disponíveis: {get($"consulta-saldo.php?token={token}").qtd_consultas_disponiveis}";
        }

        /// <summary>
        /// A reply the service marks as an error is told to the user with its message.
        /// </summary>
        static ConsultaResponse get(string path)
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(UrlBase + path).Result;
                var dados = JsonConvert.DeserializeObject<ConsultaResponse>(response.Content.ReadAsStringAsync().Result);
                if (!response.IsSuccessStatusCode || dados == null)
                    throw new ExceptionFP(ReceitaWsExceptionConstant.NAO_FOI_POSSIVEL_CAPTURAR_DADOS);
                if (dados.status.isNotEquals("OK"))
                    throw new ExceptionFP(dados.message.isNotEmpty() ? dados.message : ReceitaWsExceptionConstant.NAO_FOI_POSSIVEL_CAPTURAR_DADOS);
                return dados;
            }
        }
    }
}

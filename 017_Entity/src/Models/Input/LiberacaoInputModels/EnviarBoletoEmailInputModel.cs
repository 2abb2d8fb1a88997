/*
 * Gathers the details for emailing a boleto: serial, company, MAC address, IP, user, computer
 * name, recipient email and branch name, all as strings.
 */
namespace Entity.Models.Input.LiberacaoInputModels
{
    public class EnviarBoletoEmailInputModel
    {
        public string Serial { get; set; }
        public string Empresa { get; set; }
        public string MacAddress { get; set; }
        public string Ip { get; set; }
        public string User { get; set; }
        public string NomeComputador { get; set; }
        public string ParaEmail { get; set; }
        public string NomeFilial { get; set; }
    }
}

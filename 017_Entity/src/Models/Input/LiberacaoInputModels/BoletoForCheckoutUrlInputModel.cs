/*
 * Identifies the installation asking for a boleto checkout URL: serial, company, registration, MAC
 * address, IP, user, machine, certificate and version, plus a SendMail flag.
 */
namespace Entity.Models.Input.LiberacaoInputModels
{
    public class BoletoForCheckoutUrlInputModel
    {
        public string Serial { get; set; }
        public int Empresa { get; set; }
        public string Registro { get; set; }
        public string MacAddress { get; set; }
        public string Ip { get; set; }
        public string User { get; set; }
        public string Micro { get; set; }
        public string Certificado { get; set; }
        public string Versao { get; set; }
        public bool SendMail { get; set; }
    }
}

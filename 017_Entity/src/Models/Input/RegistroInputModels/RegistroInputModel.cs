/*
 * Carries a serial, CNPJ, IP and MAC address for registration, all as uninitialized strings.
 */
namespace Entity.Models.Input.RegistroInputModels
{
    public class RegistroInputModel
    {
        public string Serial { get; set; }
        public string Cnpj { get; set; }
        public string Ip { get; set; }
        public string MacAddress { get; set; }
    }
}

/*
 * Back-office settings in which the single flag UsarServidorAlternativo picks one of two fixed
 * hosts for every URL getter below.
 */
namespace Entity.Configs
{
    public class BackOfficeConfig : BaseConfig<BackOfficeConfig>
    {
        public override string Tela => "BACKOFFICE_CONFIG";
        public bool UsarServidorAlternativo { get; set; }
        public BackOfficeConfig()
        {
            // Starts on the main host until the stored setting turns the flag on.
            UsarServidorAlternativo = false;
        }
        /// <summary>
        /// Each getter keeps the same rule: the flag picks the alternative variant, otherwise the
        /// main one, so a new endpoint needs both variants written in the same ternary form.
        /// </summary>
        public string getUrlRegistro() => UsarServidorAlternativo ? "https://alternativo.example/registro/" : "https://api.example/registro/";
        public string getUrlLiberacao() => UsarServidorAlternativo ? "https://alternativo.example/liberacao/" : "https://api.example/liberacao/";
        public string getUrlLiberacaoCreatedPayment() => UsarServidorAlternativo ?
            "https://alternativo.example/boleto/create" :
            "https://api.example/boleto/create";
        public string getUrlLiberacaoRetornaPayment() => UsarServidorAlternativo ?
            "https://alternativo.example/boleto/" :
            "https://api.example/boleto/";
        public string getUrlEmailBoleto() => UsarServidorAlternativo ?
            "https://alternativo.example/boleto/sendmail/" :
            "https://api.example/boleto/sendmail/";
    }
}

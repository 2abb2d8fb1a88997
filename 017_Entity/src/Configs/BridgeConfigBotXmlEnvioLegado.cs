/*
 * Plain settings for a legacy XML send: accountant name and up to four accountant emails, a CC
 * address, backup URL and path, an own Email, and two flags.
 */
using System.Collections.Generic;
using Util.Extensions;

namespace Entity.Configs
{
    public class BridgeConfigBotXmlEnvioLegado
    {
        public string ContadorNome { get; set; }
        public string ContadorEmail { get; set; }
        public string ContadorEmail2 { get; set; }
        public string ContadorEmail3 { get; set; }
        public string ContadorEmail4 { get; set; }
        public string EmailCc { get; set; }
        public string XmlBackupUrl { get; set; }
        public string XmlPathBackup { get; set; }
        public bool ForcarEnvioLink { get; set; }
        public string Email { get; set; }
        public bool EnviarSomenteRelatorio { get; set; }
        public BridgeConfigBotXmlEnvioLegado()
        {
            this.ForcarEnvioLink = this.EnviarSomenteRelatorio = false;
            // Chained assignment sets every text field to string.Empty, so none of them starts as
            // null.
            this.EmailCc = this.ContadorEmail4 = this.ContadorEmail3 = this.ContadorEmail2 = this.ContadorEmail = this.ContadorNome = this.XmlPathBackup = this.XmlBackupUrl = this.Email = string.Empty;
        }
        /// <summary>
        /// Builds the recipient list in a fixed order: ContadorEmail, ContadorEmail2,
        /// ContadorEmail3, ContadorEmail4, then EmailCc, each passed through addIfNotEmpty. Email
        /// is not one of the recipients, and a new list is returned on every call.
        /// </summary>
        public List<string> getDestinatariosForElastic()
        {
            List<string> lista = new List<string>();
            lista.addIfNotEmpty(this.ContadorEmail);
            lista.addIfNotEmpty(this.ContadorEmail2);
            lista.addIfNotEmpty(this.ContadorEmail3);
            lista.addIfNotEmpty(this.ContadorEmail4);
            lista.addIfNotEmpty(this.EmailCc);
            return lista;
        }
    }
}

/*
 * Checks the XML bot's send for a branch set to force sending by link. Each test builds a
 * temporary work folder of XMLs. The first test also makes a "mail" pickup folder for
 * ElasticEmail's Email, which keeps each message as a file, and a backup folder. It runs
 * zipBotFiles then sendMailXML once with compaction and once without, and compares the backup
 * folder's contents and the URLs in each message with the branch code and today's date. The second
 * test shows that an empty backup URL makes sendMailXML throw ExceptionFP with the branch's
 * message.
 */
using System;
using System.IO;
using System.Linq;
using Entity;
using Xunit;

namespace Tests.BLL.Print
{
    /// <summary>
    /// The programs' XML bot (zipBotFiles, then sendMailXML) for a branch set, on its Bot tab, to
    /// "Forçar envio por link" with a backup folder and URL: the files go to the folder, the mail
    /// carries their URLs and no attachment; "Compactar arquivos" sends the zip, else the XMLs.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EmailXmlLinkTests
    {
        [Fact]
        public void the_link_send_puts_the_files_in_the_backup_folder_and_their_urls_in_the_mail()
        {
            Core.CoreLogin.entrar(true);
            var f = Login.get.Filial;
            var raiz = Path.Combine(Path.GetTempPath(), "bot-" + Guid.NewGuid().ToString("N"));
            // The work folder is handed to both bot calls with a trailing separator; its "Entrada"
            // subfolder holds the one XML to send.
            var temp = Path.Combine(raiz, "xml") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(temp, "Entrada"));
            Directory.CreateDirectory(Path.Combine(raiz, "mail"));
            // compra.xml sits under "Entrada", and the plain send keeps that subpath both in the
            // backup folder and in its URL.
            File.WriteAllText(Path.Combine(temp, "Entrada", "compra.xml"), "<NFe/>");
            (f.Contador_Email, f.ForcarEnvioLink, f.XmlBackupUrl, f.XmlPathBackup) = ("contador@example.com", true, "https://backup.example/xml", Path.Combine(raiz, "backup"));
            // Each call leaves exactly one message in the pickup folder, since Single throws on
            // none or several. Deleting it lets the next call's Single see only its own message.
            string enviar(bool compactar)
            {
                f.BotZiparArquivos = compactar;
                global::BLL.BotXmlBLL.zipBotFiles(temp);
                global::BLL.BotXmlBLL.sendMailXML(temp, f, Movimento.TIPO_RELATORIO_EXPORT_NF.ArquivosXMLPDF, DateTime.Today, DateTime.Today, true);
                var eml = Directory.GetFiles(Path.Combine(raiz, "mail")).Single();
                var texto = File.ReadAllText(eml);
                File.Delete(eml);
                return texto;
            }
            // PickupDirectory is static, so it is put back to null in the finally below whether or
            // not a send throws.
            ElasticEmail.Api.Email.PickupDirectory = Path.Combine(raiz, "mail");
            string zipado, xml;
            // The compressed send runs first, then the plain one, both over the same work folder.
            try { (zipado, xml) = (enviar(true), enviar(false)); }
            finally { ElasticEmail.Api.Email.PickupDirectory = null; }

            // The backup subfolder is the branch code followed by the start and end dates as
            // yyyyMMdd, joined by underscores.
            var pasta = $"{f.Codigo}_{DateTime.Today:yyyyMMdd}_{DateTime.Today:yyyyMMdd}";
            // The zip name takes DateTime.Now, not Today, so it matches the folder's date only
            // while the day doesn't turn during the test.
            var zip = $"xml{DateTime.Now:yyyyMMdd}.zip";
            Assert.True(File.Exists(Path.Combine(raiz, "backup", pasta, zip)));
            Assert.Contains($"https://backup.example/xml/{pasta}/{zip}", zipado);
            Assert.True(File.Exists(Path.Combine(raiz, "backup", pasta, "Entrada", "compra.xml")));
            Assert.Contains($"https://backup.example/xml/{pasta}/Entrada/compra.xml", xml);
            // Without compaction the message links only the XMLs and names no zip.
            Assert.DoesNotContain(".zip", xml);
            // An empty X-Attachments header in both messages shows the files went by link and none
            // was attached.
            Assert.All(new[] { zipado, xml }, i => Assert.Contains("X-Attachments: \r\n", i));
        }

        [Fact]
        public void the_link_send_without_a_backup_url_is_refused()
        {
            Core.CoreLogin.entrar(true);
            var f = Login.get.Filial;
            (f.Contador_Email, f.ForcarEnvioLink, f.XmlBackupUrl) = ("contador@example.com", true, "");
            // There is no backup folder here; only the empty URL matters, and the refusal comes
            // from sendMailXML alone, without zipBotFiles.
            var temp = Path.Combine(Path.GetTempPath(), "bot-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "nota.xml"), "<NFe/>");
            var ex = Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => global::BLL.BotXmlBLL.sendMailXML(temp, f, Movimento.TIPO_RELATORIO_EXPORT_NF.ArquivosXMLPDF, DateTime.Today, DateTime.Today, true));
            Assert.Equal("Está configurado na filial para enviar e-mail por link, mas não tem link configurado", ex.Message);
        }
    }
}

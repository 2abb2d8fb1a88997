/*
 * Builds and sends the notification e-mail for an authorized fiscal document of a Movimento, then
 * records the sending in the e-mail log. sendEmailNf drives the flow. preencheTipoDanfeNota picks
 * the printed-form and document labels, and the two body builders turn them into an HTML body and
 * a plain-text body. Attachments are built from the document XML, an optional PDF and any boleto
 * PDFs. The message goes through the default server, which returns a transaction ID that must
 * parse as a Guid before an Email_Log is saved, or through a given Servidor_Email, which leaves no
 * log.
 */
using Entity;
using System.IO;
using System.Net.Mail;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util;
using Util.Extensions;
using Util.Exceptions;
using System;
using DevExpress.XtraReports.UI;
using DAL;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using System.Windows;
using System.Text;
using Newtonsoft.Json.Linq;
namespace BLL
{
    public static class EmailNFeBLL
    {
        /// <summary>
        /// Checks run in a fixed order (MDFe, CFe, NFCe, NFSe), and anything matching none of them
        /// is labelled an NFe with a DANFE. A new document type therefore lands in the NFe case
        /// unless a branch is added before the else. Only MDFe and NFe get a non-empty danfe, which
        /// the body builders use to decide whether to mention a printed form.
        /// </summary>
        public static void preencheTipoDanfeNota(Movimento mov, out string danfe, out string nota)
        {
            if (mov.isMdfe())
            {
                danfe = "DAMDFE";
                nota = "MDFe";
            }
            else if (mov.isCfe())
            {
                danfe = "";
                nota = "CFe";
            }
            else if (mov.isNfce())
            {
                danfe = "";
                nota = "NFCe";
            }
            else if (mov.isNFSe())
            {
                danfe = "";
                nota = "NFSe";
            }
            else
            {
                danfe = "DANFE";
                nota = "NFe";
            }
        }

        public static string preencheBodyEmail(Movimento mov, string danfe, string nota, bool enviarBoleto)
        {
            // Example: danfe "DANFE", nota "NFe" and no boletos give "Segue em anexo cópia  da
            // DANFE e  XML da NFe.". The "###,###,###" format groups digits with the current
            // culture's separator, and a note number of zero renders as an empty string. The key
            // and protocol lines are dropped for the NFSe model, and the recipient and total lines
            // for the MDFe model.
            var body = "Segue em anexo cópia " + (danfe.isNotEmpty() ? " da " + danfe : "do ") + (enviarBoleto ? ", " : " e ") + " XML da " + nota + (enviarBoleto ? " e PDFs dos boletos" : "") + @". <br><br><br>
                             <b>Num. " + nota + ":</b> " + mov.Dados_NFe.Numero_Nota.ToString("###,###,###") + @" <br>
                             " + (!mov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFSe.toInt()) ? "<b> Chave " + nota + ":</b> " + mov.Dados_NFe.Chave_Acesso + @" <br>" : string.Empty) + @"
                             " + (!mov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.MDFE.toInt()) ? "<b>Destinatário:</b> " + mov.Cli_For.Nome + @"<br>" : string.Empty) + @"
                             " + (!mov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFSe.toInt()) ? "<b>Protocolo autorização:</b> " + mov.Dados_NFe.Protocolo_Autorizacao + @" <br>" : string.Empty) + @"
                             " + (!mov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.MDFE.toInt()) ? "<b>Valor total:</b> R$ " + mov.Total_Final.ToString("n") + @" <br>" : string.Empty) + @"
                             <br><br> 
                             Cordialmente,<br>
                             Departamento Comercial <br><br> 
                             ps.E-mail enviado automaticamente pelo sistema, favor nao responder.<br><br><br> ";
            return body;
        }

        public static string preencheBody_txtEmail(Movimento mov, string danfe, string nota, bool enviarBoleto)
        {
            // Plain-text body for clients without HTML. It drops lines using mov.isNFSe() and
            // mov.isMdfe() instead of comparing Dados_NFe.Modelo, so the two bodies match only
            // while those checks agree. The verbatim strings carry the source indentation and line
            // breaks into the text.
            var body_txt = "Segue em anexo cópia " + (danfe.isNotEmpty() ? " da " + danfe : " do ") + (enviarBoleto ? ", " : " e ") + " XML da " + nota + (enviarBoleto ? " e PDFs dos boletos" : "") + "." + Environment.NewLine + @"
                                     Num. " + nota + ": " + mov.Dados_NFe.Numero_Nota.ToString("###,###,###") + " " + Environment.NewLine + @"
                                     " + (!mov.isNFSe() ? "Chave " + nota + ": " + mov.Dados_NFe.Chave_Acesso + " " + Environment.NewLine : string.Empty) + @"
                                     " + (!mov.isMdfe() ? "Destinatário: " + mov.Cli_For.Nome + " " + Environment.NewLine : string.Empty) + @"
                                     " + (!mov.isNFSe() ? "Protocolo autorização: " + mov.Dados_NFe.Protocolo_Autorizacao + " " + Environment.NewLine : string.Empty) + @"
                                     " + (!mov.isMdfe() ? "Valor total: R$ " + mov.Total_Final.ToString("n") + " " + Environment.NewLine : string.Empty) + @"
                                     " + Environment.NewLine + Environment.NewLine + @"
                                     Cordialmente, " + Environment.NewLine + @"
                                     Departamento Comercial " + Environment.NewLine + @" " + Environment.NewLine + @"
                                     ps.E-mail enviado automaticamente pelo sistema, favor nao responder." + Environment.NewLine;
            return body_txt;
        }

        /// <summary>
        /// The boleto flag is true only when pdfsBoletos is non-null and non-empty. username is
        /// "MDFe " for manifests and "NFe " for every other type, followed by the branch trade
        /// name; it is passed to the sender and saved as the log subject. The hidden block is
        /// appended to the HTML body only, after both bodies are built, so the logged Mensagem
        /// contains it and Mensagem_TXT does not. report must be set for NFe and MDFe, and for NFSe
        /// when enviarPdfBool is true.
        /// </summary>
        public static void sendEmailNf(Movimento mov, string destinatario, bool enviarPdfBool = false, XtraReport report = null, Servidor_Email servEmail = null, byte[][] pdfsBoletos = null)
        {
            var danfe = string.Empty;
            var nota = string.Empty;
            preencheTipoDanfeNota(mov, out danfe, out nota);
            //Email Body normal
            string body = preencheBodyEmail(mov, danfe, nota, pdfsBoletos != null ? pdfsBoletos.Length.isNotZero() : false);
            //Nao aceita html
            string body_txt = preencheBody_txtEmail(mov, danfe, nota, pdfsBoletos != null ? pdfsBoletos.Length.isNotZero() : false);
            //Username
            string username = (mov.isMdfe() ? "MDFe " : "NFe ") + mov.Filial.Fantasia;
            //Setando email padrao unsubscribe
            string emailSelvedorUnsubscribe = "noreply@mailer.example";
            // Evitar o robô do cliente reportando
            body += @"<table cellpadding=""0"" cellspacing=""0"" border=""0"" align=""center"" width=""100%"" style=""display: none; font-size: 15px; font-family: 'Helvetica Neue', Arial, Helvetica, Geneva, sans-serif; line-height: 1.4em;""><tr><td style=""color: #777; background: #ddd; font-size: 11px; padding: 0 10px; line-height: 1.3em;""><p style=""margin: 10px 0"">E-mail enviado por: <a style=""color: #555;"" href=""http://mailer.example"">{accountcompany}</a></p><p style=""margin: 10px 0"">{accountaddress1} - {accountcity} - {accountstate} - {accountzip} - {accountcountry} {accountphone}</p><p style=""margin: 10px 0; ""><center><img src=""http://mailer.example/assets/images/logo_tiny.png"" /></center></p></td></tr></table><p hidden><a href=""{unsubscribe:http://redirect-to-your-own-unsubscribe}"">Unsubscribe</a></p>";
            //Preenche anexos
            var attachments = new System.Collections.Generic.List<System.Net.Mail.Attachment>();
            // NFSe sends its authorization XML and other types the full XML, encoded as UTF-8 into
            // a stream already at position 0.
            var xml = (mov.Dados_NFe.isNFSe() ? mov.Dados_NFe.XML_Autorizacao : mov.Dados_NFe.getXML_Full);
            var xmlToMemoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
            attachments.Add(new System.Net.Mail.Attachment(xmlToMemoryStream, mov.getNomeXmlFileExport() + ".xml", "application/xml"));
            // NFe and MDFe always get the report PDF, whatever enviarPdfBool says. NFCe, CFe and
            // NFSe get one only when that flag is set. ExportToPdf leaves the stream at its end,
            // hence the rewind before attaching.
            if (mov.Dados_NFe.isNfe() || mov.Dados_NFe.isMdfe())
            {
                var pdfToMemoryStream = new MemoryStream();
                report.ExportToPdf(pdfToMemoryStream);
                pdfToMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                attachments.Add(new System.Net.Mail.Attachment(pdfToMemoryStream, "DANFE.pdf", "application/pdf"));
            }
            else if (mov.Dados_NFe.isNfce() & enviarPdfBool)
            {
                // The thermal-print output is turned into a stream and rewound so the attachment
                // is read from its start.
                var pdfToMemoryStream = Tool.genMemoryStream(TicketBLL.printTermicaNfce(mov, true, true, ""), true);
                pdfToMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                attachments.Add(new Attachment(pdfToMemoryStream, "NFCe.pdf", "application/pdf"));
            }
            else if (mov.Dados_NFe.isCfe() & enviarPdfBool)
            {
                var pdfToMemoryStream = Tool.genMemoryStream(CFeBLL.printTermicaCFe(mov, enviarPdfBool), true);
                pdfToMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                attachments.Add(new Attachment(pdfToMemoryStream, "CFe.pdf", "application/pdf"));
            }else if (mov.Dados_NFe.isNFSe() & enviarPdfBool)
            {
                var pdfToMemoryStream = new MemoryStream();
                report.ExportToPdf(pdfToMemoryStream);
                pdfToMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                attachments.Add(new System.Net.Mail.Attachment(pdfToMemoryStream, "NFSe.pdf", "application/pdf"));
            }
            //Ser tem anexos de pdf na nf
            if(pdfsBoletos != null ? pdfsBoletos.Length.isNotZero() : false)
            {
                // Files are numbered from 1 and zero-padded to five digits: the first boleto
                // becomes BOLETO00001.pdf, the twelfth BOLETO00012.pdf.
                for(var i = 0; i < pdfsBoletos.Length;i++)
                    attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(pdfsBoletos[i]), "BOLETO" + (i+1).ToString("D5") + ".pdf", "application/pdf"));
            }
            //Se ta setando servidor de riba ou nao
            if (servEmail == null || servEmail.Codigo.isZero()){
                //Pegando tansactionID
                string transactionID = Servidor_EmailBLL.sendMailServidorPadrao(body, body_txt, username, destinatario, mov.Filial, attachments);
                //Criando Email_Log
                if (transactionID.isNotEmpty())
                {
                    Guid guid;
                    // Filial and user come from the logged-in session, not from the movimento.
                    // Email_Para adds a space after each comma, so "a,b" becomes "a, b", while "a,
                    // b" becomes "a,  b".
                    var emailLog = new Email_Log()
                    {
                        Ide = Guid.NewGuid(),
                        Filial = Login.get.Filial.Codigo,
                        Relacionado_Tipo = Email_Log.RELACIONADO_TIPO.MOVIMENTO.toInt(),
                        Relacionado_Ide = mov.Ide,
                        Email_Data = DateTime.Now,
                        Email_De = emailSelvedorUnsubscribe,
                        Email_Para = String.Join(", ", destinatario.Split(',')),
                        Assunto = username,
                        Mensagem = body,
                        Mensagem_TXT = body_txt,
                        Usuario_Envio = Login.get.User.Codigo,
                        Usuario_Envio__Ide = Login.get.User.Ide
                    };
                    // A non-empty transaction ID that is not a Guid still means the mail was sent,
                    // but no Email_Log is written.
                    if (transactionID.isNotEmpty() && Guid.TryParse(transactionID, out guid))
                    {
                        emailLog.Transaction_ID = Guid.Parse(transactionID);
                        Email_LogBLL.save(emailLog);
                    }
                }
            }
            else
                Servidor_EmailBLL.sendMailServidorProprio(servEmail, body, username, destinatario, attachments);
        }
    }
}

// Stand-in for the ElasticEmail API client (ElasticEmail.Api.Email, ElasticEmail.ApiTypes): a plain
// stand-in. The mail service can't be reached from here, so Send keeps each message in memory
// (and, when PickupDirectory is set, writes it there as a .eml file) and hands back a
// transaction id; GetStatus and Status report on the messages kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElasticEmail.ApiTypes;

namespace ElasticEmail.ApiTypes
{
    public enum EncodingType { None, QuotedPrintable, Base64 }

    public enum MessageStatus { Pending, Sent, Failed }

    public class FileData
    {
        public string FileName { get; set; }
        public byte[] Content { get; set; }
        public string ContentType { get; set; }
    }

    public class EmailSend
    {
        public string TransactionID { get; set; }
        public string MessageID { get; set; }
    }

    public class EmailJobStatus
    {
        public string ID { get; set; }
        public string Status { get; set; }
        public List<string> MessageIDs { get; set; } = new List<string>();
    }

    public class EmailStatus
    {
        public string From { get; set; }
        public string To { get; set; }
        public MessageStatus Status { get; set; }
        public DateTime StatusChangeDate { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace ElasticEmail.Api
{
    public static class Email
    {
        private class Kept
        {
            public string TransactionID, MessageID, From, To;
            public DateTime Date;
        }

        private static readonly List<Kept> kept = new List<Kept>();

        /// <summary>
        /// Folder where each message sent is written as a .eml file; null keeps them in memory only.
        /// </summary>
        public static string PickupDirectory { get; set; }

        public static EmailSend Send(string subject = null, string from = null, string fromName = null, string envelopeFrom = null, string envelopeFromName = null,
                                     string headerFrom = null, string headerFromName = null, string replyTo = null, string replyToName = null,
                                     IEnumerable<string> to = null, string[] toList = null, string[] cc = null, string[] bcc = null,
                                     IEnumerable<string> contactLists = null, IEnumerable<string> contactGroups = null, string mergeFile = null,
                                     string source = null, string bodyHtml = null, string bodyText = null, string charset = null,
                                     string htmlCharset = null, string textCharset = null, EncodingType encodingType = EncodingType.None,
                                     string templateName = null, IEnumerable<FileData> attachments = null, Dictionary<string, string> extraHeaders = null,
                                     string callbackUrl = null, Dictionary<string, string> mergeFields = null, string delayMinutes = null,
                                     string ipPool = null, bool transactional = false)
        {
            // Only to and toList become recipients. Cc, bcc, contact lists, templates, merge
            // fields and delays are ignored in this stub, where the service would use them.
            var recipients = (to ?? Enumerable.Empty<string>()).Concat(toList ?? new string[0]).Select(i => i.Trim()).Where(i => i.Length > 0).ToList();
            if (recipients.Count == 0) throw new ArgumentException("No recipient given.", nameof(to));
            string transaction = Guid.NewGuid().ToString();
            var result = new EmailSend { TransactionID = transaction };
            lock (kept)
            {
                foreach (string rcpt in recipients)
                {
                    var k = new Kept { TransactionID = transaction, MessageID = Guid.NewGuid().ToString("N"), From = from, To = rcpt, Date = DateTime.UtcNow };
                    kept.Add(k);
                    if (result.MessageID == null) result.MessageID = k.MessageID;
                    if (!string.IsNullOrEmpty(PickupDirectory))
                        writeEml(Path.Combine(PickupDirectory, k.MessageID + ".eml"), subject, from, fromName, replyTo, rcpt, bodyText, bodyHtml, attachments);
                }
            }
            return result;
        }

        /// <summary>
        /// The job of a transaction and its message ids; the flags choose what the service would
        /// list and change nothing here.
        /// </summary>
        public static EmailJobStatus GetStatus(string transactionID, params bool[] flags)
        {
            lock (kept)
            {
                var ids = kept.Where(i => i.TransactionID == transactionID).Select(i => i.MessageID).ToList();
                return new EmailJobStatus { ID = transactionID, Status = ids.Count > 0 ? "Complete" : null, MessageIDs = ids };
            }
        }

        public static EmailStatus Status(string messageID)
        {
            lock (kept)
            {
                var k = kept.FirstOrDefault(i => i.MessageID == messageID);
                if (k == null) return new EmailStatus { Status = MessageStatus.Failed, ErrorMessage = "Unknown message." };
                return new EmailStatus { From = k.From, To = k.To, Status = MessageStatus.Sent, StatusChangeDate = k.Date };
            }
        }

        private static void writeEml(string path, string subject, string from, string fromName, string replyTo, string to,
                                     string bodyText, string bodyHtml, IEnumerable<FileData> attachments)
        {
            var sb = new StringBuilder();
            sb.Append("From: ").Append(fromName).Append(" <").Append(from).Append(">\r\n");
            if (!string.IsNullOrEmpty(replyTo)) sb.Append("Reply-To: ").Append(replyTo).Append("\r\n");
            sb.Append("To: ").Append(to).Append("\r\n");
            sb.Append("Subject: ").Append(subject).Append("\r\n");
            // Attachments are named in a header, but their contents are not written, while the
            // service sends them with the mail.
            sb.Append("X-Attachments: ").Append(string.Join(", ", (attachments ?? Enumerable.Empty<FileData>()).Select(i => i.FileName))).Append("\r\n");
            sb.Append("Content-Type: text/html; charset=utf-8\r\n\r\n");
            sb.Append(string.IsNullOrEmpty(bodyHtml) ? bodyText : bodyHtml);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Util.Collections;
using Util.Exceptions;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// The lines of an import file: the file chosen by the user when a path is given (it must
        /// exist), otherwise the CSV downloaded from the address.
        /// </summary>
        public static string[] downloadCsvOrCarregaArquivo(string url, string caminhoArquivo)
        {
            if (!string.IsNullOrWhiteSpace(caminhoArquivo))
            {
                validImportManual(caminhoArquivo);
                return toLines(File.ReadAllBytes(caminhoArquivo));
            }
            return downloadCSV(url);
        }

        /// <summary>
        /// The lines of the CSV at the address.
        /// </summary>
        public static string[] downloadCSV(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                throw new ExceptionFP("Informe o arquivo a importar.");
            using (var client = new WebClient())
                return toLines(client.DownloadData(url));
        }

        /// <summary>
        /// A manual import needs a file that exists.
        /// </summary>
        public static void validImportManual(string caminhoArquivo)
        {
            if (string.IsNullOrWhiteSpace(caminhoArquivo))
                throw new ExceptionFP("Informe o arquivo a importar.");
            if (!File.Exists(caminhoArquivo))
                throw new ExceptionFP("Arquivo não encontrado: " + caminhoArquivo);
        }

        /// <summary>
        /// UTF-8 text, or Latin-1 when the bytes are not valid UTF-8 (files saved by spreadsheet
        /// programs); the lines without the empty ones at the end.
        /// </summary>
        private static string[] toLines(byte[] bytes)
        {
            string text;
            try { text = new UTF8Encoding(false, true).GetString(bytes); }
            catch (DecoderFallbackException) { text = Encoding.GetEncoding("ISO-8859-1").GetString(bytes); }
            text = text.TrimStart('\uFEFF');
            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
            while (lines.Count > 0 && string.IsNullOrWhiteSpace(lines[lines.Count - 1]))
                lines.RemoveAt(lines.Count - 1);
            return lines.ToArray();
        }

        /// <summary>
        /// From the date to now.
        /// </summary>
        public static DateRangeVr setDateRange(DateTime inicio) => new DateRangeVr(inicio, DateTime.Now);

        /// <summary>
        /// The machine's first IPv4 address other than the loopback; empty when there is none.
        /// </summary>
        public static string getIP_Local()
        {
            try
            {
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList
                          .FirstOrDefault(i => i.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(i))?.ToString() ?? string.Empty;
            }
            catch (SocketException)
            {
                return string.Empty;
            }
        }

        public static string convertBytesInStringBase64(byte[] bytes) => bytes == null ? string.Empty : Convert.ToBase64String(bytes);

        /// <summary>
        /// A new object of the type, for naming its members (GETNAME(j =&gt; Create&lt;T&gt;().Prop)).
        /// </summary>
        public static T Create<T>() where T : new() => new T();
    }
}

using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Drawing.Printing;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>The text's characters as hexadecimal pairs (lower case), as the NFC-e QR code writes dates and digests.</summary>
        public static string convertHex(string texto) =>
            string.Concat(Encoding.UTF8.GetBytes(texto ?? string.Empty).Select(b => b.ToString("x2")));

        /// <summary>The SHA-1 of the text (UTF-8) in hexadecimal (upper case).</summary>
        public static string convertHexSHA1(string texto)
        {
            using (var sha1 = SHA1.Create())
                return string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(texto ?? string.Empty)).Select(b => b.ToString("X2")));
        }

        /// <summary>The SHA-1 of the text (UTF-8) in Base64.</summary>
        public static string convertSHA1toBase64(string texto)
        {
            using (var sha1 = SHA1.Create())
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(texto ?? string.Empty)));
        }

        /// <summary>Whether a printer of this name is installed on the machine.</summary>
        public static bool validImpressoraInstalled(string nomeImpressora) =>
            PrinterSettings.InstalledPrinters.Cast<string>().Any(i => i.Equals(nomeImpressora, StringComparison.OrdinalIgnoreCase));

        /// <summary>Deletes the files of the folder (the folder stays; a missing folder is created).</summary>
        public static void emptyDirectory(string pasta)
        {
            if (!Directory.Exists(pasta)) { Directory.CreateDirectory(pasta); return; }
            foreach (var arquivo in Directory.GetFiles(pasta)) File.Delete(arquivo);
        }

        /// <summary>Waits (up to timeoutMs) until another program has released the file, so it can be read whole.</summary>
        public static void aguardaLiberarArquivo(string arquivo, int timeoutMs = 10000)
        {
            var limite = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < limite)
            {
                try
                {
                    using (File.Open(arquivo, FileMode.Open, FileAccess.Read, FileShare.None)) return;
                }
                catch (IOException) { Thread.Sleep(100); }
            }
        }

        /// <summary>The enum member whose Description (or, failing that, name) is the text; the default member when none is.</summary>
        public static T GetValueFromDescription<T>(string descricao) where T : struct, Enum
        {
            foreach (var field in typeof(T).GetFields().Where(f => f.IsLiteral))
            {
                var attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if ((attr != null && attr.Description == descricao) || field.Name == descricao)
                    return (T)field.GetValue(null);
            }
            return default(T);
        }
    }
}

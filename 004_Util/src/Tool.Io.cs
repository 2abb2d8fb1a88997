using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// The hardware address of the first network card that is up (not the loopback), as hex
        /// digits; empty when there is none.
        /// </summary>
        public static string getMACAdderess()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback && i.GetPhysicalAddress().GetAddressBytes().Length > 0)
                .OrderByDescending(i => i.OperationalStatus == OperationalStatus.Up)
                .FirstOrDefault();
            return nic?.GetPhysicalAddress().ToString() ?? string.Empty;
        }

        /// <summary>
        /// The bytes at the address; empty when they cannot be had.
        /// </summary>
        public static byte[] downloadImage(string url)
        {
            try
            {
                using (var client = new WebClient())
                    return client.DownloadData(url);
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// The MD5 of the file's bytes, as lowercase hex digits.
        /// </summary>
        public static string getMd5ChecksumFile(string fileName)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(fileName))
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// The text in UTF-8, compressed with GZip (the form the tax web services take documents in).
        /// </summary>
        public static byte[] GZip(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    gzip.Write(bytes, 0, bytes.Length);
                return output.ToArray();
            }
        }

        /// <summary>
        /// The file's content in a new MemoryStream positioned at its start (for a mail
        /// attachment); with apagarArquivo the file is deleted once read.
        /// </summary>
        public static MemoryStream genMemoryStream(string caminhoArquivo, bool apagarArquivo)
        {
            var ms = new MemoryStream(File.ReadAllBytes(caminhoArquivo));
            if (apagarArquivo) File.Delete(caminhoArquivo);
            return ms;
        }
    }
}

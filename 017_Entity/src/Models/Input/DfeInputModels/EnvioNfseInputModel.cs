/*
 * Holds a DPS XML as its UTF-8 bytes, GZip-compressed and Base64-encoded, computed once in the
 * constructor.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Entity.Models.Input.DfeInputModels
{
    public class EnvioNfseInputModel
    {
        public string dpsXmlGZipB64 { get; set; }

        public EnvioNfseInputModel(string xml)
        {
            byte[] gzipBuffer = Encoding.UTF8.GetBytes(xml);

            using (MemoryStream memoryStreamCompress = new MemoryStream())
            {
                using (GZipStream stream = new GZipStream(memoryStreamCompress, CompressionMode.Compress))
                {
                    stream.Write(gzipBuffer, 0, gzipBuffer.Length);
                }

                // ToArray runs after the GZipStream is disposed, which flushes its last block and
                // footer; reading any earlier would give truncated output.
                dpsXmlGZipB64 = Convert.ToBase64String(memoryStreamCompress.ToArray());
            }
        }
    }
}

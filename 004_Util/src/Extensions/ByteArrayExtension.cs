/*
 * Converts byte arrays to text, GDI+ and WPF images and Base64, with emptiness checks, filling and
 * hex parsing. The image methods return null for a null or empty array, while toString treats its
 * input as a gzip stream.
 */
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Imaging;
using System.IO.Compression;

namespace Util.Extensions
{
    public static class ByteArrayExtension
    {
        public static string toString(this byte[] conteudo)
        {
            // The bytes must be gzip data; the decompressed text is read with StreamReader's
            // default UTF-8 decoding.
            using (var ms = new MemoryStream(conteudo))
            using (var gzs = new GZipStream(ms, CompressionMode.Decompress))
            using (var sr = new StreamReader(gzs))
                return sr.ReadToEnd();
        }

        public static Image toImage(this byte[] byteArrayIn)
        {
            if (byteArrayIn == null || byteArrayIn.Length.isZero())
                return null;

            // The stream is not disposed because Image.FromStream needs its stream to stay open
            // for the whole lifetime of the image.
            var ms = new MemoryStream(byteArrayIn);
            Image returnImage = Image.FromStream(ms);

            return returnImage;
        }

        public static BitmapImage toBitmapImage(this byte[] array)
        {
            if (array == null || array.Length.isZero())
                return null;

            using (var ms = new MemoryStream(array))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit read the whole image into memory, so the using block can
                // close the stream before the image is used.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();

                return image;
            }
        }

        public static bool isEmpty(this byte[] value)
        {
            // A null array counts as empty.
            return value != null ? value.Length.isZero() : true;
        }

        public static bool isNotEmpty(this byte[] value)
        {
            return !value.isEmpty();
        }

        public static string toStringBase64(this byte[] value)
        {
            return value == null ? string.Empty : System.Convert.ToBase64String(value);
        }

        public static void fill(this byte[] array, byte value)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] = value;
        }

        public static byte[] hexToByteArray(this string hex)
        {
            // Each even offset starts a two-digit hex pair, so "0AFF" gives {0x0A, 0xFF}; the
            // input must have even length.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => System.Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }
}

/*
 * Converts a WPF BitmapImage to a GDI+ Bitmap, and a GDI+ Image to GIF bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Util.Extensions
{
    public static class ImageExtension
    {
        public static Bitmap toBitmap(this BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                // A GDI+ Bitmap loaded from a stream needs that stream open for its lifetime, so
                // the method returns a copy that does not depend on the stream disposed here.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream))
                {
                    return new Bitmap(bitmap);
                }
            }
        }

        public static byte[] toByteArray(this Image imageIn)
        {
            if (imageIn == null) return null;

            MemoryStream ms = new MemoryStream();
            // The bytes are GIF-encoded whatever the source format; null input returns null.
            imageIn.Save(ms, ImageFormat.Gif);
            return ms.ToArray();
        }
    }
}

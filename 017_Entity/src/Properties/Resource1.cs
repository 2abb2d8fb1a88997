// Stand-in for the BLL's Resource1 resource file (the ticket logo and the print-preview icon),
// which is not in this tree: a plain blank logo and the system's application icon.
using System.Drawing;

namespace Entity.Properties
{
    public static class Resource1
    {
        /// <summary>The logo printed on tickets of a branch without its own: a blank 80x80 square with a border.</summary>
        public static Bitmap logo_vr
        {
            get
            {
                var bmp = new Bitmap(80, 80);
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(Pens.Black, 0, 0, 79, 79);
                }
                return bmp;
            }
        }

        /// <summary>The icon of the print-preview window.</summary>
        public static Icon MibeVio => SystemIcons.Application;
    }
}

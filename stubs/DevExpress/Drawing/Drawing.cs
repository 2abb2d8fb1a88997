// Stand-in for DevExpress (DevExpress.Drawing, DevExpress.Drawing.Printing, DevExpress.BarCodes):
// font, margins, paper kinds, images and the bar code generator. Values only: a bar code image is a
// blank bitmap, since the stand-in renders nothing.
using System;
using System.Drawing;

namespace DevExpress.Drawing
{
    [Flags]
    public enum DXFontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }
    public enum DXGraphicsUnit { World, Display, Pixel, Point, Inch, Document, Millimeter }

    public class DXFontAdditionalProperty
    {
        public DXFontAdditionalProperty(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class DXFont
    {
        public DXFont(string name, float size) : this(name, size, DXFontStyle.Regular) { }
        public DXFont(string name, float size, DXFontStyle style) : this(name, size, style, DXGraphicsUnit.Point) { }
        public DXFont(string name, float size, DXFontStyle style, DXGraphicsUnit unit, params DXFontAdditionalProperty[] additionalProperties) { Name = name; Size = size; Style = style; Unit = unit; AdditionalProperties = additionalProperties; }
        public DXFont(DXFont prototype, DXFontStyle style) : this(prototype.Name, prototype.Size, style, prototype.Unit) { }
        public string Name { get; }
        public float Size { get; }
        public DXFontStyle Style { get; }
        public DXGraphicsUnit Unit { get; }
        public DXFontAdditionalProperty[] AdditionalProperties { get; }
        public bool Bold => Style.HasFlag(DXFontStyle.Bold);
        public bool Italic => Style.HasFlag(DXFontStyle.Italic);
    }

    public class DXMargins
    {
        public DXMargins() { }
        public DXMargins(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }

    public class DXImage : IDisposable
    {
        readonly Image image;
        public DXImage(Image image) { this.image = image; }
        public int Width => image?.Width ?? 0;
        public int Height => image?.Height ?? 0;
        internal Image GdiImage => image;
        public void Dispose() => image?.Dispose();
    }
}

namespace DevExpress.Drawing.Extensions
{
    public static class DXImageExtensions
    {
        public static Image ConvertToGdiPlusImage(this DXImage image) => image?.GdiImage;
    }
}

namespace DevExpress.Drawing.Printing
{
    public enum DXPaperKind { Custom = 0, Letter = 1, Legal = 5, A3 = 8, A4 = 9, A5 = 11 }
}

namespace DevExpress.BarCodes
{
    public enum Symbology { Code128, EAN13, QRCode, DataMatrix, PDF417, Code39 }
    public enum QRCodeErrorLevel { L, M, Q, H }
    public enum QRCodeCompactionMode { Numeric, AlphaNumeric, Byte }

    public class QRCodeOptions
    {
        public bool ShowCodeText { get; set; } = true;
        public QRCodeErrorLevel ErrorLevel { get; set; }
        public QRCodeCompactionMode CompactionMode { get; set; }
    }

    public class BarCodeOptions
    {
        public QRCodeOptions QRCode { get; } = new QRCodeOptions();
    }

    public class BarCode : IDisposable
    {
        public Symbology Symbology { get; set; }
        public string CodeText { get; set; }
        public byte[] CodeBinaryData { get; set; }
        public float RotationAngle { get; set; }
        public double Module { get; set; }
        public float DpiX { get; set; }
        public float DpiY { get; set; }
        public float ImageWidth { get; set; }
        public float ImageHeight { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public BarCodeOptions Options { get; } = new BarCodeOptions();
        /// <summary>
        /// Each read gives a new blank 1×1 bitmap, with CodeText, Symbology, sizes and colors
        /// ignored, while the DevExpress generator draws the bar code.
        /// </summary>
        public DevExpress.Drawing.DXImage BarCodeImage => new DevExpress.Drawing.DXImage(new Bitmap(1, 1));
        public void Dispose() { }
    }
}

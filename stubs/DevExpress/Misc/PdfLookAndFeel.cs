// Stand-in for DevExpress (DevExpress.Pdf, DevExpress.LookAndFeel and the few types that the code
// names only in `using static` lines): the PDF processor and its printer settings, which print nothing,
// and the default look-and-feel object.
using System;

namespace DevExpress.Pdf
{
    public enum PdfPrintScaleMode { Fit, ActualSize, CustomScale }

    public class PdfPrinterSettings
    {
        public PdfPrinterSettings() { }
        public PdfPrinterSettings(System.Drawing.Printing.PrinterSettings settings) { Settings = settings; }
        public System.Drawing.Printing.PrinterSettings Settings { get; }
        public PdfPrintScaleMode ScaleMode { get; set; }
        public float Scale { get; set; } = 100;
    }

    public class PdfDocumentProcessor : IDisposable
    {
        public void LoadDocument(string path) { }
        public void LoadDocument(System.IO.Stream stream) { }
        public void Print(PdfPrinterSettings settings) { }
        public void Dispose() { }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.Utils
{
    public static class HashCodeHelper
    {
        public static class Primitives { }
    }
}

namespace DevExpress.Xpf.Printing.Native
{
    public static class PrintDocumentView { }
}

namespace DevExpress.XtraPrinting.Native
{
    public static class ExportOptionsPropertiesNames { }
}

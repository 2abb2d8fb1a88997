/*
 * Opens a cash drawer by writing a short command straight to a Windows printer queue.
 * AcionaGavetaNF reads the configured drawer printer and its model, comandoGaveta turns the model
 * into bytes, and SendBytesToPrinter copies them to unmanaged memory and sends them as one RAW
 * document of one page. Printer, document and page are opened and closed in nested order, each
 * closed in reverse.
 */
using Entity;
using System;
using System.Runtime.InteropServices;
using Util.Extensions;

namespace BLL.WinSpool
{
    /// <summary>
    /// Sends raw bytes to a Windows printer through the spooler (winspool.drv); used to open the
    /// cash drawer connected to the drawer printer.
    /// </summary>
    public class Driver
    {
        /// <summary>
        /// Sequential layout with Unicode strings matches the level-1 document info that
        /// StartDocPrinterW reads, so the field order must stay as it is.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPWStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// Opens the drawer of the configured drawer printer with its brand's pulse command; does
        /// nothing when no drawer printer is configured.
        /// </summary>
        public static void AcionaGavetaNF()
        {
            string printer = Impressoras.gavetaPrint;
            // An empty name means no drawer printer is set: nothing is sent and no error is
            // raised.
            if (printer.isEmpty()) return;

            SendBytesToPrinter(printer, comandoGaveta(Impressoras.gavetaPrint_Modelo));
        }

        /// <summary>
        /// The ESC/POS drawer pulse of each brand (Bematech ESC v, Daruma ESC p, the others
        /// ESC p 0 with on/off times).
        /// </summary>
        public static byte[] comandoGaveta(Impressoras.MODELOS modelo)
        {
            switch (modelo)
            {
                case Impressoras.MODELOS.BEMATECH: return new byte[] { 0x1B, 0x76, 0x8C };
                case Impressoras.MODELOS.DARUMA: return new byte[] { 0x1B, 0x70 };
                // Any model not named above, including enum members added later, gets this
                // command.
                default: return new byte[] { 0x1B, 0x70, 0x00, 0x19, 0xFA };
            }
        }

        public static bool SendBytesToPrinter(string printerName, byte[] bytes)
        {
            // The buffer is freed in the outermost finally, even when opening the printer fails.
            IntPtr pBytes = Marshal.AllocCoTaskMem(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, pBytes, bytes.Length);
                // When opening fails there is no handle, so the method returns before the try
                // whose finally would close it.
                if (!OpenPrinter(printerName.Normalize(), out IntPtr hPrinter, IntPtr.Zero)) return false;
                try
                {
                    // RAW passes the bytes to the printer without the driver rendering them;
                    // pOutputFile stays null so the job goes to the printer, not to a file.
                    var di = new DOCINFO { pDocName = "Gaveta", pDataType = "RAW" };
                    // Level 1 tells the spooler the structure is DOC_INFO_1; on failure the
                    // printer is still closed by the outer finally.
                    if (!StartDocPrinter(hPrinter, 1, di)) return false;
                    try
                    {
                        StartPagePrinter(hPrinter);
                        // Success needs both the call's result and a full count: the default
                        // five-byte command with written equal to 3 returns false.
                        bool ok = WritePrinter(hPrinter, pBytes, bytes.Length, out int written) && written == bytes.Length;
                        // The page and the document are ended whether or not the write succeeded.
                        EndPagePrinter(hPrinter);
                        return ok;
                    }
                    finally { EndDocPrinter(hPrinter); }
                }
                finally { ClosePrinter(hPrinter); }
            }
            finally { Marshal.FreeCoTaskMem(pBytes); }
        }
    }
}

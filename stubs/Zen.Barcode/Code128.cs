// Stand-in for Zen.Barcode (BarcodeDrawFactory, Code128BarcodeDraw): draws a Code 128 symbol
// (code set C for runs of digits, code set B otherwise, with the modulo 103 check symbol) as a
// black-on-white bitmap, one pixel a module, with a quiet zone of ten modules on each side.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zen.Barcode
{
    public static class BarcodeDrawFactory
    {
        /// <summary>
        /// The Code 128 drawer; the check symbol is always part of the symbol.
        /// </summary>
        public static Code128BarcodeDraw Code128WithChecksum { get; } = new Code128BarcodeDraw();
    }

    public class Code128BarcodeDraw
    {
        // Bar and space widths of each symbol value (0..105) and of the stop pattern (106).
        private static readonly string[] Patterns =
        {
            "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
            "221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
            "221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
            "212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
            "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
            "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
            "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
            "112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
            "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
            "214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
            "114131", "311141", "411131", "211412", "211214", "211232", "2331112"
        };

        private const int StartB = 104, StartC = 105, CodeB = 100, CodeC = 99, Stop = 106;
        private const int QuietZone = 10;

        /// <summary>
        /// The symbol values of text, check symbol and stop included.
        /// </summary>
        public static List<int> Encode(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            var values = new List<int>();
            int? set = null;
            int i = 0;
            while (i < text.Length)
            {
                int digits = 0;
                while (i + digits < text.Length && char.IsDigit(text[i + digits]) && text[i + digits] < 128) digits++;
                // Code set C pays off for four digits or more, or for a text made only of digits.
                bool useC = digits >= 4 || (digits >= 2 && digits == text.Length - i && (set == StartC || i == 0));
                if (useC)
                {
                    if (set != StartC) { values.Add(set == null ? StartC : CodeC); set = StartC; }
                    int pairs = digits / 2;
                    for (int p = 0; p < pairs; p++, i += 2)
                        values.Add((text[i] - '0') * 10 + (text[i + 1] - '0'));
                    continue;
                }
                char c = text[i];
                if (c < 32 || c > 126) throw new ArgumentException("Code 128 (code set B) has no symbol for '" + c + "'.", nameof(text));
                if (set != StartB) { values.Add(set == null ? StartB : CodeB); set = StartB; }
                values.Add(c - 32);
                i++;
            }
            if (set == null) values.Add(StartB);
            int sum = values[0];
            for (int k = 1; k < values.Count; k++) sum += values[k] * k;
            values.Add(sum % 103);
            values.Add(Stop);
            return values;
        }

        /// <summary>
        /// Module widths of the whole symbol, bars and spaces alternating, starting with a bar.
        /// </summary>
        public static List<int> Modules(string text)
        {
            var widths = new List<int>();
            foreach (int v in Encode(text))
                foreach (char w in Patterns[v]) widths.Add(w - '0');
            return widths;
        }

        /// <summary>
        /// Draws text as a Code 128 symbol maxBarHeight pixels high.
        /// </summary>
        public Image Draw(string text, int maxBarHeight)
        {
            List<int> widths = Modules(text);
            int total = 0;
            foreach (int w in widths) total += w;
            int height = Math.Max(1, maxBarHeight);
            var bmp = new Bitmap(total + 2 * QuietZone, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                int x = QuietZone;
                for (int k = 0; k < widths.Count; k++)
                {
                    if (k % 2 == 0) g.FillRectangle(Brushes.Black, x, 0, widths[k], height);
                    x += widths[k];
                }
            }
            return bmp;
        }
    }
}

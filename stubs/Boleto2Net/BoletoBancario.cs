// Stand-in for Boleto2Net (BoletoBancario): a plain rendering of a bank slip, as HTML or as a
// one-page PDF, with the beneficiary, the payer, the amounts, the digitable line and the
// barcode drawn in Interleaved 2 of 5 (the symbology of the FEBRABAN barcode).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace Boleto2Net
{
    public class BoletoBancario
    {
        // Interleaved 2 of 5: the wide (1) and narrow (0) elements of each digit.
        private static readonly string[] I25 = { "00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010" };
        private static readonly CultureInfo PtBr = new CultureInfo("pt-BR");

        public Banco Banco { get; set; }
        public Boleto Boleto { get; set; }
        public bool MostrarCodigoCarteira { get; set; }
        public bool MostrarEnderecoCedente { get; set; }
        public bool OcultarEnderecoSacado { get; set; }

        /// <summary>
        /// Widths in narrow units (wide = 3) of the bars and spaces of code, alternating and
        /// starting with a bar: start pattern, digit pairs, stop pattern.
        /// </summary>
        public static List<int> LarguraBarras(string code)
        {
            var w = new List<int> { 1, 1, 1, 1 };
            for (int i = 0; i + 1 < code.Length; i += 2)
            {
                string bars = I25[code[i] - '0'], spaces = I25[code[i + 1] - '0'];
                for (int k = 0; k < 5; k++)
                {
                    w.Add(bars[k] == '1' ? 3 : 1);
                    w.Add(spaces[k] == '1' ? 3 : 1);
                }
            }
            w.AddRange(new[] { 3, 1, 1 });
            return w;
        }

        private void garanteCalculado()
        {
            if (Boleto == null) throw new InvalidOperationException("Boleto não informado.");
            if (Boleto.CodigoBarras == null) Boleto.ValidarDados();
        }

        private List<KeyValuePair<string, string>> campos()
        {
            Banco banco = Banco ?? Boleto.Banco;
            Cedente cedente = banco.Cedente;
            var l = new List<KeyValuePair<string, string>>();
            void add(string k, string v) => l.Add(new KeyValuePair<string, string>(k, v ?? string.Empty));
            add("Banco", banco.Codigo.ToString("000") + "-" + banco.Digito + " " + banco.Nome);
            add("Beneficiário", cedente.Nome + (cedente.MostrarCNPJnoBoleto ? " - " + cedente.TipoCPFCNPJ("A") + " " + cedente.CPFCNPJ : string.Empty));
            if (MostrarEnderecoCedente) add("Endereço do beneficiário", cedente.Endereco.Linha1 + " " + cedente.Endereco.Linha2);
            add("Agência / Código do beneficiário", cedente.CodigoFormatado);
            if (MostrarCodigoCarteira) add("Carteira", Boleto.Carteira + (string.IsNullOrEmpty(Boleto.VariacaoCarteira) ? string.Empty : "/" + Boleto.VariacaoCarteira));
            add("Nosso número", Boleto.NossoNumero);
            add("Número do documento", Boleto.NumeroDocumento);
            add("Espécie do documento", Boleto.EspecieDocumento.ToString());
            add("Data do documento", Boleto.DataEmissao.ToString("dd/MM/yyyy"));
            add("Data do processamento", Boleto.DataProcessamento.ToString("dd/MM/yyyy"));
            add("Vencimento", Boleto.DataVencimento.ToString("dd/MM/yyyy"));
            add("Valor do documento", Boleto.ValorTitulo.ToString("N2", PtBr));
            add("Pagador", Boleto.Sacado.Nome + " - " + Boleto.Sacado.TipoCPFCNPJ("A") + " " + Boleto.Sacado.CPFCNPJ);
            if (!OcultarEnderecoSacado) add("Endereço do pagador", Boleto.Sacado.Endereco.Linha1 + " " + Boleto.Sacado.Endereco.Linha2);
            return l;
        }

        public string MontaHtml()
        {
            garanteCalculado();
            var sb = new StringBuilder();
            sb.Append("<html><head><meta charset=\"utf-8\"/><title>Boleto</title></head><body style=\"font-family:Arial;font-size:12px\">");
            sb.Append("<div style=\"font-size:16px;font-weight:bold\">").Append(WebUtility.HtmlEncode(Boleto.LinhaDigitavel)).Append("</div><table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">");
            foreach (var c in campos())
                sb.Append("<tr><td>").Append(WebUtility.HtmlEncode(c.Key)).Append("</td><td>").Append(WebUtility.HtmlEncode(c.Value)).Append("</td></tr>");
            // Cash instructions are kept as written (the callers put <br /> between lines).
            sb.Append("<tr><td>Instruções</td><td>").Append(Boleto.MensagemInstrucoesCaixa).Append("</td></tr></table>");
            sb.Append("<div style=\"margin-top:8px;height:50px;white-space:nowrap\">");
            List<int> w = LarguraBarras(Boleto.CodigoBarras);
            for (int i = 0; i < w.Count; i++)
                sb.Append("<span style=\"display:inline-block;height:50px;width:").Append(w[i]).Append("px;background:").Append(i % 2 == 0 ? "#000" : "#fff").Append("\"></span>");
            sb.Append("</div></body></html>");
            return sb.ToString();
        }

        public byte[] MontaBytesPDF()
        {
            garanteCalculado();
            var content = new StringBuilder();
            double y = 800;
            void text(double x, double size, string s)
            {
                content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} {2} Td ({3}) Tj ET\n", size, x, y, pdfString(s));
                y -= size + 6;
            }
            text(40, 13, Boleto.LinhaDigitavel);
            y -= 6;
            foreach (var c in campos()) text(40, 9, c.Key + ": " + c.Value);
            foreach (string linha in (Boleto.MensagemInstrucoesCaixa ?? string.Empty).Split(new[] { "<br />", "<br/>", "<br>" }, StringSplitOptions.None))
                if (linha.Trim().Length > 0) text(40, 9, linha.Trim());
            y -= 60;
            double x = 40, unit = 1.0;
            List<int> w = LarguraBarras(Boleto.CodigoBarras);
            for (int i = 0; i < w.Count; i++)
            {
                if (i % 2 == 0) content.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} 50 re f\n", x, y, w[i] * unit);
                x += w[i] * unit;
            }
            return pdf(content.ToString());
        }

        private static string pdfString(string s)
        {
            var sb = new StringBuilder();
            foreach (char ch in s ?? string.Empty)
            {
                if (ch == '(' || ch == ')' || ch == '\\') sb.Append('\\').Append(ch);
                else if (ch < 256) sb.Append(ch);
                else sb.Append('?');
            }
            return sb.ToString();
        }

        /// <summary>
        /// A one-page A4 PDF whose page draws content with Helvetica (WinAnsi) as /F1.
        /// </summary>
        private static byte[] pdf(string content)
        {
            Encoding latin1 = Encoding.GetEncoding(1252);
            byte[] stream = latin1.GetBytes(content);
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            using (var ms = new MemoryStream())
            {
                void write(string s) { byte[] b = latin1.GetBytes(s); ms.Write(b, 0, b.Length); }
                write("%PDF-1.4\n");
                var offsets = new List<long>();
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(ms.Position);
                    write((i + 1) + " 0 obj\n");
                    if (objects[i] != null) write(objects[i] + "\n");
                    else
                    {
                        write("<< /Length " + stream.Length + " >>\nstream\n");
                        ms.Write(stream, 0, stream.Length);
                        write("\nendstream\n");
                    }
                    write("endobj\n");
                }
                long xref = ms.Position;
                write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long o in offsets) write(o.ToString("0000000000") + " 00000 n \n");
                write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                return ms.ToArray();
            }
        }
    }
}

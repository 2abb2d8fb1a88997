// Stand-in for OfxSharp (OfxSharpLib.OfxDocumentParser, OfxDocument, Transaction): reads an OFX
// statement, version 1 (SGML, headers followed by tags that need not be closed) or version 2
// (XML), and gives the account and the statement transactions (STMTTRN) with their fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace OfxSharpLib
{
    public class Transaction
    {
        public string TransType { get; set; } = string.Empty;
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public string TransactionId { get; set; } = string.Empty;
        public string CheckNum { get; set; } = string.Empty;
        public string ReferenceNumber { get; set; } = string.Empty;
        public string Sic { get; set; } = string.Empty;
        public string PayeeId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Memo { get; set; } = string.Empty;
    }

    public class OfxDocument
    {
        public string Currency { get; set; } = string.Empty;
        public string BankId { get; set; } = string.Empty;
        public string BranchId { get; set; } = string.Empty;
        public string AccountId { get; set; } = string.Empty;
        public DateTime StatementStart { get; set; }
        public DateTime StatementEnd { get; set; }
        public decimal Balance { get; set; }
        public List<Transaction> Transactions { get; } = new List<Transaction>();
    }

    public class OfxDocumentParser
    {
        private static readonly Regex Tag = new Regex(@"<(/?)([A-Za-z0-9_.]+)>([^<]*)", RegexOptions.Compiled);

        public OfxDocument Import(Stream stream)
        {
            // OFX 1 files are usually Latin-1 (CHARSET:1252); the XML ones say UTF-8.
            using (var reader = new StreamReader(stream, Encoding.GetEncoding(1252), true))
                return Import(reader.ReadToEnd());
        }

        public OfxDocument Import(string text)
        {
            int start = text.IndexOf("<OFX>", StringComparison.OrdinalIgnoreCase);
            if (start < 0) throw new FormatException("The file holds no OFX statement.");
            var doc = new OfxDocument();
            Transaction current = null;
            string block = null;
            foreach (Match m in Tag.Matches(text.Substring(start)))
            {
                bool closing = m.Groups[1].Value == "/";
                string name = m.Groups[2].Value.ToUpperInvariant();
                string value = m.Groups[3].Value.Trim();
                if (name == "STMTTRN")
                {
                    if (closing) { if (current != null) doc.Transactions.Add(current); current = null; }
                    else current = new Transaction();
                    continue;
                }
                if (name == "LEDGERBAL" || name == "BANKACCTFROM" || name == "BANKTRANLIST")
                {
                    block = closing ? null : name;
                    continue;
                }
                if (closing || value.Length == 0) continue;
                value = Decode(value);
                if (current != null)
                {
                    switch (name)
                    {
                        case "TRNTYPE": current.TransType = value; break;
                        case "DTPOSTED": current.Date = ParseDate(value); break;
                        case "TRNAMT": current.Amount = ParseAmount(value); break;
                        case "FITID": current.TransactionId = value; break;
                        case "CHECKNUM": current.CheckNum = value; break;
                        case "REFNUM": current.ReferenceNumber = value; break;
                        case "SIC": current.Sic = value; break;
                        case "PAYEEID": current.PayeeId = value; break;
                        case "NAME": current.Name = value; break;
                        case "MEMO": current.Memo = value; break;
                    }
                    continue;
                }
                switch (name)
                {
                    case "CURDEF": doc.Currency = value; break;
                    case "BANKID": doc.BankId = value; break;
                    case "BRANCHID": doc.BranchId = value; break;
                    case "ACCTID": doc.AccountId = value; break;
                    case "DTSTART": if (block == "BANKTRANLIST") doc.StatementStart = ParseDate(value); break;
                    case "DTEND": if (block == "BANKTRANLIST") doc.StatementEnd = ParseDate(value); break;
                    case "BALAMT": if (block == "LEDGERBAL") doc.Balance = ParseAmount(value); break;
                }
            }
            return doc;
        }

        private static string Decode(string value) =>
            value.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");

        /// <summary>
        /// YYYYMMDD, optionally followed by HHMMSS, milliseconds and a [offset:zone] suffix; the
        /// time is kept as the bank wrote it.
        /// </summary>
        public static DateTime ParseDate(string value)
        {
            string digits = value;
            int cut = digits.IndexOfAny(new[] { '[', '.' });
            if (cut >= 0) digits = digits.Substring(0, cut);
            digits = digits.Trim();
            if (digits.Length < 8) throw new FormatException("Invalid OFX date: " + value);
            int year = int.Parse(digits.Substring(0, 4)), month = int.Parse(digits.Substring(4, 2)), day = int.Parse(digits.Substring(6, 2));
            int hour = digits.Length >= 10 ? int.Parse(digits.Substring(8, 2)) : 0;
            int minute = digits.Length >= 12 ? int.Parse(digits.Substring(10, 2)) : 0;
            int second = digits.Length >= 14 ? int.Parse(digits.Substring(12, 2)) : 0;
            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// An amount with '.' or ',' as decimal separator (some banks write the comma).
        /// </summary>
        public static decimal ParseAmount(string value)
        {
            string v = value.Trim().Replace(" ", string.Empty);
            int lastDot = v.LastIndexOf('.'), lastComma = v.LastIndexOf(',');
            if (lastComma > lastDot) v = v.Replace(".", string.Empty).Replace(',', '.');
            else v = v.Replace(",", string.Empty);
            return decimal.Parse(v, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }
    }
}

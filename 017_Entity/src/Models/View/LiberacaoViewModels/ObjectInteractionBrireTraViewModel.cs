/*
 * View models for the BrireTra charge flow: company and customer identities, the identifiers of a
 * created payment with its checkout link, a full charge record for display, and a license check
 * result. PaymentBrireTraViewModel normalizes as it goes: the due date setter reformats two
 * accepted layouts, the bar code setter inserts spaces, and the situation getter turns the raw
 * status into a Portuguese label. setSituation must run before situation is read.
 */
using Entity.Enumerators.LiberacaoEnumerators;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;
using Util;
using Util.Extensions;
using System.Text.RegularExpressions;

namespace Entity.Models.View.LiberacaoViewModels
{
    /// <summary>
    /// The lowercase property names match the JSON field names of the BrireTra payloads.
    /// </summary>
    public class PaymentCompanyBrireTraViewModel
    {
        public String name { get; set; }
        public String cpfCnpj { get; set; }
    }

    public class PaymentCreatedBrireTraViewModel
    {
        public String SessionId { get; set; }
        public String PaymentId { get; set; }
        public String CustomerId { get; set; }

        /// <summary>
        /// Built on each read from SessionId and PaymentId; a null part leaves that path segment
        /// empty.
        /// </summary>
        public String Url => $"https://briretra.com.br/checkout/{this.SessionId}/{this.PaymentId}";
    }

    public class PaymentCustomerBrireTraViewModel
    {
        public String name { get; set; }
        public String cpfCnpj { get; set; }
    }

    /// <summary>
    /// One BrireTra charge as shown to the user. Due date, bar code and situation are normalized when
    /// set or read.
    /// </summary>
    public class PaymentBrireTraViewModel
    {
        private String _dueDate;
        private String _barCode;
        private String _situation;

        public PaymentCompanyBrireTraViewModel company { get; set; }
        public PaymentCustomerBrireTraViewModel customer { get; set; }
        public String dueDate
        {
            get => this._dueDate;
            set
            {
                DateTime outDate;
                // Tries the yyyy-MM-dd layout first, then dd/MM/yyyy, both with the invariant
                // culture, and stores a parsed value reformatted by toStringFormat. Anything else,
                // null included, is kept as given, since TryParseExact returns false rather than
                // throwing.
                if (DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
                    this._dueDate = outDate.toStringFormat();
                else if (DateTime.TryParseExact(value, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
                    this._dueDate = outDate.toStringFormat();
                else this._dueDate = value;
            }
        }
        public String value { get; set; }
        public String description { get; set; }
        public String pixQrCode { get; set; }
        public String pixCode { get; set; }
        /// <summary>
        /// Regex.Replace rewrites each run of 37 word characters as ten groups of 3, 1, 5, 1, 10,
        /// 1, 10, 1, 1 and 4 characters separated by single spaces, so 37 digits come out as 37
        /// digits and 9 spaces. Input with no such run is stored unchanged, and a null value throws
        /// ArgumentNullException.
        /// </summary>
        public String barCode { get => this._barCode; set => this._barCode = Regex.Replace(value, @"(\w{3})(\w{1})(\w{5})(\w{1})(\w{10})(\w{1})(\w{10})(\w{1})(\w{1})(\w{4})", "$1 $2 $3 $4 $5 $6 $7 $8 $9 $10");  }
        public String bankSlipUrl { get; set; }
        /// <summary>
        /// Prefixes bankSlipUrl with the fixed host shown; a null bankSlipUrl yields only the
        /// prefix.
        /// </summary>
        public String bankSlipDownloadUrl => $"https://cors-anywhere.herokuapp.com/{this.bankSlipUrl}";
        /// <summary>
        /// situation has no setter, so this is the only place _situation is assigned; until then it
        /// is null.
        /// </summary>
        public void setSituation(String value) => this._situation = value;
        public String situation
        {
            get
            {
                // Compares the raw status case-sensitively with each enumerator's description in
                // turn and returns the matching label, falling back to a fixed text when none
                // matches. Calling Equals on a null _situation throws NullReferenceException.
                if (this._situation.Equals(PaymentSituationBrireTraEnumerator.Pending.toStringDescription())) return "pendente";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.Received.toStringDescription())) return "recebida";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.Confirmed.toStringDescription())) return "pagamento confirmado";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.Overdue.toStringDescription())) return "vencida";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.Refunded.toStringDescription())) return "estornada";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.ReceivedInCash.toStringDescription())) return "recebida em dinheiro";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.RefundRequested.toStringDescription())) return "estorno solicitado";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.ChargebackRequested.toStringDescription())) return "recebido chargeback";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.ChargebackDispute.toStringDescription())) return "chargeback em disputa";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.AwaitingChargebackReversal.toStringDescription())) return "aguardando repasse disputa";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.DunningRequested.toStringDescription())) return "recuperada";
                else if (this._situation.Equals(PaymentSituationBrireTraEnumerator.AwaitingRiskAnalysis.toStringDescription())) return "pagamento em análise";
                else return "situção não definida";
            }
        }
        /// <summary>
        /// True only for the Pending and Overdue descriptions. List.Contains accepts null, so an
        /// unset situation gives false here instead of throwing.
        /// </summary>
        public Boolean enablePayment => new List<String>() { PaymentSituationBrireTraEnumerator.Pending.toStringDescription(), PaymentSituationBrireTraEnumerator.Overdue.toStringDescription() }.Contains(this._situation);
        /// <summary>
        /// Payable charges get bg-warning, and every other situation, an unset one included, gets
        /// bg-success.
        /// </summary>
        public String situationClass => this.enablePayment ? "bg-warning" : "bg-success";

        public BitmapImage getImageQrCode()
        {
            // Drops the first 23 characters of pixQrCode and decodes the rest as base64. A shorter
            // string throws ArgumentOutOfRangeException, a null one throws NullReferenceException,
            // and invalid base64 throws FormatException.
            byte[] binaryData = Convert.FromBase64String(pixQrCode.Substring(23));
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = new MemoryStream(binaryData);
            bi.EndInit();

            return bi;
        } //getImageQrCode
    }

    /// <summary>
    /// License check result. It defaults to the MIBEVIO serial type, with default dates meaning no
    /// validity has been set.
    /// </summary>
    public class VerificarLiberacaoViewModel
    {
        public DateTime ValidadeInicial { get; set; }
        public DateTime ValidadeFinal { get; set; }
        public Guid IdeLiberacao { get; set; }
        public int TipoSerial { get; set; }
        public string Cnpj { get; set; }
        public VerificarLiberacaoViewModel()
        {
            this.ValidadeInicial = this.ValidadeFinal = Tool.getDefaultDateTime();
            this.IdeLiberacao = Guid.Empty;
            this.TipoSerial = Keys.TIPO.MIBEVIO.toInt();
            this.Cnpj = string.Empty;
        }
    }
}

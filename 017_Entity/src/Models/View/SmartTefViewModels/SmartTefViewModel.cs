/*
 * Payloads for SmartTef: a sale confirmation wrapping its data record, an access token with
 * refresh details, and the list of ids sent for payment. Only the token tracks its own expiry, in
 * valid_until.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Entity.Models.View.SmartTefViewModels
{
    public class ConfirmacaoVendaDataViewModel
    {
        public long id { get; set; }
        public decimal price { get; set; }
        public int companyId { get; set; }
        public String comprovante { get; set; }
        public String cnpjInstituicao { get; set; }
        public String bandeiraCartao { get; set; }
        public String meioPagamento { get; set; }
        public String codigoAutorizacao { get; set; }
        public Guid transactionId { get; set; }
        public bool status { get; set; }
    }

    public class SmartTefAuthViewModel
    {
        public String access_token { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public String refresh_token { get; set; }
        public String token_type { get; set; }
        public Guid session_state { get; set; }

        /// <summary>
        /// Newtonsoft.Json skips valid_until, so after deserialization it stays at its default
        /// until updateValidUntil is called.
        /// </summary>
        [JsonIgnore]
        public DateTime valid_until { get; set; }

        /// <summary>
        /// Counts expires_in seconds from this call, not from when the token was issued, so 300
        /// gives five minutes from now.
        /// </summary>
        public void updateValidUntil() => this.valid_until = DateTime.Now.AddSeconds(this.expires_in);
    }

    public class SmartTefConfirmacaoPagamentoViewModel
    {
        public bool success { get; set; }
        public ConfirmacaoVendaDataViewModel data { get; set; }

        public SmartTefConfirmacaoPagamentoViewModel()
        {
            // data starts as an empty record, so it is non-null before deserialization fills it.
            this.data = new ConfirmacaoVendaDataViewModel();
        }
    }

    public class SmartTefEnvioPagamentoViewModel
    {
        public List<String> ides { get; set; }
    }
}

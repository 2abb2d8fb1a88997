/*
 * Successful NFS-e submission response. It holds the environment, version, processing time, DPS
 * id, access key, the NFS-e XML as a Base64 string and any alerts.
 */
using System;
using System.Collections.Generic;
using static Util.Extensions.ByteArrayExtension;

namespace Entity.Models.View.DfeViewModels
{
    public class EnvioNfseResponseViewModel
    {
        public int TipoAmbiente { get; set; }

        public string VersaoAplicativo { get; set; }

        public DateTime DataHoraProcessamento { get; set; }

        public string IdDps { get; set; }

        public string ChaveAcesso { get; set; }

        public string NfseXmlGzipB64 { get; set; }

        public List<NfseAlertaViewModel> Alertas { get; set; }

        /// <summary>
        /// Decodes NfseXmlGzipB64 from Base64 and converts the bytes with the toString extension. A
        /// null value or invalid Base64 makes Convert.FromBase64String throw.
        /// </summary>
        public string getXmlDescompactado() => Convert.FromBase64String(NfseXmlGzipB64).toString();
    }
}

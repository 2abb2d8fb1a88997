/*
 * Response to an NFS-e event submission. It carries the environment, application version and
 * processing time, plus the event XML as a Base64 string.
 */
using System;
using static Util.Extensions.ByteArrayExtension;

namespace Entity.Models.View.DfeViewModels
{
    public class EnvioEventoNfseResponseViewModel
    {
        public int TipoAmbiente { get; set; }

        public string VersaoAplicativo { get; set; }

        public DateTime DataHoraProcessamento { get; set; }

        public string EventoXmlGzipB64 { get; set; }

        /// <summary>
        /// Decodes EventoXmlGzipB64 from Base64 and turns the bytes into a string with the
        /// ByteArrayExtension toString helper. A null value or invalid Base64 makes
        /// Convert.FromBase64String throw.
        /// </summary>
        public string getXmlDescompactado() => Convert.FromBase64String(EventoXmlGzipB64).toString();
    }
}

/*
 * Error response to an NFS-e event submission. Unlike the submission error response, it carries a
 * single alert in Erro instead of a list.
 */
using System;

namespace Entity.Models.View.DfeViewModels
{
    public class ErroEnvioNfseEventoResponseViewModel
    {
        public int TipoAmbiente { get; set; }

        public string VersaoAplicativo { get; set; }

        public DateTime DataHoraProcessamento { get; set; }

        public NfseAlertaViewModel Erro { get; set; }
    }
}

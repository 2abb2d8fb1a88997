/*
 * Error response to an NFS-e submission. It keeps the DPS id and a list of alerts, and getErros
 * combines those alerts into one text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Models.View.DfeViewModels
{
    public class ErroNfseResponseViewModel
    {
        public int TipoAmbiente { get; set; }

        public string VersaoAplicativo { get; set; }

        public DateTime DataHoraProcessamento { get; set; }

        public string IdDps { get; set; }

        public List<NfseAlertaViewModel> Erros { get; set; }

        /// <summary>
        /// Puts each alert's getMensagem text on its own line. Erros must not be null, and an empty
        /// list gives an empty string.
        /// </summary>
        public string getErros() => string.Join(Environment.NewLine, Erros.Select(i => i.getMensagem()));
    }
}

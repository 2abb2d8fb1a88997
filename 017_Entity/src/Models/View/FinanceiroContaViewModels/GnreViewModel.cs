/*
 * Serializable GNRE collection data: the collection date, bank, agency, GNRE and agreement
 * numbers, and the reference month and year.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.FinanceiroContaViewModels
{
    [Serializable]
    public class GnreViewModel
    {
        public DateTime DataArrecadacao { get; set; }

        public string Banco { get; set; }

        public string Agencia { get; set; }

        public string NumeroGnre { get; set; }

        public int MesReferencia { get; set; }

        public int AnoReferencia { get; set; }

        public string NumeroConvenio { get; set; }

        public GnreViewModel()
        {
            // In the empty state, DataArrecadacao comes from Tool.getDefaultDateTime, the month
            // and year are 0 and all strings are empty.
            DataArrecadacao = Util.Tool.getDefaultDateTime();
            MesReferencia = AnoReferencia = 0;
            this.Banco = Agencia = NumeroGnre = NumeroConvenio = string.Empty;
        }
    }
}

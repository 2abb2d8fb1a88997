/*
 * Reports pending invoice counts for a serial: pending, contingency and not-found totals, two
 * email addresses, a DataIn to DataFn range and a PreEnvio flag. Strings start null, since no
 * constructor sets them.
 */
using System;

namespace Entity.Models.Input.ExportXmlInputModels
{
    public class PendenciaNfInputModel
    {
        public string Serial { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public int TotalNotaPendente { get; set; }
        public int TotalNotaContingencia { get; set; }
        public int TotalNotaNaoEncontrada { get; set; }
        public DateTime DataIn { get; set; }
        public DateTime DataFn { get; set; }
        public bool PreEnvio { get; set; }
    }
}

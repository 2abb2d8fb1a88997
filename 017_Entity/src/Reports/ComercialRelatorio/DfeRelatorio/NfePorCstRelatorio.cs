/*
 * One row of a sales-by-CST report, with ICMS and PIS/COFINS codes and a total. All strings start
 * empty.
 */
using Util.Extensions;

namespace Entity.Reports.ComercialRelatorio.DfeRelatorio
{
    public class NfePorCstRelatorio
    {
        public string IcmsCst { get; set; }
        public string IcmsCstNome { get; set; }

        public string TipoOperacao { get; set; }

        public string PisCofinsCst { get; set; }

        public decimal ValorTotal { get; set; }

        public NfePorCstRelatorio()
        {
            IcmsCstNome = TipoOperacao = PisCofinsCst = IcmsCst = string.Empty;
            ValorTotal = decimal.Zero;
        }

        /// <summary>
        /// Joins code and name as "code - name". With both fields empty it returns " - ".
        /// </summary>
        public string getCodigoNomeIcmsCst
        {
            get => IcmsCst + " - " + IcmsCstNome;
        }
    }
}

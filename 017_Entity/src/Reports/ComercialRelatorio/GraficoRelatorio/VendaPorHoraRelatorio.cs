/*
 * One row of sales grouped by hour, holding a count and a value. It derives an hour-span label and
 * an average price.
 */
using Util;
using Util.Extensions;

namespace Entity.Reports.ComercialRelatorio.GraficoRelatorio
{
    public class VendaPorHoraRelatorio
    {
        public string Hora { get; set; }
        public int QtdeVenda { get; set; }
        public decimal ValorFinalVenda { get; set; }
        
        public VendaPorHoraRelatorio()
        {
            Hora = string.Empty;
            QtdeVenda = 0;
            ValorFinalVenda = decimal.Zero;
        }

        /// <summary>
        /// Hora "14" gives "14:00 - 14:59".
        /// </summary>
        public string getHora
        {
            get => Hora + ":00 - " + Hora + ":59";
        }

        /// <summary>
        /// Divides by 1 when there are no sales, so a zero count returns the total itself.
        /// </summary>
        public decimal PrecoMedio
        {
            get => ValorFinalVenda / (QtdeVenda.isNotZero() ? QtdeVenda : 1);
        }
    }
}

/*
 * Adds nothing to RelVendaParameter; branch and date range go to the base unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaDiaSemanaDetalhadoParameter : RelVendaParameter
    {
        public RelVendaDiaSemanaDetalhadoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}

/*
 * Adds nothing to RelVendaParameter; branch and date range go to the base unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasRomaneioParameter : RelVendaParameter
    {
        public RelVendasRomaneioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}

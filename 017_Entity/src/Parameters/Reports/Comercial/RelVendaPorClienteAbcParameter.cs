/*
 * Client ABC sales report filter; it adds nothing and forwards branch and period to
 * RelVendaParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaPorClienteAbcParameter : RelVendaParameter
    {
        #region [ CONSTRUTOR ]

        public RelVendaPorClienteAbcParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }

        #endregion
    }
}

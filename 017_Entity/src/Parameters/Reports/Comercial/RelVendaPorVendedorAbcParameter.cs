/*
 * Adds nothing to RelComissaoParameter; branch, date range, seller and date type go to the base
 * unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaPorVendedorAbcParameter : RelComissaoParameter
    {
        public RelVendaPorVendedorAbcParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, Util.Enumerators.TipoData tipoData) : base(filial, dateRange, vendedor, tipoData)
        {

        }
    }
}

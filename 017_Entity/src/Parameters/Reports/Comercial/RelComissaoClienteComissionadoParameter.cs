/*
 * Adds nothing to RelComissaoParameter; the constructor forwards branch, date range, seller and
 * date type to the base unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelComissaoClienteComissionadoParameter : RelComissaoParameter
    {
        public RelComissaoClienteComissionadoParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, Util.Enumerators.TipoData tipoData) : base(filial, dateRange, vendedor, tipoData)
        {

        }
    }
}

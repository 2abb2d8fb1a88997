/*
 * Adds nothing to RelComissaoParameter; its constructor hands all four arguments to the base
 * unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelComissaoResumidoParameter : RelComissaoParameter
    {

        public RelComissaoResumidoParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, Util.Enumerators.TipoData tipoData) : base(filial, dateRange, vendedor, tipoData)
        {

        }
    }
}

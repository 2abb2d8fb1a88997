/*
 * Filter for the daily commission-by-seller report; it declares nothing new and hands branch,
 * period, seller and date type unchanged to the RelComissaoParameter constructor.
 */
using Entity.Parameters.Reports.Comercial;
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter
{
    public class RelComissaoVendaDiariaPorVendedorParameter : RelComissaoParameter
    {
        public RelComissaoVendaDiariaPorVendedorParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, TipoData tipoData) : base(filial, dateRange, vendedor, tipoData)
        {
        }
    }
}

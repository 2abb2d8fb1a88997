/*
 * Commission-by-net-sale report filter with no members of its own; its constructor passes branch,
 * date range, seller, date type and the vendedoresForComissao int straight to
 * RelComissaoPorVendaParameter.
 */
using Entity.Parameters.Reports.Comercial;
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter
{
    public class ComissaoPorVendaLiquidaRelatorioParameter : RelComissaoPorVendaParameter
    {
        public ComissaoPorVendaLiquidaRelatorioParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, TipoData tipoData,int vendedoresForComissao) : base(filial, dateRange, vendedor, tipoData, vendedoresForComissao)
        {
        }
    }
}

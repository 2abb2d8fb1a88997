/*
 * Commission filter that passes branch, date range, seller and date type to RelComissaoParameter
 * and keeps one extra integer, VendedoresForComissao, stored as given.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelComissaoPorVendaParameter : RelComissaoParameter
    {
        public int VendedoresForComissao { get; set; }

        public RelComissaoPorVendaParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, Util.Enumerators.TipoData tipoData, int vendedoresForComissao) : base(filial, dateRange, vendedor, tipoData)
        {
            this.VendedoresForComissao = vendedoresForComissao;
        }
    }
}

/*
 * Commission filter that passes branch, date range, seller and date type to RelComissaoParameter
 * and adds one integer, VendedoresForComissao, which is stored exactly as given.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelComissaoRecebivelNaoEfetivadoParameter : RelComissaoParameter
    {
        public int VendedoresForComissao { get; set; }

        public RelComissaoRecebivelNaoEfetivadoParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, Util.Enumerators.TipoData tipoData, int vendedoresForComissao) : base(filial, dateRange, vendedor, tipoData)
        {
            this.VendedoresForComissao = vendedoresForComissao;
        }
    }
}

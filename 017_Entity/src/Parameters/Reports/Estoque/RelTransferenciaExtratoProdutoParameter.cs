/*
 * Declares a product transfer statement parameter type that forwards origin branch and date range
 * to RelTransferenciasParameter unchanged.
 */
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelTransferenciaExtratoProdutoParameter : RelTransferenciasParameter
    {
        public RelTransferenciaExtratoProdutoParameter(Filial filialOrigem, DateRangeVr dateRange) : base(filialOrigem, dateRange)
        {
        }
    }
}

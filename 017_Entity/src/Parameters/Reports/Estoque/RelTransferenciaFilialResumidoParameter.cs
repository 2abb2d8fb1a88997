/*
 * Declares a summarized branch transfer parameter type that forwards origin branch and date range
 * to RelTransferenciasParameter unchanged.
 */
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelTransferenciaFilialResumidoParameter : RelTransferenciasParameter
    {
        public RelTransferenciaFilialResumidoParameter(Filial filialOrigem, DateRangeVr dateRange) : base(filialOrigem, dateRange)
        {
        }

    }
}

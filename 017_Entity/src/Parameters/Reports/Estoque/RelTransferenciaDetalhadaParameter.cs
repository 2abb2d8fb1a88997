/*
 * Declares a detailed transfer report parameter type that forwards origin branch and date range to
 * RelTransferenciasParameter.
 */
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelTransferenciaDetalhadaParameter : RelTransferenciasParameter
    {
        public RelTransferenciaDetalhadaParameter(Filial filialOrigem, DateRangeVr dateRange) : base(filialOrigem, dateRange)
        {
        }
    }
}

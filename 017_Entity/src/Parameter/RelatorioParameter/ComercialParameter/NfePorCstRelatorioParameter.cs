/*
 * NFe-by-CST report filter that adds nothing to RelNfeParameter; its parameterless constructor
 * chains into the full one with SAIDA, MODELO.NFe, status 0 and DATA_VENDA.
 */
using Entity.Parameters.Reports.Comercial;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter
{
    public class NfePorCstRelatorioParameter : RelNfeParameter
    {
        public NfePorCstRelatorioParameter(Filial filial, DateRangeVr dateRange, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo, int status, Movimento_NFe.TIPO_DATA_RELATORIO tipoData)
            : base(filial, dateRange, tipo, modelo, status, tipoData)
        {
        }
        /// <summary>The empty filter the report screen fills property by property.</summary>
        public NfePorCstRelatorioParameter() : this(new Filial(), new DateRangeVr(), Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe, 0, Movimento_NFe.TIPO_DATA_RELATORIO.DATA_VENDA) { }
    }
}

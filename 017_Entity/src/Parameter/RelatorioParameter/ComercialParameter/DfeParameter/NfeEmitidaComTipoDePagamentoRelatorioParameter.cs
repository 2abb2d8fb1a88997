/*
 * Extends the NFe report filter with a list of payment-type strings. The parameterless constructor
 * chains into the full one, so the list starts empty rather than null on either path.
 */
using Entity.Parameters.Reports.Comercial;
using System.Collections.Generic;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.DfeParameter
{
    public class NfeEmitidaComTipoDePagamentoRelatorioParameter : RelNfeParameter
    {

        public List<string> TipoRecebimentoFiltro { get; set; }

        /// <summary>
        /// Takes the same six arguments as RelNfeParameter and passes them through unchanged before
        /// it creates the filter list.
        /// </summary>
        public NfeEmitidaComTipoDePagamentoRelatorioParameter(Filial filial, DateRangeVr dateRange, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo, int status, Movimento_NFe.TIPO_DATA_RELATORIO tipoData)
            : base(filial, dateRange, tipo, modelo, status, tipoData)
        {
            TipoRecebimentoFiltro = new List<string>();
        }
        /// <summary>The empty filter the report screen fills property by property.</summary>
        public NfeEmitidaComTipoDePagamentoRelatorioParameter() : this(new Filial(), new DateRangeVr(), Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe, 0, Movimento_NFe.TIPO_DATA_RELATORIO.DATA_VENDA) { }
    }
}

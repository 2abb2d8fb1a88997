/*
 * Adds nothing to RelNfeParameter: the full constructor forwards all six filters unchanged, and
 * the parameterless one chains to it with a new Filial, a new DateRangeVr, SAIDA, NFe, status 0
 * and DATA_VENDA.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelNfePorTipoRecebimentoParameter : RelNfeParameter
    {

        public RelNfePorTipoRecebimentoParameter(Filial filial, DateRangeVr dateRange, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo, int status, Movimento_NFe.TIPO_DATA_RELATORIO tipoData) : base(filial, dateRange, tipo, modelo, status, tipoData)
        {

        }
        /// <summary>The empty filter the report screen fills property by property.</summary>
        public RelNfePorTipoRecebimentoParameter() : this(new Filial(), new DateRangeVr(), Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe, 0, Movimento_NFe.TIPO_DATA_RELATORIO.DATA_VENDA) { }
    }
} 

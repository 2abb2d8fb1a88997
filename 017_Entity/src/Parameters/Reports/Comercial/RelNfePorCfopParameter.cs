/*
 * CFOP-grouped NF-e report filter that adds no members and forwards its six arguments to
 * RelNfeParameter. Its parameterless form starts as an outgoing NFe filter with status 0, dated by
 * sale, with a new branch and an empty range.
 */
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelNfePorCfopParameter : RelNfeParameter
    {
        #region [ CONSTRUTOR ]

        public RelNfePorCfopParameter(Filial filial, DateRangeVr dateRange, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo, int status, Movimento_NFe.TIPO_DATA_RELATORIO tipoData) : base(filial, dateRange, tipo, modelo, status, tipoData) { }
        
        #endregion
        /// <summary>The empty filter the report screen fills property by property.</summary>
        public RelNfePorCfopParameter() : this(new Filial(), new DateRangeVr(), Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe, 0, Movimento_NFe.TIPO_DATA_RELATORIO.DATA_VENDA) { }
    }
}

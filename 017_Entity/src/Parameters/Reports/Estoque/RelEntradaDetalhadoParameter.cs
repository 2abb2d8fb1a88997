/*
 * Adds no members to RelEntradaParameter. The constructor forwards all nine arguments unchanged to
 * the base, and ORDENACAO here is the base's nested enum.
 */
using Entity.Reports;
using System;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelEntradaDetalhadoParameter : RelEntradaParameter
    {
        public RelEntradaDetalhadoParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, Operacao operacao, TabelaPreco tabelaPreco, Produto produto, ORDENACAO orderBy, String sequencia, RelEntradas.TIPO_DATA tipoData) : base(filial, dateRange, fornecedor, operacao, tabelaPreco, produto, orderBy, sequencia, tipoData)
        {
        }
    }
}

/*
 * Adds nothing to RelOsParameter; branch, range, client, technician, OS type, situation and date
 * type go to the base unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelOsPorClienteParameter : RelOsParameter
    {
        public RelOsPorClienteParameter(Filial filial, DateRangeVr dateRange, Cli_For cliente, Funcionario tecnico, OS_Tipo tipoOs, OS_Situacao situacao, Movimento_OS.TIPO_DATA_OS tipoData) : base(filial, dateRange, cliente, tecnico, tipoOs, situacao, tipoData)
        {
        }
    }
}

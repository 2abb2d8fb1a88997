/*
 * Filter for OS reports: branch and date range become ReportBase, while client, technician, OS
 * type, situation and date type are stored as passed, so a null argument stays null.
 * RelOsDetalhadaParameter, RelOsPorClienteParameter and RelOsServicoTecnicoParameter reuse it
 * unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelOsParameter : ParameterReportBase
    {
        #region Propriedades
        public Cli_For Cliente { get; set; }
        public Funcionario Tecnico { get; set; }
        public OS_Tipo TipoOs { get; set; }
        public OS_Situacao Situacao { get; set; }
        public Movimento_OS.TIPO_DATA_OS TipoData { get; set; }
        #endregion
        public RelOsParameter(Filial filial, DateRangeVr dateRange, Cli_For cliente, Funcionario tecnico, OS_Tipo tipoOs, OS_Situacao situacao, Movimento_OS.TIPO_DATA_OS tipoData)
        {
            this.ReportBase = new Entity.Collections.ReportBaseColletion(filial, dateRange);
            this.Cliente = cliente;
            this.Tecnico = tecnico;
            this.TipoOs = tipoOs;
            this.Situacao = situacao;
            this.TipoData = tipoData;
        }
    }
}

/*
 * Filter for a daily tax chart. Branch and period go into ReportBase, while the operation ids,
 * date type and note type are stored exactly as given.
 */
using Entity.Collections;
using Entity.Parameters.Reports;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter
{
    public class GraficoDiarioImpostoRelatorioParameter : ParameterReportBase
    {
        public List<System.Guid> OperacoesIde { get; set; }
        public int TipoData { get; set; }
        public int TipoNota { get; set; }
        public GraficoDiarioImpostoRelatorioParameter(Filial filial, DateRangeVr periodo, List<System.Guid> operacoesIde, int tipoData, int tipoNota) : base()
        {
            this.ReportBase = new ReportBaseColletion(filial, periodo);
            // The caller's list is stored by reference, so later changes to that list show up
            // here.
            this.OperacoesIde = operacoesIde;
            this.TipoData = tipoData;
            this.TipoNota = tipoNota;
        }
    }
}

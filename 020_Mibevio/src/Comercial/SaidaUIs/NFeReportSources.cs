using BLL;
using Entity.Parameters.Reports.Comercial;
using MibeVio.Comercial.RelatorioUIs;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>The fiscal notes of the filter (situation, model, period), one line each.</summary>
    public class NFeReportSource : RelatorioListaSource
    {
        public NFeReportSource(RelNfeEmitidaParameter parameter)
            : base("Notas fiscais emitidas - " + parameter.getModeloDescription(), MovimentoBLL.listNFeBySituacao(parameter),
                   "Data", "Dados_NFe.Numero_Nota", "Dados_NFe.Serie", "Total_Final", "Dados_NFe.NFe_Situacao") { }
    }

    /// <summary>The service notes of the filter, one line each.</summary>
    public class NFSeReportSource : RelatorioListaSource
    {
        public NFSeReportSource(RelNfseParameter parameter)
            : base("Notas fiscais de serviço emitidas", MovimentoBLL.listNFeBySituacao(parameter),
                   "Data", "Dados_NFe.Numero_Nota", "Total_Final", "Dados_NFe.NFe_Situacao") { }
    }

    /// <summary>The sales of the filter's notes totalled by CFOP.</summary>
    public class NFe_CFOP_ReportUI_Source : RelatorioListaSource
    {
        public NFe_CFOP_ReportUI_Source(RelNfePorCfopParameter parameter)
            : base("Notas fiscais por CFOP - " + parameter.getModeloDescription(), MovimentoBLL.listVendasByCfop(parameter)) { }
    }
}

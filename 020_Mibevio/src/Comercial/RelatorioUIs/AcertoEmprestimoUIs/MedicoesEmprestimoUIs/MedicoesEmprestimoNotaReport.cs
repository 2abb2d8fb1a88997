using BLL.Reports;
using Entity.Parameters.Reports.Comercial;

namespace MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs.MedicoesEmprestimoUIs
{
    /// <summary>The measurements of a loan movement, as its note shows them.</summary>
    public class MedicoesEmprestimoNotaReport : RelatorioListaSource
    {
        public MedicoesEmprestimoNotaReport(EmprestimoParameterMedicaoNota parameter)
            : base("Medições do empréstimo", EmprestimoMedicaoNotaRelatorioBLL.list(parameter)) { }
    }
}

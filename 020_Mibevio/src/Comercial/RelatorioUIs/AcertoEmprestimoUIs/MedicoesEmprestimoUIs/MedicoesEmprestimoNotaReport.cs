/*
 * Prints the measurements of a loan movement through the list layout, with a fixed title and fixed
 * columns.
 */
using BLL.Reports;
using Entity.Parameters.Reports.Comercial;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs.MedicoesEmprestimoUIs
{
    /// <summary>The measurements of a loan movement, as its note shows them.</summary>
    public class MedicoesEmprestimoNotaReport : EstoqueListaRelatorioSource
    {
        /// <summary>
        /// Runs the BLL query for the parameter and gives each dotted field a Portuguese header,
        /// for example MedicaoItem.Qtde headed Qtde.
        /// </summary>
        public MedicoesEmprestimoNotaReport(EmprestimoParameterMedicaoNota parameter)
            : base("Medições do empréstimo", EmprestimoMedicaoNotaRelatorioBLL.list(parameter), ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"),
                   ("MedicaoItem.Qtde", "Qtde"), ("MedicaoItem.Dias", "Dias"), ("MedicaoItem.ValorUnitario", "Valor unitário"), ("MedicaoItem.ValorTotal", "Total")) { }
    }
}

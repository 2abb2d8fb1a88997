/*
 * Opens a DevExpress preview window showing the loan-measurement note report for one movement id.
 * The constructor loads the XAML layout first, because the report setup writes to the
 * DocumentPreview element it defines. Setup then checks the id and the preview-print permission,
 * and builds the report from a parameter holding only that id.
 */
using System;
using DevExpress.Xpf.Bars;
using Util;
using Util.Extensions;
using Util.Exceptions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using BLL;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;

namespace MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs.MedicoesEmprestimoUIs
{
    /// <summary>
    /// Interaction logic for MedicoesEmprestimoNotaRelatorioPrint.xaml
    /// </summary>
    public partial class MedicoesEmprestimoNotaRelatorioPrint : DevExpress.Xpf.Core.ThemedWindow
    {
        public MedicoesEmprestimoNotaRelatorioPrint(Guid ide)
        {
            InitializeComponent();
            callEmprestimoMedicaoNotaReport(ide);
        }

        private void callEmprestimoMedicaoNotaReport(Guid ide)
        {
            // An empty id throws from the constructor, so the window is never created.
            if (ide.isEmpty()) throw new ExceptionFP("Movimento emprestimo precisa ser informado.");

            // Users without the permission get a preview whose ribbon has no print group and no
            // print, direct-print, save or export buttons.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Permite_Imprimir_PreVisualizacaoNF, TipoPermissionEnumerator.Permitir))
            {
                DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "printGroup" });
                DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bPrint" });
                DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bPrintDirect" });
                DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bSave" });
                DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bExport" });
            }

            EmprestimoParameterMedicaoNota parameter = new EmprestimoParameterMedicaoNota()
            {
                Ide = ide
            };

            MedicoesEmprestimoNotaReport report = new MedicoesEmprestimoNotaReport(parameter);
            // Pages are generated before the report becomes the preview's source.
            report.CreateDocument();

            DocumentPreview.DocumentSource = report;
        }
    }
}

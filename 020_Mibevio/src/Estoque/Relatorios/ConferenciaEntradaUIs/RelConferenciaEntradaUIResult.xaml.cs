/*
 * Shows a print preview for one of two entrance-conference reports, picked by the runtime type of
 * the parameter. The constructor first checks that the user may print that report; the password
 * dialog is offered when the stored permission is missing. Only after that check passes is the
 * report object built, its document generated and handed to the preview control. A refused
 * permission or an unknown parameter type throws from the constructor, so the window is never
 * filled.
 */
#region

using System.Windows;
using System.Windows.Controls;
using BLL;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting;
using MibeVio.Comercial.SaidaUIs;
using Entity;
using Entity.Enumerators;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.EntradaParameter;
using Entity.Parameters.Reports;
#endregion

namespace MibeVio.Estoque.Relatorios.ConferenciaEntradaUIs
{
    /// <summary>
    /// Interaction logic for RelConferenciaEntradaUIResult.xaml
    /// </summary>
    public partial class RelConferenciaEntradaUIResult : ThemedWindow
    {
        public RelConferenciaEntradaUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            // The check runs before the report is built, so a refusal throws before any report
            // object exists or its pages are generated.
            conferePermissaoParaImpressao(parameter);
            var report = MakeFactory(parameter);
            // The pages are generated here, before the preview gets the report.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private DevExpress.XtraReports.UI.XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Any parameter subtype other than these two throws, so a new report type needs its
            // own branch here.
            if (parameter is RelConferenciaEntradaDivergenciasParameter) return new RelConferenciaEntradaDivergenciasSource(parameter as RelConferenciaEntradaDivergenciasParameter);
            else if (parameter is RelConferenciaEntradaItensDivergentesParameter) return new RelConferenciaEntradaItensDivergentesSource(parameter as RelConferenciaEntradaItensDivergentesParameter);
            else throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }


        public void conferePermissaoParaImpressao(ParameterReportBase parameter)
        {
            if (parameter is RelConferenciaEntradaDivergenciasParameter)
            {
                // Because of the short-circuit, the password dialog opens only when the stored
                // permission check returns false; the method throws only if both fail.
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteImprimirDivergenciaDetalhada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) &&
                    !callLiberarSenhaConferencia(Tela.PermiteImprimirDivergenciaDetalhada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                {
                    throw new Util.Exceptions.ExceptionFP("Sem permissão para imprimir as divergências.");
                }
            }
            // Other parameter types pass through with no check and are rejected later by
            // MakeFactory.
            if (parameter is RelConferenciaEntradaItensDivergentesParameter)
            {
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteImprimirItensDivergentes, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) &&
                    !callLiberarSenhaConferencia(Tela.PermiteImprimirItensDivergentes, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                {
                    throw new Util.Exceptions.ExceptionFP("Sem permissão para imprimir as divergências.");
                }
            }
        }

        public bool callLiberarSenhaConferencia(Tela telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            var vueltaUi = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
            // ShowDialog blocks until the dialog closes, so blnValidado holds the final outcome
            // when it is read.
            vueltaUi.ShowDialog();
            return vueltaUi.blnValidado;
        }
    }
}

/*
 * Edits a carnê print layout record (EtiquetaReport of type Carne), which holds a name, a preview
 * flag and a DevExpress report stored as bytes. The layout is kept in selReport: fillForm loads it
 * from the record's bytes, searchReport_Click replaces it from a .repx file, and the edit buttons
 * open it in the DevExpress ribbon designer. saveForm copies the form and selReport back into
 * etiquetaReport and persists it through saveTransaction. Every action's errors are shown as text
 * in bStatus instead of propagating, and opening the window checks a permission and writes an
 * access log entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using BLL;
using Entity;
using Entity.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using DevExpress.Xpf.Editors;
using static DevExpress.LookAndFeel.UserLookAndFeel;
using static System.Windows.EventManager;
using static Util.Extensions.EnumExtension;
using static Entity.Extensions;
using static Entity.EtiquetaReport;
using static BLL.CommonBLL;
using static BLL.LogBLL;
using static BLL.PermissionValidatorBLL;
using static BLL.EtiquetaReportBLL;
using static Entity.Tela;
using static Util.Exceptions.ExceptionFP;

namespace MibeVio.Configuracoes.ImpressaoUIs.Etiqueta_ReportUIs.Carne
{
    /// <summary>
    /// Interação lógica para LayoutReportCarneUI.xaml
    /// </summary>
    public partial class LayoutReportCarneUI : ThemedWindow
    {
        private EtiquetaReport etiquetaReport;
        private XtraReport selReport = new();

        public LayoutReportCarneUI()
        {
            initializeWindow();
            etiquetaReport = new();
        }
   
        /// <summary>
        /// initializeWindow runs first, and its clearForm replaces etiquetaReport, so the record
        /// passed in is assigned only afterwards and then shown by fillForm.
        /// </summary>
        public LayoutReportCarneUI(EtiquetaReport etiquetaReport)
        {
            initializeWindow();

            this.etiquetaReport = etiquetaReport;
            fillForm(this.etiquetaReport);
        }

        private delegate void SimpleDelegate();

        /// <summary>
        /// Set once the class handler below is registered, since it applies to every TextEdit
        /// for the whole application.
        /// </summary>
        private static bool selectAllRegistrado;

        private void initializeWindow()
        {
            App.valCurrentUserActive(default);
            InitializeComponent();

            // Runs before the access log is written; if the check throws, construction stops and
            // the exception reaches whoever is creating the window.
            valPermissaoNegativa(NaoPermiteVisualizarLayoutCarne, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Etiqueta_Report.logAcessou(), Etiqueta_Report);

            clearForm();

            // Only the RegisterClassHandler call is guarded; the flag is set afterwards on every
            // window opened, so later windows never add a second handler.
            if (!selectAllRegistrado)
            RegisterClassHandler(typeof(TextEdit), // classe à definir o handler (a ser executado em qualquer TextEdit na aplicação) 
                                 GotFocusEvent, //atributo de evento do tipo RoutedEventHandler
                                 new RoutedEventHandler((s, e) => //evento que será invocado toda vez que ocorrer um GotFocus
                                 {
                                     TextEdit textEdit = (TextEdit)s;
                                     // SelectAll is queued on the dispatcher instead of called
                                     // directly, so it runs after the GotFocus handling has
                                     // finished.
                                     textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                                 }));
            selectAllRegistrado = true;
        }

        private void clearForm()
        {
            bStatus.Content = string.Empty;
            // Clearing also drops the loaded record, so the next save works on a new
            // EtiquetaReport.
            etiquetaReport = new EtiquetaReport();

            txtNome.EditValue = string.Empty;
            txtNome.focusAndSelectAll();
            chkPreVisualizar.IsChecked = false;

            // A blank report replaces the previous one, so saving right after a clear stores this
            // empty layout.
            selReport = new XtraReport();
            txtReport.EditValue = string.Empty;
        }

        private void fillForm(EtiquetaReport etiquetaReport)
        {
            try
            {
                txtNome.EditValue = etiquetaReport.Nome;
                chkPreVisualizar.IsChecked = etiquetaReport.PreVisualizar;

                selReport = new XtraReport();
                // If the stored bytes cannot be read, the exception is caught below and shown in
                // bStatus, and the name and preview fields stay filled.
                selReport.fromByteArray(etiquetaReport.Report);

                fillReport();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the report's Name, or an empty string when selReport is null.
        /// </summary>
        private void fillReport() => txtReport.EditValue = selReport?.Name ?? string.Empty;

        private void saveForm(bool close)
        {
            try
            {
                etiquetaReport.Nome = txtNome.getStringValue();
                etiquetaReport.PreVisualizar = chkPreVisualizar.IsChecked.Value;
                // The type is always forced to Carne, whatever the record held before.
                etiquetaReport.Tipo = TIPO.Carne.toInt();

                if (selReport != null) etiquetaReport.Report = selReport.toByteArray();

                saveTransaction(etiquetaReport);

                bStatus.Content = "Gravado com sucesso!";

                // With close false the window stays open and keeps the same etiquetaReport
                // instance, so later saves reuse it until clearForm replaces it.
                if (close) Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        private void callEditReport(XtraReport xtraReport)
        {
            bStatus.Content = string.Empty;

            if (xtraReport == null) throw new ExceptionFP("Não foi possível editar o arquivo, selecione um modelo para edição");

            // Sample data from financeiroMocadoCarne is bound so the designer has data to preview
            // the layout with.
            xtraReport.DataSource = Financeiro_ContaBLL.financeiroMocadoCarne(10);

            ReportDesignTool designTool = new(xtraReport);

            designTool.ShowRibbonDesignerDialog(Default);

            // A new report from callDefaultReport is never stored in selReport, so it reaches the
            // record only after being saved to a file and loaded with searchReport_Click.
            bStatus.Content = "Não se esqueça de carregar o arquivo da etiqueta após criação ou edição";
        }

        private void searchReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty path skips loading and leaves selReport unchanged.
                string localArquivo = searchFile("repx");

                if (localArquivo.isNotEmpty())
                {
                    selReport = XtraReport.FromFile(localArquivo, true);

                    if (selReport == null) throw new ExceptionFP("Não foi possível carregar o arquivo");

                    fillReport();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callEditReport(callDefaultReport());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void editReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callEditReport(selReport);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 clears the form.
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }
    }
}

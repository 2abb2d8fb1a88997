/*
 * Edits one product label record, made of a name, a printer and a report layout stored as bytes.
 * Both constructors run initializeWindow, which checks the active user and write permission, logs
 * the access, clears the form and fills the printer list. The editing constructor then loads the
 * stored layout through fillForm. A layout reaches selReport either from the stored bytes or from
 * a .repx file, and saveForm writes the fields back into selObject. Each handler shows its errors
 * in the status label instead of letting them escape.
 */
using BLL;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Enumerators;
using static Entity.Keys;
using System;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using static Entity.EtiquetaReport;
using static Entity.Tela;

namespace MibeVio.Configuracoes.ImpressaoUIs.Etiqueta_ReportUIs.Produto {
    /// <summary>
    /// Interaction logic for EtiquetaReportProdutoUI.xaml
    /// </summary>
    public partial class EtiquetaReportProdutoUI:ThemedWindow {
        #region Attributes
        private EtiquetaReport selObject;
        private XtraReport selReport = null;
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the focus handler below is registered once per process and not once per
        /// window opened.
        /// </summary>
        private static bool selectAllHandlerRegistered = false;
        #endregion
        #region Construct
        public EtiquetaReportProdutoUI() {
            initializeWindow();
            selObject = new EtiquetaReport();
        }
        public EtiquetaReportProdutoUI(EtiquetaReport o) {
            // initializeWindow calls clearForm, which replaces selObject with a new record, so the
            // passed record must be assigned only after it returns.
            initializeWindow();
            selObject = o;
            fillForm(selObject);
        }
        private void initializeWindow() {
            App.valCurrentUserActive(TIPO_SERIAL.PRODUCAO);
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Etiqueta_Report, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Etiqueta_Report.logAcessou(), Etiqueta_Report, false);
            clearForm();
            if(!selectAllHandlerRegistered) {
                // The class handler applies to every TextEdit in the application. BeginInvoke
                // defers SelectAll until the focus change has finished, so the whole text ends up
                // selected.
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) => ((DevExpress.Xpf.Editors.TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((DevExpress.Xpf.Editors.TextEdit)s).SelectAll))));
                selectAllHandlerRegistered = true;
            }
            System.Collections.Generic.List<ItemCombobox> itensImpressora = Entity.Impressoras.listImpressorasInstaladas;
            // The empty first item stands for no printer chosen, and index 0 selects it by
            // default.
            itensImpressora.Insert(0, new ItemCombobox());
            cbImpressora.ItemsSource = itensImpressora;
            cbImpressora.SelectedIndex = 0;
        }
        private void clearForm() {
            bStatus.Content = string.Empty;
            selObject = new EtiquetaReport();
            txtNome.Text = string.Empty;
            txtNome.Focus();
            // Dropping the layout means a save right after clearing will not set Report on the new
            // record.
            selReport = null;
            txtReport.Text = string.Empty;
        }
        private void fillForm(EtiquetaReport o) {
            try {
                this.txtNome.Text = o.Nome;
                this.cbImpressora.EditValue = o.Impressora;
                // A new report object receives the stored bytes; any failure in loading them is
                // caught below and shown in the status label.
                selReport = new XtraReport();
                selReport.fromByteArray(o.Report);
                fillReport();
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillReport() {
            txtReport.Text = selReport != null ? selReport.Name : string.Empty;
        }
        private void saveForm(bool close) {
            try {
                this.bStatus.Content = "Aguarde, salvando...";
                selObject.Nome = this.txtNome.Text;
                // The type is always forced to Produto, whatever record was loaded.
                selObject.Tipo = EtiquetaReport.TIPO.Produto.toInt();
                selObject.Impressora = this.cbImpressora.getStringValue();
                if(selReport != null)//Não perde report quando apenas edita as informações
                    selObject.Report = selReport.toByteArray();
                EtiquetaReportBLL.saveTransaction(selObject);
                this.bStatus.Content = "Gravado com sucesso!";
                // F2 and the Salvar item pass true; F3 and Salvar-continue pass false, which keeps
                // the window open.
                if(close)
                    Close();
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void callEditReport(XtraReport rep) {
            // Reached through editReport_Click when no layout has been loaded yet.
            if(rep == null)
                throw new ExceptionFP("Não foi possível editar o arquivo, selecione um modelo para edição");
            // Ten sample products give the designer rows to preview.
            rep.DataSource = ProdutoBLL.produtosMocados(10);
            ReportDesignTool tool = new ReportDesignTool(rep);
            tool.ShowRibbonDesignerDialog(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            // The designer changes rep in memory only. A layout made from the default report is
            // never assigned to selReport, so it must be saved to a file and loaded through
            // searchReport_Click.
            bStatus.Content = "Não se esqueça de carregar o arquivo da etiqueta após criação ou edição";
        }
        #endregion
        #region Events
        private void searchReport_Click(object sender, RoutedEventArgs e) {
            try {
                string filePath = CommonBLL.searchFile("repx");
                // A cancelled file dialog gives an empty path and leaves the current layout
                // untouched.
                if(filePath.isNotEmpty()) {
                    // Registers Entity.Produto as a trusted type so a layout that references it
                    // can be deserialized.
                    DeserializationSettings.RegisterTrustedClass(typeof(Entity.Produto));
                    selReport = XtraReport.FromFile(filePath, true);
                    if(selReport == null)
                        throw new ExceptionFP("Não foi possível carregar o arquivo");
                    fillReport();
                }
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void newReport_Click(object sender, RoutedEventArgs e) {
            try {
                callEditReport(EtiquetaReportBLL.callDefaultReport());
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void editReport_Click(object sender, RoutedEventArgs e) {
            try {
                callEditReport(selReport);
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
            // F2 saves and closes, F3 saves and stays open, and F5 clears the form for a new
            // record.
            if(e.Key.Equals(Key.F2))
                saveForm(true);
            else if(e.Key.Equals(Key.F3))
                saveForm(false);
            else if(e.Key.Equals(Key.F5))
                clearForm();
        }
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(true);
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(false);
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/etiqueta-de-produtos/2fea2a3c-1c95-4819-9d89-4dc3f776a716");
        private void biModelos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/layout-de-etiquetas-modelos/8befdc57-ea95-4ce1-92db-bfb54a212206");
        #endregion
    }
}

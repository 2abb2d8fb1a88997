/*
 * Edits one delivery-type label report record in a window: its name, DAV type, preview and photo
 * flags, and the attached report layout. The window opens either blank or filled from an existing
 * EtiquetaReport. Two pieces of state carry across the form: selObject, which saveForm writes into
 * and passes to EtiquetaReportBLL.saveTransaction, and selReport, the layout that is either loaded
 * from a .repx file or rebuilt from the stored bytes. clearForm resets both, so the constructors
 * must run initializeWindow before they assign or fill anything.
 */
namespace MibeVio.Configuracoes.ImpressaoUIs.Etiqueta_ReportUIs.Entrega
{
    using BLL;
    using DevExpress.Utils;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using DevExpress.XtraReports.UI;
    using Entity;
    using Entity.Enumerators.ConfiguracaoEnumerators.ImpressaoEmailEnumerators;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Util.Exceptions;
    using Util.Extensions;

    public partial class EtiquetaReportEntregaUI : ThemedWindow
    {
        /// <summary>
        /// The record that saveForm writes into; clearForm swaps it for a fresh instance, so the
        /// next save starts from a blank object.
        /// </summary>
        private EtiquetaReport selObject;
        /// <summary>
        /// The layout that is serialized into Report on save; null after clearForm until a file is
        /// loaded or a record is filled in.
        /// </summary>
        private XtraReport selReport = new XtraReport();

        public EtiquetaReportEntregaUI()
        {
            initializeWindow();
            selObject = new EtiquetaReport();
        }

        public EtiquetaReportEntregaUI(EtiquetaReport o)
        {
            // Runs first because its clearForm replaces selObject and nulls selReport, which would
            // wipe out the values set just below.
            initializeWindow();
            selObject = o;
            fillForm(selObject);
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive();
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Etiqueta_Report);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Etiqueta_Report.logAcessou(), Tela.Etiqueta_Report);
            // The combo is filled before clearForm, so that fillForm can later select a TipoDav
            // value in it.
            cbTipoDav.fillByEnum<TipoDavEnumerator>(true, false, false);
            clearForm();

            //Seleciona todo o texto ao receber o foco
            if (!selectAllRegistered)
            {
                selectAllRegistered = true;
                // This is a class handler, so it applies to every TextEdit in the application and
                // is registered only once per process. BeginInvoke defers SelectAll until after
                // focus handling has finished; a direct call would have its selection reset when
                // the focus change completes.
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) => ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll))));
            }
        }

        private static Boolean selectAllRegistered;

        private delegate void SimpleDelegate();

        #region methods

        private void clearForm()
        {
            bStatus.Content = String.Empty;
            selObject = new EtiquetaReport();
            txtNome.Text = String.Empty;
            txtNome.Focus();
            // Several flags are cleared together; saveForm casts each IsChecked to Boolean, so
            // they start at false rather than null.
            chkCarregarFoto.IsChecked = chkPreVisualizar.IsChecked = chkCarregarFotoProduto.IsChecked = false;
            selReport = null;
            txtReport.Text = String.Empty;
        }

        private void fillForm(EtiquetaReport o)
        {
            try
            {
                txtNome.EditValue = o.Nome;
                chkPreVisualizar.IsChecked = o.PreVisualizar;
                // The layout is rebuilt from the stored bytes. If the deserialization throws, the
                // fields after it are left as they were and the message goes to bStatus.
                selReport = new XtraReport();
                selReport.fromByteArray(o.Report);
                cbTipoDav.selectIndexFromIntValue(o.TipoDav);
                chkCarregarFoto.IsChecked = o.CarregarFotos;
                chkCarregarFotoProduto.IsChecked = o.CarregarFotosDoProduto;
                fillReport();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillReport() => txtReport.Text = selReport != null ? selReport.Name : String.Empty;

        private void saveForm(Boolean close)
        {
            try
            {
                bStatus.Content = "Aguarde, salvando...";
                selObject.Nome = txtNome.Text;
                selObject.PreVisualizar = (Boolean)chkPreVisualizar.IsChecked;
                selObject.Tipo = (Int32)EtiquetaReport.TIPO.Entrega;
                selObject.TipoDav = cbTipoDav.getIntValue();
                selObject.CarregarFotos = (Boolean)chkCarregarFoto.IsChecked;
                selObject.CarregarFotosDoProduto = (Boolean)chkCarregarFotoProduto.IsChecked;
                // When no layout has been loaded, the existing Report bytes are kept rather than
                // cleared.
                if (selReport != null) selObject.Report = selReport.toByteArray();

                EtiquetaReportBLL.saveTransaction(selObject);
                bStatus.Content = "Gravado com sucesso!";

                // A save with close false keeps the same selObject, so later saves from this
                // window go on writing to it.
                if (close)
                    Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callEditReport(XtraReport rep)
        {
            if (rep == null) throw new ExceptionFP("Não foi possível editar o arquivo, selecione um modelo para edição");

            //Utilizado para dar um preview completo nos dados do etiqueta, dados mocados
            rep.DataSource = MovimentoBLL.movimentosMocados(10);
            new ReportDesignTool(rep).ShowRibbonDesignerDialog(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            // After the designer dialog closes, the status line reminds the user to load the label
            // file after creating or editing it.
            bStatus.Content = "Não se esqueça de carregar o arquivo da etiqueta após criação ou edição";
        }

        #endregion

        #region events

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 clears the form for
            // a new record.
            if (e.Key.Equals(Key.F2)) saveForm(true);
            else if (e.Key.Equals(Key.F3)) saveForm(false);
            else if (e.Key.Equals(Key.F5)) clearForm();
        }

        private void searchReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String file = CommonBLL.searchFile("repx");

                if (file.isNotEmpty())
                {
                    //Isso não é tratado no load do arquivo, e é utilizado nos designers
                    DeserializationSettings.RegisterTrustedClass(typeof(Movimento));
                    selReport = XtraReport.FromFile(file, true);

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
                // The default report goes only to the designer and is not assigned to selReport,
                // so it is not attached to the record.
                callEditReport(EtiquetaReportBLL.callDefaultReport());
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

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => saveForm(true);
        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => saveForm(false);
        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/etiqueta-de-produtos/2fea2a3c-1c95-4819-9d89-4dc3f776a716");
        private void biModelos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/layout-de-etiquetas-modelos/8befdc57-ea95-4ce1-92db-bfb54a212206");
        #endregion
    }
}

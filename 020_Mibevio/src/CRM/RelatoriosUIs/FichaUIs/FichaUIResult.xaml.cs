/*
 * Builds the Ficha report from the given parameter and shows it in a document preview window. The
 * print permission is checked first. The report document is then generated and handed to the
 * preview, and once the window loads, the preview's ribbon switches to its simplified layout.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Ribbon;
using BLL;
using Entity.Enumerators;
using DevExpress.Xpf.Printing;

namespace MibeVio.CRM.RelatoriosUIs.FichaUIs
{
    /// <summary>
    /// Interação lógica para FichaUIResult.xam
    /// </summary>
    public partial class FichaUIResult : ThemedWindow
    {
        FichaParameter Parameter = new FichaParameter();
        public FichaUIResult(FichaParameter parameter)
        {
            // The permission check runs before InitializeComponent, so it happens before any of
            // the window's controls are built.
            PermissionValidatorBLL.valPermissao(Tela.PermiteImprimirFicha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            InitializeComponent();
            this.Parameter = parameter;
            callFichaReport();
        }

        private void callFichaReport()
        {
            XtraReport _XtraReport = new FichaUISource(Parameter);
            _XtraReport.CreateDocument();

            DocumentPreview.DocumentSource = _XtraReport;
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on Loaded because the ribbon lives in the preview's visual tree, which can
            // only be searched once the window has loaded.
            RibbonControl ribbon = LayoutTreeHelper.GetVisualChildren(this.DocumentPreview).OfType<RibbonControl>().FirstOrDefault();
            ribbon.AllowSimplifiedRibbon = true;
            ribbon.IsSimplified = true;
        }
    }
}

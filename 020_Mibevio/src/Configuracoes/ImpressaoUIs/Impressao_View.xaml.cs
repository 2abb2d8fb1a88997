/*
 * Opens the printing settings from a page hosted in the main window. Its buttons either replace
 * the page in the main window's documentFrame (navigate) or open a separate non-modal window
 * (show). Both helpers take a factory rather than a ready object, so an exception thrown while
 * building the target lands in their catch and is shown in the main window's bResult area.
 */
using DevExpress.Xpf.Bars;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.Configuracoes.ImpressaoUIs
{
    /// <summary>
    /// The printing page of the settings: this machine's printers, the ticket layouts, the product
    /// and delivery labels, the carnê layout and the custom reports.
    /// </summary>
    public partial class Impressao_View : UserControl
    {
        /// <summary>
        /// Gives the frame to navigate in, the status area for errors and the host passed on to the
        /// pages opened.
        /// </summary>
        Principal winPai;

        public Impressao_View(Principal p)
        {
            InitializeComponent();
            winPai = p;
        }

        void navigate(Func<object> view)
        {
            try
            {
                // The factory runs inside the try, so a page whose constructor fails is reported
                // instead of propagating.
                winPai.documentFrame.Navigate(view());
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void show(Func<Window> window)
        {
            try
            {
                // A null from the factory means nothing is opened, for example when the layout
                // search below is cancelled.
                window()?.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImpressoras_ItemClick(object sender, ItemClickEventArgs e) => show(() => new ImpressorasUI());

        private void biLayoutImpressao_ItemClick(object sender, ItemClickEventArgs e) => show(() => new Layout_TicketUIs.LayoutImpressaoUI());

        /// <summary>
        /// A saved layout of any kind, chosen in the layout search, opened with its fields.
        /// </summary>
        private void biAbrirLayoutImpressao_ItemClick(object sender, ItemClickEventArgs e) => show(() =>
        {
            // The search is modal; only when it returns true is the chosen layout reloaded by Ide
            // and opened, otherwise null reaches show.
            using (var search = new Layout_TicketUIs.LayoutImpressaoUISearch())
                return search.ShowDialog() == true ? new Layout_TicketUIs.LayoutImpressaoUI(BLL.LayoutImpressaoBLL.get(search.selObj.Ide)) : null;
        });

        /// <summary>
        /// The label, carnê and custom report pages all receive the main window so they can use it
        /// the same way.
        /// </summary>
        private void biEtiquetaProduto_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Etiqueta_ReportUIs.Produto.EtiquetaReportProdutoView(winPai));

        private void biEtiquetaEntrega_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Etiqueta_ReportUIs.Entrega.EtiquetaReportEntregaView(winPai));

        private void biCarne_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Etiqueta_ReportUIs.Carne.LayoutReportCarneView(winPai));

        private void biCustomReport_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new CustomReportUIs.CustomReportView(winPai));
    }
}

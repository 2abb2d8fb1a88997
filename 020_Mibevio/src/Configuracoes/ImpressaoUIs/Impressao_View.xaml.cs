using DevExpress.Xpf.Bars;
using Entity;
using System;
using System.Windows.Controls;

namespace MibeVio.Configuracoes.ImpressaoUIs
{
    /// <summary>
    /// The printing page of the settings: the ticket layouts, the product and delivery labels,
    /// the carnê layout and the custom reports.
    /// </summary>
    public partial class Impressao_View : UserControl
    {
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
                winPai.documentFrame.Navigate(view());
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biLayoutImpressao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new Layout_TicketUIs.LayoutImpressaoUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEtiquetaProduto_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Etiqueta_ReportUIs.Produto.EtiquetaReportProdutoView(winPai));

        private void biEtiquetaEntrega_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Etiqueta_ReportUIs.Entrega.EtiquetaReportEntregaView(winPai));

        private void biCarne_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Etiqueta_ReportUIs.Carne.LayoutReportCarneView(winPai));

        private void biCustomReport_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new CustomReportUIs.CustomReportView(winPai));
    }
}

/*
 * Builds a ticket report for the given Movimento and shows it in the window's DocumentPreview
 * control.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using Entity;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Ticket_ReportUI_Result : ThemedWindow
    {
        public Ticket_ReportUI_Result(Movimento mov)
        {
            InitializeComponent();

            Ticket_ReportUI_Source reportCompositeLink = new Ticket_ReportUI_Source(mov);
            // The document is built before it is set as the preview's source.
            reportCompositeLink.CreateDocument();
            DocumentPreview.DocumentSource = reportCompositeLink;
        }
    }
}

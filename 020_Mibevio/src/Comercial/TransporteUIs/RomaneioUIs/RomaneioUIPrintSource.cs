using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial.TransporteUIs.RomaneioUIs
{
    /// <summary>
    /// The printout of a delivery list (romaneio): number, date, vehicle and description of each
    /// romaneio of the data source the caller gives it.
    /// </summary>
    public class RomaneioUIPrintSource : XtraReport
    {
        public RomaneioUIPrintSource()
        {
            DisplayName = "Romaneio";
            ReportHeaderBand cabecalho = new ReportHeaderBand();
            cabecalho.Controls.Add(new XRLabel { Text = "Romaneio" });
            DetailBand detalhe = new DetailBand();
            foreach (string campo in new[] { "Numero", "Data", "Veiculo.Placa", "Descricao" })
            {
                XRLabel label = new XRLabel();
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + campo + "]"));
                detalhe.Controls.Add(label);
            }
            Bands.Add(cabecalho);
            Bands.Add(detalhe);
        }
    }
}

using System.Collections;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace MibeVio.Comercial.RelatorioUIs
{
    /// <summary>
    /// The plain report the Comercial result windows show for a list read from the BLL: a title,
    /// then one line per item with one cell per public property of the item.
    /// </summary>
    public class RelatorioListaSource : XtraReport
    {
        public RelatorioListaSource(string titulo, IList dados)
        {
            DisplayName = titulo;
            ReportHeaderBand cabecalho = new ReportHeaderBand();
            cabecalho.Controls.Add(new XRLabel { Text = titulo });

            DetailBand detalhe = new DetailBand();
            var tipo = dados.GetType().IsGenericType ? dados.GetType().GetGenericArguments().First() : typeof(object);
            foreach (var propriedade in tipo.GetProperties())
            {
                XRLabel campo = new XRLabel();
                campo.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + propriedade.Name + "]"));
                detalhe.Controls.Add(campo);
            }

            Bands.Add(cabecalho);
            Bands.Add(detalhe);
            DataSource = dados;
        }
    }
}

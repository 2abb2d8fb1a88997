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
        public RelatorioListaSource(string titulo, IList dados) : this(titulo, dados, null) { }

        /// <summary>With campos, only those properties (dotted paths allowed), in that order.</summary>
        public RelatorioListaSource(string titulo, IList dados, params string[] campos)
        {
            DisplayName = titulo;
            ReportHeaderBand cabecalho = new ReportHeaderBand();
            cabecalho.Controls.Add(new XRLabel { Text = titulo });

            DetailBand detalhe = new DetailBand();
            var tipo = dados.GetType().IsGenericType ? dados.GetType().GetGenericArguments().First() : typeof(object);
            foreach (string nome in campos != null && campos.Length > 0 ? campos : tipo.GetProperties().Select(i => i.Name).ToArray())
            {
                XRLabel campo = new XRLabel();
                campo.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + nome + "]"));
                detalhe.Controls.Add(campo);
            }

            Bands.Add(cabecalho);
            Bands.Add(detalhe);
            DataSource = dados;
        }
    }
}

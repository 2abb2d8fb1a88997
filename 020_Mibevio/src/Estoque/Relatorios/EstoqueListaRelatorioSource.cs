using System.Collections;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace MibeVio.Estoque.Relatorios
{
    /// <summary>
    /// The plain layout of the stock reports: a title, one column per field given (a field of a
    /// row or of an object the row holds, such as "Produto.Nome") and one line per row the BLL
    /// returned for the report. A field given in brackets is an expression over the row's fields.
    /// </summary>
    public class EstoqueListaRelatorioSource : XtraReport
    {
        public EstoqueListaRelatorioSource(string titulo, IEnumerable linhas, params (string campo, string cabecalho)[] colunas)
        {
            DataSource = linhas;
            DisplayName = titulo;

            var cabecalho = new XRTableRow();
            var linha = new XRTableRow();
            foreach (var coluna in colunas)
            {
                cabecalho.Cells.Add(new XRTableCell { Text = coluna.cabecalho });
                var celula = new XRTableCell();
                celula.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", coluna.campo.StartsWith("[") ? coluna.campo : "[" + coluna.campo + "]"));
                linha.Cells.Add(celula);
            }
            var tabelaCabecalho = new XRTable();
            tabelaCabecalho.Rows.Add(cabecalho);
            var tabelaLinha = new XRTable();
            tabelaLinha.Rows.Add(linha);

            var reportHeader = new ReportHeaderBand();
            reportHeader.Controls.Add(new XRLabel { Text = titulo });
            var pageHeader = new PageHeaderBand();
            pageHeader.Controls.Add(tabelaCabecalho);
            var detail = new DetailBand();
            detail.Controls.Add(tabelaLinha);
            Bands.AddRange(new Band[] { reportHeader, pageHeader, detail });
        }

        /// <summary>A line of the report's header, under the title and the lines added before it (a label is 23 high).</summary>
        protected void addCabecalho(XRLabel label)
        {
            var reportHeader = Bands.OfType<ReportHeaderBand>().First();
            label.TopF = reportHeader.Controls.Count * 23f;
            reportHeader.Controls.Add(label);
        }
    }
}

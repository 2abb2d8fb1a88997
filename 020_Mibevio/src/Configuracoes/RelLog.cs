using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// The log report (RelLogUI_Result): the period, kind and screen asked for in its header, then
    /// one line per log entry with its date, time, kind, screen, computer and description.
    /// </summary>
    public class RelLog : XtraReport
    {
        public RelLog()
        {
            foreach (string nome in new[] { "DataIN", "DataFN", "Tipo", "Tela" })
                Parameters.Add(new Parameter { Name = nome, Visible = false });

            var titulo = new XRLabel { Text = "Relatório de log" };
            titulo.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "'Relatório de log - ' + ?DataIN + ' a ' + ?DataFN + ' - Tipo: ' + ?Tipo + ' - Tela: ' + ?Tela"));
            var cabecalho = new ReportHeaderBand();
            cabecalho.Controls.Add(titulo);

            var linha = new XRLabel();
            linha.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "FormatString('{0:d}', [Data]) + ' ' + [Hora] + '  ' + [Tipo] + '  ' + [Tela] + '  ' + [Computador] + '  ' + [Descricao]"));
            var detalhe = new DetailBand();
            detalhe.Controls.Add(linha);

            Bands.AddRange(new Band[] { cabecalho, detalhe });
        }
    }
}

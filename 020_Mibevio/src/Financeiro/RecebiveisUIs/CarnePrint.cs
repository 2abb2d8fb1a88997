using System.Collections.Generic;
using BLL;
using DevExpress.XtraReports.UI;
using Entity;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Prints the payment booklet (carnê) of the accounts on the booklet layout: creating it is
    /// the print; the layout's PreVisualizar shows the preview instead of sending it straight to
    /// the printer.
    /// </summary>
    public class CarnePrint
    {
        /// <summary>The booklet of a sale, on the layout of its operation.</summary>
        public CarnePrint(Movimento movimento)
        {
            var contas = EtiquetaBLL.preparaParaImpressaoCarne(movimento);
            print(Financeiro_ContaBLL.fillList(contas), movimento.Operacao.LayoutCarne);
        }

        public CarnePrint(List<Financeiro_Conta> contas, EtiquetaReport layout) => print(contas, layout);

        static void print(List<Financeiro_Conta> contas, EtiquetaReport layout)
        {
            var report = new XtraReport();
            report.fromByteArray(layout.Report);
            report.DataSource = contas;
            report.CreateDocument();
            if (layout.PreVisualizar) report.ShowPreview();
            else report.Print();
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Entity;
using Entity.Configs;
using Util.Extensions;

namespace BLL
{
    public partial class TicketBLL
    {
        /// <summary>The font of the cash receipts (withdrawal, entry, credit): Courier New at the ticket's size.</summary>
        private static Font fontDefault => new Font("Courier New", fontSize > 0 ? fontSize : 8, FontStyle.Regular);

        /// <summary>
        /// A print job on the printer: a roll of paper 290 hundredths of an inch wide and tall
        /// enough for the whole receipt on one page.
        /// </summary>
        public static PrintDocument createPrintDocument(string impressora)
        {
            var pd = new PrintDocument();
            pd.DefaultPageSettings.PaperSize = new PaperSize { Width = 290, Height = 90000 };
            if (impressora.isNotEmpty()) pd.PrinterSettings.PrinterName = impressora;
            return pd;
        }

        /// <summary>The print job on a print area's printer.</summary>
        public static PrintDocument createPrintDocument(AreaImpressaoSaidaConfig area) => createPrintDocument(area.PrinterName);

        /// <summary>The terminal's print areas (Gourmet, else PDV) that print any of the products.</summary>
        private static List<AreaImpressaoSaidaConfig> areasImpressaoDosProdutos(List<Movimento_Produto> produtos)
        {
            var areas = Login.get.Gourmet?.AreasImpressao ?? Login.get.PDV?.AreasImpressao ?? new List<AreaImpressaoSaidaConfig>();
            return areas.Where(a => a.PrinterName.isNotEmpty() && produtos.Any(p => p.Produto.Area_Impressao__Ide.Equals(a.AreaImpressao__Ide))).ToList();
        }
    }
}

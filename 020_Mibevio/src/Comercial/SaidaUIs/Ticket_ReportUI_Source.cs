using Entity;
using MibeVio.Comercial.RelatorioUIs;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// The sale's ticket as a page (for preview, PDF or e-mail): sequence, customer and total in
    /// the title, one line per item.
    /// </summary>
    public class Ticket_ReportUI_Source : RelatorioListaSource
    {
        public Ticket_ReportUI_Source(Movimento movimento)
            : base(string.Format("Sequência {0} - {1} - Total R$ {2:n2}", movimento.Sequencia, movimento.Cli_For.Nome, movimento.Total_Final),
                   movimento.ProdutosOnlyEntradaSaida, "Produto.Codigo", "Produto.Nome", "Qtde", "Valor_Unit", "Valor_Total") { }
    }
}

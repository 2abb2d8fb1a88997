/*
 * openRelatorio asks criaJanela for the window of a menu item and shows it. criaJanela checks for
 * a custom report first, then picks the window by the item's MenuModuloSub group and passes it the
 * item's Codigo. A group with no case yields null, which openRelatorio turns into an ExceptionFP
 * naming the report, so nothing opens.
 */
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Reports;
using Entity.Reports.Enums;
using System.Windows;
using Util.Exceptions;

namespace MibeVio.Relatorio
{
    /// <summary>
    /// Opens the report screen of an item of the reports menu: each group of the menu has its
    /// screen, opened on the item's report (its code); a custom report opens in "Meus relatórios".
    /// </summary>
    public static class RelatorioController
    {
        public static void openRelatorio(MenuReportItem item)
        {
            Window janela = criaJanela(item);
            // A null window means criaJanela had no case for the item's group; the message carries
            // the item's Nome so the user sees which report failed.
            if (janela == null) throw new ExceptionFP("O relatório " + item.Nome + " não tem tela neste menu.");
            // Show is non-modal, so the call returns at once and several report windows can stay
            // open together.
            janela.Show();
        }

        static Window criaJanela(MenuReportItem item)
        {
            // The report code the windows receive; the custom filter and RelCaixaMovUI are built
            // without it.
            int codigo = item.Codigo;
            // This test runs before the switch, so an item with a non-empty Ide opens the custom
            // filter whatever its group is: an item in COMERCIAL_CLIENTE with an Ide set never
            // reaches VendaClienteRelatorioUI.
            if (item.Ide != System.Guid.Empty || item.MenuModuloSub.Equals(MenuModuloSub.PERSONALIZADOS))
                return new Configuracoes.CustomReportUIs.CustomReportUIFilter();

            switch (item.MenuModuloSub)
            {
                // Every case builds a new window, so opening the same item twice gives two
                // windows.
                case MenuModuloSub.COMERCIAL_CLIENTE: return new Comercial.RelatorioUIs.VendaClienteRelatorioUI(codigo);
                case MenuModuloSub.COMERCIAL_GRAFICO: return new Comercial.RelatorioUIs.GraficoSaidaRelatorioUI(codigo);
                case MenuModuloSub.COMERCIAL_MOVIMENTO: return new Comercial.RelatorioUIs.SaidaMovimentoRelatorioUI(codigo);
                case MenuModuloSub.COMERCIAL_LUCRATIVIDADE: return new Comercial.RelatorioUIs.LucratividadeRelatorioUI(codigo);
                case MenuModuloSub.COMERCIAL_COMISSAO: return new Comercial.RelatorioUIs.ComissaoRelatorioUI(codigo);
                case MenuModuloSub.COMERCIAL_PRODUTO: return new Comercial.RelatorioUIs.VendaProdutoRelatorioUI(codigo);
                case MenuModuloSub.COMERCIAL_NOTA_FISCAL: return new Comercial.SaidaUIs.NFe_ReportUI(codigo);
                case MenuModuloSub.COMERCIAL_OS: return new Comercial.RelatorioUIs.OrdemServicoUIs.OrdemServicoRelatorioUI(codigo);
                // The two ACERTO_EMPRESTIMO groups share AcertoEmprestimoRelatorioUI; only the
                // direction differs, Saida here and Entrada in the ESTOQUE case below.
                case MenuModuloSub.COMERCIAL_ACERTO_EMPRESTIMO: return new Comercial.RelatorioUIs.AcertoEmprestimoUIs.AcertoEmprestimoRelatorioUI(OperacaoTipoEntradaSaidaEnumerator.Saida, codigo);
                case MenuModuloSub.ESTOQUE_ACERTO_EMPRESTIMO: return new Comercial.RelatorioUIs.AcertoEmprestimoUIs.AcertoEmprestimoRelatorioUI(OperacaoTipoEntradaSaidaEnumerator.Entrada, codigo);
                case MenuModuloSub.ESTOQUE_INVENTARIO: return new Estoque.Relatorios.EstoqueUIs.EstoqueRelUI(codigo);
                case MenuModuloSub.ESTOQUE_PRECO: return new Estoque.Relatorios.ProdutoUIs.ProdutoPrecoRelatorioUI(codigo);
                case MenuModuloSub.ESTOQUE_TRANSFERENCIA: return new Estoque.Relatorios.TranferenciaUIs.RelTransferenciaUI(codigo);
                case MenuModuloSub.ESTOQUE_ENTRADA: return new Estoque.Relatorios.EntradasUIs.RelEntradasUI(codigo);
                case MenuModuloSub.PRODUTOS: return new Estoque.Relatorios.ProdutoUIs.ProdutoRelUI(codigo);
                case MenuModuloSub.CRM_CADASTRO: return new CRM.RelatoriosUIs.CadastroClienteUIs.CadastroClienteRelatorioUI(codigo);
                case MenuModuloSub.FINANCEIRO_MOVIMENTO_CAIXA: return new Financeiro.Relatorios.CaixasUIs.RelCaixaFechamentoUI(codigo);
                case MenuModuloSub.FINANCEIRO_CAIXA_DIARIO: return new Financeiro.Relatorios.CaixasUIs.RelCaixaMovUI();
                case MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO: return new Financeiro.Relatorios.RecebiveisUIs.RecebivelAbertoRelatorioUI(codigo);
                case MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS: return new Financeiro.Relatorios.RecebiveisPagosUIs.RecebivelPagoRelatorioUI(codigo);
                case MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA: return new Financeiro.Relatorios.AnaliseFinanceiraUIs.RelAnaliseFinanceiraUI(codigo);
                case MenuModuloSub.FINANCEIRO_CONTA_PAGAR: return new Financeiro.Relatorios.ContaPagarUIs.ContaPagarRelUI(codigo);
                case MenuModuloSub.FINANCEIRO_CONTA_PAGAS: return new Financeiro.Relatorios.ContasPagasUIs.ContaPagasRelUI(codigo);
                case MenuModuloSub.FINANCEIRO_CREDITO: return new Financeiro.Relatorios.CreditoUIs.CreditoRelUI(codigo);
                case MenuModuloSub.FINANCEIRO_CONTA_BANCARIA: return new Financeiro.Relatorios.ContaBancariaUIs.ContaBancariaRelUI(codigo);
                case MenuModuloSub.GraficoFinanceiro: return new Financeiro.RecebiveisUIs.GraficoFinanceiroUI(codigo);
                // A group without a case lands here, and the null makes openRelatorio throw
                // instead of showing anything.
                default: return null;
            }
        }
    }
}

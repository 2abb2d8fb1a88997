/*
 * Lets the user pick a price report type, a price table and a period. It then builds the parameter
 * type that matches the choice and sends it through MakeFactory to the BLL that lists its rows.
 * The rendered report is shown in the preview on the same window. The type combo is filled from
 * the menu's price report items. Any error, including a missing table, is written to the status
 * bar rather than shown in a dialog.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using Entity.Reports.Enums;
using Util.Collections;
using Util.Exceptions;

namespace MibeVio.Estoque.Relatorios.ProdutoUIs
{
    /// <summary>
    /// The price reports of a table (the Relatórios tree's price group): the prices changed in a
    /// period, the products in promotion in it, and the table's prices; one line per product.
    /// </summary>
    public partial class ProdutoPrecoRelatorioUI : ThemedWindow
    {
        /// <summary>
        /// With no type given, the window starts on the price changes report.
        /// </summary>
        public ProdutoPrecoRelatorioUI() : this(MenuReportItem.EstoqueAlteracaoPrecos.Codigo) { }

        public ProdutoPrecoRelatorioUI(int selectedTipoRelatorio)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            var tipos = BLL.CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.ESTOQUE_PRECO);
            cbTipo.ItemsSource = tipos;
            // If no item has the given code, FirstOrDefault leaves nothing selected.
            cbTipo.SelectedItem = tipos.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            cbxTabela.ItemsSource = BLL.TabelaPrecoBLL.listAll(false);
            // Both dates start on today, so a first run covers only the current day.
            txtDataIN.EditValue = txtDataFN.EditValue = DateTime.Now.Date;
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared first, so an earlier error does not stay on screen after a successful
                // run.
                bStatus.Text = string.Empty;
                // Checks that a table is chosen and captures it for the parameter; with none
                // chosen, ExceptionFP is thrown before any query.
                if (!(cbxTabela.SelectedItem is TabelaPreco tabela)) throw new ExceptionFP("Selecione a tabela de preço.");
                int tipo = cbTipo.getIntValue();
                // Promotions and table prices are matched by code. Any other code, the price
                // changes one included, falls back to the price changes parameter.
                ProdutoPrecoRelatorioParameter parameter = tipo == MenuReportItem.EstoqueProdutoPromocoes.Codigo ? new ProdutoPromocaoRelatorioParameter(tabela)
                    : tipo == MenuReportItem.EstoqueRelatoriosPrecos.Codigo ? new PrecoProdutoRelatorioParameter(tabela)
                    : (ProdutoPrecoRelatorioParameter)new AlteracaoPrecoProdutoRelatorioParameter(tabela);
                // Set on every parameter. The price changes branch passes only the table and this
                // period to its query, while the other two pass the whole parameter.
                parameter.Data = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                XtraReport report = MakeFactory(parameter);
                report.CreateDocument();
                // Replaces whatever report the preview held, so each click shows only the latest
                // result.
                DocumentPreview.DocumentSource = report;
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Each parameter type has its own BLL and columns. The promotion and table price rows name
        /// the product as Produto__Nome, while the price changes rows use Produto.Nome.
        /// </summary>
        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            if (parameter is AlteracaoPrecoProdutoRelatorioParameter p0)
                return new EstoqueListaRelatorioSource("Preços da tabela " + p0.TabelaPreco.Nome, BLL.ProdutoPrecoBLL.listByTabelaAlteradosNoPeriodo(p0.TabelaPreco, p0.Data),
                    ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Preco", "Preço"), ("DataAlteracao", "Alteração"));
            if (parameter is ProdutoPromocaoRelatorioParameter p1)
                return new EstoqueListaRelatorioSource("Produtos em promoção na tabela " + p1.TabelaPreco.Nome, BLL.Reports.ProdutoPromocaoRelatorioBLL.list(p1),
                    ("Produto__Codigo", "Código"), ("Produto__Nome", "Produto"), ("Preco", "Preço"), ("PrecoPromocao", "Promoção"), ("Inicio", "Início"), ("Fim", "Fim"));
            if (parameter is PrecoProdutoRelatorioParameter p2)
                return new EstoqueListaRelatorioSource("Preços da tabela " + p2.TabelaPreco.Nome, BLL.Reports.PrecoProdutoRelatorioBLL.list(p2),
                    ("Produto__Codigo", "Código"), ("Produto__Nome", "Produto"), ("Preco", "Preço"), ("DataAlteracao", "Alteração"));
            // Reaching this means the parameter matched no report; btnGerar_Click turns the
            // message into status bar text.
            throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}

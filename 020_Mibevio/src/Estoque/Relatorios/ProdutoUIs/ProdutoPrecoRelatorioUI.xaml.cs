using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Util.Collections;
using Util.Exceptions;

namespace MibeVio.Estoque.Relatorios.ProdutoUIs
{
    /// <summary>
    /// The report of the prices of a table changed in a period, one line per product.
    /// </summary>
    public partial class ProdutoPrecoRelatorioUI : ThemedWindow
    {
        public ProdutoPrecoRelatorioUI()
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            cbxTabela.ItemsSource = BLL.TabelaPrecoBLL.listAll(false);
            txtDataIN.EditValue = txtDataFN.EditValue = DateTime.Now.Date;
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Text = string.Empty;
                if (!(cbxTabela.SelectedItem is TabelaPreco tabela)) throw new ExceptionFP("Selecione a tabela de preço.");
                XtraReport report = new EstoqueListaRelatorioSource("Preços da tabela " + tabela.Nome,
                    BLL.ProdutoPrecoBLL.listByTabelaAlteradosNoPeriodo(tabela, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue())),
                    ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Preco", "Preço"), ("DataAlteracao", "Alteração"));
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}

using DevExpress.Xpf.Core;
using Entity;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// The prices the product took in the movements of one of its price tables.
    /// </summary>
    public partial class ProdutoPrecoHistoricoUI : ThemedWindow
    {
        public ProdutoPrecoHistoricoUI(Produto produto, ProdutoPreco produtoPreco)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            Title += " - " + produto.Codigo + " " + produto.Nome;
            gridControl.ItemsSource = BLL.ProdutoPrecoHistoricoBLL.list(produto.Ide, produtoPreco.TabelaPreco__Ide);
        }
    }
}

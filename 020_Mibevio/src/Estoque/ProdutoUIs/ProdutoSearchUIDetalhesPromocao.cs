/*
 * A read-only window listing one product's promotions. The constructor checks the permission and a
 * non-empty Ide, loads the promotions with ProdutoPromocaoBLL.listForConsultaPdv, and labels the
 * promotion type from the first entry. It then binds the grid and shows only the columns that type
 * uses. Escape or the close button closes it.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using static Entity.Login;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs {
    /// <summary>
    /// Interação lógica para ProdutoSearchUIDetalhesPromocao.xaml
    /// </summary>
    public partial class ProdutoSearchUIDetalhesPromocao : ThemedWindow {

        #region Metodo
        public ProdutoSearchUIDetalhesPromocao(Produto produtoSelected) {
            InitializeComponent();
            ThemeManager.SetThemeName(this, get.User.getTheme());
            // Runs after InitializeComponent, so a missing permission or an empty Ide makes the
            // constructor throw before any promotion data is loaded.
            valid(produtoSelected);

            /// Busca a lista de promoções do produtos. Como sempre seram do mesmo tipo só define a label como o primeiro item da lista.
            List<ProdutoPromocao> list_ProdutoPromocao = BLL.ProdutoPromocaoBLL.listForConsultaPdv(produtoSelected.Ide);
            // With no promotions, an empty ProdutoPromocao stands in only so configuraGrid has
            // something to read, and the label shows the no-promotions text.
            ProdutoPromocao produtoPromocao = list_ProdutoPromocao.FirstOrDefault() ?? new ProdutoPromocao();
            lbTipoPromocao.Content = list_ProdutoPromocao.isEmpty() ? "Sem promoções cadastradas" : ((ProdutoPromocao.TIPO)produtoPromocao.Tipo).toStringDescription();
            lbProduto.Content = produtoSelected.Nome;
            gridPromocao.ItemsSource = list_ProdutoPromocao;

            configuraGrid(produtoPromocao);
        }

        private void valid(Produto produtoSelected) {

            BLL.PermissionValidatorBLL.valPermissao(Tela.VisualizarPromocaoNosDetalhes);

            if (produtoSelected.Ide.isEmpty()) throw new ExceptionFP("Produto não encontrado");
        }

        /// <summary>
        /// All nine promotion columns are hidden first. A type that matches none of the branches
        /// leaves all of them hidden.
        /// </summary>
        private void configuraGrid(ProdutoPromocao promocao) {
            /// Desabilita todas para somente mostrar as colunas das series de cada tipo
            this.colPromocaoDataIN.Visible = this.colPromocaoDataFN.Visible = this.colPromocaoHoraIN.Visible = this.colPromocaoHoraFN.Visible
                = this.colPromocaoDia_Semana.Visible = this.colPromocaoQtde.Visible = this.colPromocaoQtdeAPagar.Visible = this.colPromocaoPerc.Visible
                = this.colPromocaoValor.Visible = false;

            // Both atacarejo types show only value, percent and quantity.
            if (promocao.isAtacarejoAPartir() || promocao.isAtacarejoACada()) {
                this.colPromocaoValor.Visible = this.colPromocaoPerc.Visible = this.colPromocaoQtde.Visible = true;
            } else if (promocao.isTempoEQtde()) {
                // Time-and-quantity shows every column except quantity-to-pay.
                this.colPromocaoValor.Visible = this.colPromocaoPerc.Visible = this.colPromocaoQtde.Visible = this.colPromocaoDia_Semana.Visible = this.colPromocaoHoraFN.Visible = this.colPromocaoHoraIN.Visible = this.colPromocaoDataFN.Visible = this.colPromocaoDataIN.Visible = true;
            } else if (promocao.isAtacarejoAPartirPorTempo() || promocao.isAtacarejoACadaPorTempo()) {
                // The timed atacarejo types add the start and end dates to the value, percent and
                // quantity columns.
                this.colPromocaoValor.Visible = this.colPromocaoPerc.Visible = this.colPromocaoQtde.Visible = this.colPromocaoDataFN.Visible = this.colPromocaoDataIN.Visible = true;
            } else if (promocao.isLevePague()) {
                // Leve-pague shows the two quantities and the dates but no value or percent.
                this.colPromocaoQtdeAPagar.Visible = this.colPromocaoQtde.Visible = this.colPromocaoDataFN.Visible = this.colPromocaoDataIN.Visible = true;
            }

        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) Close();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        #endregion Metodo
    }
}

/*
 * Each bar item hands a factory to navigate, which builds the target page inside its try. A
 * constructor failure, such as a page's serial check, therefore lands in bResult instead of
 * escaping the click. Favourites works differently and opens FavoritoUI as a separate window
 * instead of changing the frame. Delivery staff and vehicles reuse the shared Funcionario and
 * Veiculo pages, opened with ViewTipo.Gourmet.
 */
using DevExpress.Xpf.Bars;
using Entity;
using System;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Outros.GourmetUIs
{
    /// <summary>
    /// The Gourmet page: it opens the restaurant registers (tables, sectors, print areas, the
    /// merchandise classification, add-ons, kits, favourites, delivery staff and vehicles).
    /// </summary>
    public partial class Gourmet_View : UserControl
    {
        Principal winPai;

        public Gourmet_View(Principal p)
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.AppGourmet);
            InitializeComponent();
            winPai = p;
        }

        /// <summary>
        /// Takes a Func rather than a finished page so that construction happens under the try. A
        /// page built in the caller would throw before navigate ever ran.
        /// </summary>
        void navigate(Func<object> view)
        {
            try
            {
                winPai.documentFrame.Navigate(view());
            }
            catch (Exception ex)
            {
                // Errors from building or navigating are shown in the main window's status item.
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biMesa_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new MesaUIs.Mesa_View(winPai));

        private void biSetor_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new SetorUIs.Setor_View(winPai));

        private void biAreaImpressao_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Area_ImpressaoUIs.Area_Impressao_View(winPai));

        private void biClassificacaoMercadologica_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_View(winPai, false));

        private void biAdicionalProduto_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new AdicionalUIs.Adicional_Produto_View(winPai));

        private void biAdicionalClassificacao_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new AdicionalUIs.Adicional_C_Mercadologica_View(winPai));

        private void biKit_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new KitUIs.Kit_View(winPai));

        private void biFavorito_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Show rather than ShowDialog, so the click returns at once and only errors from
                // construction or Show itself are caught.
                new FavoritoUIs.FavoritoUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEntregador_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new Configuracoes.FuncionarioUIs.Funcionario_View(winPai, Entity.Enumerators.ViewTipo.Gourmet, true, false));

        /// <summary>
        /// Veiculo_View keeps this value and sends its Home button back to Gourmet_View only when
        /// it is Gourmet.
        /// </summary>
        private void biVeiculo_ItemClick(object sender, ItemClickEventArgs e) => navigate(() => new VeiculoUIs.Veiculo_View(winPai, Entity.Enumerators.ViewTipo.Gourmet));
    }
}

/*
 * Drives the detail panel for the sale line held in vendaRapidaUi.selMov_Prod. It fills the
 * header, loads the adicionais and, for combinado or kit products, the combination or kit tiles,
 * and routes the item buttons to the parent view and its principal. Tile clicks build a
 * Movimento_Produto for the chosen adicional, combination or kit entry and pass it to
 * vendaRapidaUi for inclusion, or to a principal dialog first. The parent and this control share
 * state through public fields such as selAdicional, selMovProdutoAdicional and
 * selMovProdutoCombinado, and through vendaRapidaUi.selMov_Prod, which callClose and
 * btnEditarCombinacao_Click replace to move between a line and its related lines. Search text
 * filters the current tiles either on Enter or after a 300 ms pause driven by a shared
 * DispatcherTimer. Many handlers clear principal's result first and send any exception to
 * principal.setResult.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using DevExpress.Xpf.LayoutControl;
using System.Windows.Input;
using System.Linq;
using Util.Extensions;
using System.Windows.Threading;
using BLL;
using System.Windows.Media;
using Gourmet.InputView;
using Configs = Entity.Configs;

namespace Gourmet
{
    public partial class Venda_RapidaUI_SelectedItem : UserControl
    {
        /// <summary>
        /// Amount passed to scrollUp and scrollDown on each click of an up or down arrow, for the
        /// adicionais, combination and launched-adicionais scroll viewers alike.
        /// </summary>
        private int rangeScroll = 120;
        /// <summary>
        /// Parent view. Nearly every action reads its selMov_Prod, selObject, selVendedor and
        /// selTabela, and reports messages and errors through its principal.
        /// </summary>
        public Venda_RapidaUI vendaRapidaUi;
        /// <summary>
        /// Adicional taken from the clicked tile. btnAdicional_Click sets it and
        /// callIncluiAdicional reads it, so it must be assigned before that public method is
        /// called.
        /// </summary>
        public Adicional selAdicional;
        /// <summary>
        /// Product reloaded by callIncluiCombinado for the clicked combination tile, then used to
        /// build selMovProdutoCombinado.
        /// </summary>
        public Produto selCombinado;
        /// <summary>
        /// Holds either the line built for a new adicional in callIncluiAdicional or the launched
        /// line the user marked in the list. btnEditarCombinacao_Click reads it as the combination
        /// or kit line to open, and unmarking a tile stores an empty Movimento_Produto here instead
        /// of null.
        /// </summary>
        public Movimento_Produto selMovProdutoAdicional;
        /// <summary>
        /// Line built for a combination or kit entry just before
        /// vendaRapidaUi.incluiAdicionalCombinadoOuKit is called.
        /// </summary>
        public Movimento_Produto selMovProdutoCombinado;
        /// <summary>
        /// Line this panel was opened from when it shows a related combination or kit line. The
        /// constructor sets it and callClose replaces it when stepping one level up.
        /// </summary>
        public Movimento_Produto selMovProdRelacionadoPai;
        /// <summary>
        /// Line handed back to the parent as the selected and related one when
        /// btnEditarCombinacao_Click opens a child line.
        /// </summary>
        private Movimento_Produto combinadoRelacionado;
        /// <summary>
        /// Backgrounds for a marked and an unmarked launched-adicional tile, read from the theme
        /// resources in initializeWindow and compared in btnAdicionalLancado_Click.
        /// </summary>
        private Brush frmMarcada;
        private Brush frmDesmarcada;
        private List<Classificacao_Mercadologica> listClassMerc = new List<Classificacao_Mercadologica>();
        /// <summary>
        /// Classification reached by the last drill-down in callIncluiItemKit.
        /// </summary>
        private Classificacao_Mercadologica selClassMerc;
        /// <summary>
        /// Unfiltered tiles of the current combination or kit level. The search filter always
        /// starts from this list, and each drill-down replaces it.
        /// </summary>
        private List<Classificacao_MercadologicaWrapper> listClassificacaoMercadologicaWrapper = new List<Classificacao_MercadologicaWrapper>();
        /// <summary>
        /// Unfiltered adicionais of the product; the adicionais search filter and the adicionais
        /// counter visibility read it.
        /// </summary>
        private List<Adicional> adicionais = new List<Adicional>();
        /// <summary>
        /// Once set, every later classification click in callIncluiItemKit lists the next level
        /// instead of fetching kit entries. Only clickTitleAdicionais resets it to false.
        /// </summary>
        private bool ignoreVerMais = false;
        /// <summary>
        /// Static, so one debounce timer is shared by all instances of this control. Its Tick runs
        /// the handler of the instance that created it, and stopTimer discards it after each filter
        /// run.
        /// </summary>
        private static DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Flag handed to App.resizeSimpleButtons and replaced with its return value on each Loaded
        /// event.
        /// </summary>
        private bool buttonResized = false;
        /// <summary>
        /// Read once when the control is built, before the constructor body runs. A true
        /// NaoBuscarAutomaticamente setting turns off filtering while typing, leaving Enter as the
        /// only trigger.
        /// </summary>
        private bool buscaAutomaticamente = !BLL.ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, "NaoBuscarAutomaticamente", Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.GOURMET.toStringDescription()).toBool();

        public Venda_RapidaUI_SelectedItem(Venda_RapidaUI venda, Movimento_Produto mpCombinadoOuKitRelacionado = null)
        {
            // With null here, callClose takes its closing branch even for a type A or B line,
            // instead of stepping up to a parent.
            selMovProdRelacionadoPai = mpCombinadoOuKitRelacionado;
            initializeWindow(venda);
        }

        private void initializeWindow(Venda_RapidaUI venda)
        {
            // InitializeComponent must run first, since every later step touches named controls
            // from the markup.
            InitializeComponent();
            vendaRapidaUi = venda;
            // The theme is always LIGTH_BLUE here; changeTheme also applies it to the parent view.
            changeTheme(Entity.Enumerators.Theme.LIGTH_BLUE);
            configInicial();
            // The brushes are read after changeTheme so they come from the merged theme
            // dictionaries; FindResource throws if either key is missing, which would stop
            // construction.
            frmDesmarcada = (Brush)FindResource("BackgroundColorDefaultAdicional");
            frmMarcada = (Brush)FindResource("BackgroundColorDefaultAdicionalSelected");
        }

        private void configInicial()
        {
            // Type B and type A lines hide the action bar and the launch date. callIncluiCombinado
            // and callIncluiItemKit show them again after an entry is added.
            if (vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.B.toStringDescription()) || vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.A.toStringDescription()))
            {
                layActions.Visibility = System.Windows.Visibility.Collapsed;
                lblDataLancamento.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Hides the parent's title while this panel is showing.
            vendaRapidaUi.txtTitulo.Visibility = Visibility.Collapsed;
            fillCabecalho();
            configButtons();

            // Couvert products get no adicionais section: the headers, remove button and search
            // box are hidden and the tile list is emptied.
            if (vendaRapidaUi.selMov_Prod.Produto.Produto_Couvert)
            {
                setVisibilityHeaderAdicionais(Visibility.Collapsed);
                icAdicionais.ItemsSource = null;
                txtDescriacaoAdicionalOrCombinado.Visibility = Visibility.Collapsed;
            }
            else
            {
                txtDescriacaoAdicionalOrCombinado.Visibility = Visibility.Visible;
                setVisibilityHeaderAdicionais(Visibility.Visible);
                // Loads the product's adicionais into the adicionais field, which the search
                // filter and counter visibility read later, then lists the lines already launched
                // on this item.
                carregaAdicionais();
                fillListAdicionais();
            }
            // Combinado and kit products open on the combination or kit tiles, loaded first
            // because setupHeaderCombinacaoOrAdicionais reads icCombinacoes.Items.Count and
            // filters the loaded list. Other products only hide the switch and edit buttons.
            if (vendaRapidaUi.selMov_Prod.Produto.Combinado || vendaRapidaUi.selMov_Prod.Produto.UtilizaKit)
            {
                carregaCombinacoesOrKit();
                setupHeaderCombinacaoOrAdicionais();
            }
            else
            {
                setupHeaderCombinacaoOrAdicionais(false, true);
            }

            focusPesquisaAdicionalOrCombinado();
        }

        private void configButtons()
        {
            var impressaoData = vendaRapidaUi.selMov_Prod.Impressao_Data;

            // A print date whose year is 1900 gives the plain label; any other date is shown as
            // day/month hour:minute followed by the user stored in Impressao_Por.
            if (impressaoData.Year.Equals(1900))
            {
                btnReimpressaoItem.Content = "Imprimir item";
            }
            else
            {
                var strDate = impressaoData.ToString("dd/MM HH:mm");
                btnReimpressaoItem.Content = $"Imprimir {strDate} Usr: {vendaRapidaUi.selMov_Prod.Impressao_Por}";
            }

            // Runs last so self-service mode can hide the print button that was just labelled.
            showButtonsParaAutoatendimento();
        }

        public void showButtonsParaAutoatendimento()
        {
            // In self-service mode seven controls, among them the totals, discount, split, print
            // and complement buttons and the search box, are collapsed in one chained assignment.
            if (Login.get.Gourmet.isModoAutoatendimento())
            {
                btnVerifTotais.Visibility = btnAplicarDescAcresc.Visibility = btnDesmembraItem.Visibility = 
                    btnCancelaComissaoItem.Visibility = btnReimpressaoItem.Visibility = btnComplemento.Visibility = 
                    txtDescriacaoAdicionalOrCombinado.Visibility = Visibility.Collapsed;
            }
        }
           
        /// <summary>
        /// Shows the same seven controls whatever the mode, reversing what
        /// showButtonsParaAutoatendimento collapses.
        /// </summary>
        public void forceShowButtonsParaAutoatendimento()
        {
            
                btnVerifTotais.Visibility = btnAplicarDescAcresc.Visibility = btnDesmembraItem.Visibility =
                    btnCancelaComissaoItem.Visibility = btnReimpressaoItem.Visibility = btnComplemento.Visibility =
                    txtDescriacaoAdicionalOrCombinado.Visibility = Visibility.Visible;
            
        }

        /// <summary>
        /// The launched-adicionais header, the adicionais header and the remove button always share
        /// one visibility.
        /// </summary>
        private void setVisibilityHeaderAdicionais(Visibility visibility)
        {
            layHeaderAdicionaisLancados.Visibility = layHeaderAdicionais.Visibility = btnRemoveAdicional.Visibility = visibility;
        }

        public void fillCabecalho()
        {
            lblTitleProduto.Text = vendaRapidaUi.selMov_Prod.getNomeAndComplemento;
            // KIT lines always show the fixed text 1 x 0,00 = 0,00. Other lines show Qtde x
            // Valor_Unit = Valor_Final, each formatted with the product's quantity or value mask,
            // for example 2 x 12,50 = 25,00.
            lblTitleTotal.Text = (vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.KIT.toStringDescription())) ? "1 x 0,00 = 0,00" :
                vendaRapidaUi.selMov_Prod.Qtde.ToString(vendaRapidaUi.selMov_Prod.Produto.getMaskQtde) + " x " + vendaRapidaUi.selMov_Prod.Valor_Unit.ToString(vendaRapidaUi.selMov_Prod.Produto.getMaskValor) + " = " + vendaRapidaUi.selMov_Prod.Valor_Final.ToString(vendaRapidaUi.selMov_Prod.Produto.getMaskValor);
            lblDataLancamento.Text = vendaRapidaUi.selMov_Prod.Data_Lancamento.ToString();
            lblFuncionario.Text = vendaRapidaUi.selMov_Prod.Vendedor.getStrCodigoWithNome();
        }

        private void changeTheme(Entity.Enumerators.Theme theme)
        {
            // The default style dictionary is merged before the theme one; for a key defined in
            // both, WPF lookup takes the later dictionary, so the theme wins.
            var uri = $"pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary defaultTheme = new ResourceDictionary()
            {
                Source = new Uri(uri, UriKind.RelativeOrAbsolute)
            };

            var url = $"pack://application:,,,/Gourmet;component/Resources/styles/{Entity.CommonVr.getThemeFileName(theme)}";
            ResourceDictionary newTheme = new ResourceDictionary()
            {
                Source = new Uri(url, UriKind.RelativeOrAbsolute)
            };

            // Clearing first keeps repeated calls from stacking dictionaries.
            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(defaultTheme);
            Resources.MergedDictionaries.Add(newTheme);

            vendaRapidaUi.changeTheme(theme);
        }

        private void btnDesmembraItem_Click(object sender, RoutedEventArgs e)
        {
            // The previous message on principal is cleared first, so only an error from this click
            // is shown afterwards.
            vendaRapidaUi.principal.clearResult();
            try
            {
                // A true result from this kit check stops the action. The same guard runs before
                // closing, repeating, printing, discounting and changing the quantity of a line.
                if (vendaRapidaUi.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                    return;

                vendaRapidaUi.desmembraItem();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnCancelaItem_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUi.principal.clearResult();
            try
            {
                vendaRapidaUi.callCancelamentoItem();
                // After a cancellation in self-service mode the parent shows its pay button again.
                if (Login.get.Gourmet.isModoAutoatendimento())
                    vendaRapidaUi.showButtonEfetuarPagamentoForAutoatendimento();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        public void callClose()
        {
            vendaRapidaUi.principal.clearResult();
            try
            {

                // A type A or B line opened from a parent steps one level up instead of closing.
                // selMov_Prod becomes the line whose Ide equals its Relacionado__Ide, and
                // selMovProdRelacionadoPai becomes that line's own related line; either falls back
                // to an empty Movimento_Produto when not found.
                if ((vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.A.toStringDescription()) ||
                    vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.B.toStringDescription())) &&
                    selMovProdRelacionadoPai != null)
                {
                    // The first parent is fetched before selMov_Prod is replaced, since the lookup
                    // takes the current line.
                    var mpPai = Movimento_ProdutoBLL.getMovimentoProdutoPrimeiroPai(vendaRapidaUi.selObject, vendaRapidaUi.selMov_Prod);
                    vendaRapidaUi.selMov_Prod = vendaRapidaUi.selObject.Produtos.FirstOrDefault(i => i.Ide.Equals(vendaRapidaUi.selMov_Prod.Relacionado__Ide)) 
                        ?? new Movimento_Produto();
                    // This reads the selMov_Prod assigned just above, so it resolves the related
                    // line of the new current line, one level above it.
                    selMovProdRelacionadoPai = vendaRapidaUi.selObject.Produtos.FirstOrDefault(i => i.Ide.Equals(vendaRapidaUi.selMov_Prod.Relacionado__Ide))
                        ?? new Movimento_Produto();
                    // The first parent is marked as selected in the list, while the panel is
                    // rebuilt for the new related line.
                    vendaRapidaUi.marcaItemComoSelecionado(mpPai);
                    vendaRapidaUi.showSelectedItem(selMovProdRelacionadoPai);
                }
                else
                {
                    // Top-level lines, and type A or B lines without a parent, close the panel
                    // once the kit check passes.
                    if (vendaRapidaUi.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                        return;

                    vendaRapidaUi.callCloseSelectedItem();
                }

                // Closing in self-service mode also brings back the parent's pay button.
                if (Login.get.Gourmet.isModoAutoatendimento())
                    vendaRapidaUi.showButtonEfetuarPagamentoForAutoatendimento();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) => callClose();

        private void btnCancelaComissaoItem_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUi.principal.clearResult();
            try
            {
                vendaRapidaUi.callCancelaComissaoItem();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnReimpressaoItem_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUi.principal.clearResult();
            try
            {
                if (vendaRapidaUi.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                    return;

                // Throws when the product has no print area (an empty Area_Impressao__Ide) and
                // runs validItemCancelado; an exception skips the print and reaches principal
                // through the catch.
                validReimprimirItem(vendaRapidaUi.selMov_Prod);

                // With the Reimpressao_Item permission the line is printed in the configured areas
                // at once. Otherwise principal asks for user and password with
                // LIBERA_REIMPRIMIR_ITEM, and this click prints nothing.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Reimpressao_Item, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                {
                    MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(vendaRapidaUi.selObject, vendaRapidaUi.selMov_Prod, TIPO_IMPRESSAO_ITEM.REIMPRESSAO, Login.get.Gourmet.AreasImpressao,
                        false, false, false);
                }
                else
                {
                    vendaRapidaUi.principal.callInputUserAndPassword("Reimprimir item", Input_View.TIPO_INPUT.LIBERA_REIMPRIMIR_ITEM, Tela.Reimpressao_Item, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                }

                // Refreshes the print button label, which shows the line's print date and user.
                configButtons();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnVerifTotais_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUi.callTelaTotaisMovimentoProduto();
        }

        private void btnAdicional_Click(object sender, EventArgs e)
        {
            vendaRapidaUi.principal.clearResult();
            try
            {
                // The Tile's Content is the Adicional it was bound to; callIncluiAdicional reads
                // it from selAdicional.
                selAdicional = (Adicional)((Tile)sender).Content;
                callIncluiAdicional();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnAdicionaisUp_Click(object sender, RoutedEventArgs e)
        {
            // Without combinations or kit, or while the adicionais panel is visible, the arrows
            // scroll the adicionais; otherwise they scroll the combination or kit tiles.
            if ((!vendaRapidaUi.selMov_Prod.Produto.Combinado && !vendaRapidaUi.selMov_Prod.Produto.UtilizaKit) || srvAdicionais.Visibility.Equals(Visibility.Visible))
                srvAdicionais.scrollUp(rangeScroll);
            else
                srvCombinacoes.scrollUp(rangeScroll);
        }
        private void btnAdicionaisDown_Click(object sender, RoutedEventArgs e)
        {
            // Same choice of scroll viewer as btnAdicionaisUp_Click.
            if ((!vendaRapidaUi.selMov_Prod.Produto.Combinado && !vendaRapidaUi.selMov_Prod.Produto.UtilizaKit) || srvAdicionais.Visibility.Equals(Visibility.Visible))
                srvAdicionais.scrollDown(rangeScroll);
            else
                srvCombinacoes.scrollDown(rangeScroll);
        }
        private void btnAdicionaisLancadosUp_Click(object sender, RoutedEventArgs e)
        {
            srvAdicionaisLancados.scrollUp(rangeScroll);
        }

        private void btnAdicionaisLancadosDown_Click(object sender, RoutedEventArgs e)
        {
            srvAdicionaisLancados.scrollDown(rangeScroll);
        }

        private void btnRemoveAdicional_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUi.principal.clearResult();
            try
            {
                // The parent removes the line chosen in the launched list; any exception is shown
                // by principal.
                vendaRapidaUi.removeAdicionalKitOuCombinado();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnAdicionalLancado_Click(object sender, EventArgs e)
        {
            var tile = (Tile)sender;

            // Marked state is tested by comparing the brushes' string forms, not references.
            // Clicking the marked tile unmarks it; clicking any other tile unmarks all tiles first
            // and marks this one, so at most one tile is marked.
            if (tile.Background.ToString().Equals(frmMarcada.ToString()))
            {
                // An empty line rather than null is stored, so the null test in
                // btnEditarCombinacao_Click passes and its type test decides.
                selMovProdutoAdicional = new Movimento_Produto();
                tile.Background = frmDesmarcada;
            }
            else
            {
                desmarcaAdicionaisLancados();
                // The launched tiles are bound to Movimento_Produto lines, so Content is the line
                // itself.
                selMovProdutoAdicional = (Movimento_Produto)((Tile)sender).Content;
                tile.Background = frmMarcada;
            }
        }

        private void btnAplicarDescAcresc_Click(object sender, RoutedEventArgs e)
        {
            vendaRapidaUi.principal.clearResult();
            try
            {
                if (vendaRapidaUi.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                    return;

                // The movement must pass isEfetivado and the line validItemCancelado; an exception
                // from either ends in the catch before any totals change.
                validAplicarDescAcresc(vendaRapidaUi.selMov_Prod);
                Movimento_ProdutoBLL mpBLL = new Movimento_ProdutoBLL();

                // Totals of the line are recalculated on movimentoOrDesmembrado before principal
                // opens the discount dialog.
                mpBLL.calcularTotais(vendaRapidaUi.movimentoOrDesmembrado, vendaRapidaUi.selMov_Prod);
                // The last argument allows a price change only when ProdAlteraPreco is on and the
                // line has no adicionais.
                vendaRapidaUi.principal.callInputDescontoItem(vendaRapidaUi.selObject, vendaRapidaUi.selMov_Prod, Login.get.Gourmet.ProdAlteraPreco && !vendaRapidaUi.selMov_Prod.Adicionais.Any());
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void validAplicarDescAcresc(Movimento_Produto movProd)
        {
            MovimentoBLL.isEfetivado(vendaRapidaUi.selObject);
            Movimento_ProdutoBLL.validItemCancelado(vendaRapidaUi.selMov_Prod);
        }

        private void validReimprimirItem(Movimento_Produto movProd)
        {
            // The message reaches principal through the caller's catch.
            if (vendaRapidaUi.selMov_Prod.Produto.Area_Impressao__Ide.Equals(Guid.Empty)) throw new Exception("Não existe área de impressão cadastrada no produto");
            Movimento_ProdutoBLL.validItemCancelado(vendaRapidaUi.selMov_Prod);
        }

        //Retorna tol[das os componentes de determianda classe de uma tela ou UserControl
        public static List<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // Walks the visual tree depth-first in pre-order: each child is added before its own
            // descendants. A null root gives an empty list.
            List<T> lista = new List<T>();
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        lista.Add((T)child);
                    }

                    // The recursion also enters children that are not T, so matches nested under
                    // other elements are found.
                    var childOfChildren = FindVisualChildren<T>(child);

                    if (childOfChildren != null && childOfChildren.Count() > 0)
                    {
                        foreach (var childrenChild in childOfChildren)
                        {
                            lista.Add(childrenChild);
                        }
                    }
                }
            }

            return lista;
        }

        private void callIncluiCombinado(Tile tile)
        {
            try
            {
                // The product is reloaded by the Ide in the tile's wrapper rather than taken from
                // the tile as is.
                selCombinado = ProdutoBLL.getOnlyProduto(((Classificacao_MercadologicaWrapper)tile.Content).Produto.Ide);
                selMovProdutoCombinado = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(selCombinado, vendaRapidaUi.selMov_Prod, vendaRapidaUi.selObject, vendaRapidaUi.selVendedor, vendaRapidaUi.selTabela, "");
                // Passes true here, whereas callIncluiAdicional passes false and callIncluiItemKit
                // passes false, true.
                vendaRapidaUi.incluiAdicionalCombinadoOuKit(true);

                // A collapsed action bar comes back with the launch date once a combination is
                // added, except on type A lines.
                if (layActions.Visibility.Equals(Visibility.Collapsed) && !vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.A.toStringDescription()))
                {
                    layActions.Visibility = Visibility.Visible;
                    lblDataLancamento.Text = vendaRapidaUi.selMov_Prod.Data_Lancamento.ToString();
                    lblDataLancamento.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnCombinacao_Click(object sender, EventArgs e)
        {
            vendaRapidaUi.principal.clearResult();

            // Kit products go through the classification drill-down in callIncluiItemKit; other
            // products add the tile's product as a combination.
            if (vendaRapidaUi.selMov_Prod.Produto.UtilizaKit)
                callIncluiItemKit((Tile)sender);
            else
                callIncluiCombinado((Tile)sender);

            focusPesquisaAdicionalOrCombinado();
        }

        private void carregaCombinacoesOrKit()
        {
            if (vendaRapidaUi.selMov_Prod.Produto.Combinado)
            {
                // Combinado products list products of Combinado_Classificacao priced by the
                // default table; kit products list the kit's entries. In both cases the counter
                // shows only when the list is non-empty and Combinado_Qtde_Maxima is above zero.
                listClassificacaoMercadologicaWrapper = BLL.Classificacao_MercadologicaBLL.listByProduto(vendaRapidaUi.selMov_Prod.Produto.Combinado_Classificacao.Ide, Login.get.Gourmet.TabelaPadraoObj.Ide, true);
                grpNumCombinacoesLancadas.Visibility = (listClassificacaoMercadologicaWrapper.Count.isGreaterThanZero() && vendaRapidaUi.selMov_Prod.Produto.Combinado_Qtde_Maxima.isGreaterThanZero()).toVisibility();
            }
            else
            {
                listClassificacaoMercadologicaWrapper = BLL.AdicionalBLL.fillKitForGourmet(BLL.AdicionalBLL.getByProdutoForKit(vendaRapidaUi.selMov_Prod.Produto.Codigo, null, true, true, false), true, false);
                grpNumCombinacoesLancadas.Visibility = (listClassificacaoMercadologicaWrapper.Count.isGreaterThanZero() && vendaRapidaUi.selMov_Prod.Produto.Combinado_Qtde_Maxima.isGreaterThanZero()).toVisibility();
            }
            // Loading the first level hides the drill-down back button.
            hideAutoatendimentoBotaoVoltar();
            // The unfiltered list is bound here; later filters bind results computed from the
            // field.
            icCombinacoes.ItemsSource = listClassificacaoMercadologicaWrapper;
        }

        private void hideAutoatendimentoBotaoVoltar() => btnAutoatendimentoVoltar.Visibility = Visibility.Collapsed;

        /// <summary>
        /// Visible only in self-service mode.
        /// </summary>
        private void showOrHideAutoatendimentoBotaoAdicionaisParaKitCombinado() => btnAutoAtendimentoAdicionaisKitCombinado.Visibility = Login.get.Gourmet.isModoAutoatendimento().toVisibility();

        /// <summary>
        /// Three modes: (false, false) on a combinado or kit product shows the combination or kit
        /// tiles; changeToAdicional true, or a product with neither, shows the adicionais tiles;
        /// showOnlyAdicionais true only hides the switch and edit buttons and leaves the panels as
        /// they are.
        /// </summary>
        private void setupHeaderCombinacaoOrAdicionais(bool changeToAdicional = false, bool showOnlyAdicionais = false)
        {
            if (!showOnlyAdicionais)
            {
                hideAutoatendimentoBotaoVoltar();
                showOrHideAutoatendimentoBotaoAdicionaisParaKitCombinado();
                if (!changeToAdicional && (vendaRapidaUi.selMov_Prod.Produto.Combinado || vendaRapidaUi.selMov_Prod.Produto.UtilizaKit))
                {
                    // The title names combinations for combinado products and the kit composition
                    // otherwise.
                    if (vendaRapidaUi.selMov_Prod.Produto.Combinado)
                        lblTitleAdicionais.Text = "+ Combinações";
                    else
                        lblTitleAdicionais.Text = "+ Composição do Kit";

                    srvCombinacoes.Visibility = Visibility.Visible;
                    srvAdicionais.Visibility = Visibility.Collapsed;
                    btnShowAdicionais.Visibility = Visibility.Visible;
                    btnShowCombinacoes.Visibility = Visibility.Collapsed;
                    grpNumAdicionaisLancados.Visibility = Visibility.Collapsed;
                    // The combination counter needs at least one tile and Combinado_Qtde_Maxima
                    // above zero.
                    grpNumCombinacoesLancadas.Visibility = (icCombinacoes.Items.Count.isGreaterThanZero() && vendaRapidaUi.selMov_Prod.Produto.Combinado_Qtde_Maxima.isGreaterThanZero()).toVisibility();
                    showOrHideAutoatendimentoBotaoAdicionaisParaKitCombinado();
                    btnAutoatendimentoVoltarAdicionaisParaCombinado.Visibility = Visibility.Collapsed;
                }
                else
                {
                    lblTitleAdicionais.Text = "+ Adicionais";
                    srvCombinacoes.Visibility = Visibility.Collapsed;
                    srvAdicionais.Visibility = Visibility.Visible;
                    btnShowAdicionais.Visibility = Visibility.Collapsed;
                    btnShowCombinacoes.Visibility = Visibility.Visible;
                    grpNumCombinacoesLancadas.Visibility = Visibility.Collapsed;
                    // The adicionais counter needs at least one adicional and Adicional_Max above
                    // zero; for example Adicional_Max 0 hides it even with adicionais loaded.
                    grpNumAdicionaisLancados.Visibility = (adicionais.Count.isGreaterThanZero() && vendaRapidaUi.selMov_Prod.Produto.Adicional_Max.isGreaterThanZero()).toVisibility();
                    // In self-service mode a button to return from adicionais to the combinations
                    // is offered instead of the one leading to adicionais.
                    btnAutoatendimentoVoltarAdicionaisParaCombinado.Visibility = Login.get.Gourmet.isModoAutoatendimento().toVisibility();
                    btnAutoAtendimentoAdicionaisKitCombinado.Visibility = Visibility.Collapsed;
                }
                // The search box is cleared and the filter re-run with the empty text, which also
                // stops any pending search timer.
                txtDescriacaoAdicionalOrCombinado.EditValue = string.Empty;
                callFiltrarAdicionaisOrCombinados();
                focusPesquisaAdicionalOrCombinado();
            }
            else
            {
                btnShowAdicionais.Visibility = Visibility.Collapsed;
                btnShowCombinacoes.Visibility = Visibility.Collapsed;
                // Products without combinations or kit have no combination line to edit, so its
                // button is hidden.
                btnEditarCombinacao.Visibility = Visibility.Collapsed;
                focusPesquisaAdicionalOrCombinado();
            }
        }

        private void carregaAdicionais()
        {
            // The field and the ItemsSource are set to the same list in one chained assignment.
            icAdicionais.ItemsSource = adicionais = BLL.AdicionalBLL.getListAdicionaisToGourmet(vendaRapidaUi.selMov_Prod.Produto);
            grpNumAdicionaisLancados.Visibility = (adicionais.Count.isGreaterThanZero() && vendaRapidaUi.selMov_Prod.Produto.Adicional_Max.isGreaterThanZero()).toVisibility();
        }

        private void desmarcaAdicionaisLancados()
        {
            // Resets every Tile found under the launched list's visual tree to the unmarked brush.
            FindVisualChildren<Tile>(icAdicionaisLancados).ForEach(i => i.Background = frmDesmarcada);
        }

        public void callIncluiAdicional()
        {
            try
            {
                // A cancelled line blocks new adicionais. Only adicionais whose Tipo is 1 also go
                // through validQtdeAdicionaisLancados.
                Movimento_ProdutoBLL.validItemCancelado(vendaRapidaUi.selMov_Prod);

                if (selAdicional.Tipo.Equals(1))
                    Movimento_ProdutoBLL.validQtdeAdicionaisLancados(vendaRapidaUi.selMov_Prod);

                // The line is built from the adicional's product, linked to selMov_Prod.Ide, and
                // stored in selMovProdutoAdicional before any dialog opens.
                selMovProdutoAdicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(selAdicional.ProdutoAdicional, vendaRapidaUi.selMov_Prod.Ide, selAdicional.Tipo, vendaRapidaUi.selVendedor, vendaRapidaUi.selObject, vendaRapidaUi.selTabela,
                    1, 0m, "", false, selAdicional.PermiteRemover, null, 0);

                // One path is chosen in this order: isTipoComSem, SolicitarQtde,
                // SolicitarObservacao. When a dialog opens, inclusion is not called here; only
                // when none applies is the line included at once.
                if (selAdicional.isTipoComSem())
                    vendaRapidaUi.principal.callInputSelecionaTipoAdicional();
                else if (selAdicional.SolicitarQtde)
                    vendaRapidaUi.principal.callInputQtde(1, "Informar Qtde", "Informe a Qtde", Input_View.TIPO_INPUT.INFORMA_QTDE_ADICIONAL, selAdicional.ProdutoAdicional.getMaskQtde);
                else if (selAdicional.SolicitarObservacao)
                    vendaRapidaUi.principal.callInputObsParaAdicionais();
                else
                    vendaRapidaUi.incluiAdicionalCombinadoOuKit(false);

                focusPesquisaAdicionalOrCombinado();

            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnRepetirItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vendaRapidaUi.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                    return;

                // selProduto is set from the line because the branches below read it.
                vendaRapidaUi.selProduto = vendaRapidaUi.selMov_Prod.Produto;
                // Scale-exported fractional products read a weight, other fractional products ask
                // with the product's mask, and whole-unit products ask with f0, so no decimals.
                if (vendaRapidaUi.selProduto.Exportar_Balanca && vendaRapidaUi.selProduto.Fracionado)
                    repetirProdutoBalanca();
                else if (vendaRapidaUi.selProduto.Fracionado)
                    // A line sold by price is repeated by its value (lancaDemaisItens takes it so).
                    vendaRapidaUi.principal.callInputQtde(vendaRapidaUi.selProduto.Venda_Por_Preco ? vendaRapidaUi.selMov_Prod.Valor_Total : vendaRapidaUi.selMov_Prod.getQtde, "Repetir item", "Informe a quantidade", Input_View.TIPO_INPUT.INFORMA_QTDE_REPETIR_PRODUTO, vendaRapidaUi.selProduto.getMaskQtde);
                else
                    vendaRapidaUi.principal.callInputQtde(vendaRapidaUi.selMov_Prod.getQtde, "Repetir item", "Informe a quantidade", Input_View.TIPO_INPUT.INFORMA_QTDE_REPETIR_PRODUTO, "f0");

            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void repetirProdutoBalanca()
        {
            decimal peso;
            try
            {
                // Without a scale the line's current quantity is offered. If reading the scale or
                // opening the dialog throws, the catch opens the same weight dialog with the
                // current quantity.
                if (vendaRapidaUi.balanca != null)
                    peso = vendaRapidaUi.balanca.Read();
                else
                    peso = vendaRapidaUi.selMov_Prod.getQtde;

                vendaRapidaUi.principal.callInput(peso, "Repetir item", "Informe a quantidade", Input_View.TIPO_INPUT.INFORMA_PESO_BALANCA_REPETIR_PRODUTO, vendaRapidaUi.selProduto.getMaskQtde, true);
            }
            catch
            {
                peso = vendaRapidaUi.selMov_Prod.getQtde;
                vendaRapidaUi.principal.callInput(peso, "Repetir item", "Informe a quantidade", Input_View.TIPO_INPUT.INFORMA_PESO_BALANCA_REPETIR_PRODUTO, vendaRapidaUi.selProduto.getMaskQtde, true);
            }
        }

        private void btnEditarCombinacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a marked launched line of type A or B can be opened; any other, including
                // the empty line left by unmarking, gets the message from the else.
                if (selMovProdutoAdicional != null && (selMovProdutoAdicional.Tipo.Equals(Movimento_Produto.TIPO.B.toStringDescription())
                    || selMovProdutoAdicional.Tipo.Equals(Movimento_Produto.TIPO.A.toStringDescription())))
                {
                    // For an ITEM_OFERTADO line a clone of it becomes the related line to return
                    // to; otherwise this panel's own parent is used.
                    if (vendaRapidaUi.selMov_Prod.Tipo.Equals(Movimento_Produto.TIPO.ITEM_OFERTADO.toStringDescription()))
                        combinadoRelacionado = (Movimento_Produto)vendaRapidaUi.selMov_Prod.NewClone();
                    else
                        combinadoRelacionado = selMovProdRelacionadoPai;

                    // selMov_Prod is replaced by the child line before the parent is told which
                    // line to mark and which related line to show.
                    vendaRapidaUi.selMov_Prod = selMovProdutoAdicional;
                    vendaRapidaUi.marcaItemComoSelecionado(combinadoRelacionado);
                    vendaRapidaUi.showSelectedItem(combinadoRelacionado);

                }
                else throw new Exception("Selecione uma combinação ou kit");
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }
        /// <summary>
        /// Switches to adicionais; btnShowCombinacoes_Click switches back with the default
        /// arguments.
        /// </summary>
        private void btnShowAdicionais_Click(object sender, RoutedEventArgs e) => setupHeaderCombinacaoOrAdicionais(true);

        private void btnShowCombinacoes_Click(object sender, RoutedEventArgs e) => setupHeaderCombinacaoOrAdicionais();

        public void fillListAdicionais()
        {
            // Refresh redraws the tiles even when ItemsSource already holds this same collection,
            // since assigning the same reference again does not.
            icAdicionaisLancados.ItemsSource = vendaRapidaUi.selMov_Prod.AdicionaisKitECombinadosNaoCancelados;
            icAdicionaisLancados.Items.Refresh();

            // Counters sum the Qtde of the non-cancelled lines and show it without decimals; for
            // example adicionais with Qtde 1 and 2 show 3 beside the maximum.
            txtNumAdicionaisLancados.Label = vendaRapidaUi.selMov_Prod.AdicionaisTipoComNaoCancelados.Sum(i => i.Qtde).ToString("f0");
            txtMaxAdicionais.Label = vendaRapidaUi.selMov_Prod.Produto.Adicional_Max.ToString("f0");

            // The combination count and maximum are only written for combinado products; kit
            // products leave these labels as they were.
            if (vendaRapidaUi.selMov_Prod.Produto.Combinado)
            {
                txtNumCombinacoesLancados.Label = vendaRapidaUi.selMov_Prod.CombinacoesNaoCanceladas.Sum(i => i.Qtde).ToString("f0");
                txtMaxCombinacoes.Label = vendaRapidaUi.selMov_Prod.Produto.Combinado_Qtde_Maxima.ToString("f0");
            }
        }

        private void LblTitleAdicionais_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handled stops the press from reaching other handlers before the kit list is
            // reloaded.
            e.Handled = true;
            clickTitleAdicionais();
        }

        private void callIncluiItemKit(Tile tile)
        {
            try
            {
                // The tile holds a classification wrapper whose Tipo picks the action: CLASSE,
                // SUBCLASSE, GRUPO and FAMILIA drill down, and any other Tipo adds the tile's
                // product as a kit item.
                var cls = (Classificacao_MercadologicaWrapper)tile.Content;

                if (cls.Tipo.Equals(Classificacao_Mercadologica.TIPO.CLASSE))
                {
                    showButtonVoltarKitCombinado();
                    // A Ver mais... tile, or any click once ignoreVerMais is set, lists the next
                    // level by listBySubClasse under the looked-up classification. Otherwise the
                    // kit entries for the clicked classification are fetched.
                    if (cls.Classe.Nome.Equals("Ver mais...") | ignoreVerMais)
                    {
                        ignoreVerMais = true;
                        selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, cls.Familia.Codigo);
                        listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listBySubClasse(cls.Classe.Codigo, cls.ClassificacaoMercadologica.Ide);
                    }
                    else
                    {
                        var adics = BLL.AdicionalBLL.getByProdutoForKit(vendaRapidaUi.selMov_Prod.Produto.Codigo, cls.ClassificacaoMercadologica);
                        // A single entry with an empty product code is handled like Ver mais...:
                        // the next level is listed and ignoreVerMais is set. Otherwise the entries
                        // become the tiles, passing PermiteAlterarKit.
                        if (adics.Count.Equals(1) && string.IsNullOrEmpty(adics.FirstOrDefault().ProdutoAdicional.Codigo))
                        {
                            ignoreVerMais = true;
                            selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, cls.Familia.Codigo);
                            listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listBySubClasse(cls.Classe.Codigo, cls.ClassificacaoMercadologica.Ide);
                        }
                        else
                            listClassificacaoMercadologicaWrapper = BLL.AdicionalBLL.fillKitForGourmet(adics, false, vendaRapidaUi.selMov_Prod.Produto.PermiteAlterarKit);
                    }
                }
                else if (cls.Tipo == Classificacao_Mercadologica.TIPO.SUBCLASSE)
                {
                    showButtonVoltarKitCombinado();
                    // Same pattern one level down, listing by listByGrupo; the Ver mais... lookup
                    // passes 0 for the grupo and família codes.
                    if (cls.Classe.Nome.Equals("Ver mais...") | ignoreVerMais)
                    {
                        ignoreVerMais = true;
                        selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, 0, 0);
                        listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listByGrupo(cls.Classe.Codigo, cls.Subclasse.Codigo, selClassMerc.Ide);
                    }
                    else
                    {
                        var adics = BLL.AdicionalBLL.getByProdutoForKit(vendaRapidaUi.selMov_Prod.Produto.Codigo, cls.ClassificacaoMercadologica);
                        if (adics.Count.Equals(1) && string.IsNullOrEmpty(adics.FirstOrDefault().ProdutoAdicional.Codigo))
                        {
                            ignoreVerMais = true;
                            selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, cls.Familia.Codigo);
                            listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listByGrupo(cls.Classe.Codigo, cls.Subclasse.Codigo, selClassMerc.Ide);
                        }
                        else
                            listClassificacaoMercadologicaWrapper = BLL.AdicionalBLL.fillKitForGourmet(adics, false, vendaRapidaUi.selMov_Prod.Produto.PermiteAlterarKit);
                    }
                }
                else if (cls.Tipo == Classificacao_Mercadologica.TIPO.GRUPO)
                {
                    showButtonVoltarKitCombinado();
                    // Same pattern, listing by listByFamilia; the Ver mais... lookup passes 0 for
                    // the família code.
                    if (cls.Classe.Nome.Equals("Ver mais...") | ignoreVerMais)
                    {
                        ignoreVerMais = true;
                        selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, 0);
                        listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listByFamilia(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, selClassMerc.Ide);
                    }
                    else
                    {
                        var adics = BLL.AdicionalBLL.getByProdutoForKit(vendaRapidaUi.selMov_Prod.Produto.Codigo, cls.ClassificacaoMercadologica);
                        if (adics.Count.Equals(1) && string.IsNullOrEmpty(adics.FirstOrDefault().ProdutoAdicional.Codigo))
                        {
                            ignoreVerMais = true;
                            selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, cls.Familia.Codigo);
                            listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listByFamilia(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, selClassMerc.Ide);
                        }
                        else
                            listClassificacaoMercadologicaWrapper = BLL.AdicionalBLL.fillKitForGourmet(adics, false, vendaRapidaUi.selMov_Prod.Produto.PermiteAlterarKit);
                    }
                }
                else if (cls.Tipo == Classificacao_Mercadologica.TIPO.FAMILIA)
                {
                    showButtonVoltarKitCombinado();
                    // Last level: listByProduto lists the classification's products priced by the
                    // default table.
                    if (cls.Classe.Nome.Equals("Ver mais...") | ignoreVerMais)
                    {
                        ignoreVerMais = true;
                        selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, cls.Familia.Codigo);
                        listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listByProduto(selClassMerc.Ide, Login.get.Gourmet.TabelaPadraoObj.Ide);
                    }
                    else
                    {
                        var adics = BLL.AdicionalBLL.getByProdutoForKit(vendaRapidaUi.selMov_Prod.Produto.Codigo, cls.ClassificacaoMercadologica);
                        if (adics.Count.Equals(1) && string.IsNullOrEmpty(adics.FirstOrDefault().ProdutoAdicional.Codigo))
                        {
                            ignoreVerMais = true;
                            selClassMerc = Classificacao_MercadologicaBLL.get(cls.Classe.Codigo, cls.Subclasse.Codigo, cls.Grupo.Codigo, cls.Familia.Codigo);
                            listClassificacaoMercadologicaWrapper = Classificacao_MercadologicaBLL.listByProduto(selClassMerc.Ide, Login.get.Gourmet.TabelaPadraoObj.Ide);
                        }
                        else
                            listClassificacaoMercadologicaWrapper = BLL.AdicionalBLL.fillKitForGourmet(adics, false, vendaRapidaUi.selMov_Prod.Produto.PermiteAlterarKit);
                    }
                }
                else
                {
                    // The product is reloaded and its kit settings fetched before the line is
                    // built. SolicitarObservacao sends the user to the observation dialog instead
                    // of including at once.
                    cls.Produto = ProdutoBLL.getOnlyProduto(cls.Produto.Ide);
                    Adicional adicional = AdicionalBLL.getItemKit(vendaRapidaUi.selMov_Prod.Produto.Codigo, cls.Produto.Codigo);

                    selMovProdutoCombinado = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(cls.Produto, vendaRapidaUi.selMov_Prod, vendaRapidaUi.selObject, vendaRapidaUi.selVendedor, vendaRapidaUi.selTabela, "");

                    if (adicional.SolicitarObservacao)
                        vendaRapidaUi.principal.callInputObsParaItemKit();
                    else
                        vendaRapidaUi.incluiAdicionalCombinadoOuKit(false, true);

                    // Adding a kit item brings back a collapsed action bar and launch date,
                    // whatever the line's type.
                    if (layActions.Visibility.Equals(Visibility.Collapsed))
                    {
                        layActions.Visibility = Visibility.Visible;
                        lblDataLancamento.Text = vendaRapidaUi.selMov_Prod.Data_Lancamento.ToString();
                        lblDataLancamento.Visibility = Visibility.Visible;
                    }
                }

                // Drill-down levels clear the search and bind the new list; product and kit item
                // clicks leave the current tiles in place.
                if (cls.Tipo != Classificacao_Mercadologica.TIPO.PRODUTO && cls.Tipo != Classificacao_Mercadologica.TIPO.ITEM_KIT)
                {
                    txtDescriacaoAdicionalOrCombinado.EditValue = string.Empty;
                    icCombinacoes.ItemsSource = listClassificacaoMercadologicaWrapper;
                }
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// The back button for a drill-down shows only in self-service mode.
        /// </summary>
        private void showButtonVoltarKitCombinado() => btnAutoatendimentoVoltar.Visibility = Login.get.Gourmet.isModoAutoatendimento().toVisibility();

        private void callFiltrarAdicionaisOrCombinados()
        {

            // Stopping the timer first means any filter run, by Enter, by a tick or by a panel
            // switch, cancels a pending delayed run.
            stopTimer();
            // The text is normalised with toLowerWithoutAcentuacao and trimmed before matching.
            string descricao = txtDescriacaoAdicionalOrCombinado.getStringEditValue().toLowerWithoutAcentuacao().Trim();

            // A collapsed btnShowCombinacoes marks the combination or kit panel as showing. The
            // product check excludes the showOnlyAdicionais case, which also collapses that
            // button, so those products filter the adicionais.
            if (btnShowCombinacoes.Visibility.Equals(Visibility.Collapsed) && (vendaRapidaUi.selMov_Prod.Produto.Combinado || vendaRapidaUi.selMov_Prod.Produto.UtilizaKit))
                icCombinacoes.ItemsSource = BLL.Classificacao_MercadologicaBLL.filterCombinadosForGourmet(listClassificacaoMercadologicaWrapper, descricao);
            else
                icAdicionais.ItemsSource = BLL.AdicionalBLL.filterAdicionaisForGourmet(adicionais, descricao);
        }

        private void txtBuscarProduto_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

            // Touch mode opens the on-screen keyboard when the search box is pressed.
            if (Login.get.Gourmet.ModoTouch)
                Entity.CommonVr.startVirtualKeyboard();
        }

        private void txtBuscarProduto_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Typed changes only start the delayed filter, and only when automatic search is on.
            if (buscaAutomaticamente)
                callBuscarAdicionaisOrCombinados(false);
        }

        private void txtBuscarProduto_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter filters at once, skipping the timer, whether or not automatic search is on.
            if (e.Key.Equals(Key.Return))
                callBuscarAdicionaisOrCombinados(true);
        }

        private void callBuscarAdicionaisOrCombinados(bool skipTimer = true)
        {
            try
            {
                // While typing, the timer is created on first use and restarted on each change;
                // for example changes at 0, 100 and 250 ms give one filter run about 300 ms after
                // the last.
                if (!skipTimer)
                {
                    if (dispatcherTimer == null)
                        setTimer();

                    dispatcherTimer.restart();
                }
                else
                {
                    callFiltrarAdicionaisOrCombinados();
                }

            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void setTimer()
        {
            // The Tick handler bound here belongs to the instance that creates the timer.
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += dispacherTimer_Tick;
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(300);
        }

        private void stopTimer()
        {
            if (dispatcherTimer != null)
            {
                // Stop, unhook and null: a stopped timer never ticks again, and the next change
                // builds a fresh one.
                dispatcherTimer.Stop();
                dispatcherTimer.Tick -= dispacherTimer_Tick;
                dispatcherTimer = null;
            }
        }

        private void dispacherTimer_Tick(object source, EventArgs e)
        {
            try
            {
                // callFiltrarAdicionaisOrCombinados calls stopTimer first, so each timer ticks at
                // most once.
                callFiltrarAdicionaisOrCombinados();
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void focusPesquisaAdicionalOrCombinado()
        {
            // ContextIdle defers focusing until pending layout and input work are done, so the box
            // can take focus after visibility changes made in the same pass; selecting all lets
            // the next typing replace the text.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                txtDescriacaoAdicionalOrCombinado.focusAndSelectAll();
            }));
        }

        public void btnComplemento_Click(object sender, RoutedEventArgs e)
        {
            // The instance is not kept; only its construction is needed here.
            _ = new ComplementoItemUI(vendaRapidaUi.principal);
        }

        private void btnAutoatendimentoVoltar_Click(object sender, RoutedEventArgs e)
        {
            // Handled keeps the click from bubbling before the kit list returns to its first
            // level.
            e.Handled = true;
            clickTitleAdicionais();
        }

        private void clickTitleAdicionais()
        {
            // Only kit products react: ignoreVerMais is reset and the first level of the kit is
            // loaded again.
            if (vendaRapidaUi.selMov_Prod.Produto.UtilizaKit)
            {
                ignoreVerMais = false;
                carregaCombinacoesOrKit();
                focusPesquisaAdicionalOrCombinado();
            }
        }

        /// <summary>
        /// Same switch to adicionais as btnShowAdicionais_Click, from the self-service button.
        /// </summary>
        private void btnAutoAtendimentoAdicionaisKitCombinado_Click(object sender, RoutedEventArgs e) => setupHeaderCombinacaoOrAdicionais(true);

        private void btnAlterarQtdeItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vendaRapidaUi.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                    return;

                vendaRapidaUi.selProduto = vendaRapidaUi.selMov_Prod.Produto;

                // A line counts as printed when Impressao_Data is not the default date.
                bool isPrinted = !vendaRapidaUi.selMov_Prod.Impressao_Data.isDefaultDate();
                bool hasPermissionToPrinted = PermissionValidatorBLL.valPermissaoBool(Tela.AlterarQtdeItem, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);
                bool hasPermissionNaoPrinted = PermissionValidatorBLL.valPermissaoBool(Tela.AlterarQtdeItemNaoImpresso, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);

                // && binds tighter than ||: the dialog opens with the AlterarQtdeItem permission,
                // or for an unprinted line with the AlterarQtdeItemNaoImpresso permission.
                if (hasPermissionToPrinted || !isPrinted && hasPermissionNaoPrinted)
                {
                    callInputAlterarQtdeItem();
                }
                else
                {
                    // Otherwise credentials are asked for AlterarQtdeItem when the line is printed
                    // or the user holds the unprinted permission, and for
                    // AlterarQtdeItemNaoImpresso otherwise; for example an unprinted line with
                    // neither permission asks for AlterarQtdeItemNaoImpresso.
                    Tela newTela = isPrinted || hasPermissionNaoPrinted ? Tela.AlterarQtdeItem : Tela.AlterarQtdeItemNaoImpresso;
                    vendaRapidaUi.principal.callInputUserAndPassword(newTela.Nome, Input_View.TIPO_INPUT.LIBERA_ALTERAR_QTDE_ITEM, newTela, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                }
            }
            catch (Exception ex)
            {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        public void callInputAlterarQtdeItem()
        {
            // Sets selProduto itself rather than relying on btnAlterarQtdeItem_Click having done
            // so.
            vendaRapidaUi.selProduto = vendaRapidaUi.selMov_Prod.Produto;

            // A line sold by price is changed by its value (principal.callAlterarQtdeProduto).
            decimal qtde = vendaRapidaUi.selProduto.Venda_Por_Preco ? vendaRapidaUi.selMov_Prod.Valor_Total : vendaRapidaUi.selMov_Prod.getQtde;
            // Scale products ignore qtde and read a weight; fractional products use the product's
            // mask, whole-unit ones f0.
            if (vendaRapidaUi.selProduto.Exportar_Balanca && vendaRapidaUi.selProduto.Fracionado)
                alterarQtdeProdutoBalanca();
            else if (vendaRapidaUi.selProduto.Fracionado)
                vendaRapidaUi.principal.callInputQtde(qtde, "Alterar quantidade item", "Informe a quantidade", Input_View.TIPO_INPUT.InformaQtdeAlterarProduto, vendaRapidaUi.selProduto.getMaskQtde);
            else
                vendaRapidaUi.principal.callInputQtde(qtde, "Alterar quantidade item", "Informe a quantidade", Input_View.TIPO_INPUT.InformaQtdeAlterarProduto, "f0");
        }

        private void alterarQtdeProdutoBalanca()
        {
            decimal peso;
            try
            {
                // Without a scale, or if reading or the dialog throws, the line's current quantity
                // is offered in the same weight dialog.
                if (vendaRapidaUi.balanca != null)
                    peso = vendaRapidaUi.balanca.Read();
                else
                    peso = vendaRapidaUi.selMov_Prod.getQtde;

                vendaRapidaUi.principal.callInput(peso, "Alterar qtde item", "Informe a Qtde", Input_View.TIPO_INPUT.InformaPesoAlterarProduto, vendaRapidaUi.selProduto.getMaskQtde, true);
            }
            catch
            {
                peso = vendaRapidaUi.selMov_Prod.getQtde;
                vendaRapidaUi.principal.callInput(peso, "Alterar qtde item", "Informe a Qtde", Input_View.TIPO_INPUT.InformaPesoAlterarProduto, vendaRapidaUi.selProduto.getMaskQtde, true);
            }
        }

        /// <summary>
        /// The flag returned by App.resizeSimpleButtons is stored and passed back on the next
        /// Loaded event.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

    }
}

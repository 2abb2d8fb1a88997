/*
 * Collects filters for two product reports, products by tax class and the product catalogue, and
 * opens a ProdutoRelUIResult window with a parameter object built from them. Each filter entity
 * sits in a sel* field. Leaving a code box looks it up through its BLL class, while the Down key
 * or a search button opens a modal search window. Each fill* method then writes the entity's code
 * and name back to the editor and its label. Choosing a report type in cbTipo runs fillTipoRel,
 * which sets the visible filter groups and the favourite buttons. Errors from printing or from
 * favourites are shown in the bStatus bar.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entity.Enumerators;
using static Entity.Keys;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Util.Extensions;

namespace MibeVio.Estoque.Relatorios.ProdutoUIs
{
   
    public partial class ProdutoRelUI : ThemedWindow
    {
        #region [ PROPRIEDADES ]
        
        /// <summary>
        /// Has no initial value. initializeWindow sets it to a copy of the logged-in branch before
        /// fillFilial reads its Codigo.
        /// </summary>
        Entity.Filial selFilial;
        string selUf = string.Empty;
        /// <summary>
        /// New, empty entities stand for an unset filter: each fill* method shows a zero Codigo as
        /// a blank box, and they go into the report parameters as they are.
        /// </summary>
        Entity.Classe selClasse = new Entity.Classe();
        Entity.Subclasse selSubclasse = new Entity.Subclasse();
        Entity.Grupo selGrupo = new Entity.Grupo();
        Entity.Familia selFamilia = new Entity.Familia();
        Entity.Marca selMarca = new Entity.Marca();
        Entity.Cli_For selFornecedor = new Entity.Cli_For();
        Entity.Produto selProduto = new Entity.Produto();
        Entity.Classificacao_Mercadologica selClassificacao_Mercadologica = new Entity.Classificacao_Mercadologica();
        /// <summary>
        /// Only removeFavorito assigns this field. salvaFavorito declares a local variable with the
        /// same name.
        /// </summary>
        Entity.FuncionarioRelatorioFavorito relFavorito = new Entity.FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report types for the PRODUTO menu. The int constructor matches an entry by its string
        /// Value.
        /// </summary>
        List<Util.CustomClasses.ItemCombobox> loTipo = new List<Util.CustomClasses.ItemCombobox>();
        Entity.ClasseImposto selClasseImposto = new Entity.ClasseImposto();
        /// <summary>
        /// Zero means no operation. It is refreshed from ocOperacao only when the tax-class report
        /// is printed.
        /// </summary>
        int selOp = 0;
        bool umProdutoPorPagina = false;
        /// <summary>
        /// Price tables loaded by fillCbTabela. The combo lists them after a leading blank entry.
        /// </summary>
        List<Entity.TabelaPreco> selTabelaPreco = new List<Entity.TabelaPreco>();

        /// <summary>
        /// Passed unchanged to every ProdutoSearchUI this window opens.
        /// </summary>
        Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false,false, false);
        #endregion
        public ProdutoRelUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// The order of steps matters: loTipo must be bound to cbTipo before fillTipoRel reads the
        /// selected type, and selFilial must be assigned before fillFilial dereferences it.
        /// </summary>
        public void initializeWindow()
        {
            App.valCurrentUserActive(TIPO_SERIAL.MODULO1);

            // Must run before any named control such as cbTipo or txtFilial is touched.
            this.InitializeComponent();

            loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(Entity.Reports.Enums.MenuModuloSub.PRODUTO);
            this.cbTipo.ItemsSource = loTipo;
            fillCbTabela();
            fillTipoRel();

            cbTipo.Focus();

            BLL.PermissionValidatorBLL.valPermissao(Tela.RelatorioProdutos,PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            // The access log entry is saved only after the permission check call returns.
            BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.RelatorioProdutos.logAcessou(), Tela.RelatorioProdutos);

            // Defaults the branch filter to the logged-in branch, so the Filial box starts filled.
            selFilial = Login.get.copyFilial;
            fillFilial();

        }
        /// <summary>
        /// Preselects a report type by its number: for example, 7 selects the entry whose Value is
        /// "7". If no entry matches, SelectedItem becomes null. fillTipoRel then runs again so the
        /// visible groups match the preselected type.
        /// </summary>
        public ProdutoRelUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            this.cbTipo.SelectedItem = this.loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// Rules for the tax-class report: a branch code is required, and at least one of operation
        /// or tax class must be set. For example, selOp = 0 with tax class Codigo 0 throws, while
        /// selOp = 3 with no tax class passes.
        /// </summary>
        private void validFormProdutoPorClasseImposto()
        {
            if (selFilial.Codigo.isZero())
                throw new Util.Exceptions.ExceptionFP("Filial é obrigatório");

            if (selOp.isZero() && selClasseImposto.Codigo.isZero())
                throw new Util.Exceptions.ExceptionFP("O campo de busca Operação ou Classe Imposto é obrigatório.");
        }

        #region [ Buttons ]
        /// <summary>
        /// validForm runs for every report type before dispatch. The two type checks are separate
        /// ifs, and each runs its report when cbTipo's value equals that report's code.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();

                // No tipo de relatorio de Produtos por Classe de Imposto
                if (cbTipo.getIntValue().Equals(Entity.Reports.MenuReportItem.ProdutosPorClasseImposto.Codigo))
                    callProdutosPorClasseImposto();
                // No tipo de relatorio Catalogo de Produtos
                if (cbTipo.getIntValue().Equals(Entity.Reports.MenuReportItem.CatalogoProduto.Codigo))
                    callCatalogoProduto();

            }
            catch (Exception ex)
            {
                // Any exception from validation or from building the report stops the print. Its
                // message appears in the status bar and no result window opens.
                bStatus.Content = ex.getExceptionMessage();

            }
        }
        /// <summary>
        /// Valida a filial para pegar o funcionario logado validar.
        /// </summary>
        private void validForm()
        {
            // Checks the selected branch against the logged-in user's branch access in Verificacao
            // mode.
            Entity.Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Verificacao, selFilial);
        }
        /// <summary>
        /// Chama o relatório de Produtos por Classe de Imposto
        /// </summary>
        private void callProdutosPorClasseImposto()
        {
            // Reads the operation at print time, so validation sees the current control value and
            // not an earlier one.
            selOp = ocOperacao.Operacao.Codigo.toInt();
            validFormProdutoPorClasseImposto();

            bStatus.Content = string.Empty;

            // The five classification entities go in as they are. Any that were never chosen are
            // still the empty instances from the field initialisers.
            var cc = new Entity.Collections.ClassificacaoCollection()
            {
                Classe = selClasse,
                Subclasse = selSubclasse,
                Grupo = selGrupo,
                Familia = selFamilia,
                Marca = selMarca,
            };

            var param = new ProdutoClasseImpostoRelatorioParameter(selFilial, selProduto, cc, selClassificacao_Mercadologica, selOp, selUf, selClasseImposto);
            // The cbOrdem integer is cast straight to the ORDER enum, so the combo's values must
            // match that enum's numbers.
            param.OrderBy = (Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter.ProdutoRelatorioBaseParameter.ORDER ) cbOrdem.getIntValue();

            // Each print opens a new non-modal result window. This form stays open for further
            // runs.
            ProdutoRelUIResult res_ui = new ProdutoRelUIResult(param);
            res_ui.Show();
        }
         /// <summary>
        /// Chama o relatório de Catalogo de Produtos.
        /// </summary>
        private void callCatalogoProduto()
        {
            bStatus.Content = string.Empty;
            umProdutoPorPagina = chkUmProdutoPorPagina.IsChecked.toBool();
            // The catalogue validates the branch through FilialBLL.isValid rather than
            // validFormProdutoPorClasseImposto, so operation and tax class are not required here.
            BLL.FilialBLL.isValid(selFilial, false, false);
            // cbTabela.SelectedItem may be the blank TabelaPreco that fillCbTabela puts first. The
            // three IsChecked.Value reads depend on fillTipoRel having set those checkboxes to
            // false, so they hold a value.
            var param = new CatalogoProdutoRelatorioParameter(selFilial, selProduto, new Entity.Collections.ClassificacaoCollection()
            {
                Classe = selClasse,
                Subclasse = selSubclasse,
                Grupo = selGrupo,
                Familia = selFamilia,
                Marca = selMarca,
            }, selClassificacao_Mercadologica, selClasseImposto, (TabelaPreco)cbTabela.SelectedItem, umProdutoPorPagina, chkNaoIncluirInativos.IsChecked.Value, chkNaoIncluirEstoqueNegativo.IsChecked.Value, chkNaoIncluirZerados.IsChecked.Value);
            param.OrderBy = (Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter.ProdutoRelatorioBaseParameter.ORDER)cbOrdem.getIntValue();

            ProdutoRelUIResult res_ui = new ProdutoRelUIResult(param);
            res_ui.Show();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
        #region [ Filial ]
        /// <summary>
        /// The modal search's result replaces selFilial whatever the user did in it, and fillFilial
        /// then shows the result.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (Configuracoes.FilialUI_Search win = new Configuracoes.FilialUI_Search(start_filtro))
            {
                win.ShowDialog();
                selFilial = win.filialSelected;
                fillFilial();
            }
        }
        /// <summary>
        /// Down opens the search, seeded with the text currently typed.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.getStringValue());
        }
        /// <summary>
        /// Non-empty text is read as an integer branch code and looked up. Empty text resets to a
        /// new Filial, which fillFilial shows as a blank box.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtFilial.getStringValue().isNotEmpty())
                selFilial = BLL.FilialBLL.get(txtFilial.getIntValue());
            else
                selFilial = new Entity.Filial();

            fillFilial();
        }
        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.getStringValue());
        }

        /// <summary>
        /// For example, Codigo 0 shows "" and Codigo 12 shows "12". The label always gets the
        /// entity's Nome.
        /// </summary>
        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.isZero() ? string.Empty : selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;
        }
        #endregion
        #region [ Classe ]
        private void fillClasse()
        {
            txtClasse.EditValue = selClasse.Codigo.isZero() ? string.Empty : selClasse.Codigo.ToString();
            lblClasse__Nome.Label = selClasse.Nome;
        }
        /// <summary>
        /// Same pattern as the branch search: the modal result overwrites selClasse and the editor
        /// is refreshed.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            using (Estoque.ClasseUIs.ClasseSearchUI win = new Estoque.ClasseUIs.ClasseSearchUI(start_filtro, false))
            {
                win.ShowDialog();
                selClasse = win.selectedObject;
                fillClasse();
            }

        }

        private void txtClasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.DisplayText);
        }

        /// <summary>
        /// Unlike the branch box, this handler does not clear the status bar. Typed text is looked
        /// up as an integer code.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtClasse.DisplayText.isNotEmpty())
                selClasse = BLL.ClasseBLL.get(txtClasse.getIntValue());
            else
                selClasse = new Entity.Classe();
            fillClasse();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(txtClasse.DisplayText);
        }
        #endregion
        #region [ Subclasse ]
        private void fillSubclasse()
        {
            txtSubclasse.EditValue = selSubclasse.Codigo.isZero() ? string.Empty : selSubclasse.Codigo.ToString();
            lblSubclasse__Nome.Label = selSubclasse.Nome;
        }

        /// <summary>
        /// Opens the subclass search modally and replaces selSubclasse with its selectedObject.
        /// </summary>
        private void callSearchSubclasse(string start_filtro)
        {
            using (Estoque.SubclasseUIs.SubclasseSearchUI win = new Estoque.SubclasseUIs.SubclasseSearchUI(start_filtro))
            {
                win.ShowDialog();
                selSubclasse = win.selectedObject;
                fillSubclasse();
            }
        }

        /// <summary>
        /// The key handler seeds the search with Text, while the button handler below uses
        /// DisplayText.
        /// </summary>
        private void txtSubclasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.Text);
        }

        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(txtSubclasse.DisplayText);
        }

        /// <summary>
        /// Empty text resets the subclass to a new entity, which clears the filter.
        /// </summary>
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtSubclasse.DisplayText.isNotEmpty())
                selSubclasse = BLL.SubclasseBLL.get(txtSubclasse.getIntValue());
            else
                selSubclasse = new Entity.Subclasse();
            fillSubclasse();
        }
        #endregion
        #region [ Grupo ]
        private void fillGrupo()
        {
            txtGrupo.EditValue = selGrupo.Codigo.isZero() ? string.Empty : selGrupo.Codigo.ToString();
            lblGrupo__Nome.Label = selGrupo.Nome;
        }

        /// <summary>
        /// Modal group search. Its result replaces selGrupo and refreshes the box and label.
        /// </summary>
        private void callSearchGrupo(string start_filtro)
        {
            using (Estoque.GrupoUIs.GrupoSearchUI win = new Estoque.GrupoUIs.GrupoSearchUI(start_filtro))
            {
                win.ShowDialog();
                selGrupo = win.selectedObject;
                fillGrupo();
            }
        }

        private void txtGrupo_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.DisplayText);
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(txtGrupo.DisplayText);
        }

        /// <summary>
        /// Typed text is looked up as an integer group code. Empty text clears the filter.
        /// </summary>
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtGrupo.DisplayText.isNotEmpty())
                selGrupo = BLL.GrupoBLL.get(txtGrupo.getIntValue());
            else
                selGrupo = new Entity.Grupo();

            fillGrupo();
        }
        #endregion
        #region [ Familia ]
        private void fillFamilia()
        {
            txtFamilia.EditValue = selFamilia.Codigo.isZero() ? string.Empty : selFamilia.Codigo.ToString();
            lblFamilia__Nome.Label = selFamilia.Nome;
        }

        /// <summary>
        /// Typed text is looked up as an integer family code. Empty text clears the filter.
        /// </summary>
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtFamilia.DisplayText.isNotEmpty())
                selFamilia = BLL.FamiliaBLL.get(txtFamilia.getIntValue());
            else
                selFamilia = new Entity.Familia();

            fillFamilia();
        }

        private void callSearchFamilia(string start_filtro)
        {
            using (Estoque.FamiliaUIs.FamiliaSearchUI win = new Estoque.FamiliaUIs.FamiliaSearchUI(start_filtro))
            {
                win.ShowDialog();
                selFamilia = win.selectedObject;
                fillFamilia();
            }
        }

        private void txtFamilia_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.DisplayText);
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(txtFamilia.DisplayText);
        }
        #endregion
        #region [ Marca ]
        /// <summary>
        /// The marca search window exposes its result as marcaSelected, not selectedObject.
        /// </summary>
        private void callSearchMarca(string start_filtro)
        {
            using (Estoque.MarcaUIs.MarcaUISearch win = new Estoque.MarcaUIs.MarcaUISearch(start_filtro))
            {
                win.ShowDialog();
                selMarca = win.marcaSelected;
                fillMarca();
            }
        }

        private void txtMarca_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.DisplayText);
        }

        /// <summary>
        /// Typed text is looked up as an integer brand code. Empty text clears the filter.
        /// </summary>
        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if	(txtMarca.DisplayText.isNotEmpty())
                selMarca = BLL.MarcaBLL.get(txtMarca.getIntValue());
            else
                selMarca = new Entity.Marca();

            fillMarca();
        }
        private void fillMarca()
        {
            txtMarca.EditValue = selMarca.Codigo.isZero() ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(txtMarca.DisplayText);
        }
        #endregion
        #region [ Categoria ]
        /// <summary>
        /// Seeds the search with the name of the Classe inside the current classification, not with
        /// the box's text.
        /// </summary>
        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassificao_Mercadologica(selClassificacao_Mercadologica.Classe.Nome);
        }

        /// <summary>
        /// This is the only place the classification is set. The box shows its Ide, or empty when
        /// Ide is empty, and the label shows getNome.
        /// </summary>
        private void callSearchClassificao_Mercadologica(string start_filtro)
        {
            using (Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI win = new Estoque.Classificacao_MercadologicaUIs.Classificacao_Mercadologica_SearchUI(start_filtro, false))
            {
                win.ShowDialog();
                selClassificacao_Mercadologica = win.selectedObject;
                txtClassificacao_Mecadologica.EditValue = selClassificacao_Mercadologica.Ide.emptyStringIfEmpty();
                lbltxtClassificacao_Mecadologica_Nome.Label = selClassificacao_Mercadologica.getNome;
            }
        }
        #endregion

        #region [ Produto ]
        /// <summary>
        /// Product codes are tested with isEmpty rather than isZero, matching the lookup below,
        /// which passes the code as text.
        /// </summary>
        private void fillProduto()
        {
            txtProduto.EditValue = selProduto.Codigo.isEmpty() ? string.Empty : selProduto.Codigo.ToString();
            lblProduto__Nome.Label = selProduto.Nome;
        }

        /// <summary>
        /// Passes superBuscaProdutoParameter and the CADASTRO_PRODUTO search config to the product
        /// search window.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            using (ProdutoSearchUI win = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO))
            {
                win.ShowDialog();
                selProduto = win.selectedObject;
                fillProduto();
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto(txtProduto.DisplayText);
        }

        /// <summary>
        /// Typed text goes to ProdutoBLL.get as a string code. Empty text clears the product
        /// filter.
        /// </summary>
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtProduto.DisplayText.isNotEmpty())
                selProduto = BLL.ProdutoBLL.get(txtProduto.DisplayText.ToString());
            else
                selProduto = new Entity.Produto();

            fillProduto();
        }

        private void txtProduto_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchProduto(txtProduto.DisplayText);
        }
        #endregion
        #region [ Relatorio Favorito ]
        /// <summary>
        /// Exactly one of the two buttons is visible: Add when the record's Ide is empty, Remove
        /// when it is set.
        /// </summary>
        private void fillFavorito(Entity.FuncionarioRelatorioFavorito relatorioFavorito)
        {
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
        {
            salvaFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
        {
            removeFavorito();
        }

        /// <summary>
        /// Builds a favourite from the current user's Ide and the selected report number, saves it,
        /// then sets the buttons from the Ide that the saved object holds after the save.
        /// </summary>
        private void salvaFavorito()
        {
            try
            {
                var relFavorito = new Entity.FuncionarioRelatorioFavorito();
                relFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                relFavorito.RelatorioId = cbTipo.getIntValue();
                BLL.FuncionarioRelatorioFavoritoBLL.save(relFavorito);

                fillFavorito(relFavorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reloads the stored favourite for this user and report, deletes it by Ide, then passes a
        /// blank record so the Add button shows again.
        /// </summary>
        private void removeFavorito()
        {
            try
            {
                relFavorito = BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue());
                BLL.FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new Entity.FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Kept as the combo's string value and passed as is to the tax-class report.
        /// </summary>
        private void CbxUf_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            selUf = cbxUF.getStringValue();
        }

        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoRel();
        }

        /// <summary>
        /// Starts by collapsing every optional group and then shows those for the chosen type. For
        /// example, choosing the catalogue shows the price table, branch and four checkboxes, while
        /// operation, tax class and UF stay hidden. If the value matches neither report, everything
        /// stays collapsed and the favourite buttons are left as they were.
        /// </summary>
        private void fillTipoRel()
        {
            layGroupFilial.Visibility = layGroupOperacao.Visibility = llgClasseImposto.Visibility = layTabelaPreco.Visibility = layUF.Visibility = chkUmProdutoPorPagina.Visibility = chkNaoIncluirInativos.Visibility = chkNaoIncluirEstoqueNegativo.Visibility = chkNaoIncluirZerados.Visibility = Visibility.Collapsed;
            // Resets the catalogue checkboxes on every type change, so a switch never carries old
            // choices forward and their IsChecked always holds a value.
            chkNaoIncluirInativos.IsChecked = chkNaoIncluirEstoqueNegativo.IsChecked = chkNaoIncluirZerados.IsChecked = false;

            // Configurações para o relatorio Produtos por Classe de Imposto.
            if (cbTipo.getIntValue().Equals(Entity.Reports.MenuReportItem.ProdutosPorClasseImposto.Codigo))
            {
                layGroupFilial.Visibility = layGroupOperacao.Visibility = llgClasseImposto.Visibility = layUF.Visibility = Visibility.Visible;
                // Loads this user's favourite for the report so the Add or Remove button reflects
                // it.
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ProdutosPorClasseImposto.Codigo));
            }
            // Configurações para o relatorio Catalogo de Produto.
            else if (cbTipo.getIntValue().Equals(Entity.Reports.MenuReportItem.CatalogoProduto.Codigo))
            {
                layTabelaPreco.Visibility = layGroupFilial.Visibility = chkUmProdutoPorPagina.Visibility = chkNaoIncluirInativos.Visibility = chkNaoIncluirEstoqueNegativo.Visibility = chkNaoIncluirZerados.Visibility = Visibility.Visible;
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.CatalogoProduto.Codigo));
            }
        }

        /// <summary>
        /// A blank TabelaPreco is added first so that no price table can be chosen. Items are added
        /// one by one, then RefreshData updates the editor.
        /// </summary>
        private void fillCbTabela()
        {
            selTabelaPreco = BLL.TabelaPrecoBLL.listAll(false, false, true, true);

            cbTabela.Items.Add(new Entity.TabelaPreco());

            selTabelaPreco.ForEach(i => cbTabela.Items.Add(i));

            cbTabela.RefreshData();
        }

        #region [ Classe Imposto ]

        /// <summary>
        /// Modal tax-class search. Its result replaces selClasseImposto and fills the box and
        /// label.
        /// </summary>
        private void callClasseImpostoSearch(string start_filtro)
        { 
            using (ClasseImpostoSearchUI win = new ClasseImpostoSearchUI(start_filtro, false))
            {
                win.ShowDialog();
                selClasseImposto = win.selectedObject;
                fillClasseImposto();
            }
        }

        private void txtClasseImposto_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callClasseImpostoSearch(txtClasseImposto.getStringValue());
        }

        /// <summary>
        /// Clears the status bar, then looks up typed text with getByCodigo as an integer code.
        /// Empty text resets to a new ClasseImposto, which clears the filter.
        /// </summary>
        private void txtClasseImposto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtClasseImposto.getStringValue().isNotEmpty())
            {
                selClasseImposto = BLL.ClasseImpostoBLL.getByCodigo(txtClasseImposto.getIntValue());
            }
            else
                selClasseImposto = new ClasseImposto();
            fillClasseImposto();
        }

        private void searchClasseImposto_Click(object sender, RoutedEventArgs e)
        {
            callClasseImpostoSearch(txtClasseImposto.getStringValue());
        }

        /// <summary>
        /// Zero code shows a blank box, the same as the other fill methods.
        /// </summary>
        private void fillClasseImposto()
        {
            txtClasseImposto.EditValue = selClasseImposto.Codigo.isZero() ? string.Empty : selClasseImposto.Codigo.ToString();
            lblClasseImposto__Nome.Label = selClasseImposto.Nome;
        }
        #endregion

        /// <summary>
        /// Lets callers write to the status bar. Called with no argument, it clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

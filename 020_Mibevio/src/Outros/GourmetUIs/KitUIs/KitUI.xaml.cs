/*
 * A WPF window for building a kit: the user picks a product, then adds category rows with minimum
 * and maximum quantity and a value, and under each category the products that may be chosen.
 * listClassMerc is the in-memory model behind the master-detail grid, and the save, insert and
 * delete actions all act on it. Deleting a category or product only marks it Apagado and
 * renumbers, so saveForm still passes the removed rows to AdicionalBLL.saveAdicionaisForKit. A
 * single search parameter object is reconfigured before each product search, and closing the
 * window refreshes the parent view's grid.
 */
using DevExpress.Xpf.Core;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Entity.Parameter;
using Entity;
using Util.Extensions;
using static Entity.Classificacao_Mercadologica;
using static Entity.Configs.Produto_Search_Config;
using MibeVio.Estoque;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using static Entity.Adicional;
using System.Windows.Controls;

namespace MibeVio.Outros.GourmetUIs.KitUIs
{
    public partial class KitUI : ThemedWindow
    {
        #region VARIÁVEIS

        /// <summary>
        /// Parent view; win_Closed calls its updateGrid so the list reflects what was saved.
        /// </summary>
        private Kit_View formPai;
        /// <summary>
        /// The kit product being edited. Every save, validation and new additional refers to it.
        /// </summary>
        private Produto selObj = new Produto();
        private Produto selProdutoAdicional;
        /// <summary>
        /// Category currently loaded in the editor fields; it is replaced by a fresh instance after
        /// each insert or clear.
        /// </summary>
        private Classificacao_Mercadologica selClassMerc = new Classificacao_Mercadologica();
        /// <summary>
        /// Categories of the kit, each holding its additional products. Removed entries stay here
        /// with Apagado status; fillGridKit filters them out.
        /// </summary>
        private List<Classificacao_Mercadologica> listClassMerc = new List<Classificacao_Mercadologica>();
        private List<Adicional> composicaoKit = new List<Adicional>();
        /// <summary>
        /// Shared by both product searches: configBuscaKit is applied before the kit search and
        /// resetBuscaDefault before the additional search, so each search starts from its own
        /// settings.
        /// </summary>
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(isFilterMatriz: false);
        #endregion

        #region CONSTRUTORES
        /// <summary>
        /// Opens the window for a new kit. The product is then chosen through the code field or the
        /// search.
        /// </summary>
        public KitUI(Kit_View pai)
        {
            formPai = pai;
            initializeWindow(pai);
            this.txtCodProduto.Focus();
        }

        /// <summary>
        /// Opens an existing kit product. Its composition is loaded and the code field is locked,
        /// so the product cannot be swapped.
        /// </summary>
        public KitUI(Produto o, Kit_View pai)
        {
            formPai = pai;
            initializeWindow(pai);

            this.selObj = o;
            fillForm();

            this.txtCodProduto.IsEnabled = false;

        }

        #endregion

        #region FUNÇÕES

        /// <summary>
        /// InitializeComponent has to run first, because both constructors use named controls right
        /// after this. It then runs the session, bridge-mode and permission checks and logs the
        /// access.
        /// </summary>
        private void initializeWindow(UserControl pai)
        {
            InitializeComponent();

            App.valCurrentUserActive();
            BLL.CommonBLL.verifBlockedByModoBridge();

            BLL.PermissionValidatorBLL.valPermissao(Tela.Cadastrar_Kit);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Cadastrar_Kit.logAcessou(), Tela.Cadastrar_Kit);
        }

        /// <summary>
        /// Reloads the product header and then the grid; fillProduto may replace listClassMerc, so
        /// the grid has to be filled after it.
        /// </summary>
        private void fillForm()
        {
            fillProduto();

            fillGridKit();
        }

        /// <summary>
        /// Resets the form to a blank kit. The category list is cleared before fillForm, so the
        /// grid comes up empty, and the code field is unlocked again after fillGridKit.
        /// </summary>
        private void clearForm()
        {
            this.selObj = this.selProdutoAdicional = new Entity.Produto();
            this.selClassMerc = new Classificacao_Mercadologica();

            listClassMerc.Clear();


            fillClassMercadologica();
            fillForm();

            this.txtCodProduto.Text = string.Empty;
            this.lblProduto_Nome.Label = string.Empty;

            clearCadastroProduto_Adicional();

            this.txtCodProduto.IsEnabled = true;
            this.txtCodProduto.Focus();
        }

        /// <summary>
        /// Saves the whole composition. close=true closes the window on success, which also
        /// triggers win_Closed; close=false keeps the window open for more edits. Any failure,
        /// including the write-permission check, only shows its message in the status bar and
        /// leaves the window open.
        /// </summary>
        private void saveForm(bool close)
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Tela.Cadastrar_Kit, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                bStatus.Content = "Aguarde, salvando...";
                BLL.AdicionalBLL.saveAdicionaisForKit(this.selObj, listClassMerc);

                bStatus.Content = "Gravado com sucesso!";

                if (close)
                    this.Close();
            }
            catch (Exception e) { bStatus.Content = e.getExceptionMessage(); }
        }

        /// <summary>
        /// Expands every visible master row so the products under each category can be seen; called
        /// after each grid refresh.
        /// </summary>
        private void expandGrid()
        {
            for (int c = 0; c < gridKit.VisibleRowCount; c++)
                gridKit.ExpandMasterRow(c);
        }

        #endregion

        #region EVENTOS

        #region FLUXO_PRINCIPAL

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }

        private void btnNovo_Click(object sender, RoutedEventArgs e)
        {
            clearForm();

            this.txtCodProduto.IsEnabled = true;
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and stays, F5 clears the form, matching the two save
        /// buttons and Novo.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }
        private void win_Closed(object sender, System.EventArgs e)
        {
            if (formPai != null)
            {
                formPai.updateGrid();
            }
        }
        #endregion

        #region FORM_PRODUTO

        /// <summary>
        /// Loads the Kit-model additionals only when a product code exists. When getByProdutoForKit
        /// returns nothing, listClassMerc is left as it was rather than emptied.
        /// </summary>
        private void fillProduto()
        {
            if (this.selObj.Codigo.isNotEmpty())
                this.selObj.Adicionais = BLL.AdicionalBLL.listJoinByProdutoCodigo(this.selObj.Ide, MODELO_ADICIONAL.Kit);

            this.txtCodProduto.Text = this.selObj.Codigo.ToString();

            this.lblProduto_Nome.Label = this.selObj.Nome;

            composicaoKit = BLL.AdicionalBLL.getByProdutoForKit(this.selObj.Codigo);

            if (composicaoKit.Any())
                listClassMerc = BLL.AdicionalBLL.arrangeComposicaoKitForGrid(composicaoKit);
        }
        /// <summary>
        /// Any failure while searching or loading only shows its message in the status bar.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            bStatus.Content = string.Empty;

            try
            {
                ProdutoSearchUI campoBusca = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, WINDOWS_PROD_SEARCH.PADRAO);

                campoBusca.ShowDialog();

                // The kit is replaced by whatever the search dialog returns, and the form is
                // refilled from it.
                this.selObj = campoBusca.selectedObject;

                fillForm();
            }
            catch (Exception e) { bStatus.Content = e.getExceptionMessage(); }
        }

        /// <summary>
        /// Arrow Down in the code field opens the kit search, pre-filtered by the typed text.
        /// </summary>
        private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
            {
                superBuscaProdutoParameter.configBuscaKit();
                callSearchProduto(txtCodProduto.Text);
            }
        }

        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The IsEnabled check keeps the product from being reloaded once the field is
                // locked, which happens in edit mode or once any category exists.
                if (!string.IsNullOrEmpty(txtCodProduto.Text) && txtCodProduto.IsEnabled)
                {

                    selObj = BLL.ProdutoBLL.get(txtCodProduto.DisplayText);
                    // A couvert product is refused. The form is reset to an empty product first
                    // and then the exception is thrown, so its message lands in the status bar.
                    if (this.selObj.Produto_Couvert)
                    {
                        selObj = new Produto();
                        this.fillForm();
                        throw new ExceptionFP("Produtos marcados para couvert não podem ter adicionais");
                    }

                    fillForm();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            superBuscaProdutoParameter.configBuscaKit();
            callSearchProduto(txtCodProduto.Text);
        }

        /// <summary>
        /// A product created in the dialog becomes the kit only when ShowDialog returns true.
        /// </summary>
        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI campoProduto = new ProdutoUI())
                {
                    bool isOpen = campoProduto.ShowDialog().Value;

                    if (isOpen)
                    {
                        this.selObj = campoProduto.obj;

                        fillForm();
                    }
                }
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }
        #endregion

        #region FORM_CLASSMERCADOLOGICA
        /// <summary>
        /// Validation runs in order and throws at the first failure. For example, max 5 with min 2
        /// passes, max 2 with min 3 fails, and max 0 fails. A value of 0 is accepted unless the kit
        /// has DesagruparKitVenda set.
        /// </summary>
        private void validInserirClassMercadologica()
        {
            if (this.selObj.Codigo.isEmpty() || !this.selObj.UtilizaKit)
                throw new ExceptionFP("Selecione um produto do tipo kit antes de inserir a classificação");

            if (this.selClassMerc.Ide.isEmpty())
                throw new ExceptionFP("Selecione uma classificação válida");

            if (this.txtQtdeMaxima.getIntValue().isLessThanEqualToZero() || this.txtQtdeMaxima.HasValidationError)
                throw new ExceptionFP("Quantidade máxima para a classificação deve ser maior que zero");

            if (this.txtQtdeMinima.getIntValue().isLessThanZero() || this.txtQtdeMinima.HasValidationError)
                throw new ExceptionFP("Quantidade mínima não pode ser menor que zero");

            if (txtQtdeMaxima.getIntValue() < txtQtdeMinima.getIntValue())
                throw new ExceptionFP("Quantidade mínima deve ser menor que a quantidade máxima");

            if (txtValorTotal.getDecimalValue().isLessThanZero() || txtValorTotal.HasValidationError)
                throw new ExceptionFP("Insira um valor válido pra classificação");

            if (txtValorTotal.getDecimalValue().isLessThanEqualToZero() && selObj.DesagruparKitVenda)
                throw new ExceptionFP("Valor deve ser maior que 0 (zero)");
        }

        /// <summary>
        /// Requires exactly one selected row; selecting none or several both fail.
        /// </summary>
        private void validSelectedClassMerc()
        {
            if (this.tblViewClassMerc.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione uma classificação");
        }

        /// <summary>
        /// A soft delete: the category and its products are marked Apagado and their product order
        /// is set to 0. The remaining categories are then renumbered and the grid is refilled.
        /// </summary>
        private void callDeleteClassificacao(Guid ide)
        {
            validSelectedClassificacao();
            Classificacao_Mercadologica classificacao = listClassMerc.Find(i => i.Ide.Equals(ide));
            classificacao.Status = Util.Enumerators.Registro.Status.Apagado.toInt();
            classificacao.Adicionais.ForEach(i =>
            {
                i.Ordem = 0;
                i.Status = classificacao.Status;
            });

            BLL.AdicionalBLL.recalculeOrdemClassificacoes(listClassMerc);
            fillGridKit();
        }

        /// <summary>
        /// Validation errors propagate to btnInserirClassMerc_Click, which shows them. On success
        /// the editor is reset so the next insert starts from an empty category.
        /// </summary>
        private void callInserirClassMercadologica()
        {
            bStatus.resetContent();

            validInserirClassMercadologica();
            BLL.Classificacao_MercadologicaBLL.inserirClassificacaoMercadologica(listClassMerc, this.selClassMerc, this.txtQtdeMaxima.getIntValue(), this.txtQtdeMinima.getIntValue(), this.txtValorTotal.getDecimalValue());
            this.selClassMerc = new Classificacao_Mercadologica();

            fillGridKit();
            expandGrid();
            clearClassMercadologica();
        }

        /// <summary>
        /// Switches to the first tab and shows the category path, quantities and value of
        /// selClassMerc.
        /// </summary>
        private void fillClassMercadologica()
        {
            this.tabKit.SelectedIndex = 0;

            this.lblC_Mercadologica.Label = montaNomeC_Mercadologica(this.selClassMerc);

            this.txtQtdeMinima.EditValue = this.selClassMerc.QtdeMin;
            this.txtQtdeMaxima.EditValue = this.selClassMerc.QtdeMax;
            this.txtValorTotal.EditValue = this.selClassMerc.Valor;
        }

        private void callSearchClassMercadologica()
        {
            try
            {
                Classificacao_Mercadologica_SearchUI campoBusca = new Classificacao_Mercadologica_SearchUI(string.Empty, false);

                campoBusca.ShowDialog();

                // The chosen category starts with an empty product list, because products are
                // added later through callAddProdutoAdicional.
                this.selClassMerc = campoBusca.selectedObject;
                this.selClassMerc.Adicionais = new List<Adicional>();

                fillClassMercadologica();
            }
            catch (Exception) { throw; }
        }

        private void clearClassMercadologica()
        {
            this.selClassMerc = new Classificacao_Mercadologica();

            fillClassMercadologica();

            // Runs after fillClassMercadologica so the three editors end up blank instead of
            // showing the empty object's values.
            this.txtQtdeMinima.EditValue = this.txtQtdeMaxima.EditValue = string.Empty;
            this.txtValorTotal.EditValue = string.Empty;
        }

        /// <summary>
        /// Finds the category by its Ordem, falling back to an empty one. ordem_adc 0 marks every
        /// non-removed product in it Apagado; any other number removes only the product with that
        /// Ordem. For example, (2, 0) clears all products of category 2, and (2, 3) removes its
        /// third product. The remaining products are renumbered afterwards.
        /// </summary>
        private void callDeleteAdicional(int ordem_class, int ordem_adc)
        {
            Classificacao_Mercadologica classificacao = listClassMerc.Where(i => i.Ordem.Equals(ordem_class)).FirstOrDefault() ?? new Classificacao_Mercadologica();
            List<Adicional> adicionalList = classificacao.AdicionaisNaoApagados;

            if (ordem_adc.Equals(0))
            {
                foreach (Adicional adicional in adicionalList)
                {
                    adicional.Ordem = 0;
                    adicional.Status = Util.Enumerators.Registro.Status.Apagado.toInt();
                }
            }
            else
            {
                Adicional adicional = adicionalList.Where(i => i.Ordem.Equals(ordem_adc)).FirstOrDefault();
                if (adicional != null)
                {
                    {
                        adicional.Ordem = 0;
                        adicional.Status = Util.Enumerators.Registro.Status.Apagado.toInt();
                    }
                }
            }

            classificacao.recalculeOrdemAdicionais();

            fillGridKit();
        }
        /// <summary>
        /// Builds the path "Classe &gt; Subclasse &gt; Grupo &gt; Familia" and stops at the first
        /// empty level. For example, with Subclasse "B" and an empty Grupo it returns "A &gt; B",
        /// and Familia is ignored even when it is set.
        /// </summary>
        private string montaNomeC_Mercadologica(Classificacao_Mercadologica obj)
        {
            string fullNameC_Mercadologica = obj.Classe.Nome;

            if (!string.IsNullOrEmpty(obj.Subclasse.Nome))
            {
                fullNameC_Mercadologica += " > " + obj.Subclasse.Nome;

                if (!string.IsNullOrEmpty(obj.Grupo.Nome))
                {
                    fullNameC_Mercadologica += " > " + obj.Grupo.Nome;

                    if (!string.IsNullOrEmpty(obj.Familia.Nome))
                        fullNameC_Mercadologica += " > " + obj.Familia.Nome;
                }
            }

            return fullNameC_Mercadologica;
        }
        private void gridKit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete removes the category whose Ide is read from the current row;
                // callDeleteClassificacao then requires exactly one selected row.
                if (Key.Delete == e.Key)
                {
                    int[] gridHandles = this.gridKit.GetSelectedRowHandles();

                    if (gridHandles.Any())
                    {
                        Guid ide = this.gridKit.getValueFromRow<Guid>(tblViewClassMerc, "Ide");
                        callDeleteClassificacao(ide);
                    }
                    else
                        throw new Exception("Selecione um registro de classificação mercadológica");
                }


                if (Key.F5 == e.Key)
                {
                    clearForm();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Loads the double-clicked category back into the editor fields. A row without an Ide is
        /// ignored, and an Ide not found in listClassMerc yields an empty category.
        /// </summary>
        private void tblViewClassMerc_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                validSelectedClassMerc();

                Guid ideClass = this.gridKit.getValueFromRow<Guid>(tblViewClassMerc, "Ide");

                if (!ideClass.Equals(Guid.Empty))
                {
                    this.selClassMerc = listClassMerc.FirstOrDefault(i => i.Ide.Equals(ideClass)) ?? new Classificacao_Mercadologica();
                    fillClassMercadologica();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnInserirClassMerc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callInserirClassMercadologica();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void btnLimparClassMerc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                clearClassMercadologica();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        private void searchC_Mercadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassMercadologica();
        }

        private void newC_Mercadologica_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Classificacao_MercadologicaUI classMercadologica = new Classificacao_MercadologicaUI();

                // The dialog sets no DialogResult, so obj is taken only when it was saved.
                bool isOpen = classMercadologica.ShowDialog().Value;
                // An empty Ide means nothing was saved, so the current selection is kept.
                if (classMercadologica.obj.Ide.Equals(Guid.Empty))
                    return;

                this.selClassMerc = classMercadologica.obj;
                fillClassMercadologica();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        #endregion

        #region FORM_PRODUTO_ADICIONAL
        /// <summary>
        /// Same single-row rule as validSelectedClassMerc, but it throws ExceptionFP with its own
        /// message.
        /// </summary>
        private void validSelectedClassificacao()
        {
            if (this.tblViewClassMerc.Grid.GetSelectedRowHandles().Length != 1)
                throw new ExceptionFP("Selecione um registro.");
        }

        /// <summary>
        /// Checks run in order and throw at the first failure: the product must be of type Normal,
        /// have a code, belong to a category already in the kit, and must not be a kit, a
        /// manufactured item or inactive.
        /// </summary>
        private void validaAddProduto_Adicional()
        {
            bStatus.Content = string.Empty;

            if (!selProdutoAdicional.Tipo.Equals(Entity.Produto.TIPO.Normal.toStringDescription()))
                throw new ExceptionFP("Somente produtos do tipo Normal podem fazer parte de um kit");

            if (selProdutoAdicional.Codigo.isEmpty())
                throw new ExceptionFP("Informe um produto para o kit");

            // The product's own category must already be in the kit; a category that was removed
            // does not count.
            if (!listClassMerc.Any(i => i.Ide.Equals(selProdutoAdicional.Classificacao_Mercadologica__Ide) && i.Status.isNotApagado()))
                throw new ExceptionFP("O produto não está relacionado à nenhuma das classificações inseridas no kit");
            if (selProdutoAdicional.UtilizaKit)
                throw new ExceptionFP("Não é possível inserir um kit como composição");
            if (selProdutoAdicional.Fabricado)
                throw new ExceptionFP("Não é possível inserir um item fabricado como composição");
            if (selProdutoAdicional.Inativo)
                throw new ExceptionFP("Não é possível incluir um produto inativo.");
        }

        /// <summary>
        /// Adds the selected product under its category, or updates it if it is already there.
        /// </summary>
        private void callAddProdutoAdicional()
        {
            try
            {
                validaAddProduto_Adicional();

                // A removed category is skipped even when its Ide matches; if only removed ones
                // match, validaAddProduto_Adicional has already refused the product.
                Classificacao_Mercadologica classMercadologica = listClassMerc.Where(i => i.Ide.Equals(selProdutoAdicional.Classificacao_Mercadologica__Ide) && !i.Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt())).FirstOrDefault() ?? new Classificacao_Mercadologica();
                // The lookup also matches products that were removed earlier. A removed product
                // has Ordem 0, so it gets the next order number and is set back to Ativo, which
                // restores it instead of adding a duplicate.
                Adicional adicional = classMercadologica.Adicionais.Where(i => i.Adicional__Codigo.Equals(selProdutoAdicional.Codigo)).FirstOrDefault() ?? new Adicional();

                adicional.Ordem = adicional.Ordem.isZero() ? classMercadologica.getNextOrdemParaAdicional() : adicional.Ordem;
                adicional.Produto = this.selObj;
                adicional.ClassificacaoMercadologica = this.selProdutoAdicional.Classificacao_Mercadologica;
                adicional.ProdutoAdicional = this.selProdutoAdicional;
                adicional.SolicitarObservacao = this.chkSolicitar_Observacao.IsChecked.Value;
                adicional.SolicitarQtde = false;
                // The product takes the category's quantity limits and value at the time it is
                // added; later changes to the category are not copied here.
                adicional.QtdeMin = classMercadologica.QtdeMin;
                adicional.QtdeMax = classMercadologica.QtdeMax;
                adicional.Valor = classMercadologica.Valor;
                adicional.TipoAdc = MODELO_ADICIONAL.Kit.toInt();
                adicional.Status = Util.Enumerators.Registro.Status.Ativo.toInt();

                // Only a new Adicional is appended; an existing one was updated in place above.
                if (!classMercadologica.Adicionais.Any(i => i.Adicional__Codigo.Equals(selProdutoAdicional.Codigo)))
                    classMercadologica.Adicionais.Add(adicional);

                classMercadologica.Adicionais.OrderBy(i => i.Ordem);

                fillGridKit();

                // Focus moves to the last product row; the fields are then cleared and focus
                // returns to the code field for the next product.
                tblViewAdicional.MoveLastRow();

                expandGrid();

                clearCadastroProduto_Adicional();
                this.txtCodAdicional.Focus();
            }
            catch (Exception e) { this.bStatus.Content = e.getExceptionMessage(); }
        }

        private void fillGridKit()
        {
            try
            {
                // Only categories that are not Apagado are shown, ordered by Ordem.
                this.gridKit.ItemsSource = listClassMerc.Where(i => i.Status.isNotApagado()).OrderBy(i => i.Ordem);

                // The kit product is locked once any category exists, removed ones included.
                if (listClassMerc.Any()) this.txtCodProduto.IsEnabled = false;

                this.gridKit.RefreshData();
                expandGrid();
            }
            catch (Exception e) { this.bStatus.Content = e.getExceptionMessage(); }
        }

        private void fillProduto_Adicional()
        {
            this.txtCodAdicional.Text = selProdutoAdicional.Codigo;
            this.lblAdicional_Nome.Label = selProdutoAdicional.Nome;
        }
        /// <summary>
        /// Always restricts the search to Normal products; both callers reset the shared parameter
        /// first so the kit settings do not carry over.
        /// </summary>
        private void callSearchProduto_Adicional(string start_filtro)
        {
            bStatus.Content = string.Empty;

            superBuscaProdutoParameter.TipoProduto = Entity.Produto.TIPO.Normal;

            ProdutoSearchUI campoBusca = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, WINDOWS_PROD_SEARCH.PADRAO);

            campoBusca.ShowDialog();

            selProdutoAdicional = campoBusca.selectedObject;

            fillProduto_Adicional();
        }
        private void clearCadastroProduto_Adicional()
        {
            this.txtCodAdicional.Text = string.Empty;
            this.lblAdicional_Nome.Label = string.Empty;
            chkSolicitar_Observacao.IsChecked = false;
        }

        /// <summary>
        /// The popup returns the category row and product row; a product row of 0 means the whole
        /// category's products, as handled by callDeleteAdicional.
        /// </summary>
        private void btnRemoverAdicional_Click(object sender, RoutedEventArgs e)
        {
            KitUI_PopupRemove popRemove = new KitUI_PopupRemove();

            if (popRemove.ShowDialog().Value)
            {
                callDeleteAdicional(popRemove.ClassificacaoLinha, popRemove.AdicionalLinha);
            }
        }

        /// <summary>
        /// Arrow Down in the additional code field opens the product search, pre-filtered by the
        /// typed text.
        /// </summary>
        private void txtCodAdicional_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
            {
                superBuscaProdutoParameter.resetBuscaDefault();
                callSearchProduto_Adicional(txtCodAdicional.Text);
            }
        }

        private void searchAdicional_Click(object sender, RoutedEventArgs e)
        {
            superBuscaProdutoParameter.resetBuscaDefault();
            callSearchProduto_Adicional(txtCodAdicional.Text);
        }

        /// <summary>
        /// Looks up the product again every time the field loses focus, whatever its text is, and
        /// shows its code and name.
        /// </summary>
        private void txtCodAdicional_LostFocus(object sender, RoutedEventArgs e)
        {
            selProdutoAdicional = BLL.ProdutoBLL.get(this.txtCodAdicional.getStringValue());
            fillProduto_Adicional();
        }

        private void btnInserirAdicional_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callAddProdutoAdicional();
            }
            catch (Exception) { throw; }
        }

        #endregion

        #endregion
    }
}

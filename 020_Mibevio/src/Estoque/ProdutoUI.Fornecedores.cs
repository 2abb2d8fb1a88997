/*
 * Drives several areas of the product window: opening the detail window for a selected stock
 * movement, choosing a branch and a print area by code or through search dialogs, keeping the
 * product's supplier links, and keeping its related products. Supplier links live in the in-memory
 * listFornecedores. The grid shows them through a filter that hides entries with Status -1, so
 * deleting one only marks it. Related products live on obj.Relacionados and are changed through
 * obj's own methods, then redrawn by fillListRelacionados. Most handlers catch exceptions and show
 * the message in bStatus; some send non-ExceptionFP errors to a message box.
 */
using BLL;
using DevExpress.Xpf.Grid;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.Contagem_EstoqueUIs;
using MibeVio.Estoque.EntradaUIs;
using MibeVio.Estoque.IndustriaUIs;
using MibeVio.Estoque.TransferenciaUIs;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using NotaAjusteComplementarUI = MibeVio.Comercial.SaidaUIs.NotaAjusteComplementarUI;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI : DevExpress.Xpf.Ribbon.DXRibbonWindow, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the window that matches the movement selected in gcMovimento. Kinds are tried in a
        /// fixed order: transfer, stock count, industry or production, then the kinds that need the
        /// full movement record. Every failure, including a kind with no detail window, ends up as
        /// text in bStatus rather than a dialog.
        /// </summary>
        private void callDetailHistorico()
        {
            try
            {
                this.validSelectedRow("MOV");

                Movimento_ProdutoWrapper row = gcMovimento.getSelectedItem<Movimento_ProdutoWrapper>();
                // Transfer, count and production movements open from records fetched by the
                // movement's ids, and they skip the branch check applied below.
                if (row.Movimento.isTransferencia())
                {
                    TransferenciaUI form = new TransferenciaUI(TransferenciaBLL.get(row.Movimento.Transferencia__Ide));
                    form.Show();
                }
                else if (row.Movimento.isContagem())
                {
                    Contagem_EstoqueUI form = new Contagem_EstoqueUI(MovimentoBLL.getMovimentoByContagemEstoque(row.Movimento.Ide));
                    form.Show();
                }
                else if (row.Movimento.isIndustria() || row.Movimento.isProducao())
                {
                    Ordem_ProducaoUI form = new Ordem_ProducaoUI(ProducaoBLL.getByMovimento(row.Movimento.Ide));
                    form.Show();
                }
                else
                {
                    // Reloads the movement by Ide instead of using the grid wrapper's copy. It is
                    // rejected when its branch code differs from the logged-in branch's code.
                    Movimento m = MovimentoBLL.get(row.Movimento.Ide);
                    if (m.Filial.Codigo.isNotEquals(Login.get.Filial.Codigo)) throw new ExceptionFP("Movimento não pertence a essa filial");

                    if (m.isSaida())
                    {
                        // The sale config flag decides whether item prices are rechecked before
                        // the sale window opens. When the call returns true, the user is told the
                        // items were recalculated because the price validity date passed.
                        if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(m, BLL.Configs.Saida_ConfigBLL.get().Recalcular_Produtos_Movimento))
                            MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");

                        SaidaUI form = new SaidaUI(m, false);
                        form.Show();
                    }
                    else if (m.isOrdemServico())
                    {
                        // Same price recheck as for sales, but it is driven by the service order
                        // config flag.
                        if (MovimentoBLL.checkAndRecalculaProdutoInMovimento(m, BLL.Configs.OrdemServicoConfigBLL.get().RecalcularProdutosMovimento))
                            MessageBox.Show("Itens foram recalculados pois ultrapassou a data de validade dos preços.");

                        OrdemServicoUI form = new OrdemServicoUI(m);
                        form.Show();
                    }
                    else if (m.isEntrada())
                    {
                        EntradaUI form = new EntradaUI(m, false);
                        form.Show();
                    }
                    else if (m.isAjusteOuComplementarEntrada())
                    {
                        // Entry and exit adjustment or complementary notes share one window. Only
                        // the operation type passed in tells them apart.
                        NotaAjusteComplementarUI form = new NotaAjusteComplementarUI(m, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada);
                        form.Show();
                    }
                    else if (m.isAjusteOuComplementarSaida())
                    {
                        NotaAjusteComplementarUI form = new NotaAjusteComplementarUI(m, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida);
                        form.Show();
                    }
                    else throw new ExceptionFP("Movimento não possui detalhamento");
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        #region Codigo Filial
        /// <summary>
        /// Shows the branch search modally. The dialog result is not checked: selFilial is taken
        /// from filialSelected in every case, then fillFilial redraws the code box and name label.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            try
            {
                using (Configuracoes.FilialUI_Search ui = new MibeVio.Configuracoes.FilialUI_Search(start_filtro))
                {
                    var nullable = ui.ShowDialog();
                    selFilial = ui.filialSelected;
                    fillFilial();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// The Down arrow opens the branch search, pre-filtered with whatever is typed in the box.
        /// </summary>
        private void txtFilial_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        { if (e.Key.Equals(System.Windows.Input.Key.Down)) callFilialSearch(txtFilial.Text); }
        /// <summary>
        /// Clears the status text, then resolves the typed code. For "12", FilialBLL.get(12, false)
        /// is used. For empty or non-numeric text such as "abc", selFilial becomes a new Filial,
        /// which fillFilial shows as a blank box.
        /// </summary>
        private void txtFilial_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtFilial.Text) && int.TryParse(txtFilial.Text, out int x))
                selFilial = FilialBLL.get((int.Parse(txtFilial.Text)), false);
            else selFilial = new Filial();
            fillFilial();
        }
        private void searchFilial_Click(object sender, System.Windows.RoutedEventArgs e) { callFilialSearch(txtFilial.Text); }

        private void fillFilial()
        {
            // A zero code is shown as empty text, so an unset branch leaves the box blank instead
            // of showing "0".
            txtFilial.Text = ((selFilial.Codigo.isZero()) ? string.Empty : selFilial.Codigo.ToString());
            lblFilial__Nome.Label = (selFilial.Nome);
        }
        #endregion

        #region Area Impressao
        private void txtAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        { if (e.Key == Key.Down) callSearchAreaImpressao(txtArea_Impressao.Text); }
        /// <summary>
        /// Same resolution rule as the branch box, written inline. A numeric code loads the print
        /// area and a returned code of 0 blanks the box. Anything else resets selArea_Impressao and
        /// clears both the box and the label.
        /// </summary>
        private void txtAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtArea_Impressao.Text) && int.TryParse(txtArea_Impressao.Text, out int x))
            {
                selArea_Impressao = Area_ImpressaoBLL.get(int.Parse(txtArea_Impressao.Text));

                txtArea_Impressao.Text = selArea_Impressao.Codigo == 0 ? string.Empty : selArea_Impressao.Codigo.ToString();
                lblArea_Impressao__Nome.Label = (selArea_Impressao.Nome);
            }
            else
            {
                selArea_Impressao = new Entity.Area_Impressao();
                txtArea_Impressao.Text = string.Empty;
                lblArea_Impressao__Nome.Label = string.Empty;
            }
        }
        /// <summary>
        /// The search button always opens with an empty filter, unlike the Down key, which passes
        /// the typed text.
        /// </summary>
        private void searchAreaImpressao_Click(object sender, RoutedEventArgs e)
        { callSearchAreaImpressao(string.Empty); }

        /// <summary>
        /// Opens the print area form in the mode selected by true and takes its selObject. Here the
        /// code is written as is, without the zero-to-blank rule used on lost focus.
        /// </summary>
        private void newAreaImpressao_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                using (Outros.GourmetUIs.Area_ImpressaoUIs.Area_ImpressaoUI ui = new Outros.GourmetUIs.Area_ImpressaoUIs.Area_ImpressaoUI(true))
                {
                    var nullable = ui.ShowDialog();
                    selArea_Impressao = ui.selObject;
                    txtArea_Impressao.Text = selArea_Impressao.Codigo.ToString();
                    lblArea_Impressao__Nome.Label = (selArea_Impressao.Nome);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Shows the print area search modally and takes selectedObject without looking at the
        /// dialog result. Code and name are then written straight to the box and label.
        /// </summary>
        private void callSearchAreaImpressao(string start_filtro)
        {
            try
            {
                using (Outros.GourmetUIs.Area_ImpressaoUIs.Area_Impressao_SearchUI ui = new Outros.GourmetUIs.Area_ImpressaoUIs.Area_Impressao_SearchUI(start_filtro))
                {
                    var nullable = ui.ShowDialog();
                    selArea_Impressao = ui.selectedObject;
                    txtArea_Impressao.Text = selArea_Impressao.Codigo.ToString();
                    lblArea_Impressao__Nome.Label = (selArea_Impressao.Nome);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        #endregion

        #region Fornecedores

        /// <summary>
        /// Rules for a supplier link, each throwing ExceptionFP. The product must already be saved,
        /// which is read from txtCodigo being disabled and non-empty. The link must carry a product
        /// code, and the supplier Ide must not be Guid.Empty.
        /// </summary>
        private void validProdutoFornecedor(Produto_Fornecedores o)
        {
            if (txtCodigo.IsEnabled || txtCodigo.Text.isEmpty()) throw new ExceptionFP("Salve o produto antes.");
            if (o.Produto__Codigo == string.Empty) throw new ExceptionFP("Código do produto obrigatório.");
            if (o.Cli_For.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Fornecedor obrigatório.");
        }

        /// <summary>
        /// Reloads the supplier from the typed code and refuses products that are grades. It then
        /// edits the active entry for that supplier or builds a new one, validates it and redraws
        /// the grid from memory.
        /// </summary>
        private void addProdutoFornecedor()
        {
            getFornecedor();
            if (obj.isGrade()) throw new ExceptionFP("Não é possível alterar itens de grade, apenas removê-los");

            // Only active entries are matched, so a supplier whose link was marked deleted gets a
            // new entry. If two active entries share the supplier, SingleOrDefault throws
            // InvalidOperationException.
            Produto_Fornecedores prod = listFornecedores.SingleOrDefault(i => i.Cli_For.Ide.Equals(selFornecedor.Ide) && i.isAtivo()) ?? new Produto_Fornecedores();
            prod.Produto = obj;
            prod.Cli_For = selFornecedor;
            prod.Codigo_Fornecedor = txtCodigoProduto.getStringValue();
            prod.NomeProdutoNoFornecedor = txtNomeFornecedor.getStringValue();
            prod.Caixa_Com = txtCaixasCom.getDecimalValue();
            prod.Status = Util.Enumerators.Registro.Status.Active.toInt();

            validProdutoFornecedor(prod);
            bStatus.resetContent();

            // Only a new entry has an empty Ide. It gets a fresh Guid and is appended once; an
            // existing entry was changed in place and stays where it is.
            if (prod.Ide.isEmpty())
            {
                prod.Ide = Guid.NewGuid();
                listFornecedores.Add(prod);
            }
            clearFornecedoresForm();
            // Passing false redraws from listFornecedores without reloading from the database, so
            // the change stays in memory.
            updateGridFornecedores(false);
        }

        /// <summary>
        /// Checks write permission on the product screen, then marks the selected entry with Status
        /// -1. The entry stays in listFornecedores; only the grid filter hides it.
        /// </summary>
        private void delProdutoFornecedor()
        {
            this.validSelectedRow("FND");
            bStatus.Content = string.Empty;
            PermissionValidatorBLL.valPermissao(Entity.Tela.Produto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            Guid ide = gridFornecedores.getValueFromRow<Guid>(tableviewFornecedor, "Ide");
            // Single throws when the row's Ide is not in the list.
            Produto_Fornecedores prod = listFornecedores.Single(i => i.Ide.Equals(ide));

            if (prod != null)
            {
                prod.Status = -1;
                bStatus.Content = "Fornecedor excluído.";
            }

            updateGridFornecedores(false);
        }

        /// <summary>
        /// Loads the selected supplier link into the form and keeps it in objFornecedor. The
        /// supplier box is then locked, so only product code, name and box quantity can change.
        /// Saving goes back through addProdutoFornecedor, which finds the same entry again by
        /// supplier Ide. ExceptionFP goes to the status bar; other errors go to a message box.
        /// </summary>
        private void callEdit()
        {
            try
            {
                this.validSelectedRow("FND");
                bStatus.Content = string.Empty;
                PermissionValidatorBLL.valPermissao(Entity.Tela.Produto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                Guid ideForn = gridFornecedores.getValueFromRow<Guid>(tableviewFornecedor, "Ide");
                fillFormFornecedores(ideForn);
                objFornecedor = listFornecedores.FirstOrDefault(i => i.Ide.Equals(ideForn));

                txtFornecedor.IsEnabled = false;
                updateGridFornecedores(false);
                txtCodigoProduto.Focus();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        /// <summary>
        /// Loads the supplier whose code is the numeric value of txtFornecedor.
        /// </summary>
        private void getFornecedor() { selFornecedor = Cli_ForBLL.get(txtFornecedor.getLongValue()); }

        /// <summary>
        /// search is true when a dialog has just set selFornecedor, so the box text is not read
        /// back over it. A supplier with code 0 leaves the box blank.
        /// </summary>
        private void fillFornecedor(bool search = false)
        {
            if (!search) getFornecedor();

            txtFornecedor.Text = (selFornecedor.Codigo.ToString());
            this.lblFornecedor__Nome.Label = ((object)selFornecedor.Nome);
            if (selFornecedor.Codigo == 0L)
                txtFornecedor.Text = (string.Empty);

            // The lookup ignores Status, so a supplier already in the list, deleted or not, locks
            // the supplier box. It also pre-fills the product code and name from that entry.
            var fornItem = listFornecedores.FirstOrDefault(i => i.Cli_For.Ide.Equals(selFornecedor.Ide));
            if (fornItem != null)
            {
                txtFornecedor.IsEnabled = false;
                txtCodigoProduto.Text = (fornItem.Codigo_Fornecedor);
                txtNomeFornecedor.Text = (fornItem.NomeProdutoNoFornecedor);
            }
        }

        /// <summary>
        /// The search is limited to the Cli_For.TIPO.FornPro type. Its selection is applied through
        /// fillFornecedor(true), so the box is not re-read.
        /// </summary>
        private void callSearchFornecedor(string start_filtro)
        {
            try
            {
                using (CRM.Cliente_SearchUI ui = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FornPro, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
                {
                    var nullable = ui.ShowDialog();
                    selFornecedor = ui.selectedObject;
                    fillFornecedor(true);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Opens the client form in the mode selected by true and takes its selectedObject as the
        /// supplier, as the search path does.
        /// </summary>
        private void newFornecedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CRM.ClienteUI ui = new CRM.ClienteUI(true))
                {
                    var nullable = ui.ShowDialog();
                    selFornecedor = ui.selectedObject;
                    fillFornecedor(true);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        private void searchFornecedor_Click(object sender, RoutedEventArgs e) { callSearchFornecedor(txtFornecedor.Text); }
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e) { fillFornecedor(); }
        private void txtFornecedor_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        { if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchFornecedor(txtFornecedor.Text); }

        /// <summary>
        /// Resets the edit state after an add: new objFornecedor, supplier box unlocked, text
        /// fields cleared and box quantity set to 0.
        /// </summary>
        private void clearFornecedoresForm()
        {
            objFornecedor = new Produto_Fornecedores();
            txtFornecedor.IsEnabled = true;
            txtCodigoProduto.Clear();
            txtNomeFornecedor.Clear();
            txtFornecedor.Clear();
            lblFornecedor__Nome.Label = (string.Empty);
            txtCaixasCom.EditValue = 0.0M;
        }

        /// <summary>
        /// Single throws if no entry has this Ide.
        /// </summary>
        private void fillFormFornecedores(Guid ide)
        {
            var objForn = listFornecedores.Single(i => i.Ide == ide);
            txtFornecedor.EditValue = objForn.Cli_For__Codigo.ToString();
            txtCodigoProduto.EditValue = objForn.Codigo_Fornecedor;
            txtNomeFornecedor.EditValue = objForn.NomeProdutoNoFornecedor;

            // getFornecedor reads txtFornecedor, so the supplier code must be written to it first.
            getFornecedor();
            lblFornecedor__Nome.Label = (selFornecedor.Nome);

            txtCaixasCom.EditValue = objForn.Caixa_Com;
        }

        /// <summary>
        /// Moves focus to the supplier box before adding. ExceptionFP messages go to the status bar
        /// and all other errors go to a dialog, both using Message only.
        /// </summary>
        private void btnInserirFornecedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtFornecedor.Focus();
                addProdutoFornecedor();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.Message; }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void tableviewFornecedor_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        { callEdit(); }

        /// <summary>
        /// insert=true replaces listFornecedores with the database list for obj; false keeps the
        /// in-memory edits. ItemsSource is a deferred Where over that list that leaves out Status
        /// -1 entries.
        /// </summary>
        private void getGridFornecedoresSource(bool insert)
        {
            if (insert) listFornecedores = Produto_FornecedoresBLL.list(obj);
            gridFornecedores.ItemsSource = listFornecedores.Where(i => i.Status != -1);
            this.gridFornecedores.RefreshData();
            gridFornecedores.ShowLoadingPanel = false;
        }

        /// <summary>
        /// The default insert=true reloads from the database. The add, delete and edit paths pass
        /// false to keep unsaved changes.
        /// </summary>
        private void updateGridFornecedores(bool insert = true)
        {
            try
            {
                gridFornecedores.ShowLoadingPanel = true;
                getGridFornecedoresSource(insert);
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        /// <summary>
        /// The Delete key marks the selected supplier link as deleted. Validation messages go to
        /// the status bar and other errors go to a titled dialog.
        /// </summary>
        private void gridFornecedores_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try { delProdutoFornecedor(); }
                catch (ExceptionFP ex) { bStatus.Content = ex.Message; }
                catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage(), "Erro"); }
            }
        }
        #endregion

        #region Produto Relacionado
        private void searchProduto_Relacionado_Click(object sender, RoutedEventArgs e)
        { callSearchProdutoRelacionado(txtProduto_Relacionado.Text); }

        /// <summary>
        /// Enter first resolves the typed code as leaving the box would, then adds it. This way the
        /// product added is the one matching the text.
        /// </summary>
        private void txtProduto_Relacionado_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchProdutoRelacionado(txtProduto_Relacionado.Text);
            else if (e.Key == Key.Return)
            {
                txtProduto_Relacionado_LostFocus(sender, e);
                confirmOKRelacionado();
            }
        }

        /// <summary>
        /// Acts only when the dialog returns true. A list result is added in bulk; a single result
        /// is placed in the entry fields for confirmation.
        /// </summary>
        private void callSearchProdutoRelacionado(string produtoRelacionado)
        {
            try
            {
                using (var ui = new ProdutoSearchUI(produtoRelacionado, superBuscaProdutoParameter))
                {
                    if (ui.ShowDialog().Value)
                    {
                        if (ui.retornouLista) callAdicionarTodosRelacionados(ui.produtosSelecionados);
                        else
                        {
                            this.selProdutoRelacionado = ui.selectedObject;
                            fillProdutoRelacionado();
                        }
                    }
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// For each chosen product, loads its related items with prices and adds or updates it on
        /// obj, with the splash showing progress. The loop stops at the first exception, and
        /// products added before it stay on obj. The finally block hides the splash, redraws the
        /// grid, clears the entry and refocuses in every case.
        /// </summary>
        private void callAdicionarTodosRelacionados(List<Produto> produtos)
        {
            bStatus.Content = string.Empty;
            try
            {
                App.initializeSplashScreen("Aguarde, carregando lista de produtos...");
                foreach (var item in produtos)
                {
                    CommonVr.setSplashScreenState("Adicionando produto: " + item.Codigo);
                    item.Relacionados = ProdutoBLL.listRelacionadosComPrecos(item);
                    obj.addOrUpdate_Relacionado(item);
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
            finally
            {
                CommonVr.hideSplashScreen();
                fillListRelacionados();
                clearProdutoRelacionado();
                this.txtProduto_Relacionado.Focus();
            }
        }

        /// <summary>
        /// Shows the product's branch-default code. It is blanked when Codigo is empty, so a
        /// cleared selection shows nothing.
        /// </summary>
        private void fillProdutoRelacionado()
        {
            txtProduto_Relacionado.EditValue = this.selProdutoRelacionado.getCodigo_PadraoFilial;
            lblProduto_RelacionadoNome.Label = this.selProdutoRelacionado.Nome;
            if (string.IsNullOrEmpty(this.selProdutoRelacionado.Codigo)) txtProduto_Relacionado.EditValue = string.Empty;
        }

        private void clearProdutoRelacionado()
        {
            selProdutoRelacionado = new Produto();
            fillProdutoRelacionado();
        }

        /// <summary>
        /// Non-empty text loads the product for that code together with its priced related items.
        /// Empty text keeps the current selection and only redraws it.
        /// </summary>
        private void txtProduto_Relacionado_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtProduto_Relacionado.Text))
            {
                selProdutoRelacionado = ProdutoBLL.getAllCodigoForMovimento(txtProduto_Relacionado.Text);
                selProdutoRelacionado.Relacionados = ProdutoBLL.listRelacionadosComPrecos(selProdutoRelacionado);
            }
            fillProdutoRelacionado();
        }

        /// <summary>
        /// Reloads the priced related items of the chosen product before adding or updating it on
        /// obj. Then the list is redrawn and the entry cleared for the next code.
        /// </summary>
        private void confirmOKRelacionado()
        {
            try
            {
                bStatus.Content = string.Empty;
                selProdutoRelacionado.Relacionados = ProdutoBLL.listRelacionadosComPrecos(selProdutoRelacionado);
                obj.addOrUpdate_Relacionado(selProdutoRelacionado);

                fillListRelacionados();
                clearProdutoRelacionado();
                txtProduto_Relacionado.Focus();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage(), "Erro"); }
        }

        private void btnRelacionar_Produto_Click(object sender, RoutedEventArgs e) { confirmOKRelacionado(); }

        /// <summary>
        /// Only relations with a non-empty Relacionado_Ide are shown.
        /// </summary>
        private void fillListRelacionados()
        {
            gridProdutos_Relacionados.ItemsSource = obj.Relacionados.Where(i => !i.Relacionado_Ide.Equals(Guid.Empty));
            gridProdutos_Relacionados.RefreshData();
        }

        /// <summary>
        /// Replaces obj.Relacionados with the priced list loaded for obj, then redraws.
        /// </summary>
        private void listProdRelacionados()
        {
            obj.Relacionados = ProdutoBLL.listRelacionadosComPrecos(obj);
            fillListRelacionados();
        }

        /// <summary>
        /// Every exception from the delete is shown in the status bar with its complete message,
        /// never in a dialog.
        /// </summary>
        private void gridProdutos_Relacionados_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try { delRelacaoGrid(); }
                catch (Exception ex) { bStatus.Content = ex.getCompleteExceptionMessage(); }
            }
        }

        /// <summary>
        /// Opens a fixed page about related products through AbrirNavegador.padrao.
        /// </summary>
        private void btnHelpRelacionado_Click(object sender, RoutedEventArgs e)
        { AbrirNavegador.padrao("https://help.example/publico/post/produto-relacionado/9893c532-7be3-4f18-b28b-5cfab4ac317a"); }

        /// <summary>
        /// Removes the relation identified by the display text in the Codigo column of the first
        /// selected row. For example, if row handle 3 is selected first, row 3's Codigo text is
        /// passed to delRelacionado; other selected rows are ignored.
        /// </summary>
        private void delRelacaoGrid()
        {
            this.validSelectedRow("REL");
            string produto_rel_cod = gridProdutos_Relacionados.GetCellDisplayText(int.Parse(tableViewProduto_Relacionado.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableViewProduto_Relacionado.Grid.Columns["Codigo"]).ToString();

            obj.delRelacionado(produto_rel_cod);
            fillListRelacionados();
        }

        /// <summary>
        /// Removes every relation through obj.clearRelacionamento and redraws the now-filtered
        /// list.
        /// </summary>
        private void btnRemover_Relacao_Click(object sender, RoutedEventArgs e)
        {
            obj.clearRelacionamento();
            fillListRelacionados();
        }
        #endregion

        private void biClonePromocaoRelacionados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { callClonarPromocaoRelacionadosTransaction(); }

        /// <summary>
        /// Applies the quantity and value masks before recalculating the promotional price.
        /// </summary>
        private void fillMaskAndCalcPricePromocao()
        {
            setMaskQtde();
            setMaskValor();
            callCalculatePricePromocao();
        }

        /// <summary>
        /// Picks the quantity caption from the promotion type. For example, REGRESSIVA or
        /// FIDELIDADE gives "A cada" and APENAS_O_2 gives "Qtde a levar". Types not listed leave
        /// the label unchanged.
        /// </summary>
        private void setLabellitQtdePromocao(ProdutoPromocao.TIPO tipoPromocao)
        {
            if (tipoPromocao.Equals(ProdutoPromocao.TIPO.REGRESSIVA) || tipoPromocao.Equals(ProdutoPromocao.TIPO.FIDELIDADE)) litQtdePromocao.Label = "A cada";
            else if (tipoPromocao.Equals(ProdutoPromocao.TIPO.PROGRESSIVA) || tipoPromocao.Equals(ProdutoPromocao.TIPO.FIXA)) litQtdePromocao.Label = "A partir de";
            else if (tipoPromocao.Equals(ProdutoPromocao.TIPO.COMBO) || tipoPromocao.Equals(ProdutoPromocao.TIPO.MEIO_A_MEIO)) litQtdePromocao.Label = "Qtde";
            else if (tipoPromocao.Equals(ProdutoPromocao.TIPO.APENAS_O_2)) litQtdePromocao.Label = "Qtde a levar";
        }
    }
}

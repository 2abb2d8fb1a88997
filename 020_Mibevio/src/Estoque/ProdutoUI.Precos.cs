/*
 * Event handlers for the product window cover several areas: stock-grid validation, quick stock
 * adjustment, CEST and market classification lookups, the price grid, and the grade, variation and
 * configuration dialogs. The handlers share the window's state: obj (the product being edited),
 * precosProdutoObservableCollection (the rows bound to gridPrecos), selCEST,
 * selClassificacao_Mercadologica and the status bar bStatus. atualizaListaPrecos builds the price
 * collection, and the price handlers then read and modify that collection rather than
 * obj.PrecosOnlyAtivo. Every price change ends with
 * ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto and gridPrecos.RefreshData, so that
 * calculated tables follow their base tables. Most failures are caught and shown in the status bar
 * instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.ProdutoViewModel;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.ProdutoUIs;
using Util.CustomClasses;
using Util.Exceptions;
using _Produto = Entity.Produto;
using Entity.Enumerators.EstoqueEnumerators;
using Util.Extensions;
using TabelaPrecoEnumerators = Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for ProdutoUI.xaml
    /// </summary>
    public partial class ProdutoUI : DXRibbonWindow
    {
        /// <summary>
        /// Validates stock-grid cells before they are committed. The minimum and ideal quantity
        /// columns must hold a non-negative decimal, and the location column accepts at most 15
        /// characters. A thrown ExceptionFP reaches the catch, which marks the cell with SetError
        /// and shows the same message in the status bar.
        /// </summary>
        private void tableViewEstoqueMinimo_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try {
                // Clears any earlier message so that only this validation's result stays visible.
                this.bStatus.resetContent();

                // A null value, non-numeric text or a negative number all fail. For example, "-1"
                // parses but is below zero, and "abc" fails TryParse. Columns are matched by name,
                // not by field name.
                if ((e.Column.Name.Equals(colEstoque_Minimo.Name) || e.Column.Name.Equals(colEstoque_Ideal.Name))
                    && (e.Value == null || !decimal.TryParse(e.Value.ToString(), out decimal r) || decimal.Parse(e.Value.ToString()).isLessThanZero()) )
                    throw new ExceptionFP("Qtde inválido");

                // A null location passes. A 16-character value is rejected.
                if (e.Column.Name.Equals(colLocalizacao.Name) && e.Value != null && e.Value.ToString().Length>15)
                        throw new ExceptionFP("Valor inválido");
            }
            catch (Exception ex)
            {
                e.SetError(ex.Message);
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Pressing Enter in the minimum-stock field applies its value to every branch through
        /// setEstoqueMinimoTodasFiliais. Other keys are left to the editor.
        /// </summary>
        private void txtEstoqueMin_Filial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                this.setEstoqueMinimoTodasFiliais();
        }

        /// <summary>
        /// Quick stock adjustment checks the permission, requires a value, posts the count, writes
        /// a log entry, then clears the input and reloads the stock grid. Any failure, including a
        /// denied permission, lands in the status bar.
        /// </summary>
        private void btnAjusteEstoqueRapido_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();

                // If this check throws, nothing below runs, so no movement or log entry is
                // created.
                PermissionValidatorBLL.valPermissao(Tela.PodeUsarAjusteRapidoEstoque, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                // Only null is rejected. Zero counts as a value and is passed on.
                if (this.txtNovoEstoque.EditValue == null)
                    throw new ExceptionFP("Informe um valor");

                // The transaction runs before the log entry, so a failing count leaves no log
                // record.
                MovimentoBLL.contagemRapidaTransaction(obj, this.txtNovoEstoque.getDecimalValue());
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.PodeUsarAjusteRapidoEstoque.logPermitiu($"Ajustou estoque rápido item {obj.getCodigo} para {this.txtNovoEstoque.getDecimalValue()}"), Tela.PodeUsarAjusteRapidoEstoque);

                // Cleared only after success, so the next adjustment needs a freshly typed value.
                // fillEstoqueMinimo then reloads the stock grid.
                this.txtNovoEstoque.EditValue = null;

                this.fillEstoqueMinimo();
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The Down arrow opens the CEST search, pre-filtered with the text already typed.
        /// </summary>
        private void txtCEST_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callSearchCEST(this.txtCEST.Text);
        }

        /// <summary>
        /// Shows the CEST search modally, stores whatever it returns in selCEST, and redraws the
        /// code and label through fillCEST. The using block disposes the dialog after ShowDialog
        /// returns. Errors appear as plain text in the status bar.
        /// </summary>
        private void callSearchCEST(string start_filtro)
        {
			try
			{
				using (MibeVio.Estoque.CestUISearch modal = new CestUISearch(start_filtro, true))
				{
					modal.ShowDialog();

					this.selCEST = modal.selectedObject;
					this.fillCEST();
				}
            }
			catch (Exception ex)
			{
				this.bStatus.Content = ex.getExceptionMessage();
			}
		}
        /// <summary>
        /// Leaving the field looks up the typed code directly through CestBLL. Typing a code
        /// without opening the search therefore still updates selCEST and the label.
        /// </summary>
        private void txtCEST_LostFocus(object sender, RoutedEventArgs e)
        {
            this.selCEST = CestBLL.get(this.txtCEST.getStringValue(), true);
            this.fillCEST();
        }
        private void searchCEST_Click(object sender, RoutedEventArgs e)
            => callSearchCEST(txtCEST.Text);
        /// <summary>
        /// Opens the CEST registration dialog and takes the object it exposes afterwards as the
        /// current selection.
        /// </summary>
        private void newCEST_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.Estoque.CestUI modal = new CestUI())
                {
                    modal.ShowDialog();

                    this.selCEST = modal.obj;
                    this.fillCEST();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Writes selCEST's code into the text box and its name into the label.
        /// </summary>
        private void fillCEST()
        {
            if (selCEST.Ide.Equals(Guid.Empty))
                lblCEST__Nome.Label = string.Empty;
            this.txtCEST.Text = this.selCEST.Codigo.ToString();
            lblCEST__Nome.Label = selCEST.Nome;
        }

        /// <summary>
        /// One search dialog serves two targets. With the default MERCADOLOGICA, the result becomes
        /// the product's classification and fills both its text box (the Ide, through
        /// emptyStringIfEmpty) and its label. Any other value puts the result in
        /// selCombinado_Classificacao and updates only that label.
        /// </summary>
        private void callSearchClassificao_Mercadologica(string start_filtro, TIPO_CLASSIFICACAO busca = TIPO_CLASSIFICACAO.MERCADOLOGICA)
        {
            try
            {
                using (Classificacao_Mercadologica_SearchUI modal = new Classificacao_Mercadologica_SearchUI(start_filtro, false))
                {
                    modal.ShowDialog();

                    if (busca.Equals(TIPO_CLASSIFICACAO.MERCADOLOGICA))
                    {
                        this.selClassificacao_Mercadologica = modal.selectedObject;
                        this.txtClassificacao_Mecadologica.EditValue = this.selClassificacao_Mercadologica.Ide.emptyStringIfEmpty();
                        this.lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(this.selClassificacao_Mercadologica);
                    }
                    else
                    {
                        this.selCombinado_Classificacao = modal.selectedObject;
                        this.lbltxtClassificacaoCombinacao.Label = montaNomeClassificacaoMercadologica(this.selCombinado_Classificacao);
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a breadcrumb from Classe downward, adding each deeper level only when its parent
        /// level had a name. For example, Classe "A", Subclasse "B", an empty Grupo and Familia "D"
        /// give "A &gt; B". Familia is skipped because Grupo is empty.
        /// </summary>
        private string montaNomeClassificacaoMercadologica(Classificacao_Mercadologica obj)
        {
            var description = obj.Classe.Nome;

            if (!string.IsNullOrEmpty(obj.Subclasse.Nome))
            {
                description += " > " + obj.Subclasse.Nome;

                if (!string.IsNullOrEmpty(obj.Grupo.Nome))
                {
                    description += " > " + obj.Grupo.Nome;

                    if (!string.IsNullOrEmpty(obj.Familia.Nome))
                        description += " > " + obj.Familia.Nome;
                }
            }

            return description;
        }

        /// <summary>
        /// The Down arrow searches with the typed text, while the search button passes an empty
        /// filter.
        /// </summary>
        private void txtClassificacao_Mecadologica_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callSearchClassificao_Mercadologica(this.txtClassificacao_Mecadologica.Text);
        }

        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
            => callSearchClassificao_Mercadologica(string.Empty);
        /// <summary>
        /// Opens the classification registration dialog. If the object has an empty Ide afterwards,
        /// nothing was created, and the current selection is left untouched.
        /// </summary>
        private void newClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Classificacao_MercadologicaUI modal = new Classificacao_MercadologicaUI())
                {
                    modal.ShowDialog();
                    if (modal.obj.Ide.Equals(Guid.Empty))
                        return;

                    this.selClassificacao_Mercadologica = modal.obj;
                    this.txtClassificacao_Mecadologica.Text = this.selClassificacao_Mercadologica.Ide.ToString();
                    this.lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(this.selClassificacao_Mercadologica);
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Replaces the selection with a new empty object and clears the name label. The text box
        /// is not changed here.
        /// </summary>
        private void removeClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            this.selClassificacao_Mercadologica = new Classificacao_Mercadologica();

            this.lbltxtClassificacao_Mecadologica_Nome.Label = string.Empty;
        }

        /// <summary>
        /// Opens the price composition editor for the selected row. It requires the cost permission
        /// and a selected row, and it refuses calculated tables. Only a dialog result of true
        /// replaces the row, found by Ide, with modal.newProduto_Preco.
        /// </summary>
        private void openComposicaoPreco()
        {
            this.bStatus.resetContent();
            
            try
            {
                // The permission check comes first, so if it throws the dialog is never opened.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVerPrecoDeCustoProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                this.gridPrecos.validSelectedRow();

                // The row is found in the collection by the Ide column of the selected item.
                var produtoPreco = precosProdutoObservableCollection.FirstOrDefault(i => i.Ide.Equals(this.gridPrecos.getGuidValueFromSelectedItem("Ide")));

                if (produtoPreco.TabelaPreco.isTabelaCalculada())
                    throw new Exception("Tabela de preço calculada não pode ser editada.");

                using (ProdutosUI_ComposicaoPreco modal = new ProdutosUI_ComposicaoPreco(produtoPreco, obj.PrecosOnlyAtivo))
                {
                    bool? result = modal.ShowDialog();

                    // A closed window (null) and false both count as cancel. Only true continues.
                    bool operationCanceled = result == null || !result.HasValue || !result.Value;
                    if (operationCanceled)
                        return;

                    // Setting an ObservableCollection item by index raises a replace notification,
                    // and RefreshData then redraws the grid.
                    this.precosProdutoObservableCollection[this.precosProdutoObservableCollection.ToList().FindIndex(i => i.Ide.Equals(produtoPreco.Ide))] = modal.newProduto_Preco;
                    this.gridPrecos.RefreshData();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
        private void btnComposicaoPreco_Click(object sender, ItemClickEventArgs e)
            => openComposicaoPreco();
        private void BiRemarcaPrecoByCustoPadrao_ItemClick(object sender, ItemClickEventArgs e)
            => repricePrecoByCustoPadrao();
        /// <summary>
        /// Reprices every row that is neither a cost table nor in PERCENTUAL mode. Each such row
        /// gets the standard cost as its replacement cost and its suggested final price as its
        /// price. The calculated tables are then recomputed from the updated list, so they follow
        /// their base tables.
        /// </summary>
        private void repricePrecoByCustoPadrao()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVerPrecoDeCustoProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                this.bStatus.resetContent();

                // Posts and closes any open cell editor, so that a value still being typed is
                // written to its row before the collection is read.
                this.tableView1.CloseEditor();
                this.tableView1.HideEditor();

                // Computed once from the current list, before the loop changes any row.
                var custoPadrao = ProdutoPrecoBLL.getCustoPadrao(this.precosProdutoObservableCollection.ToList());

                // ToList takes a snapshot of the filtered rows before the loop assigns properties.
                // ModoTabela is compared against the integer form of the enum.
                foreach (var precoProduto in precosProdutoObservableCollection.Where(i => !i.TabelaPreco.Custo && !Equals(i.TabelaPreco.ModoTabela, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.PERCENTUAL.toInt())).ToList())
                {
                    precoProduto.CustoReposicao = custoPadrao;
                    precoProduto.Preco = precoProduto.PrecoSugeridoFinal;
                }

                ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(this.precosProdutoObservableCollection.ToList(), obj);
                this.gridPrecos.RefreshData();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the price history for the selected row with Show, not ShowDialog, so the product
        /// window stays usable while the history is open.
        /// </summary>
        private void openHistoricoPreco()
        {
            try
            {
                gridPrecos.validSelectedRow();

                var produtoPreco = this.precosProdutoObservableCollection.FirstOrDefault(i => i.Ide.Equals(this.gridPrecos.getGuidValueFromSelectedItem("Ide")));

                var modal = new ProdutoPrecoHistoricoUI(this.obj, produtoPreco);
                modal.Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiHistoricoPreco_ItemClick(object sender, ItemClickEventArgs e)
            => openHistoricoPreco();

        private void BiRecalculaMargemPorPreco_ItemClick(object sender, ItemClickEventArgs e)
            => ajustaMargemPeloPreco();
        private void BiRecalculaPrecoPorMargem_ItemClick(object sender, ItemClickEventArgs e)
            => ajustaPrecoPelaMargem();

        /// <summary>
        /// Recomputes the selected row's price from its markup and refuses calculated tables. The
        /// row gets the standard cost as its replacement cost. Preco then becomes PrecoSugerido
        /// when Margem is non-zero, or zero otherwise, so a markup of 0 gives a price of 0.
        /// Calculated tables are recomputed afterwards.
        /// </summary>
        private void ajustaPrecoPelaMargem()
        {
            try
            {
                this.bStatus.resetContent();
                this.gridPrecos.validSelectedRow();
                this.tableView1.CloseEditor();
                this.tableView1.HideEditor();

                // Checked before any assignment, so a refused row stays unchanged.
                if (this.gridPrecos.getSelectedItem<ProdutoPreco>().TabelaPreco.isTabelaCalculada())
                    throw new Exception("Tabela de preço calculada não pode ser editada.");

                var custoPadrao = ProdutoPrecoBLL.getCustoPadrao(this.precosProdutoObservableCollection.ToList());

                ProdutoPreco produtoPrecoSelecionada = this.gridPrecos.getSelectedItem<ProdutoPreco>();
                produtoPrecoSelecionada.CustoReposicao = custoPadrao;
                produtoPrecoSelecionada.Preco = produtoPrecoSelecionada.Margem.isNotZero() ? produtoPrecoSelecionada.PrecoSugerido : decimal.Zero;

                ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(this.precosProdutoObservableCollection.ToList(), obj);
                this.gridPrecos.RefreshData();
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The inverse of ajustaPrecoPelaMargem: it keeps Preco and derives Margem as the
        /// percentage between the standard cost and that price, using calcPercBetweenValues. Unlike
        /// the price path, this method does not write CustoReposicao on the row.
        /// </summary>
        private void ajustaMargemPeloPreco()
        {
            try
            {
                this.bStatus.resetContent();
                this.gridPrecos.validSelectedRow();
                this.tableView1.CloseEditor();
                this.tableView1.HideEditor();

                if (this.gridPrecos.getSelectedItem<ProdutoPreco>().TabelaPreco.isTabelaCalculada())
                    throw new Exception("Tabela de preço calculada não pode ser editada.");

                var custoPadrao = ProdutoPrecoBLL.getCustoPadrao(this.precosProdutoObservableCollection.ToList());

                ProdutoPreco produtoPrecoSelecionada = this.gridPrecos.getSelectedItem<ProdutoPreco>();
                produtoPrecoSelecionada.Margem = custoPadrao.calcPercBetweenValues(produtoPrecoSelecionada.Preco);

                ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(this.precosProdutoObservableCollection.ToList(), obj);
                this.gridPrecos.RefreshData();
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
        
        /// <summary>
        /// Atualiza a collection de ProdutoPreco com os preços ativos das tabelas de preço permitidas ao usuário.
        /// Ao final, popula o Grid Control, 'gridPrecos'.
        /// </summary>
        private void atualizaListaPrecos()
        {
            // The standard cost is filled into the rows and shown in txtCusto only when this check
            // returns true. Otherwise txtCusto keeps its content.
            if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
            {
                ProdutoPrecoBLL.fillCustoPadrao(obj.PrecosOnlyAtivo);
                fillCustoPadraoForComissao();
            }

            // Keeps only active prices whose table appears among the tables permitted to the
            // logged user. The predicate calls listOnlyTabelaPermitida once for every price row.
            this.precosProdutoObservableCollection = new System.Collections.ObjectModel.ObservableCollection<Entity.ProdutoPreco>(obj.PrecosOnlyAtivo.Where(i => TabelaPrecoBLL.listOnlyTabelaPermitida(true, Login.get.User).Select(j => j.Ide).Contains(i.TabelaPreco__Ide)));
            // The grid binds to this new collection, and the handlers below read and replace rows
            // in it.
            this.gridPrecos.ItemsSource = precosProdutoObservableCollection;
            this.gridPrecos.RefreshData();
        }

        /// <summary>
        /// Validates price-grid edits. For the price column, null, non-numeric or negative values
        /// are rejected and the editor is reset to 0. A valid price sets PrecoAlterado when it
        /// differs from the stored price, and an edit on the login's standard cost table updates
        /// txtCusto. For the markup column, the value must be numeric and is refused on cost
        /// tables, but negative markups pass.
        /// </summary>
        private void TableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try {
                this.bStatus.resetContent();

                string colum = e.Column.Name.ToString();
                if (colum.Equals(gcPreco.Name))
                {
                    decimal retorno;
                    if (e.Value == null || !decimal.TryParse(e.Value.ToString(), out retorno) || decimal.Parse(e.Value.ToString()) < decimal.Zero)
                    {
                        // Assumes the active editor is a PopupCalcEdit and resets it to 0 before
                        // the error is raised.
                        PopupCalcEdit pEdit = (sender as TableView).ActiveEditor as PopupCalcEdit;
                        pEdit.EditValue = 0.0M;
                        throw new ExceptionFP("Preço inválido");
                    }

                    ProdutoPreco prod = e.Row as ProdutoPreco;
                    // retorno is the value parsed by TryParse. For example, a stored price of
                    // 10.00 and a typed 12.50 mark the row as changed.
                    prod.PrecoAlterado = retorno != prod.Preco;

                    // Passes the typed value directly, because validation runs before the value is
                    // posted to the row.
                    if (prod.TabelaPreco.Custo && Login.get.TabelaPrecoCustoPadrao__Ide.Equals(prod.TabelaPreco.Ide))
                        this.fillCustoPadraoForComissao(retorno);
                }
                else if (colum.Equals(gcMargem.Name))
                {
                    ProdutoPreco prod = e.Row as ProdutoPreco;
                    decimal retorno;
                    if (e.Value == null || !decimal.TryParse(e.Value.ToString(), out retorno))
                    {
                        PopupCalcEdit pEdit = (sender as TableView).ActiveEditor as PopupCalcEdit;
                        pEdit.EditValue = 0.0M;
                        throw new ExceptionFP("Markup inválido");
                    }
                    if ((e.Row as ProdutoPreco).TabelaPreco.Custo)
                        throw new ExceptionFP("Tabela de custo não possui markup.");
                    // Compared against Margem here, so in this column the flag reflects a change
                    // in markup.
                    prod.PrecoAlterado = retorno != prod.Margem;
                }
            }
            catch (Exception ex)
            { 
                e.SetError(ex.Message);
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Shows the given cost in txtCusto, or recomputes the standard cost from the collection
        /// when none is given.
        /// </summary>
        private void fillCustoPadraoForComissao(decimal? custoAlterado = null)
            => txtCusto.EditValue = custoAlterado ?? ProdutoPrecoBLL.getCustoPadrao(precosProdutoObservableCollection.ToList());

        /// <summary>
        /// Blanks only the displayed text, never the values. MargemAtualDifValor and MargemAtual
        /// show nothing when they are zero, and Margem shows nothing on cost tables and calculated
        /// tables.
        /// </summary>
        private void GridPrecos_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            var mustClear = new List<string>() { "MargemAtualDifValor", "MargemAtual" }.Contains(e.Column.FieldName) && e.Value.ToString().toDecimal().isZero();
            if (!mustClear)
                mustClear = e.Column.FieldName.Equals("Margem") && (((e.Row as ProdutoPreco)?.TabelaPreco.Custo ?? false) || ((e.Row as ProdutoPreco)?.TabelaPreco.isTabelaCalculada() ?? false));
            if (!mustClear)
                return;

            e.DisplayText = string.Empty;
        }

        /// <summary>
        /// Blocks every cell of a calculated table, Preco on average-cost tables, and Margem on
        /// cost tables. All other cells open normally.
        /// </summary>
        private void TableView1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if ((e.Row as ProdutoPreco).TabelaPreco.isTabelaCalculada())
                e.Cancel = true;
            else if (e.Column.FieldName.Equals("Preco"))
                e.Cancel = (e.Row as ProdutoPreco).TabelaPreco.CustoMedio;
            else if (e.Column.FieldName.Equals("Margem"))
                e.Cancel = (e.Row as ProdutoPreco).TabelaPreco.Custo;
        }


        /// <summary>
        /// Runs after a value is posted. A price change on the login's standard cost table
        /// refreshes the standard cost on all rows and copies that price into obj.Custo1.
        /// Separately, if any row's table uses this row's table as its base, the calculated tables
        /// are recomputed, so one edit can trigger both steps.
        /// </summary>
        private void TableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            ProdutoPreco produtoPreco = e.Row as ProdutoPreco;

            if (e.Column.FieldName.Equals("Preco") && produtoPreco.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide))
            {
                ProdutoPrecoBLL.fillCustoPadrao(precosProdutoObservableCollection.ToList());
                this.gridPrecos.RefreshData();

                this.obj.Custo1 = (e.Row as ProdutoPreco).Preco;
            }

            if (this.precosProdutoObservableCollection.Any(i => i.TabelaPreco.TabelaBase__Ide.Equals(produtoPreco.TabelaPreco.Ide)))
            {
                ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(this.precosProdutoObservableCollection.ToList(), obj);
                this.gridPrecos.RefreshData();

            }
        }

        private void cbProdEspecifico_SelectedIndexChanged(object sender, RoutedEventArgs e)
            => fillComb();
        /// <summary>
        /// Shows llyComb when the selected item's Value equals "1", and treats a null selection as
        /// a new ItemCombobox. Otherwise it hides the group, clears its fields and resets cbUF to
        /// the first entry, so the hidden fields keep no stale data.
        /// </summary>
        private void fillComb()
        {
            if (((ItemCombobox)cbProdEspecifico.SelectedItem ?? new ItemCombobox()).Value.Equals("1"))
                llyComb.Visibility = Visibility.Visible;
            else
            {
                llyComb.Visibility = Visibility.Collapsed;
                txtCodAnp.EditValue = string.Empty;
                txtDesc_ANP.EditValue = string.Empty;
                txtGLP.EditValue = string.Empty;
                txtGNn.EditValue = string.Empty;
                txtGNi.EditValue = string.Empty;
                txtValor_Partida.EditValue = string.Empty;
                cbUF.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Opens the grade dialog modally for obj, then resets obj.SelectedGrade. The stock grid is
        /// reloaded only when estoques has entries. ExceptionFP errors go to the status bar, and
        /// any other error to a message box.
        /// </summary>
        private void callGrade()
        {
            try
            {
                ProdutosUI_Grade modal = new ProdutosUI_Grade(this.obj, false);
                modal.ShowDialog();

                this.obj.SelectedGrade = new ProdutoGrade();
                if (this.estoques.Any())
                    this.fillEstoqueMinimo();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Saves the form first, then checks that the product has a variation type, and only then
        /// opens the variation dialog. A failure in either step stops before the dialog opens.
        /// </summary>
        private void callVariavel()
        {
            try
            {
                saveFormTransaction(false);
                
                ProdutoBLL.validContemTipoVariacao(obj);

                this.bStatus.Content = string.Empty;

                ProdutoUIVariacao modal = new ProdutoUIVariacao(this.obj);
                modal.ShowDialog();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
        }
        private void biVariavel_Click(object sender, ItemClickEventArgs e) => callVariavel();
        private void btnConfigurar_Click(object sender, RoutedEventArgs e) => callConfiguracao();
        /// <summary>
        /// Opens the configuration dialog modally. Errors are shown in the status bar.
        /// </summary>
        private void callConfiguracao()
        {
            try
            {
                ProdutoUIConfig modal = new ProdutoUIConfig();
                modal.ShowDialog();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = Entity.Extensions.getExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Opens the unit search filtered with the unit text already typed.
        /// </summary>
        private void searchUnidade_Click(object sender, RoutedEventArgs e)
            => callSearchUnidade(txtUnidade.Text);
    }
}

/*
 * A dialog for viewing or editing the inputs (insumos) of a product composition tied to a sale
 * movement. The constructors check the composition and user permissions, fill the header and grid,
 * and then show either the edit layout or the read-only layout, depending on the edicao flag and
 * the movement state. The insumo code box drives lookup: Return loads the code, opens a variations
 * picker for variant products, and adds the item with quantity 1. Down opens the product search
 * and Up opens the variations. Each add or removal goes through ProdutoComposicaoBLL and then
 * fillListInsumos, which recalculates prices and rebinds the grid. Confirm validates the
 * composition and closes with DialogResult true, leaving the edited composition in
 * selProdutoComposicao for the caller to read.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Configs;
using static Entity.Keys;
using Entity.Parameter;
using MibeVio.Estoque;
using MibeVio.Estoque.VarianteUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs {
	public partial class Venda_RapidaUI_AlteraComposicao : DXRibbonWindow, IDisposable {

		/// <summary>
		/// Replaced with an empty composition by clearForm during window setup, then set to the
		/// constructor argument; after confirmation it holds the edited composition.
		/// </summary>
		public ProdutoComposicao selProdutoComposicao;
		Produto selProduto;
		Produto selInsumo;
		public Movimento selMov = new Movimento();

		public void Dispose() {
		}

		#region Cons

		/// <summary>
		/// Holds the result of the last variations dialog; the key handler resets it to false after
		/// each use.
		/// </summary>
		private bool isWindowClosing = false;
		/// <summary>
		/// Static because RegisterClassHandler affects every TextEdit in the application, so the
		/// select-all handler must be registered only once per process, not once per window.
		/// </summary>
		private static bool selectAllHandlerRegistered = false;
		private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

		/// <summary>
		/// The product value is written before fillForm because fillListInsumos recalculates insumo
		/// prices from that field.
		/// </summary>
		public Venda_RapidaUI_AlteraComposicao(ProdutoComposicao produtoComposicao, bool edicao, Movimento selObj, decimal valorProduto) {
			initializeWindow();

			ProdutoComposicaoBLL.isValidToOpenComposicaoSaida(produtoComposicao);

			selProdutoComposicao = produtoComposicao;
			selMov = selObj;
			txtValorProdutoComposicao.EditValue = valorProduto;
			selProduto = selProdutoComposicao.Produto;
			fillForm(selProdutoComposicao);

			habilitaComponentes(edicao);

			App.valCurrentUserActive();
		}

		/// <summary>
		/// Same setup as the other constructor, except that tipo is passed on to the active-user
		/// check.
		/// </summary>
		public Venda_RapidaUI_AlteraComposicao(ProdutoComposicao produtoComposicao, bool edicao, TIPO tipo, Movimento selObj, decimal valorProduto) {
			initializeWindow();

			ProdutoComposicaoBLL.isValidToOpenComposicaoSaida(produtoComposicao);

			selProdutoComposicao = produtoComposicao;
			selMov = selObj;
			txtValorProdutoComposicao.EditValue = valorProduto;
			selProduto = selProdutoComposicao.Produto;
			fillForm(selProdutoComposicao);

			habilitaComponentes(edicao);

			App.valCurrentUserActive(tipo);
		}

		/// <summary>
		/// The theme is applied before InitializeComponent, and the permission check and access log
		/// run before any composition data is loaded.
		/// </summary>
		private void initializeWindow() {
			ThemeManager.SetThemeName(this, Login.get.User.getTheme());
			InitializeComponent();
			PermissionValidatorBLL.valPermissao(Tela.Composicao);
			LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Composicao.logAcessou(), Tela.Composicao);
			clearForm();
			if(!selectAllHandlerRegistered) {
				selectAllHandlerRegistered = true;
				// SelectAll is queued through the dispatcher so it runs after the current focus
				// event has finished.
				EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) => {
					var tb = (TextEdit)s;
					tb.Dispatcher.BeginInvoke(new SimpleDelegate(tb.SelectAll));
				}));
			}
		}

		/// <summary>
		/// Runs inside initializeWindow, so fillListInsumos first works on an empty composition
		/// before the real one is assigned.
		/// </summary>
		private void clearForm() {
			lblProduto__Nome.Label = string.Empty;
			txtCodInsumo.EditValue = string.Empty;
			txtCodInsumo.IsEnabled = true;
			txtQtde.EditValue = string.Empty;
			selProdutoComposicao = new ProdutoComposicao();
			selProduto = new Produto();
			ClearInsumo();
			fillListInsumos();
			txtCodInsumo.Focus();
		}

		private void habilitaComponentes(bool habilita) {
			// A non-editable movement or one in receiving mode forces the read-only layout,
			// whatever the caller passed.
			if(selMov.isNotEditable || selMov.ModoRecebimento)
				habilita = false;

			if(habilita) {
				btnConfirmar.Visibility = btnCancelar.Visibility = grpInsumos.Visibility = System.Windows.Visibility.Visible;
				btnVoltar.Visibility = System.Windows.Visibility.Collapsed;
				Title = "Alterar composição";
			} else {
				btnConfirmar.Visibility = btnCancelar.Visibility = grpInsumos.Visibility = System.Windows.Visibility.Collapsed;
				btnVoltar.Visibility = System.Windows.Visibility.Visible;
				Title = "Consultar composição";
				// The heading text is changed only in read-only mode; edit mode keeps the heading
				// from the markup.
				txtTitulo.Text = "Consultar composição";
			}
		}

		private void fillForm(ProdutoComposicao o) {
			// When the composition's product was loaded without a name, a light product record is
			// fetched by code just for the label.
			if(o.Produto.Nome.isEmpty())
				lblProduto__Nome.Label = ProdutoBLL.getLightToInsumos(o.Produto__Codigo).Nome;
			else
				lblProduto__Nome.Label = o.Produto.Nome;

			btnConfirmar.IsEnabled = selMov.isNotEfetivado();
			// Cost columns are shown to superusers, or when the negative-permission check for
			// hiding cost prices returns true.
			colCusto.Visible = colCustoCalculado.Visible = Login.get.User.Permissao_Grupo.Superusuario || PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

			configTelaDesagruparItens();
			fillListInsumos();
		}

		#endregion Cons

		private void ClearInsumo() {
			selInsumo = new Produto();
			fillInsumo();
			bStatus.Content = string.Empty;
			txtCodInsumo.Focus();
		}

		private void fillInsumo() {
			try {
				// The exception is thrown before any field is assigned, so a variant product
				// leaves the form unchanged and only the status message appears.
				if(selInsumo.Ide.isNotEmpty() && selInsumo.isVariante())
					throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

				txtCodInsumo.EditValue = selInsumo.Codigo.ToString();
				lblInsumo__Nome.Label = selInsumo.Nome;
				txtQtde.Mask = selInsumo.getMaskQtde;
				// Loading any insumo resets quantity and both price fields to zero.
				txtQtde.EditValue = "0";
				txtPrecoCalculado.EditValue = 0.0M;
				txtPrecoPercentual.EditValue = 0.0M;

			} catch(Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void fillListInsumos() {
			// Prices are recalculated before the percentage total is summed; the list is then
			// sorted by Linha, and only items not marked deleted are bound to the grid.
			ProdutoComposicaoBLL.recalculaPrecosCalculadoInsumos(selProdutoComposicao, txtValorProdutoComposicao.getDecimalValue());
			fillTotalPrecoPercentual();
			selProdutoComposicao.Insumos = selProdutoComposicao.Insumos.OrderBy(i => i.Linha).ToList();
			gridInsumos.DataContext = selProdutoComposicao.InsumosNotApagados;
			gridInsumos.RefreshData();
		}

		private void addInsumo() {
			try {
				// On success the entry fields are cleared for the next item; on failure they keep
				// their values so the user can correct them.
				ProdutoComposicaoBLL.addItemInsumo(selProdutoComposicao, selInsumo, txtQtde.getDecimalValue(),
					txtPrecoPercentual.getDecimalValue(), txtPrecoCalculado.getDecimalValue());
				fillListInsumos();
				ClearInsumo();
			} catch(Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void txtCodInsumo_PreviewKeyDown(object sender, KeyEventArgs e) {
			try {
				if(e.Key.Equals(Key.Down))
					callSearchProduto(txtCodInsumo.getStringValue());
				else if(e.Key.Equals(Key.Return)) {
					selInsumo = ProdutoBLL.getAllCodigoForMovimento(txtCodInsumo.getStringValue());
					if(selInsumo.Ide.isNotEmpty()) {
						if(selInsumo.isVariante() && !isWindowClosing) {
							var validacao = callVariacaoProduto(selInsumo);
							// Cancelling the picker aborts the add and shows the variant message.
							if(!validacao)
								throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
							isWindowClosing = false;
						}
					}

					selecionaPorCodigo();
					txtQtde.EditValue = 1;
					addInsumo();
				} else if(e.Key.Equals(Key.Up)) {
					selInsumo = ProdutoBLL.getAllCodigoForMovimento(txtCodInsumo.getStringValue());
					// Up opens the variations of a variant product; a code that finds nothing reports
					// "not found".
					if(selInsumo.Ide.isNotEmpty()) {
						if(selInsumo.isVariante()) {
							callVariacaoProduto(selInsumo);
							isWindowClosing = false;
						}
					} else
						throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
				}
			} catch(Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Whatever the search returns replaces selInsumo and is loaded into the fields.
		/// </summary>
		private void callSearchProduto(string start_filtro) {
			bStatus.Content = string.Empty;
			using(ProdutoSearchUI s = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PRODUCAO, false, new System.Guid())) {
				s.ShowDialog();
				selInsumo = s.selectedObject;
				fillInsumo();
			}
		}

		/// <summary>
		/// Returns the picker's result; on cancel the code box is cleared, and on accept it
		/// receives the chosen variation's code.
		/// </summary>
		private bool callVariacaoProduto(Produto produto) {
			using(VariacoesUISearch composicaoUi = new VariacoesUISearch(produto)) {
				this.isWindowClosing = composicaoUi.ShowDialog().Value;
				
				if(isWindowClosing == false)
					txtCodInsumo.EditValue = string.Empty;
				else {
					produto = composicaoUi.selProduto;
					txtCodInsumo.EditValue = produto.Codigo;
				}
				return isWindowClosing;
			}
		}

		private void selecionaPorCodigo() {
			selInsumo = ProdutoBLL.getAllCodigoForMovimento(txtCodInsumo.getStringValue());
			fillInsumo();
		}

		#region validations

		/// <summary>
		/// The rules are checked in order, and only the first failing rule's message reaches the
		/// status bar.
		/// </summary>
		private void validaGravacao() {
			if(selProduto == null || string.IsNullOrEmpty(selProduto.Codigo))
				throw new ExceptionFP("O código do produto a fabricar é obrigatório");

			if(selProdutoComposicao.Insumos.Count == 0)
				throw new ExceptionFP("É necessário informar ao menos um insumo");

			// A composition cannot both lower stock and allow alteration here.
			if(selProdutoComposicao.BaixarEstoque && selProdutoComposicao.AlterarComposicao)
				throw new ExceptionFP("Só é possível alterar composições que não baixam estoque via ordem de produção");

			if(selMov.Efetivado)
				throw new ExceptionFP("Movimento já efetivado");
		}

		private void validRemoveInsumo() {
			if(selMov.Efetivado)
				throw new ExceptionFP("Movimento já efetivado");
		}

		#endregion validations

		private void callRemoveInsumo() {
			try {
				validRemoveInsumo();
				using(Popup_Remove popup = new Popup_Remove(false)) {
					var resultado = popup.ShowDialog();
					if(resultado.Value) {
						int linha = popup.Linha;
						// The line number is compared against all insumos, including deleted ones;
						// for example, with 3 insumos, entering 5 removes nothing, but the grid is
						// still refreshed.
						if(linha <= selProdutoComposicao.Insumos.Count)
							selProdutoComposicao.RemoveInsumo(linha);
						fillListInsumos();
						txtCodInsumo.Focus();
					}
				}
			} catch(Exception ex) {
				bStatus.Content = ex.Message;
			}
		}

		/// <summary>
		/// Leaving the code box reloads the insumo from the typed code, which also resets quantity
		/// and prices to zero.
		/// </summary>
		private void txtCodInsumo_LostFocus(object sender, RoutedEventArgs e) {
			try {
				selecionaPorCodigo();
			} catch(Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void txtCodInsumo_KeyDown(object sender, KeyEventArgs e) {
			if(e.Key.Equals(Key.Return)) {
				try {
					selecionaPorCodigo();
				} catch(Exception ex) {
					bStatus.Content = ex.getExceptionMessage();
				}
			}
		}

		#region eventos

		private void btnOK_Click(object sender, RoutedEventArgs e) {
			addInsumo();
		}

		private void btnRemoveInsumo_Click(object sender, RoutedEventArgs e) {
			callRemoveInsumo();
		}

		private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
			try {
				validaGravacao();
				// DialogResult is set only after both the field rules and the BLL percentage-total
				// check pass.
				ProdutoComposicaoBLL.validTotalPercentualInsumos(selProdutoComposicao);
				DialogResult = true;
				Close();
			}
			catch(Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void btnCancelar_Click(object sender, RoutedEventArgs e) {
			Close();
		}

		private void txtQtde_KeyDown(object sender, KeyEventArgs e) {
			if(e.Key.Equals(Key.Return))
				addInsumo();
		}

		/// <summary>
		/// Applies only to manufacturing compositions that split items: the insumo price is derived
		/// from the product value and the typed percentage.
		/// </summary>
		private void txtPrecoPercentual_KeyUp(object sender, KeyEventArgs e) {
			try {
				if(selProdutoComposicao.isFabricacao() && selProdutoComposicao.DesagruparItens) {
					txtPrecoCalculado.EditValue =
						txtValorProdutoComposicao.getDecimalValue().calcValorDesconto(
							txtPrecoPercentual.getDecimalValue());
				}
			} catch(Exception ex) {
				bStatus.Content = ex.getCompleteExceptionMessage();
			}
		}

		private void txtPrecoCalculado_KeyUp(object sender, KeyEventArgs e) {
			try {
				if(e.Key.Equals(Key.Return))
					calcularDescontoValorPromocaoByPrecoFinal();
			} catch(Exception ex) {
				bStatus.Content = ex.getCompleteExceptionMessage();
			}
		}

		private void calcValor_Click(object sender, RoutedEventArgs e) {
			calcularDescontoValorPromocaoByPrecoFinal();
		}

		/// <summary>
		/// The reverse of the percentage handler: the percentage is derived from the typed price
		/// and the product value, under the same manufacturing and item-split condition.
		/// </summary>
		private void calcularDescontoValorPromocaoByPrecoFinal() {
			try {
				if(selProdutoComposicao.isFabricacao() && selProdutoComposicao.DesagruparItens) {
					txtPrecoPercentual.EditValue =
						txtValorProdutoComposicao.getDecimalValue().getPercentual_Do_Valor(
							txtPrecoCalculado.getDecimalValue());
				}
			} catch(Exception ex) {
				bStatus.Content = ex.getCompleteExceptionMessage();
			}
		}

		private void fillTotalPrecoPercentual() {
			// Sums the active insumos when there are any, otherwise all non-deleted ones, rounded
			// to 2 places; for example, 33.333 and 66.667 give 100.00.
			lblTotalPercentual.Label = selProdutoComposicao.InsumosAtivos.isNotEmpty() ? selProdutoComposicao.InsumosAtivos.Sum(i => i.PrecoPercentual).getRound(2) :
				selProdutoComposicao.InsumosNotApagados.Sum(i => i.PrecoPercentual).getRound(2);
		}

		private void configTelaDesagruparItens() {
			// Price columns and labels appear only when the composition splits items, which is the
			// same condition the price handlers check.
			colPrecoPerc.Visible = colPreco.Visible = selProdutoComposicao.DesagruparItens;
			lblPrecoProdutoComposicao.Visibility = lblPrecoPercentualInsumo.Visibility = lblPrecoCalculadoInsumo.
				Visibility = llgTotalPercentual.Visibility = selProdutoComposicao.DesagruparItens ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Used to hand TextEdit.SelectAll to Dispatcher.BeginInvoke in the focus handler.
		/// </summary>
		private delegate void SimpleDelegate();

		#endregion eventos
	}
}

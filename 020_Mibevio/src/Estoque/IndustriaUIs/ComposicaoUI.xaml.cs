/*
 * Provides a WPF editing window for one product composition. A composition is either a fabrication
 * recipe, where a product is built from inputs, or a disaggregation, where a product is split into
 * final products and losses. The constructors set the mode and call configTela to show that mode's
 * controls; the edit constructor then loads an existing composition through fillForm. selObject is
 * the working copy that the add, remove and calculation handlers change and that saveForm passes
 * to ProdutoComposicaoBLL. Typed codes are resolved by selecionaPorCodigo into selProduto,
 * selInsumo or selPerda, and fill methods copy each of these into its editors. fillListInsumos
 * sorts the rows and rebinds the grids after every change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity.Enumerators;
using Entity;
using Entity.Parameter;
using BLL;
using Util.Exceptions;
using Util;
using Util.Extensions;
using Util.CustomClasses;
using Util.Enumerators;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using Entity.Configs;
using MibeVio.Comercial;

namespace MibeVio.Estoque.IndustriaUIs
{
	/// <summary>
	/// Interaction logic for ComposicaoUI.xaml
	/// </summary>
	public partial class ComposicaoUI : ThemedWindow
	{
		private Composicao_View formPai;
		/// <summary>
		/// The composition being edited. clearForm, clearInfoProdutos and the product lookup
		/// replace it with a new instance rather than editing it, so any code still holding an
		/// earlier reference no longer sees the window's changes.
		/// </summary>
		public ProdutoComposicao selObject = new ProdutoComposicao();
		/// <summary>
		/// The product being fabricated or disaggregated. saveForm copies it into
		/// selObject.Produto, and fillProduto displays it.
		/// </summary>
		private Produto selProduto;
		/// <summary>
		/// Product loaded in the input or final-product editor row. When nothing is selected it is
		/// reset to an empty Produto, not null, so its members can always be read.
		/// </summary>
		private Produto selInsumo;
		/// <summary>
		/// Product loaded in the loss editor row. It follows the same empty-instance rule as
		/// selInsumo.
		/// </summary>
		private Produto selPerda;
		/// <summary>
		/// Current mode. configTela, fillListInsumos, the search setup and every calculation method
		/// switch on it, and the type combo's SelectedIndexChanged handler overwrites it.
		/// </summary>
		private ProdutoComposicao.TIPO tipoComposicao;
		/// <summary>
		/// One shared search filter. Each search entry point reconfigures it before opening the
		/// search window, and that configuration stays in place until the next entry point changes
		/// it.
		/// </summary>
		private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
		/// <summary>
		/// Static because RegisterClassHandler affects every TextEdit in the application.
		/// Registering again for each new window would add duplicate handlers.
		/// </summary>
		private static bool textEditFocusHandlerRegistered;


		#region inicializar janela
		/// <summary>
		/// Opens the window for a new composition of the given mode. tipoComposicao must be
		/// assigned before configTela, because configTela switches on it.
		/// </summary>
		public ComposicaoUI(Composicao_View pai, ProdutoComposicao.TIPO tipoComposicao)
		{
			// initializeWindow calls clearForm, which runs while tipoComposicao still holds its
			// default value.
			initializeWindow();
			this.formPai = pai;
			this.tipoComposicao = tipoComposicao;
			cbTipoComposicao.selectIndexFromIntValue(tipoComposicao.toInt());
			configTela();
			selObject = new ProdutoComposicao();
		}

		/// <summary>
		/// Opens the window to edit an existing composition. The mode comes from o.Tipo, and the
		/// reports group is shown because the composition already exists.
		/// </summary>
		public ComposicaoUI(ProdutoComposicao o, Composicao_View pai)
		{
			initializeWindow();
			this.formPai = pai;
			this.tipoComposicao = (ProdutoComposicao.TIPO)o.Tipo;
			cbTipoComposicao.selectIndexFromIntValue(tipoComposicao.toInt());
			configTela();
			// selObject and selProduto must be set before fillForm. fillForm reads selObject, and
			// its call to fillProduto reads selProduto.
			selObject = o;
			this.selProduto = o.Produto;
			fillForm(selObject);
			grpRelatorios.IsVisible = true;
			ProdutoComposicaoBLL.isValid(selObject, true);// MENSAGEM DE ERRO SE EXISTIR
		}

		/// <summary>
		/// Shared setup for both constructors. InitializeComponent must run before anything touches
		/// the named controls. The serial, bridge-mode and permission checks then run, and the
		/// access is logged before any form state is prepared.
		/// </summary>
		private void initializeWindow()
		{
			App.valCurrentUserActive();

			InitializeComponent();

			KeysBLL.validSerial();
			CommonBLL.verifBlockedByModoBridge();
			PermissionValidatorBLL.valPermissao(Tela.Composicao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
			LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Composicao.logAcessou(), Tela.Composicao);

			// The two cost columns are shown when the user's group is superuser or when the
			// permission call returns true. Otherwise they stay hidden.
			colCusto.Visible = colCustoCalculado.Visible = (Login.get.User.Permissao_Grupo.Superusuario) || PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

			// The combo is filled before clearForm, because clearForm selects an index in it.
			cbModoQuantidade.fillByEnum<ProdutoComposicao.TIPO_BAIXA>();
			clearForm();

			if (!textEditFocusHandlerRegistered)
			{
				textEditFocusHandlerRegistered = true;
				// Makes every TextEdit select all its text on focus. BeginInvoke runs SelectAll
				// after the focus change has been processed, instead of inside the GotFocus event.
				System.Windows.EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) => ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll))));
			}

		}


		#region miscelanea

		/// <summary>
		/// Parameterless delegate type that lets Dispatcher.BeginInvoke take the SelectAll method
		/// group.
		/// </summary>
		private delegate void SimpleDelegate();


		/// <summary>
		/// Copies the checkbox and combo state into selObject, adds the mode-specific values, and
		/// saves through ProdutoComposicaoBLL. On success it shows the reports group and locks the
		/// type combo. Any exception is shown in the status bar and is not rethrown.
		/// </summary>
		private void saveForm()
		{
			try
			{
				selObject.BaixarEstoque = chkBaixarEstoque.IsChecked.Value;
				selObject.AlterarComposicao = chkAlterarComposicao.IsChecked.Value;
				selObject.TipoBaixaComposicao = cbModoQuantidade.getIntValue();
				selObject.Tipo = cbTipoComposicao.getIntValue();
				selObject.DesagruparItens = chkDesagruparItens.IsChecked.Value;
				// In disaggregation mode the estimate and cost come from that mode's editors. Both
				// stock flags are forced to false whatever the hidden checkboxes still hold.
				if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
				{
					selObject.QtdeEstimada = txtQtdeEstimadaDesagregacao.getDecimalValue();
					selObject.CustoEstimado = txtCustoEstimadoDesagregacao.getDecimalValue();

					selObject.BaixarEstoque = selObject.AlterarComposicao = false;
				}
				else if (selObject.BaixarEstoque)
					selObject.QtdeEstimada = txtQtdeEstimada.getDecimalValue();

				// The product is attached last, just before the save, so it always reflects the
				// current selProduto.
				selObject.Produto = selProduto;
				ProdutoComposicaoBLL.saveTransaction(selObject);

				grpRelatorios.IsVisible = true;
				cbTipoComposicao.IsEnabled = false;
				bStatus.Content = "Gravado com sucesso!";
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Refuses to print when the composition has no product code. Otherwise it opens the report
		/// window for the current selObject without blocking this window.
		/// </summary>
		private void callImprimir()
		{
			try
			{
				if (selObject == null || this.selObject.Produto.Codigo.isEmpty())
					throw new ExceptionFP("Selecione uma composição para impressão");

				Industria_RelUI_Result result = new Industria_RelUI_Result(this.selObject);
				result.Show();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// First collapses every mode-specific control and column, then the switch reveals the ones
		/// for the current mode. Calling it again after a mode change therefore hides the previous
		/// mode's controls. Any other TIPO value leaves all of them collapsed.
		/// </summary>
		private void configTela()
		{
			#region start
			chkBaixarEstoque.Visibility = lblQtdeEstDesagregacao.Visibility = lblCustoEstimadoDesagregacao.Visibility = chkAlterarComposicao.Visibility =
				taiPerdas.Visibility = lblQtdeCalculadaInsumo.Visibility = llgTotalPercentual.Visibility = llgTotalCusto.Visibility
				= cbModoQuantidade.Visibility = chkDesagruparItens.Visibility = lblPrecoPercentualInsumo.Visibility = lblCusto.Visibility =
				lblCustoPercentual.Visibility = lblPrecoCalculadoInsumo.Visibility = Visibility.Collapsed;


			colQtde.Visible = colQtdeCalculada.Visible = false;
			colPerc.Visible = colCustoPercentual.Visible = false;

			lblQtdeInsumo.AddColonToLabel = false;
			#endregion

			#region Fabricado

			switch (tipoComposicao)
			{
				case ProdutoComposicao.TIPO.Fabricacao:
					Title = "Cadastro de Composições";
					lblCodigoProduto.Label = "Fabricar";
					taiProdutos.Header = "Insumos";
					lblQtdeInsumo.Label = "Qtde";
					lblQtdeInsumo.AddColonToLabel = true;
					lblQtdeEst.Label = "Estimativa de fabricação";
					// Reads selObject as it is when configTela is called. The price labels also
					// follow the DesagruparItens checkbox through
					// chkDesagruparItens_EditValueChanged.
					if (selObject.DesagruparItens)
					{
						lblPrecoCalculadoInsumo.Visibility = lblPrecoPercentualInsumo.Visibility = llgTotalPercentual.Visibility = Visibility.Visible;
                    }

					chkBaixarEstoque.Visibility = chkAlterarComposicao.Visibility = chkDesagruparItens.Visibility = Visibility.Visible;

					colQtde.Visible = true;
					break;

				case ProdutoComposicao.TIPO.Desagregacao:
					Title = "Cadastro de desagregações";
					lblCodigoProduto.Label = "Desagregar";
					taiProdutos.Header = "Produtos finais";
					lblQtdeInsumo.Label = "Qtde(%)";
					taiPerdas.Visibility = llgTotalPercentual.Visibility = llgTotalCusto.Visibility = lblCusto.Visibility =
						lblCustoPercentual.Visibility = lblQtdeEstDesagregacao.Visibility = lblCustoEstimadoDesagregacao.Visibility =
						lblQtdeCalculadaInsumo.Visibility = Visibility.Visible;

					colQtdeCalculada.Visible = true;
					colPerc.Visible = true;
					colCustoPercentual.Visible = true;
					break;
			}
			#endregion
		}

		/// <summary>
		/// Loads the price tables first, because fillListInsumos may read the selected table to
		/// compute prices. Most fields are read from selObject rather than o, so callers pass
		/// selObject itself.
		/// </summary>
		private void fillForm(ProdutoComposicao o)
		{
			fillTabelasPreco();
			#region Carregar
			// A saved composition, one with a non-empty Ide, keeps its stored type. A new one
			// takes the type chosen in the combo.
			this.tipoComposicao = o.Ide.isNotEmpty() ? (ProdutoComposicao.TIPO)o.Tipo : (ProdutoComposicao.TIPO)cbTipoComposicao.getIntValue();
			// fillProduto shows selProduto, not o.Produto, so callers must set selProduto
			// beforehand.
			fillProduto();
			fillListInsumos();
			switch (this.tipoComposicao)
			{
				case ProdutoComposicao.TIPO.Fabricacao:
					txtQtdeEstimada.EditValue = selObject.QtdeEstimada.ToString(selObject.Produto.getMaskQtde);
					break;

				case ProdutoComposicao.TIPO.Desagregacao:
					txtQtdeEstimadaDesagregacao.Mask = selObject.Produto.getMaskQtde;
					txtQtdeEstimadaDesagregacao.EditValue = selObject.QtdeEstimada;
					txtCustoEstimadoDesagregacao.Mask = selObject.Produto.getMaskValor;
					txtCustoEstimadoDesagregacao.EditValue = selObject.CustoEstimado;
					break;
			}

			chkBaixarEstoque.IsChecked = selObject.BaixarEstoque;
			chkAlterarComposicao.IsChecked = selObject.AlterarComposicao;
			cbModoQuantidade.selectIndexFromStringValue(selObject.TipoBaixaComposicao.ToString());
			// The type can be changed only while the composition is unsaved.
			cbTipoComposicao.IsEnabled = selObject.Ide.isEmpty();
			chkDesagruparItens.IsChecked = selObject.DesagruparItens;

			if (selObject.Tipo.isNotZero())
				cbTipoComposicao.selectIndexFromIntValue(selObject.Tipo);
			#endregion
		}

		/// <summary>
		/// Resets every editor and the working objects to empty. It keeps the current mode, so
		/// pressing New stays in fabrication or disaggregation. It ends by rebinding the grids and
		/// focusing the product code.
		/// </summary>
		private void clearForm()
		{
			#region Limpar
			txtCodProduto.EditValue = String.Empty;
			txtCodProduto.IsEnabled = true;
			lblProduto__Nome.Label = String.Empty;

			txtCodInsumo.EditValue = String.Empty;
			txtCodInsumo.IsEnabled = true;

			txtQtdeInsumo.EditValue = 0.00m;
			txtQtdeEstimada.EditValue = 0.00m;
			txtQtdeEstimadaDesagregacao.EditValue = 0.00m;
			txtCustoPercentual.EditValue = 0.00m;
			chkBaixarEstoque.IsChecked = false;
			lblQtdeEst.Visibility = Visibility.Collapsed;
			chkAlterarComposicao.IsChecked = false;
			chkAlterarComposicao.IsEnabled = true;

			cbModoQuantidade.Visibility = Visibility.Collapsed;

			chkDesagruparItens.IsChecked = false;
			chkDesagruparItens.IsEnabled = true;

			lblTabelaPreco.Visibility = lblPrecoProdutoComposicao.Visibility = Visibility.Collapsed;

			grpRelatorios.IsVisible = false;
			cbTipoComposicao.IsEnabled = true;
			cbTipoComposicao.selectIndexFromIntValue(tipoComposicao.toInt());
			// A new composition is created before the mode combo is set, so the combo shows the
			// default TipoBaixaComposicao of a fresh object.
			selObject = new ProdutoComposicao();
			cbModoQuantidade.selectIndexFromIntValue(selObject.TipoBaixaComposicao);
			selProduto = new Produto();
			ClearInsumo();
			ClearPerda();
			fillListInsumos();
			txtCodProduto.Focus();
			#endregion
		}

		/// <summary>
		/// Points the search filter at fabricated or disaggregated products according to the mode.
		/// Any other mode throws. Insumo is cleared after the config call, so it stays false
		/// whatever that call set.
		/// </summary>
		private void configurarTipoBuscaFabricadoDesagregado()
		{
			switch (tipoComposicao)
			{
				case ProdutoComposicao.TIPO.Fabricacao:
					superBuscaProdutoParameter.configBuscaFabricado();
					break;
				case ProdutoComposicao.TIPO.Desagregacao:
					superBuscaProdutoParameter.configBuscaDesagregado();
					break;
				default:
					throw new Exception("Não foi possível identificar o tipo de busca para o produto.");
			}
			superBuscaProdutoParameter.Insumo = false;
		}
		#endregion

		#region produtos finais
		/// <summary>
		/// Opens the product search as a modal dialog. The price table selected in cbxTabela is
		/// passed to it. The chosen code goes into the main, loss or input code editor, and that
		/// field's lookup runs immediately.
		/// </summary>
		private void callSearchProduto(string start_filtro, bool principal = false, bool perda = false)
		{
			try
			{
				bStatus.Content = String.Empty;
				using (ProdutoSearchUI frm = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PRODUCAO, false, cbxTabela.toObj<TabelaPreco>().Ide))
				{
					frm.ShowDialog();
					// Evaluated as (principal and ProdutoFabricado) or Desagregado, because &&
					// binds tighter than ||.
					if (principal == true && superBuscaProdutoParameter?.ProdutoFabricado == true || superBuscaProdutoParameter?.Desagregado == true)
					{
						Login.get.Last_Search_Prod = String.Empty;

						txtCodProduto.EditValue = frm.selectedObject.getCodigo_PadraoFilial;
						selecionaPorCodigo(TipoBuscaProduto.PorCodigo);
					}
					else if (perda)
					{
						txtCodPerda.EditValue = frm.selectedObject.getCodigo_PadraoFilial;
						selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento, true);
					}
					else
					{
						txtCodInsumo.EditValue = frm.selectedObject.getCodigo_PadraoFilial;
						selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento);
					}
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Discards both the product and the composition and refreshes their displays. The lookup
		/// calls it before throwing a validation error, so a rejected product is not left on
		/// screen.
		/// </summary>
		private void clearInfoProdutos()
		{
			selProduto = new Produto();
			selObject = new ProdutoComposicao();
			fillProduto();
			fillListInsumos();
		}
		/// <summary>
		/// Turns the typed code into a Produto. PorCodigo loads the main product and its
		/// composition. PorCodigoForMovimento loads the input or loss product, depending on perda.
		/// Errors are shown in the status bar.
		/// </summary>
		private void selecionaPorCodigo(TipoBuscaProduto tipoProduto, bool perda = false)
		{
			try
			{
				bStatus.Content = String.Empty;
				if (tipoProduto.Equals(TipoBuscaProduto.PorCodigo))
				{
					if (String.IsNullOrEmpty(txtCodProduto.DisplayText) == false)
					{
						selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.DisplayText);

						#region não mostrar novamente se for o mesmo produto carregado
						// Skips the reload when the code belongs to the product already loaded.
						// Repeated Enter or LostFocus events then keep unsaved rows instead of
						// reloading them.
						if (selProduto.Ide.isNotEquals(selObject.Produto__Ide))
						{
							// Reads the product's existing composition header, if it has one. The
							// checks below decide whether it is used.
							var header = ProdutoComposicaoBLL.getLightByProduto(selProduto);
							if (selProduto.Ide.isEmpty())
							{
								clearInfoProdutos();
								throw new Exception("Selecione um produto para fabricação.");
							}

							if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Fabricacao) && selProduto.Fabricado == false)
							{
								clearInfoProdutos();
								throw new Exception("O produto selecionado não está marcado para fabricação");
							}

							if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao) && selProduto.Desagregado == false)
							{
								clearInfoProdutos();
								throw new Exception("O produto selecionado não está marcado para fabricação");
							}

							if (selProduto.isGrade())
							{
								clearInfoProdutos();
								throw new Exception("Não é possível fazer produção de produto do tipo grade");
							}

							// A product that already has a composition opens it for editing, along
							// with the reports group. Otherwise a blank composition is started for
							// it.
							if (header.Produto__Ide.isNotEmpty())
							{
								selObject = header;
								fillForm(selObject);
								grpRelatorios.IsVisible = true;
							}
							else
							{
								selObject = new ProdutoComposicao();
								fillForm(selObject);
								grpRelatorios.IsVisible = false;
							}

							fillProduto();
						}
						#endregion
					}

					else clearInfoProdutos();
				}
				else if (tipoProduto.Equals(TipoBuscaProduto.PorCodigoForMovimento))
				{
					// Loss lookup. An unknown code resets the loss editor and reports an error.
					if (perda)
					{
						if (String.IsNullOrEmpty(txtCodPerda.DisplayText) == false)
						{
							this.selPerda = ProdutoBLL.getAllCodigoForMovimento(txtCodPerda.DisplayText);
							if (this.selPerda.Ide.isEmpty())
							{
								this.selPerda = new Produto();
								fillPerda();
								throw new Exception("Selecione um produto para perda");
							}

							fillPerda();
						}
						else
						{
							this.selPerda = new Produto();
							fillPerda();
						}

					}
					else
					{
						// Input lookup. An unknown code resets the editor without an error.
						// fillInsumo zeroes the quantity and cost editors, so every lookup,
						// including the one on LostFocus, discards values typed for the previous
						// input.
						if (String.IsNullOrEmpty(txtCodInsumo.DisplayText) == false)
						{
							this.selInsumo = ProdutoBLL.getAllCodigoForMovimento(txtCodInsumo.DisplayText);
							if (this.selInsumo.Ide.isEmpty())
							{
								this.selInsumo = new Produto();
								fillInsumo();
							}

							fillInsumo();
						}
						else
						{
							this.selInsumo = new Produto();
							fillInsumo();
						}
					}
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// The Down arrow opens the search for the main product, filtered by the current mode.
		/// </summary>
		private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key.Equals(Key.Down))
				{
					configurarTipoBuscaFabricadoDesagregado();
					callSearchProduto(txtCodProduto.getStringValue(), true);
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Shows the main product's code and name. It applies the product's quantity mask to
		/// whichever estimate editor the mode uses.
		/// </summary>
		private void fillProduto()
		{
			#region preenche informacoes do produto
			txtCodProduto.EditValue = selProduto.getCodigo_PadraoFilial;
			lblProduto__Nome.Label = selProduto.getNome;
			switch (tipoComposicao)
			{
				case ProdutoComposicao.TIPO.Fabricacao:
					txtQtdeEstimada.Mask = selProduto.getMaskQtde;
					break;
				case ProdutoComposicao.TIPO.Desagregacao:
					txtQtdeEstimadaDesagregacao.Mask = selProduto.getMaskQtde;
					break;
			}
			#endregion
		}

		/// <summary>
		/// Runs the lookup when the editor is left, so a code typed without pressing Enter is still
		/// resolved.
		/// </summary>
		private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				selecionaPorCodigo(TipoBuscaProduto.PorCodigo);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void txtCodProduto_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key.Equals(Key.Return))
			{
				try
				{
					selecionaPorCodigo(TipoBuscaProduto.PorCodigo);
				}
				catch (Exception ex)
				{
					bStatus.Content = ex.getExceptionMessage();
				}
			}
		}

		private void searchProduto_Click(object sender, RoutedEventArgs e)
		{
			configurarTipoBuscaFabricadoDesagregado();
			callSearchProduto(txtCodProduto.getStringValue(), true);
		}

		/// <summary>
		/// Opens product registration and accepts the new product only if it is flagged for the
		/// current mode. Unlike the code lookup, it does not load an existing composition for that
		/// product.
		/// </summary>
		private void newProduto_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				using (ProdutoUI form = new ProdutoUI())
				{
					if (form.ShowDialog().Value)
					{
						this.selProduto = form.obj;
						if ((this.selProduto.Fabricado == false) && tipoComposicao.Equals(ProdutoComposicao.TIPO.Fabricacao) )
						{
							this.selProduto = new Produto();
							throw new Exception("O produto selecionado não está marcado para fabricação");
						}

						if ((this.selProduto.Desagregado == false) && tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
						{
							this.selProduto = new Produto();
							throw new Exception("O produto selecionado não está marcado para desagregação");
						}

						fillProduto();
					}
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}
		#endregion

		#region insumos / Perdas
		/// <summary>
		/// Validates the editor row, then updates the active row for the same product or appends a
		/// new one. The grid is refreshed and the editor cleared only on success. Failures stay on
		/// screen in the status bar.
		/// </summary>
		private void addInsumo()
		{
			try
			{
				validaAddInsumo();
				if (selObject.OnlyInsumosOrProdutoFinalAtivos.Exists(i => i.Produto.Ide.Equals(this.selInsumo.Ide)))
				{
					var item = selObject.OnlyInsumosOrProdutoFinalAtivos.Where(i => i.Produto.Ide.Equals(this.selInsumo.Ide)).FirstOrDefault();
					// When updating, the percentage checks receive only the change. For example, a
					// row stored at 30 that is retyped as 50 is checked as an addition of 20.
					ProdutoComposicaoBLL.validTotalPercentualDesagregacao(this.selObject, txtQtdeInsumo.getDecimalValue() - item.Qtde, txtCustoPercentual.getDecimalValue() - item.CustoPercentual);
					ProdutoComposicaoBLL.validAddPercentualInsumoTotalLimite(this.selObject, txtPrecoPercentual.getDecimalValue() - item.PrecoPercentual);

					item.Qtde = txtQtdeInsumo.getDecimalValue();
					item.PrecoPercentual = txtPrecoPercentual.getDecimalValue();
					if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
					{
						item.CustoPercentual = txtCustoPercentual.getDecimalValue();
						// Unit cost is the calculated cost divided by the calculated quantity, for
						// example 120 / 40 = 3. validaAddInsumo rejects a calculated quantity of
						// zero or less in this mode, so the divisor is positive.
						item.Produto.Custo1 = txtCustoCalculado.getDecimalValue() / txtQtdeCalculadaInsumo.getDecimalValue();
					}
				}
				else
				{
					ProdutoComposicaoBLL.validTotalPercentualDesagregacao(this.selObject, txtQtdeInsumo.getDecimalValue(), txtCustoPercentual.getDecimalValue());
					ProdutoComposicaoBLL.validAddPercentualInsumoTotalLimite(this.selObject, txtPrecoPercentual.getDecimalValue());

					ProdutoInsumo item = new ProdutoInsumo();
					// Stores the estimated disaggregation quantity on the row, alongside its
					// percentage.
					item.Desagregacao__Qtde = txtQtdeEstimadaDesagregacao.getDecimalValue();
					item.Produto = selInsumo;
					item.Qtde = txtQtdeInsumo.getDecimalValue();
					item.Linha = selObject.getNextLinha();
					item.Tipo = tipoComposicao.Equals(ProdutoComposicao.TIPO.Fabricacao) ? ProdutoInsumo.TIPO.Insumo.toInt() : ProdutoInsumo.TIPO.ProdutoFinal.toInt();
					item.PrecoPercentual = txtPrecoPercentual.getDecimalValue();
					if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
					{
						item.CustoPercentual = txtCustoPercentual.getDecimalValue();
						// item.Produto is selInsumo itself, so this also sets Custo1 on the
						// selected product object.
						item.Produto.Custo1 = txtCustoCalculado.getDecimalValue() / txtQtdeCalculadaInsumo.getDecimalValue();
					}

					selObject.AddInsumo(item);
				}

				fillListInsumos();
				ClearInsumo();

				txtCodInsumo.Focus();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Rules every input or final-product row must pass, each raising ExceptionFP with a
		/// message. It requires a product that is not the composed product itself and is not a grid
		/// item, and a positive quantity. Disaggregation also needs positive calculated quantity,
		/// cost percentage and cost. When items are split, a positive price percentage is also
		/// required.
		/// </summary>
		private void validaAddInsumo()
		{
			if (selInsumo.Codigo.isEmpty())
				throw new ExceptionFP("O insumo é obrigatório");

			if (selProduto.Ide.Equals(selInsumo.Ide))
				throw new ExceptionFP("Não é possível lançar o produto da composição como insumo dele mesmo");

			if (selInsumo.isGrade())
				throw new ExceptionFP("Não é possível adicionar item de grade no cadastro de composição.");

			// A fabricated product may be used as an input only when its own composition withdraws
			// stock by production order.
			if (selInsumo.Fabricado)
			{
				var composicao = ProdutoComposicaoBLL.getHeaderComposicao(selInsumo.Ide);
				if (composicao.BaixarEstoque == false)
					throw new ExceptionFP("Só é possível incluir produtos fabricados que possuem baixa por ordem de produção");
			}

			// This check throws only in the two known modes, with a message that fits each mode.
			if (txtQtdeInsumo.DisplayText.isEmpty() || (txtQtdeInsumo.getDecimalValue() <= 0))
			{
				switch (tipoComposicao)
				{
					case ProdutoComposicao.TIPO.Fabricacao:
						throw new ExceptionFP("A quantidade é obrigatória");

					case ProdutoComposicao.TIPO.Desagregacao:
						throw new ExceptionFP("O percentual da quantidade é obrigatório");
				}
			}

			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
			{
				if (txtQtdeCalculadaInsumo.getDecimalValue().isLessThanEqualToZero())
					throw new ExceptionFP("A quantidade é obrigatória");

				if (txtCustoPercentual.getDecimalValue().isLessThanEqualToZero())
					throw new ExceptionFP("O percentual do custo é obrigatório");

				if (txtCustoCalculado.getDecimalValue().isLessThanEqualToZero())
					throw new ExceptionFP("O custo é obrigatório");

			}

			if (this.selObject.DesagruparItens && txtPrecoPercentual.getDecimalValue().isLessThanEqualToZero())
				throw new ExceptionFP("O percentual da quantidade é obrigatório");
		}


		/// <summary>
		/// Asks for a line number and removes that active row. Removal is skipped when the number
		/// is greater than the count of active rows. The grid refreshes either way once the popup
		/// is confirmed.
		/// </summary>
		private void callRemoveInsumo()
		{
			using (Comercial.Popup_Remove frm = new Comercial.Popup_Remove(false))
			{
				if (frm.ShowDialog().Value)
				{
					int linha = frm.Linha;

					if (!(linha > selObject.OnlyInsumosOrProdutoFinalAtivos.Count))
						selObject.RemoveInsumo(linha);

					fillListInsumos();
					txtCodInsumo.Focus();
				}
			}
		}

		/// <summary>
		/// Copies selInsumo into the editor row and applies its quantity and cost masks. It zeroes
		/// every quantity, cost and price editor, so callers restore saved values after calling it.
		/// </summary>
		private void fillInsumo()
		{
			txtCodInsumo.EditValue = selInsumo.getCodigo_PadraoFilial;
			lblInsumo__Nome.Label = selInsumo.getNome;
			txtQtdeInsumo.Mask = selInsumo.getMaskQtde;
			txtQtdeCalculadaInsumo.Mask = selInsumo.getMaskQtde;
			txtCustoCalculado.Mask = selInsumo.getMaskValor;
			txtCustoPercentual.EditValue = txtQtdeInsumo.EditValue = txtQtdeCalculadaInsumo.EditValue = txtCustoCalculado.EditValue = txtPrecoCalculado.EditValue = txtPrecoPercentual.EditValue = 0M;
		}

		/// <summary>
		/// Resets the input editor and clears the status bar. addInsumo calls it only on success,
		/// so an error message stays visible until the next successful add.
		/// </summary>
		private void ClearInsumo()
		{
			selInsumo = new Produto();
			fillInsumo();
			bStatus.Content = String.Empty;
		}

		/// <summary>
		/// Down opens a search for inputs, excluding fabricated and disaggregated products. Enter
		/// on a non-empty code resolves it, sets a quantity of 1 after the lookup zeroed the
		/// editor, and adds the row at once.
		/// </summary>
		private void txtCodInsumo_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key.Equals(Key.Down))
				{
					superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
					callSearchProduto(txtCodInsumo.getStringValue());
				}

				else if (e.Key.Equals(Key.Return) && String.IsNullOrEmpty(txtCodInsumo.DisplayText) == false)
				{
					selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento);
					txtQtdeInsumo.EditValue = 1;
					addInsumo();
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void txtCodInsumo_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
		{
			callEditInsumo();
		}

		private void txtCodInsumo_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key.Equals(Key.Return))
			{
				try
				{
					selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento);
				}
				catch (Exception ex)
				{
					bStatus.Content = ex.getExceptionMessage();
				}
			}
		}

		private void searchInsumo_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
				callSearchProduto(txtCodInsumo.getStringValue(), false);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void newInsumo_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				using (ProdutoUI form = new ProdutoUI())
				{
					var result = form.ShowDialog().Value;
					if (result)
					{
						this.selInsumo = form.obj;
						fillInsumo();
					}
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Central refresh after any change to the rows. It sorts by Linha, recomputes price shares
		/// when items are split, and binds the lists for the mode. In disaggregation it also
		/// spreads CustoEstimado over the rows and updates the totals.
		/// </summary>
		private void fillListInsumos()
		{
			selObject.Insumos = selObject.Insumos.OrderBy(i => i.Linha).ToList();

			if (this.selObject.DesagruparItens)
			{
				// Price shares are computed from the main product's price in the selected table.
				this.txtValor_Unit.EditValue = this.selProduto.getPrecoTabela(cbxTabela.toObj<TabelaPreco>(), true);
				ProdutoComposicaoBLL.recalculaPrecosCalculadoInsumos(this.selObject, this.txtValor_Unit.getDecimalValue());
				this.fillTotalPrecoPercentual();
			}

			switch (tipoComposicao)
			{
				case ProdutoComposicao.TIPO.Fabricacao:
					gridInsumos.ItemsSource = selObject.InsumosAtivos;
					break;

				case ProdutoComposicao.TIPO.Desagregacao:
					ProdutoComposicaoBLL.updateCustoDesagregacao(selObject, selObject.CustoEstimado);
					gridInsumos.ItemsSource = selObject.ProdutosFinaisAtivos;
					gridPerdas.ItemsSource = selObject.PerdasAtivas;
					fillTotalPercentualDesagregacao();
					fillTotalCustoDesagregacao();
					break;
			}

			// Makes the grid redraw rows whose values were changed in place by addInsumo.
			gridInsumos.RefreshData();
		}

		/// <summary>
		/// This shares lblTotalPercentual with fillTotalPrecoPercentual. When both run inside
		/// fillListInsumos, the one called last sets the label.
		/// </summary>
		private void fillTotalPercentualDesagregacao() => lblTotalPercentual.Label = selObject.ItensDesagregacaoAtivos.Sum(i => i.Qtde).getRound();

		private void fillTotalCustoDesagregacao() => lblTotalCusto.Label = selObject.ItensDesagregacaoAtivos.Sum(i => i.CustoPercentual).getRound();

		private void fillTotalPrecoPercentual() => lblTotalPercentual.Label = this.selObject.InsumosAtivos.Sum(i => i.PrecoPercentual).getRound();

		/// <summary>
		/// Editing needs exactly one selected row. No selection or several selected rows throws.
		/// </summary>
		private void validSelectedRow()
		{
            if (!(tableView1.Grid.GetSelectedRowHandles().Length == 1))
				throw new Exception("Selecione um registro.");
		}

		private void btnRemoveInsumo_Click(object sender, RoutedEventArgs e) => callRemoveInsumo();

		private void btnOK_Click(object sender, RoutedEventArgs e) => addInsumo();

		/// <summary>
		/// On every key, recomputes the calculated quantity from the percentage, which does nothing
		/// outside disaggregation. Enter also adds the row.
		/// </summary>
		private void TxtQtdeInsumo_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setCalculatedQtdeProdutoFinal();
				if (e.Key.Equals(Key.Return)) addInsumo();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// The reverse direction: the typed calculated quantity is turned back into a percentage of
		/// the estimate before an Enter add.
		/// </summary>
		private void TxtQtdeCalculadaInsumo_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setPercProdutoFinal();
				if (e.Key.Equals(Key.Return)) addInsumo();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Converts the calculated quantities of both the final-product and loss editors into
		/// percentages of the estimated quantity. Rounding uses the main product's Qtde_Decimal.
		/// </summary>
		private void setPercProdutoFinal()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
			{
				txtQtdeInsumo.EditValue = txtQtdeEstimadaDesagregacao.getDecimalValue().getPercentual_Do_Valor(txtQtdeCalculadaInsumo.getDecimalValue(), selProduto.Qtde_Decimal);
				txtQtdePerda.EditValue = txtQtdeEstimadaDesagregacao.getDecimalValue().getPercentual_Do_Valor(txtQtdeCalculadaPerda.getDecimalValue(), selProduto.Qtde_Decimal);
			}
		}

		/// <summary>
		/// Converts the calculated costs of both editor rows into percentages of the estimated
		/// cost, with the precision argument fixed at 4.
		/// </summary>
		private void setPercCustoProdutoFinal()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
			{
				txtCustoPercentual.EditValue = txtCustoEstimadoDesagregacao.getDecimalValue().getPercentual_Do_Valor(txtCustoCalculado.getDecimalValue(), 4);
				txtCustoPercentualPerda.EditValue = txtCustoEstimadoDesagregacao.getDecimalValue().getPercentual_Do_Valor(txtCustoCalculadoPerda.getDecimalValue(), 4);
			}
		}

		/// <summary>
		/// Computes calculated quantities from the typed percentages for both editor rows, using
		/// the input product's Qtde_Decimal. It is the forward counterpart of setPercProdutoFinal.
		/// </summary>
		private void setCalculatedQtdeProdutoFinal()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
			{
				txtQtdeCalculadaInsumo.EditValue = txtQtdeEstimadaDesagregacao.getDecimalValue().calcValorDesconto(txtQtdeInsumo.getDecimalValue(), selInsumo.Qtde_Decimal);
				txtQtdeCalculadaPerda.EditValue = txtQtdeEstimadaDesagregacao.getDecimalValue().calcValorDesconto(txtQtdePerda.getDecimalValue(), selInsumo.Qtde_Decimal);
			}
		}

		/// <summary>
		/// Computes calculated costs from the cost percentages for both editor rows, using the
		/// input product's Preco_Decimal.
		/// </summary>
		private void setCalculatedCustoProdutoFinal()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
			{
				txtCustoCalculado.EditValue = txtCustoEstimadoDesagregacao.getDecimalValue().calcValorDesconto(txtCustoPercentual.getDecimalValue(), selInsumo.Preco_Decimal);
				txtCustoCalculadoPerda.EditValue = txtCustoEstimadoDesagregacao.getDecimalValue().calcValorDesconto(txtCustoPercentualPerda.getDecimalValue(), selInsumo.Preco_Decimal);
			}
		}

		/// <summary>
		/// The calculated quantities are derived first, so the percentages below are computed from
		/// the fresh values.
		/// </summary>
		private void TxtQtdeEstimadaDesagregacao_KeyUp(object sender, KeyEventArgs e)
		{
			setCalculatedQtdeProdutoFinal();
			setPercProdutoFinal();
		}

		private void BiSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm();

		private void BiNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

		private void BiImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callImprimir();

		/// <summary>
		/// Keyboard shortcuts for the window. Printing with F4 works only while the reports group
		/// is visible, which means the composition has been saved or loaded.
		/// </summary>
		private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key.Equals(Key.F2)) saveForm();
			else if (e.Key.Equals(Key.F4) && grpRelatorios.IsVisible) callImprimir();
			else if (e.Key.Equals(Key.F5)) clearForm();
			else if (e.Key.Equals(Key.Escape)) Close();
		}

		/// <summary>
		/// Withdrawing stock cannot be combined with changing the composition or splitting items.
		/// Checking it clears and locks both of those boxes.
		/// </summary>
		private void chkBaixarEstoque_Checked(object sender, RoutedEventArgs e)
		{
			lblQtdeEst.Visibility = Visibility.Visible;
			this.chkAlterarComposicao.IsEnabled = false;
			this.chkAlterarComposicao.IsChecked = false;
			this.chkDesagruparItens.IsEnabled = false;
			this.chkDesagruparItens.IsChecked = false;
		}
		private void chkBaixarEstoque_Unchecked(object sender, RoutedEventArgs e)
		{
			lblQtdeEst.Visibility = Visibility.Collapsed;
			this.chkAlterarComposicao.IsEnabled = true;
			this.chkDesagruparItens.IsEnabled = true;
		}

		/// <summary>
		/// Changing the composition turns off stock withdrawal and shows how quantities are
		/// withdrawn.
		/// </summary>
		private void chkAlterarComposicao_Checked(object sender, RoutedEventArgs e)
		{
			chkBaixarEstoque.IsChecked = false;
			cbModoQuantidade.Visibility = Visibility.Visible;
		}

		private void chkAlterarComposicao_Unchecked(object sender, RoutedEventArgs e) => cbModoQuantidade.Visibility = Visibility.Collapsed;

		/// <summary>
		/// Switching the type relays out the window but does not clear rows already entered.
		/// </summary>
		private void CbTipoComposicao_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			this.tipoComposicao = (ProdutoComposicao.TIPO)cbTipoComposicao.getIntValue();
			this.configTela();
		}

		private void validSelectedRowPerda()
		{
			if (!(tableViewPerda.Grid.GetSelectedRowHandles().Length == 1))
				throw new Exception("Selecione um registro.");
		}
		/// <summary>
		/// Loads the selected loss row into the editor. fillPerda zeroes the editors, so the row's
		/// quantity and cost percentages are restored afterwards and the calculated values
		/// recomputed. First() throws when no active loss matches the code, and the error is shown
		/// in the status bar.
		/// </summary>
		private void callEditPerda()
		{
			bStatus.Content = String.Empty;
			try
			{
				validSelectedRowPerda();
				string codigo = gridPerdas.getStringValueFromSelectedItem("Produto.getCodigo_PadraoFilial").ToString();
				selPerda = ProdutoBLL.get(codigo);
				fillPerda();
				txtQtdePerda.EditValue = selObject.PerdasAtivas.Where(e => e.ProdutoInsumo__Codigo.Equals(selPerda.Codigo)).First().Qtde;
				txtCustoPercentualPerda.EditValue = selObject.PerdasAtivas.Where(e => e.ProdutoInsumo__Codigo.Equals(selPerda.Codigo)).First().CustoPercentual;
				setCalculatedQtdePerda();
				setCalculatedCustoPerda();

				txtQtdePerda.Focus();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}
		private void ClearPerda()
		{
			selPerda = new Produto();
			fillPerda();
			bStatus.Content = String.Empty;
		}

		/// <summary>
		/// Loads the selected input or final-product row into the editor for changes. A later
		/// addInsumo then updates that row instead of appending a new one. Values are restored
		/// after fillInsumo has zeroed them.
		/// </summary>
		private void callEditInsumo()
		{
			bStatus.Content = String.Empty;
			try
			{
				validSelectedRow();
				this.selInsumo = ProdutoBLL.getAllCodigoForMovimento(gridInsumos.getStringValueFromSelectedItem("Produto.getCodigo_PadraoFilial"));
				fillInsumo();
				var item = this.selObject.OnlyInsumosOrProdutoFinalAtivos.Where(i => i.Produto__Ide.Equals(selInsumo.Ide)).FirstOrDefault();
				txtQtdeInsumo.EditValue = item.Qtde;
				if (this.selObject.DesagruparItens)
				{
					this.txtPrecoPercentual.EditValue = item.PrecoPercentual;
					this.txtPrecoCalculado.EditValue = item.PrecoCalculado;
				}
				if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
				{
					txtCustoPercentual.EditValue = item.CustoPercentual;

					setCalculatedQtdeProdutoFinal();
					setCalculatedCustoProdutoFinal();
				}
				txtQtdeInsumo.Focus();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void BtnOKPerda_Click(object sender, RoutedEventArgs e) => addPerda();

		/// <summary>
		/// Down opens the loss search. Enter on a code resolves it, sets a percentage of 1 and adds
		/// it immediately.
		/// </summary>
		private void TxtCodPerda_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key.Equals(Key.Down))
				{
					superBuscaProdutoParameter.configBuscaInlcuirInsumo();
					callSearchProduto(txtCodPerda.getStringValue(), false, true);
				}

				else if (e.Key.Equals(Key.Return) && txtCodPerda.getStringValue().isNotEmpty())
				{
					selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento, true);
					txtQtdePerda.EditValue = 1;
					addPerda();
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Copies selPerda into the loss editor row, sets its masks, and zeroes its quantity and
		/// cost editors. It also sets the mask of txtCustoCalculado from the loss product.
		/// </summary>
		private void fillPerda()
		{
			txtCodPerda.EditValue = selPerda.getCodigo_PadraoFilial;
			lblPerda__Nome.Label = selPerda.getNome;

			txtQtdeCalculadaPerda.Mask = selPerda.getMaskQtde;
			txtCustoCalculadoPerda.Mask = selPerda.getMaskValor;
			txtCustoCalculado.Mask = selPerda.getMaskValor;
			txtCustoPercentualPerda.EditValue = txtQtdePerda.EditValue = txtQtdeCalculadaPerda.EditValue = txtCustoCalculadoPerda.EditValue = 0M;
		}

		/// <summary>
		/// Same update-or-append pattern as addInsumo, but for losses. It passes only the change in
		/// percentage when updating. Losses go through the same total-percentage check as final
		/// products, so together they share one limit.
		/// </summary>
		private void addPerda()
		{
			try
			{
				validaAddPerda();
				if (selObject.PerdasAtivas.Exists(i => i.Produto.Ide.Equals(this.selPerda.Ide)))
				{
					var item = selObject.PerdasAtivas.Where(i => i.Produto.Ide.Equals(this.selPerda.Ide)).FirstOrDefault();
					ProdutoComposicaoBLL.validTotalPercentualDesagregacao(this.selObject, txtQtdePerda.getDecimalValue() - item.Qtde, txtCustoPercentualPerda.getDecimalValue() - item.CustoPercentual);

					// A matched row is given the loss type again when it is updated.
					item.Tipo = ProdutoInsumo.TIPO.Perda.toInt();
					item.Qtde = txtQtdePerda.getDecimalValue();
					item.CustoPercentual = txtCustoPercentualPerda.getDecimalValue();
				}
				else
				{
					ProdutoComposicaoBLL.validTotalPercentualDesagregacao(this.selObject, txtQtdePerda.getDecimalValue(), txtCustoPercentualPerda.getDecimalValue());

					ProdutoInsumo item = new ProdutoInsumo();
					item.Desagregacao__Qtde = txtQtdeEstimadaDesagregacao.getDecimalValue();
					item.Produto = selPerda;
					item.Qtde = txtQtdePerda.getDecimalValue();
					item.CustoPercentual = txtCustoPercentualPerda.getDecimalValue();
					item.Linha = selObject.getNextLinhaPerda();
					item.Tipo = ProdutoInsumo.TIPO.Perda.toInt();
					selObject.AddInsumo(item);
				}

				fillListInsumos();
				ClearPerda();

				txtCodPerda.Focus();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Loss rows must name a product that is not the disaggregated one and is neither a grid
		/// item nor fabricated. All four quantity and cost values must be positive.
		/// </summary>
		private void validaAddPerda()
		{
			if (selPerda.Ide.isEmpty())
				throw new ExceptionFP("O produto de perda é obrigatório");

			if (selProduto.Ide.Equals(selPerda.Ide))
				throw new ExceptionFP("Não é possível lançar o produto da desagregação como perda dele mesmo.");

			if (selPerda.isGrade())
				throw new ExceptionFP("Não é possível adicionar item de grade no cadastro de composição.");

			if (selPerda.Fabricado)
				throw new ExceptionFP("Não é possível incluir produtos fabricados como perda.");

			if (txtQtdePerda.getDecimalValue().isLessThanEqualToZero())
				throw new ExceptionFP("O percentual da quantidade é obrigatório");

			if (txtQtdeCalculadaPerda.getDecimalValue().isLessThanEqualToZero())
				throw new ExceptionFP("A quantidade é obrigatória");

			if (txtCustoPercentualPerda.getDecimalValue().isLessThanEqualToZero())
				throw new ExceptionFP("O percentual do custo é obrigatório");

			if (txtCustoCalculadoPerda.getDecimalValue().isLessThanEqualToZero())
				throw new ExceptionFP("O custo é obrigatório");
		}

		private void TxtCodPerda_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				selecionaPorCodigo(TipoBuscaProduto.PorCodigoForMovimento, true);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void SearchPerda_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				superBuscaProdutoParameter.configBuscaInlcuirInsumo();
				callSearchProduto(txtCodPerda.getStringValue(), false, true);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void NewPerda_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				using (ProdutoUI form = new ProdutoUI())
				{
					if (form.ShowDialog().Value)
					{
						this.selPerda = form.obj;
						fillPerda();
					}
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Loss quantity percentage from the calculated loss quantity. The precision argument here
		/// is fixed at 2.
		/// </summary>
		private void setPercPerda()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
				txtQtdePerda.EditValue = txtQtdeEstimadaDesagregacao.getDecimalValue().getPercentual_Do_Valor(txtQtdeCalculadaPerda.getDecimalValue(), 2);
		}

		private void setPercCustoPerda()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
				txtCustoPercentualPerda.EditValue = txtCustoEstimadoDesagregacao.getDecimalValue().getPercentual_Do_Valor(txtCustoCalculadoPerda.getDecimalValue(), 4);
		}

		/// <summary>
		/// Forward loss calculations use the loss product's own Qtde_Decimal and Preco_Decimal.
		/// </summary>
		private void setCalculatedQtdePerda()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
				txtQtdeCalculadaPerda.EditValue = txtQtdeEstimadaDesagregacao.getDecimalValue().calcValorDesconto(txtQtdePerda.getDecimalValue(), selPerda.Qtde_Decimal);
		}

		private void setCalculatedCustoPerda()
		{
			if (tipoComposicao.Equals(ProdutoComposicao.TIPO.Desagregacao))
				txtCustoCalculadoPerda.EditValue = txtCustoEstimadoDesagregacao.getDecimalValue().calcValorDesconto(txtCustoPercentualPerda.getDecimalValue(), selPerda.Preco_Decimal);
		}

		private void TxtQtdePerda_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setCalculatedQtdePerda();
				if (e.Key.Equals(Key.Return)) addPerda();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void TxtQtdeCalculadaPerda_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setPercPerda();
				if (e.Key.Equals(Key.Return)) addPerda();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Removes a loss row by line number. A number greater than the count of active losses is
		/// ignored.
		/// </summary>
		private void callRemovePerda()
		{
			using (Comercial.Popup_Remove frm = new Comercial.Popup_Remove(false))
			{
				if (frm.ShowDialog().Value)
				{
					int linha = frm.Linha;
					if (!(linha > selObject.PerdasAtivas.Count))
						selObject.RemovePerda(linha);

					fillListInsumos();
					txtCodPerda.Focus();
				}
			}
		}

		private void BtnRemovePerda_Click(object sender, RoutedEventArgs e) => callRemovePerda();

		private void TableViewPerda_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEditPerda();
		#endregion

		/// <summary>
		/// When the estimated quantity is committed, the BLL updates every row for the new total
		/// before the grids are redrawn.
		/// </summary>
		private void TxtQtdeEstimadaDesagregacao_LostFocus(object sender, RoutedEventArgs e)
		{
			ProdutoComposicaoBLL.updateQtdeDesagregacao(selObject, txtQtdeEstimadaDesagregacao.getDecimalValue());
			this.fillListInsumos();
		}

		/// <summary>
		/// Rejects negative estimates. Zero is accepted.
		/// </summary>
		private void txtQtdeEstimadaDesagregacao_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
		{
			if (e.Value.toDecimal().isLessThanZero())
				e.IsValid = false;
		}

		/// <summary>
		/// Turns price splitting on or off. When it is turned on, the unit price is loaded from the
		/// selected table first. The flag on selObject, the price columns and the price labels are
		/// then set together, so they always match the checkbox.
		/// </summary>
		private void chkDesagruparItens_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			try
			{
				if (this.chkDesagruparItens.IsChecked.Value)
					txtValor_Unit.EditValue = selProduto.getPrecoTabela((TabelaPreco)this.cbxTabela.SelectedItem, true);

				this.selObject.DesagruparItens = this.colPrecoPerc.Visible = this.colPreco.Visible = this.chkDesagruparItens.IsChecked.Value;
				this.lblTabelaPreco.Visibility = this.lblPrecoProdutoComposicao.Visibility = this.lblPrecoPercentualInsumo.Visibility = this.lblPrecoCalculadoInsumo.Visibility = this.llgTotalPercentual.Visibility = this.chkDesagruparItens.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// A new price table changes the unit price, and fillListInsumos recomputes each row's
		/// price share from it.
		/// </summary>
		private void cbxTabela_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			this.txtValor_Unit.EditValue = selProduto.getPrecoTabela((TabelaPreco)this.cbxTabela.SelectedItem, true);
			this.fillListInsumos();
		}

		private void calcValor_Click(object sender, RoutedEventArgs e) => this.calcularDescontoValorPromocaoByPrecoFinal();

		private void txtPrecoCalculado_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key.Equals(Key.Return))
				this.calcularDescontoValorPromocaoByPrecoFinal();
		}

		/// <summary>
		/// Derives the price percentage from a typed price, relative to the unit price. It applies
		/// only to fabrication with splitting checked.
		/// </summary>
		private void calcularDescontoValorPromocaoByPrecoFinal()
		{
			try
			{
				if (this.tipoComposicao.Equals(ProdutoComposicao.TIPO.Fabricacao) && this.chkDesagruparItens.IsChecked.Value)
					this.txtPrecoPercentual.EditValue =
						this.txtValor_Unit.getDecimalValue().getPercentual_Do_Valor(this.txtPrecoCalculado.getDecimalValue(), 2);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getCompleteExceptionMessage();
			}
		}

		/// <summary>
		/// Derives the price from the typed percentage. After showing the message it rethrows, so
		/// the exception also leaves this key handler.
		/// </summary>
		private void txtPrecoPercentual_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				if (this.tipoComposicao.Equals(ProdutoComposicao.TIPO.Fabricacao) && this.selObject.DesagruparItens)
					this.txtPrecoCalculado.EditValue =
						this.txtValor_Unit.getDecimalValue().calcValorDesconto(this.txtPrecoPercentual.getDecimalValue(), 2);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getCompleteExceptionMessage();
				throw;
			}
		}

		/// <summary>
		/// Loads the price tables into cbxTabela. fillForm calls it before any price is computed.
		/// </summary>
		public void fillTabelasPreco()
		{
			this.cbxTabela.ItemsSource = TabelaPrecoBLL.listAll(false, false, true, true);
			this.cbxTabela.RefreshData();
		}

        /// <summary>
        /// Opens the help page for this screen in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/composicao-de-produto-fabricado/df6f6889-27dd-45c6-bb9c-b87e187d02d6");

        /// <summary>
        /// Recomputes the calculated cost from the cost percentage on every key. Enter adds the
        /// row.
        /// </summary>
        private void txtCustoPercentual_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setCalculatedCustoProdutoFinal();
				if (e.Key.Equals(Key.Return)) addInsumo();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void txtCustoPercentualPerda_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setCalculatedCustoPerda();
				if (e.Key.Equals(Key.Return)) addPerda();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Recomputes the cost percentage from the typed calculated cost. Enter adds the row.
		/// </summary>
		private void txtCustoCalculado_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setPercCustoProdutoFinal();
				if (e.Key.Equals(Key.Return)) addInsumo();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void txtCustoCalculadoPerda_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				setPercCustoPerda();
				if (e.Key.Equals(Key.Return)) addPerda();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// The calculated costs are recomputed first, so the percentages below are derived from the
		/// fresh values.
		/// </summary>
		private void txtCustoEstimadoDesagregacao_KeyUp(object sender, KeyEventArgs e)
		{
			setCalculatedCustoProdutoFinal();
			setPercCustoProdutoFinal();
		}

		/// <summary>
		/// Stores the committed estimated cost. fillListInsumos then passes it to
		/// updateCustoDesagregacao to spread it over the rows.
		/// </summary>
		private void txtCustoEstimadoDesagregacao_LostFocus(object sender, RoutedEventArgs e)
		{
			selObject.CustoEstimado = txtCustoEstimadoDesagregacao.getDecimalValue();
			this.fillListInsumos();
		}

		/// <summary>
		/// Rejects a negative estimated cost. Zero is accepted.
		/// </summary>
		private void txtCustoEstimadoDesagregacao_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
		{
			if (e.Value.toDecimal().isLessThanZero())
				e.IsValid = false;
		}
		#endregion
	}
}

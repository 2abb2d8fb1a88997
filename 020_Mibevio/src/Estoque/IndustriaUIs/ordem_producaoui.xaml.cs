/*
 * Runs a production order window that moves an order from pre-fabrication to post-fabrication and
 * then to concluded. The user picks a fabricated product, and its composition, loaded by product,
 * seeds the input lines. The typed product quantity then scales the estimated output and each
 * input quantity. The order in selObject holds every ProducaoProduto line; InsumoOnly and
 * PerdaOnly split those lines into the inputs grid and the losses grid, while the sel* fields hold
 * whatever the entry boxes currently show. Saving copies the form into selObject, calls
 * ProducaoBLL.saveTransaction and refills the form, and redefineForm then enables only the
 * controls that the order's status allows. Business errors arrive as ExceptionFP and are caught in
 * the handlers and shown in bStatus, and a collector file import can fill the product and its
 * inputs before advancing the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MibeVio.Comercial;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using Util.Exceptions;
using Entity.Configs;
using BLL;
using static Entity.Keys;
using Util.Extensions;
using Util.Enumerators;

namespace MibeVio.Estoque.IndustriaUIs
{
    public partial class Ordem_ProducaoUI : DevExpress.Xpf.Core.ThemedWindow
    {
		#region ATTRIBUTES

		/// <summary>
		/// The order being edited. clearForm replaces it with a blank Producao, and
		/// setSaveProperties copies the form into it before each save or effectivation.
		/// </summary>
		public Producao selObject;
		/// <summary>
		/// Composition of selProduto. Its QtdeEstimada multiplies the typed quantity into the
		/// estimated output, and a non-empty Produto.Codigo is what lets fillListInsumos
		/// recalculate.
		/// </summary>
		public ProdutoComposicao selComposicao;
		/// <summary>
		/// Product to fabricate. When nothing is chosen it holds a blank Produto, so the code tests
		/// an empty Ide or Codigo rather than null.
		/// </summary>
		Produto selProduto;
		/// <summary>
		/// Input shown in the inputs entry boxes. addInsumo either adds it as a new line or updates
		/// the line that has the same code.
		/// </summary>
		Produto selInsumo;
		/// <summary>
		/// Loss entry selection. validaAddInsumoPerda and valGetProduto require it to match an
		/// input already on the order.
		/// </summary>
		Produto selInsumoPerda;
		/// <summary>
		/// True when the window opened an existing order. CarregarComposicaoDoProduto then keeps
		/// the saved lines instead of rebuilding them from the composition. New (button or F5) sets
		/// it back to false.
		/// </summary>
		bool editaFabricacao = false;
		
		/// <summary>
		/// When true, the next LostFocus of the product code field skips its lookup once and resets
		/// the flag.
		/// </summary>
		bool _handler = false;
		/// <summary>
		/// Search filter shared by every product search. Each caller reconfigures it before opening
		/// ProdutoSearchUI, using the fabricated-product setup for the product and the input setup
		/// for inputs and losses.
		/// </summary>
		SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
		
		#endregion

		#region INITIALIZATION

		/// <summary>
		/// New-order constructor. initializeWindow must run first because clearForm touches
		/// controls that exist only after InitializeComponent.
		/// </summary>
		public Ordem_ProducaoUI()
        {
            selObject = new Producao();
            selComposicao = new ProdutoComposicao();
            initializeWindow();
            clearForm();
        }

        /// <summary>
        /// Edit constructor. editaFabricacao is set before anything else so a later composition
        /// load keeps the saved lines.
        /// </summary>
        public Ordem_ProducaoUI(Producao producao)
        {
            editaFabricacao = true;
            selObject = producao;
            // Loaded before fillForm, which reads the composition's quantity mask and
            // QtdeEstimada.
            selComposicao = ProdutoComposicaoBLL.getLightByProduto(producao.Produto);
            initializeWindow();
            selProduto = selObject.Produto;
			// Passing true keeps the saved produced quantity instead of overwriting it with the
			// estimate.
			fillForm(true);
            redefineForm((Producao.STATUS)producao.StatusProducao);
            // Locked after redefineForm, whose pre-fabrication case would re-enable the field when
            // selProduto has no Ide.
            txtCodProduto.IsEnabled = false;
        }

		/// <summary>
		/// Checks the active user, builds the XAML, validates the serial and the screen permission,
		/// logs the access, and checks the order's branch. Both constructors assign selObject
		/// before calling this, so isValidProducaoFilial gets the order that will be shown.
		/// </summary>
		private void initializeWindow()
		{
            App.valCurrentUserActive();
            InitializeComponent();
			KeysBLL.validSerial(TIPO.MIBEVIO);
            PermissionValidatorBLL.valPermissao(Tela.OrdemProducao);
			LogBLL.save(default(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator), Tela.OrdemProducao.logAcessou(), Tela.OrdemProducao, false);
            ProducaoBLL.isValidProducaoFilial(selObject);
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Resets the window to a blank pre-fabrication order. Replacing selObject discards any
        /// unsaved lines. redefineForm runs after the product is cleared, so its empty-Ide test
        /// re-enables the product code field.
        /// </summary>
        private void clearForm()
        {
			txtDTProducao.EditValue = DateTime.Now.Date;
			txtQtdeProduto.IsEnabled = true;
            txtQtdeProduto.EditValue = 0.0M;
            // One chained assignment blanks all of these editors at once. The produced and
            // estimated quantities are later refilled by fillForm or atualizaTotal.
            txtDTValidade.EditValue = txtEstProd.EditValue = txtProducao.EditValue = txtOrdem.EditValue = txtCustoUnitProd.EditValue = txtObs.EditValue = txtArquivo.EditValue = string.Empty;
            txtSequencia.Label = txtCustoInsumos.Label = txtStatus.Label = string.Empty;
			chkEfetivado.IsChecked = false;
            btnGravarCusto.Visibility = Visibility.Collapsed;
            selObject = new Producao();
            selProduto = new Produto();
            gridInsumos.DataContext = null;
            gridInsumos.RefreshData();
            gridInsumosPerda.DataContext = null;
            gridInsumosPerda.RefreshData();
			// These are provisional; redefineForm below re-decides txtCodProduto from the
			// selection state.
			txtCodProduto.IsEnabled = txtCodInsumo.IsEnabled = txtCodInsumoPerda.IsEnabled = btnImportar.IsEnabled = true;
            clearInsumo();
            clearInsumoPerda();
            clearProduto();
			redefineForm();
			txtCodProduto.Focus();
			// Blanked last because fillForm is what shows the order's Filial__Codigo.
			txtFilial.EditValue = string.Empty;
		}

        /// <summary>
        /// Concludes the order: the form is copied into selObject with status CONCLUIDA and passed
        /// to ProducaoBLL.efetivarTransaction. On an ExceptionFP, both status fields roll back to
        /// POSFABRICACAO so the order stays editable, and the error text is kept.
        /// </summary>
        private void efetivaForm()
        {
            try
            {
                bStatus.Content = "Aguarde, salvando...";
                // Lets pending UI work run so the waiting text can be painted before the blocking
                // transaction.
                App.DoEvents();

                setSaveProperties(Producao.STATUS.CONCLUIDA);
                Movimento mov = ProducaoBLL.efetivarTransaction(selObject);
                chkEfetivado.IsChecked = true;

                bStatus.Content = "Gravado com sucesso!";                
            }
            catch (ExceptionFP ex)
            {
                // Restores the post-fabrication state after setSaveProperties had already set it
                // to CONCLUIDA.
                selObject.StatusProducao = selObject.Status = (Producao.STATUS.POSFABRICACAO).toInt();
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on success or failure. Passing true stops the POSFABRICACAO case from
                // overwriting the error shown above.
                redefineForm((Producao.STATUS)selObject.StatusProducao, true);
            }
        }

		/// <summary>
		/// Opens the report window for the current order without blocking. An order still in
		/// pre-fabrication is saved first so the report reflects what is on screen. A save failure
		/// lands in the same catch and the report is not opened.
		/// </summary>
		private void callImprimir()
		{
            try
            {
                if (selObject == null) throw new ExceptionFP("Selecione uma fabricação para impressão");
                if (selObject.Status.Equals((Producao.STATUS.PREFABRICACAO).toInt())) saveForm(Producao.STATUS.PREFABRICACAO);

                Industria_RelUI_Result relUI = new Industria_RelUI_Result(selObject);
                relUI.Show();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Persists the form with the given status. It has no catch of its own, so every caller
        /// must handle ExceptionFP. The refill with true keeps the saved produced quantity rather
        /// than resetting it to the estimate.
        /// </summary>
        private void saveForm(Producao.STATUS status)
        {
            bStatus.Content = "Aguarde, salvando...";
            App.DoEvents();

            setSaveProperties(status);
            ProducaoBLL.saveTransaction(selObject);
            fillForm(true);
            bStatus.Content = "Gravado com sucesso!";
        }

        /// <summary>
        /// Copies the editors into selObject. StatusProducao and Status both receive the same
        /// status, Tipo is always ORDEM_PRODUCAO, and the branch always comes from the logged-in
        /// user rather than from the form.
        /// </summary>
        private void setSaveProperties(Producao.STATUS status)
        {
            selObject.StatusProducao = status.toInt();
            selObject.DataProducao = txtDTProducao.getDateTimeValue();
            selObject.DataValidade = txtDTValidade.getDateTimeValue();
            selObject.Qtde = txtQtdeProduto.getDecimalValue();
            selObject.QtdeEstimada = txtEstProd.getDecimalValue();
            selObject.QtdeProduzida = txtProducao.getDecimalValue();
            selObject.Ordem = txtOrdem.DisplayText;
            selObject.Produto = selProduto;
            selObject.Status = status.toInt();
            selObject.Tipo = Producao.TIPO.ORDEM_PRODUCAO.toInt();
			selObject.Filial__Codigo = Login.get.Filial.Codigo;
			selObject.Observacao = txtObs.getStringValue();
        }

        /// <summary>
        /// Shows the order and the product on screen. The estimated output is QtdeEstimada times
        /// the typed quantity: for example, 2.5 per unit with a quantity of 4 gives 10. With edicao
        /// false the produced quantity also starts at 10; with true it shows the saved
        /// QtdeProduzida.
        /// </summary>
        private void fillForm(bool edicao)
        {
            fillProduto();
            txtProducao.Mask = selProduto.getMaskQtde;
            txtEstProd.Mask = selComposicao.Produto.getMaskQtde;
            txtEstProd.EditValue = selComposicao.QtdeEstimada * txtQtdeProduto.getDecimalValue();
            txtProducao.EditValue = edicao ? selObject.QtdeProduzida : txtEstProd.getDecimalValue();
            fillListInsumos(edicao);
            // A default date is skipped so the date editor keeps the date it already has, such as
            // today's date set by clearForm.
            if (selObject.DataProducao.Date.isNotDefaultDate()) txtDTProducao.EditValue = selObject.DataProducao.Date;
            if (selObject.DataValidade.Date.isNotDefaultDate()) txtDTValidade.EditValue = selObject.DataValidade.Date;
            else txtDTValidade.EditValue = string.Empty;
            txtOrdem.EditValue = selObject.Ordem;
            txtStatus.Label = selObject.getStatus;
			txtFilial.EditValue = selObject.Filial__Codigo;
            txtSequencia.Label = selObject.Sequencia;
            txtObs.EditValue = selObject.Observacao;
            // An effectivated order cannot be moved back or forward, so both navigation buttons
            // are disabled.
            if (selObject.Efetivado)
            {
				chkEfetivado.IsChecked = true;
                biVoltar.IsEnabled = false;
                biAvancar.IsEnabled = false;
            }
            else chkEfetivado.IsChecked = false;
        }

		/// <summary>
		/// Disables every stage control first and then enables only what the status allows.
		/// Pre-fabrication allows the quantity, notes, Save and Advance. Post-fabrication allows
		/// the produced quantity, notes, Save, Back, Effectivate and the losses tab. Concluded only
		/// shows the losses tab. A status outside these three leaves everything disabled.
		/// </summary>
		void redefineForm(Producao.STATUS status = Producao.STATUS.PREFABRICACAO, bool isFromException = false)
		{
			txtCodProduto.IsEnabled = false;
			txtObs.IsEnabled = false;
			txtQtdeProduto.IsEnabled = false;
			txtProducao.IsEnabled = false;
			biSalvar.IsVisible = false;
			biAvancar.IsEnabled = false;
			biVoltar.IsEnabled = false;
			biEfetivar.IsVisible = false;
			tabItemPerdas.Visibility = Visibility.Collapsed;
			switch (status)
			{
				case Producao.STATUS.PREFABRICACAO:
					// The product can change only while none is selected.
					txtCodProduto.IsEnabled = selProduto.Ide.isEmpty();
					txtQtdeProduto.IsEnabled = txtObs.IsEnabled = true;
					biAvancar.IsEnabled = biSalvar.IsVisible = true;
					bStatus.Content = "Ordem de Pré Fabricação";
					break;
				case Producao.STATUS.POSFABRICACAO:
					txtProducao.IsEnabled = txtObs.IsEnabled = true;
					biEfetivar.IsVisible = biVoltar.IsEnabled = biSalvar.IsVisible = true;
					tabItemPerdas.Visibility = Visibility.Visible;
                    // The import button stays disabled after leaving pre-fabrication. redefineForm
                    // never re-enables it, so only clearForm does.
                    btnImportar.IsEnabled = false;
                    if (!isFromException) bStatus.Content = "Pós Fabricação";
                    break;
				case Producao.STATUS.CONCLUIDA:
					tabItemPerdas.Visibility = Visibility.Visible;
					bStatus.Content = "Ordem de produção concluída";
					break;
			}
		}

		/// <summary>
		/// Recomputes input quantities and cost. For inputs only, when neither perda nor edicao is
		/// set, each line whose code matches a composition input gets the composition Qtde times
		/// the product quantity: 0.3 per unit times 4 gives 1.2. Lines with no match are collected
		/// only when remove is true.
		/// </summary>
		private void recalculaTotalInsumos(bool alteraProducao, bool remove = false, bool perda = false, bool edicao = false)
		{
			decimal qtdeProduto = txtQtdeProduto.getDecimalValue();
			// Captured before anything changes, so that with alteraProducao the produced quantity
			// the user typed is written back at the end.
			decimal qtdeProducao = txtProducao.getDecimalValue();
			// Re-read on every call from the business layer, not taken from selComposicao.
			var composicao = ProdutoComposicaoBLL.getLightByProduto(selProduto);
			List<ProducaoProduto> remover = new List<ProducaoProduto>();

			if (!perda && !edicao)
			{
				foreach (var item in selObject.InsumoOnly)
				{
					bool exists = false;
					foreach (var itemComp in composicao.Insumos)
					{
						if (item.ProducaoProduto__Codigo.Equals(itemComp.ProdutoInsumo__Codigo))
						{
							exists = true;
							item.Qtde = itemComp.Qtde * qtdeProduto;
							break;
						}
					}
					if (remove && !exists) remover.Add(item);
				}
			}
			if(remover.Count > 0) MessageBox.Show("Os insumos que não fazem parte da composição foram removidos!");

			if (remove)
			{
				foreach (var item in remover)
				{
					// Marked as deleted rather than taken out of the list, so the line is still
					// present but flagged with the excluded status.
					item.Status = Util.Enumerators.Registro.Status.REGISTRO_EXCLUIDO.toInt();
				}
			}

			atualizaValorCusto();
			if (alteraProducao) txtProducao.EditValue = qtdeProducao.ToString();
		}

        /// <summary>
        /// Total input cost is the sum of Custo1 × Qtde over ItensAtivos: for example, 1.2 × 5.00
        /// plus 3 × 2.00 gives 12.00. The unit cost divides that total by the produced quantity, so
        /// 10 units give 1.20. It is computed only when the produced quantity is above zero, which
        /// avoids dividing by zero.
        /// </summary>
        private void atualizaValorCusto()
        {
            decimal custoTotal = selObject.ItensAtivos.Sum(e => (e.Produto.Custo1 * e.Qtde));
            txtCustoInsumos.Label = custoTotal.ToString("n2");
            if (txtProducao.getDecimalValue().isGreaterThanZero())
            {
                decimal custoUnit = custoTotal / txtProducao.getDecimalValue();
                txtCustoUnitProd.EditValue = custoUnit.ToString(selObject.Produto.getMaskValor);
                // Once shown, the cost-saving button stays visible until clearForm collapses it.
                if (custoUnit > 0) btnGravarCusto.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Blanks the product and its composition. The following fillListInsumos then skips
        /// recalculation because the composition has no product code.
        /// </summary>
        private void clearProduto()
		{
			selProduto = new Produto();
            selComposicao = new ProdutoComposicao();
			fillProduto();
			fillListInsumos();
		}

		/// <summary>
		/// Turns the typed code into the product, input or loss selection. PRODUTO uses the product
		/// field; INSUMO uses the input field, or the loss field when perda is true. An empty field
		/// clears that selection. The product must exist and be marked Fabricado before its
		/// composition is loaded. Failures clear the selection and throw ExceptionFP for the caller
		/// to show.
		/// </summary>
		private void selecionaPorCodigo(TipoBuscaProduto tipoProduto, bool perda = false)
		{
            bStatus.Content = string.Empty;
            if (tipoProduto.Equals(TipoBuscaProduto.PRODUTO))
			{
				if (txtCodProduto.getStringValue().isNotEmpty())
				{
					selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.getStringValue());
					if (selProduto.Codigo.isEmpty())
					{
						clearProduto();
						throw new ExceptionFP("Selecione um produto para fabricação");
					}
					if (!selProduto.Fabricado)
					{
						clearProduto();
						throw new ExceptionFP("O produto selecionado não está marcado para fabricação");
					}
                    // Loading the composition may still throw, for example when the product has no
                    // composition or no stock deduction.
                    CarregarComposicaoDoProduto();
                }
                else clearProduto();
			}
			else if (tipoProduto.Equals(TipoBuscaProduto.INSUMO) && !perda)
			{
				if (txtCodInsumo.DisplayText.isNotEmpty())
				{
					selInsumo = ProdutoBLL.getAllCodigoForMovimento(txtCodInsumo.getStringValue());
					if (string.IsNullOrEmpty(selInsumo.Codigo))
					{
						clearInsumo();
						throw new ExceptionFP("Selecione um produto para insumo");
					}
					fillInsumo();
				}
				else clearInsumo();
			}
			else if (perda)
			{
				if (txtCodInsumoPerda.DisplayText.isNotEmpty())
				{
					selInsumoPerda = ProdutoBLL.getAllCodigoForMovimento(txtCodInsumoPerda.getStringValue());
					txtQtdePercInsumoPerda.Mask = txtQtdeInsumoPerda.Mask = selInsumoPerda.getMaskQtde;
					if (selInsumoPerda.Codigo.isEmpty())
					{
						clearInsumoPerda();
						throw new ExceptionFP("Selecione um produto para insumo");
					}
					fillInsumoPerda();
				}
				else clearInsumoPerda();
			}
		}

		/// <summary>
		/// Down arrow opens the filtered product search instead of moving the caret.
		/// </summary>
		private void txtCodProduto_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			try { if (e.Key.Equals(Key.Down)) callSearchComposicao(); }
			catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
		}

		private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Consumes a one-shot skip request, then lets later focus losses look the code up
                // again.
                if (_handler) { _handler = false; return; }
                selecionaPorCodigo(TipoBuscaProduto.PRODUTO);
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

		private void txtCodProduto_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			try
			{
				// Tab also triggers the lookup so the selection is resolved before focus moves on.
				// This catch takes any Exception, not only ExceptionFP.
				if (e.Key.Equals(Key.Enter) || e.Key.Equals(Key.Tab)) selecionaPorCodigo(TipoBuscaProduto.PRODUTO);
			}
			catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
		
        /// <summary>
        /// Opens the product registration dialog and takes the product saved there, which must be
        /// marked Fabricado. The dialog is disposed through the using block.
        /// </summary>
        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI produEdit = new ProdutoUI())
                {
                    if(produEdit.ShowDialog() == true)
                    {
                        selProduto = produEdit.obj;
                        if (!selProduto.Fabricado)
                        {
                            selProduto = new Produto();
                            throw new ExceptionFP("O produto selecionado não está marcado para fabricação");
                        }
                        fillProduto();
                        CarregarComposicaoDoProduto();
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the product code, its name and its quantity mask. The order's stored quantity is
        /// restored only when the order already has a product with an Ide, which happens when
        /// editing.
        /// </summary>
        private void fillProduto()
        {
            txtCodProduto.EditValue = selProduto.getCodigo_PadraoFilial;
            lblProduto__Nome.Label = selProduto.Nome;
            txtQtdeProduto.Mask = selProduto.getMaskQtde;
            if(selObject.Produto.Ide.isNotEmpty()) txtQtdeProduto.EditValue = selObject.Qtde;
        }

        /// <summary>
        /// Opens the modal product search pre-filtered by start_filtro. The chosen object goes to
        /// the product, input or loss selection according to tipoBusca and perda, and is then
        /// shown. The finally block disposes the search window even when a fill method throws.
        /// </summary>
        private void callSearchProduto(string start_filtro, TipoBuscaProduto tipoBusca, bool perda = false)
        {
            bStatus.Content = string.Empty;
            ProdutoSearchUI searchProdUI = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter);
            try
            {
                bool? retorno = searchProdUI.ShowDialog();
                if (tipoBusca == TipoBuscaProduto.PRODUTO)
                {
                    selProduto = searchProdUI.selectedObject;
                    fillProduto();
                }
                else if (tipoBusca == TipoBuscaProduto.INSUMO && !perda)
                {
                    selInsumo = searchProdUI.selectedObject;
                    fillInsumo();
                }
                else if (perda)
                {
                    selInsumoPerda = searchProdUI.selectedObject;
                    fillInsumoPerda();
                }
            }
            finally
            {
                if(searchProdUI!=null) searchProdUI.Dispose();
            }
        }

        /// <summary>
        /// Rejects products whose composition is missing or does not set BaixarEstoque. The product
        /// is cleared and the screen refreshed before throwing, so nothing half-selected remains.
        /// </summary>
        private void verificaComposicaoExistente()
        {
            if (selComposicao.Produto__Codigo.isEmpty())
            {
                selProduto = new Produto();
                fillProduto();
                throw new ExceptionFP("Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro.");
            }

            if (!selComposicao.BaixarEstoque)
            {
                selProduto = new Produto();
                fillProduto();
                throw new ExceptionFP("A composição deste produto não prevê baixa de estoque via ordem de produção. Vá até a tela de composições e altere o cadastro.");
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
		{
			callSearchComposicao();
		}

		/// <summary>
		/// After the search, the code is run through selecionaPorCodigo so the Fabricado and
		/// composition checks also apply to a product picked in the search window.
		/// </summary>
		private void callSearchComposicao()
		{
			try
			{
				superBuscaProdutoParameter.configBuscaFabricado();
				callSearchProduto(txtCodProduto.getStringValue(), TipoBuscaProduto.PRODUTO);
				selecionaPorCodigo(TipoBuscaProduto.PRODUTO);
			}
			catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
		}

        /// <summary>
        /// Shows the input selection and resets its quantity to zero. Callers that need a quantity,
        /// such as callEditInsumo and addItemsFromColetor, set it afterwards.
        /// </summary>
        private void fillInsumo()
        {
            txtCodInsumo.EditValue = selInsumo.Codigo;
            lblInsumo__Nome.Label = selInsumo.Nome;
            txtQtdeInsumo.Mask = selInsumo.getMaskQtde;
            txtQtdeInsumo.EditValue = 0.0M;
        }

        /// <summary>
        /// Same as fillInsumo for the loss entry, resetting both the quantity and the percentage to
        /// zero.
        /// </summary>
        void fillInsumoPerda()
        {
            txtCodInsumoPerda.EditValue = selInsumoPerda.Codigo;
            lblInsumoPerda__Nome.Label = selInsumoPerda.Nome;
            txtQtdeInsumoPerda.Mask = selInsumoPerda.getMaskQtde;
            txtQtdeInsumoPerda.EditValue = 0.0M;
            txtQtdePercInsumoPerda.EditValue = 0.0M;
        }

        /// <summary>
        /// Refreshes the inputs grid. The recalculation runs only when the composition has a
        /// product code. Lines are re-sorted by Linha before binding, and the losses grid is
        /// refreshed as well because loss percentages depend on input quantities.
        /// </summary>
        private void fillListInsumos(bool edicao = false, bool remove = false)
        {
            if(selComposicao.Produto.Codigo.isNotEmpty()) recalculaTotalInsumos(true, remove, false, edicao);
            selObject.ProducaoProduto = selObject.ProducaoProduto.OrderBy(i => i.Linha).ToList();
            gridInsumos.DataContext = selObject.InsumoOnly;
            gridInsumos.RefreshData();
            fillListInsumosPerda();
        }

        /// <summary>
        /// Refreshes the losses grid. With perda true the recalculation leaves input quantities
        /// alone and only updates cost and the produced quantity. Each loss line's
        /// Desagregacao__Qtde is then recomputed against its matching input's current quantity.
        /// </summary>
        private void fillListInsumosPerda(bool remove = false)
        {
            if (selComposicao.Produto.Codigo.isNotEmpty()) recalculaTotalInsumos(true, remove, true);
            selObject.ProducaoProduto = selObject.ProducaoProduto.OrderBy(i => i.Linha).ToList();
            selObject.PerdaOnly.ForEach(i => i.Desagregacao__Qtde = getQtdePerdaByPerc(i.Produto, i.Qtde));
            gridInsumosPerda.DataContext = selObject.PerdaOnly;
            gridInsumosPerda.RefreshData();
        }

        private void txtCodInsumo_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                {
                    // Switches the shared search filter to input mode before searching, because
                    // the product search leaves it in fabricated-product mode.
                    superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
                    callSearchProduto(txtCodInsumo.DisplayText, TipoBuscaProduto.INSUMO);
                }
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Loss search reuses the input filter and passes perda so the result lands in the loss
        /// entry.
        /// </summary>
        private void txtCodPerda_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                {
                    superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
                    callSearchProduto(txtCodInsumoPerda.DisplayText, TipoBuscaProduto.INSUMO, true);
                }
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void txtCodInsumo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selecionaPorCodigo(TipoBuscaProduto.INSUMO);
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void txtCodPerda_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selecionaPorCodigo(TipoBuscaProduto.INSUMO, true);
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Unlike the product field, only Enter triggers the lookup here.
        /// </summary>
        private void txtCodInsumo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
            {
                try
                {
                    selecionaPorCodigo(TipoBuscaProduto.INSUMO);
                }
                catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            }
        }

        private void txtCodInsumoPerda_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
            {
                try
                {
                    selecionaPorCodigo(TipoBuscaProduto.INSUMO, true);
                }
                catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
            }
        }

        /// <summary>
        /// Checks an input before it is added. It must be chosen and must not be the product
        /// itself. A fabricated input is accepted only if its own composition sets BaixarEstoque. A
        /// positive quantity is required only for inputs that are not fabricated.
        /// </summary>
        private void validaAddInsumo()
        {
            if (selInsumo == null)
            {
                txtCodInsumo.Focus();
                throw new ExceptionFP("O insumo é obrigatório");
            }
            if (selInsumo.Codigo.isEmpty())
            {
                txtCodInsumo.Focus();
                throw new ExceptionFP("O insumo é obrigatório");
            }
            if(selProduto.Codigo.Equals(selInsumo.Codigo)) throw new ExceptionFP("Não é possível lançar o produto a fabricar como insumo/perda dele mesmo");
            if (selInsumo.Fabricado)
            {
                ProdutoComposicao comp = ProdutoComposicaoBLL.getLightByProduto(selInsumo);
                if (!comp.BaixarEstoque) throw new ExceptionFP("Só é possível incluir produtos fabricados que possuem baixa por ordem de produção");                
            }
            else
            {
                if (txtQtdeInsumo.getDecimalValueEditValue() <= 0)
                {
                    txtQtdeInsumo.Focus();
                    throw new ExceptionFP("A quantidade é obrigatória");
                }
            }
        }
		
        /// <summary>
        /// Checks a loss before it is added. It must be chosen, must differ from the product, must
        /// already be an input of the order, and must have a quantity above zero.
        /// </summary>
        private void validaAddInsumoPerda()
        {
            if (selInsumoPerda == null)
            {
                txtCodInsumoPerda.Focus();
                throw new ExceptionFP("O insumo é obrigatório");
            }
            if (selInsumoPerda.Codigo.isEmpty())
            {
                txtCodInsumoPerda.Focus();
                throw new ExceptionFP("O insumo é obrigatório");
            }
			if(selProduto.Codigo.Equals(selInsumoPerda.Codigo)) throw new ExceptionFP("Não é possível lançar o produto a fabricar como insumo/perda dele mesmo");
			if (!selObject.InsumoOnly.Exists(i => i.ProducaoProduto__Codigo.Equals(selInsumoPerda.Codigo)))
            {
                txtCodInsumoPerda.Focus();
                throw new ExceptionFP("O insumo informado não faz parte da fabricação");
            }
            if (txtQtdeInsumoPerda.getDecimalValue() <= 0)
            {
                txtQtdeInsumoPerda.Focus();
                throw new ExceptionFP("A quantidade é obrigatória");
            }
        }

		private void searchInsumo_Click(object sender, RoutedEventArgs e)
		{
			superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
			callSearchProduto(txtCodInsumo.DisplayText, TipoBuscaProduto.INSUMO);
		}

		private void searchInsumoPerda_Click(object sender, RoutedEventArgs e)
		{
			superBuscaProdutoParameter.configBuscaComInsumoSemFabricadoDesagregado();
			callSearchProduto(txtCodInsumoPerda.DisplayText, TipoBuscaProduto.INSUMO, true);
		}

        private void newInsumo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI produEdit = new ProdutoUI())
                {
                    if (produEdit.ShowDialog() == true)
                    {
                        selInsumo = produEdit.obj;
                        fillInsumo();
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

		/// <summary>
		/// Requires exactly one selected row on the inputs grid.
		/// </summary>
		private void validSelectedRow()
		{
			if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new ExceptionFP("Selecione um registro.");
		}

		/// <summary>
		/// Loads the selected grid row back into the input entry boxes for editing. The product is
		/// fetched again by its code, and the quantity is taken from the first input line with that
		/// code.
		/// </summary>
		private void callEditInsumo()
		{
            bStatus.Content = string.Empty;
            try
            {
                validSelectedRow();
				string codigo = gridInsumos.getStringValueFromSelectedItem("Produto.getCodigo");
                selInsumo = ProdutoBLL.get(codigo);
				fillInsumo();
                txtQtdeInsumo.EditValue = selObject.InsumoOnly.Where(e => e.ProducaoProduto__Codigo.Equals(selInsumo.Codigo)).First().Qtde;
                txtQtdeInsumo.Focus();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

		private void callEditInsumoPerda()
		{
            bStatus.Content = string.Empty;
            try
            {
                if (gridInsumosPerda.GetSelectedRowHandles().Length != 1) throw new ExceptionFP("Selecione um registro.");
				// Reads the branch-standard code column, unlike the input grid, which reads
				// Produto.getCodigo.
				string codigo = gridInsumosPerda.getStringValueFromSelectedItem("Produto.getCodigo_PadraoFilial");
                selInsumoPerda = ProdutoBLL.get(codigo);
                fillInsumoPerda();
                txtQtdeInsumoPerda.EditValue = selObject.PerdaOnly.Where(e => e.ProducaoProduto__Codigo == selInsumoPerda.Codigo).First().Qtde;
                txtQtdeInsumoPerda.Focus();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

		/// <summary>
		/// Adds the entry as an input, or overwrites the quantity of the line with the same product
		/// code, so each code appears once. New lines get the input type, a freshly loaded unit and
		/// the next input line number. The refresh passes edicao true so composition quantities are
		/// not reapplied over the typed one.
		/// </summary>
		private void addInsumo()
        {
            try
            {
                validaAddInsumo();

                if (selObject.InsumoOnly.Exists(i => i.Produto.Codigo.Equals(selInsumo.Codigo)))
                {
                    selObject.InsumoOnly.Where(i => i.Produto.Codigo.Equals(selInsumo.Codigo)).FirstOrDefault().Qtde = txtQtdeInsumo.getDecimalValue();
                }
                else
                {
                    ProducaoProduto prodProd = new ProducaoProduto();
                    prodProd.Produto = selInsumo;
                    prodProd.Qtde = txtQtdeInsumo.getDecimalValue();
					prodProd.Tipo = ProducaoProduto.TIPO.PRODUCAO_INSUMO.toStringDescription();
					prodProd.Produto.Unidade = UnidadeMedidaBLL.get(selInsumo.Unidade.Ide);
                    prodProd.Linha = selObject.getNextLinhaInsumo();
                    selObject.AddInsumo(prodProd);
                }
                fillListInsumos(true);
                clearInsumo();
                txtCodInsumo.Focus();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Adds or updates a loss line by product code, the same way as inputs. A new line gets the
        /// loss type, the next loss line number and a Desagregacao__Qtde derived from the typed
        /// quantity.
        /// </summary>
        private void addInsumoPerda()
        {
            try
            {
                validaAddInsumoPerda();

                if (selObject.PerdaOnly.Exists(i => i.Produto.Codigo.Equals(selInsumoPerda.Codigo)))
                {
                    selObject.PerdaOnly.Where(i => i.Produto.Codigo.Equals(selInsumoPerda.Codigo)).FirstOrDefault().Qtde = txtQtdeInsumoPerda.getDecimalValue();
                }
                else
                {
                    ProducaoProduto prodProd = new ProducaoProduto();
                    prodProd.Produto = selInsumoPerda;
                    prodProd.Qtde = txtQtdeInsumoPerda.getDecimalValue();
					prodProd.Tipo = ProducaoProduto.TIPO.PRODUCAO_INSUMO_PERDA.toStringDescription();
                    prodProd.Linha = selObject.getNextLinhaPerda();
					prodProd.Desagregacao__Qtde = getQtdePerdaByPerc(selInsumoPerda, txtQtdeInsumoPerda.getDecimalValue());
					selObject.AddInsumo(prodProd);
                }
                fillListInsumosPerda();
                clearInsumoPerda();
                txtCodInsumoPerda.Focus();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Asks for a line number and removes that input. A number above the count of input lines
        /// removes nothing. The refresh that follows reapplies composition quantities to the
        /// remaining lines.
        /// </summary>
        private void callRemoveInsumo()
        {
            try
            {
                using (Popup_Remove popUpRemove = new Popup_Remove(false))
                {
                    if (popUpRemove.ShowDialog().Value)
                    {
                        int linha = popUpRemove.Linha;
                        if (linha > selObject.InsumoOnly.Count)
                        {
                            // Não faz nada, cliente escolheu linha errada.
                        }
                        else
                        {
                            selObject.RemoveInsumo(linha);
                        }
                        fillListInsumos();
                        txtCodInsumo.Focus();
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Asks for a line number and passes it straight to RemovePerda, then refreshes the losses
        /// grid.
        /// </summary>
        private void callRemoveInsumoPerda()
        {
            try
            {
                using (Popup_Remove popUpRemove = new Popup_Remove(false))
                {
                    if (popUpRemove.ShowDialog().Value)
                    {
                        selObject.RemovePerda(popUpRemove.Linha);
                        fillListInsumosPerda();
                        txtCodInsumoPerda.Focus();
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resets the input entry to a blank product and clears the status text. Because of that,
        /// it also wipes any message set just before it.
        /// </summary>
        private void clearInsumo()
        {
            selInsumo = new Produto();
            fillInsumo();
            bStatus.Content = string.Empty;
        }

        private void clearInsumoPerda()
        {
            selInsumoPerda = new Produto();
            fillInsumoPerda();
            bStatus.Content = string.Empty;
        }

		/// <summary>
		/// Keyboard shortcuts for the window: F3 saves, F4 prints, F5 starts a new order, F8
		/// effectivates and Escape closes. Each acts only when the matching ribbon item or group is
		/// visible, so the shortcuts follow the same status rules as the buttons.
		/// </summary>
		private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // The save status comes from whether the losses tab is visible, which is true only
                // in post-fabrication or concluded.
                if (e.Key.Equals(Key.F3) && biSalvar.IsVisible) saveForm(tabItemPerdas.IsVisible ? Producao.STATUS.POSFABRICACAO : Producao.STATUS.PREFABRICACAO);
                if (e.Key.Equals(Key.F4) && grpRelatorios.IsVisible) callImprimir();
                else if (e.Key.Equals(Key.F5) && biNovo.IsVisible) { editaFabricacao = false; clearForm(); }
                else if (e.Key.Equals(Key.F8) && biEfetivar.IsVisible) efetivaForm();
                else if (e.Key.Equals(Key.Escape)) Close();
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

		private void txtQtdeInsumo_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key.Equals(Key.Enter)) addInsumo();
		}

        /// <summary>
        /// On every key, the percentage is recomputed from the quantity being typed, after checking
        /// that the loss is one of the order's inputs. Enter then adds the loss.
        /// </summary>
        private void txtQtdeInsumoPerda_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                valGetProduto(selInsumoPerda);
                txtQtdePercInsumoPerda.EditValue = getQtdePerdaByPerc(selInsumoPerda, txtQtdeInsumoPerda.getDecimalValue());
                if (e.Key.Equals(Key.Enter)) addInsumoPerda();
            }
            catch (ExceptionFP ex) { Entity.Extensions.setExceptionMessage(bStatus, ex); }
        }

        /// <summary>
        /// Recomputes the estimate as the product quantity times QtdeEstimada: 4 × 2.5 gives 10. It
        /// then resets the produced quantity to that estimate. The refresh reapplies composition
        /// quantities and marks inputs that are not in the composition as excluded.
        /// </summary>
        private void atualizaTotal()
        {
            try
            {
                txtEstProd.EditValue = txtQtdeProduto.getDecimalValue() * selComposicao.QtdeEstimada;
                txtProducao.EditValue = txtEstProd.getDecimalValue();
                fillListInsumos(false, true);
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.Message; }
        }

        /// <summary>
        /// Changing the produced quantity only changes the unit cost; input quantities stay the
        /// same.
        /// </summary>
        private void txtProducao_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter)) atualizaValorCusto();
        }

        private void txtProducao_LostFocus(object sender, RoutedEventArgs e)
        {
            atualizaValorCusto();
        }

		private void TableView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			callEditInsumo();
		}

		private void TableViewInsumoPerda_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			callEditInsumoPerda();
		}

        /// <summary>
        /// Back: saves the order as pre-fabrication, then reconfigures the form for the status that
        /// was saved.
        /// </summary>
        private void BiVoltar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			try
			{
                saveForm(Producao.STATUS.PREFABRICACAO);
                redefineForm((Producao.STATUS)selObject.StatusProducao);
			}
			catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
		}

		private void BiNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
            editaFabricacao = false;
			clearForm();
		}

		private void biEfetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			efetivaForm();
		}

        private void biAvancar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callAvancar();
        }

		private void BiImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			callImprimir();
		}

		/// <summary>
		/// Save keeps the current stage: post-fabrication when the losses tab is visible, otherwise
		/// pre-fabrication.
		/// </summary>
		private void BiSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			try { saveForm(tabItemPerdas.IsVisible ? Producao.STATUS.POSFABRICACAO : Producao.STATUS.PREFABRICACAO);}
			catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }
		}
		
        private void btnOK_Click(object sender, RoutedEventArgs e) { addInsumo(); }
		private void btnOKInsumoPerda_Click(object sender, RoutedEventArgs e) { addInsumoPerda(); }
		private void btnRemoveInsumo_Click(object sender, RoutedEventArgs e) { callRemoveInsumo(); }
		private void btnRemoveInsumoPerda_Click(object sender, RoutedEventArgs e) { callRemoveInsumoPerda(); }

        /// <summary>
        /// Writes the displayed unit cost as the product's standard cost through ProdutoPrecoBLL.
        /// </summary>
        private void btnGravarCusto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = "Aguarde atualizando preço de custo...";
                App.DoEvents();
                ProdutoPrecoBLL.atualizaCustoPadrao(selProduto, txtCustoUnitProd.getDecimalValue());
                bStatus.Content = "Concluído.";
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Lets the user pick a .txt or .csv collector file, and stores the path in txtArquivo only
        /// when the dialog returns OK.
        /// </summary>
        private void btnLocalizarArquivoColetor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "Arquivo de Contagem (*.txt,*.csv)|*.txt; *.csv|Todos Arquivos (*.*)|*.*";
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK)) txtArquivo.EditValue = dialog.FileName;
        }

        /// <summary>
        /// Imports a collector file. Products read from the file fill the product and its inputs,
        /// codes not found are listed in a popup, and the order is advanced only when the whole
        /// import succeeds. The outer finally always hides the splash screen and returns to the
        /// data tab.
        /// </summary>
        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            bool importado = false;
            try
            {
                try
                {
                    if (txtArquivo.getStringValue().isEmpty()) throw new ExceptionFP("Não foi possível carregar o arquivo.");
                    List<string> listCodErr = new List<string>();
                    List<Produto> listInsumos = new List<Produto>();

                    App.initializeSplashScreen("Aguarde, carregando arquivo de contagem...");
                    var listProdColetor = MovimentoBLL.readArquivoColetor(txtArquivo.getStringValue(), out listCodErr);
                    foreach (Produto item in listProdColetor)
                    {
                        // The first fabricated item becomes the product only while none is
                        // selected; any later fabricated item is treated as an input.
                        if (item.Fabricado && selProduto.Ide.isEmpty()) selProduto = item;
                        else listInsumos.Add(item);
                    }

                    addItemsFromColetor(listInsumos);

                    if (listCodErr.isNotEmpty())
                    {
                        bStatus.Content = string.Format("{0} {1}", listCodErr.Count, "Produto não existe na lista de produção ou não cadastrado no sistema");
                        // The splash is hidden before the modal list of unknown codes is shown.
                        CommonVr.hideSplashScreen();
                        using (Contagem_EstoqueUIs.ProdutosNaoEncontradosUI popup = new Contagem_EstoqueUIs.ProdutosNaoEncontradosUI(listCodErr))
                        {
                            popup.ShowDialog();
                        }
                    }
                    bStatus.Content = "Importado com sucesso";
                    importado = true;
                }
                catch (ExceptionFP ex)
                {
                    Entity.Extensions.setExceptionMessage(bStatus, ex);
                }
            }
            finally
            {
                CommonVr.hideSplashScreen();
                // Advancing saves the order as post-fabrication, so a successful import is
                // persisted right away.
                if (importado) callAvancar();
                tabControlOrdemProducao.SelectTabItem(tabDadosProducao);
            }
        }

        /// <summary>
        /// Every key release in the quantity field recomputes the estimate, the produced quantity
        /// and the input quantities.
        /// </summary>
        private void txtQtdeProduto_KeyUp(object sender, KeyEventArgs e)
        {
            atualizaTotal();
        }

        /// <summary>
        /// Raised by the losses grid editor. The new value is treated as a percentage and converted
        /// into the selected loss line's quantity.
        /// </summary>
        private void PART_Editor_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var item = gridInsumosPerda.getSelectedItem<ProducaoProduto>();
            if (item != null) item.Qtde = setQtdePerdaByPerc(item.Produto, e.NewValue.toDecimal());
        }

        /// <summary>
        /// Converts a percentage into a loss quantity, based on the Qtde of the input line that has
        /// the same product Ide and that product's Qtde_Decimal. It returns 0 when the product is
        /// not among the inputs.
        /// </summary>
        private decimal setQtdePerdaByPerc(Produto produtoPerda, decimal valor)
        {
            var itemInsumo = selObject.InsumoOnly.FirstOrDefault(i => i.Produto__Ide.Equals(produtoPerda.Ide));
            if (itemInsumo == null) return 0;
            else return itemInsumo.Qtde.calcValorDesconto(valor, itemInsumo.Produto.Qtde_Decimal);
        }

        /// <summary>
        /// Converts a loss quantity into a percentage of the matching input's Qtde, using the same
        /// lookup as setQtdePerdaByPerc. It also returns 0 when there is no matching input.
        /// </summary>
        private decimal getQtdePerdaByPerc(Produto produtoPerda, decimal qtdePerda)
        {
            var itemInsumo = selObject.InsumoOnly.FirstOrDefault(i => i.Produto__Ide.Equals(produtoPerda.Ide));
            if (itemInsumo == null) return 0;
            else return itemInsumo.Qtde.getPercentual_Do_Valor(qtdePerda, itemInsumo.Produto.Qtde_Decimal);
        }

        /// <summary>
        /// Mirror of the quantity field: each key recomputes the quantity from the typed
        /// percentage, and Enter adds the loss.
        /// </summary>
        private void txtQtdePercInsumoPerda_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                valGetProduto(selInsumoPerda);
                txtQtdeInsumoPerda.EditValue = setQtdePerdaByPerc(selInsumoPerda, txtQtdePercInsumoPerda.getDecimalValue());
                if (e.Key.Equals(Key.Enter)) addInsumoPerda();
            }
            catch (ExceptionFP ex) { Entity.Extensions.setExceptionMessage(bStatus, ex); }
        }

        /// <summary>
        /// Guards the percentage and quantity conversions. It requires a chosen product that is
        /// already an input of the order.
        /// </summary>
        private void valGetProduto(Produto produto)
        {
            if (produto == null || produto.Ide.isEmpty()) throw new ExceptionFP("Informe um produto");
            if (!selObject.InsumoOnly.Exists(i => i.Produto__Ide.Equals(produto.Ide))) throw new ExceptionFP("O insumo informado não faz parte da fabricação");
        }

        /// <summary>
        /// Saves the order as post-fabrication and reconfigures the form for that status. Errors
        /// are shown rather than thrown, so the import's finally block can call this safely.
        /// </summary>
        private void callAvancar()
        {
            try
            {
                saveForm(Producao.STATUS.POSFABRICACAO);
                redefineForm((Producao.STATUS)selObject.StatusProducao);
            }
            catch (ExceptionFP ex) { bStatus.Content = ex.getExceptionMessage(); }

        }

        /// <summary>
        /// Applies collector data. The composition is loaded first, which throws when it is
        /// missing, and the collected quantity is added to the current one: 0 plus 12 collected
        /// gives 12. Each input then goes through addInsumo with its collected quantity. Because
        /// addInsumo catches its own errors, one bad input does not stop the others.
        /// </summary>
        private void addItemsFromColetor(List<Produto> listInsumo)
        {
            txtCodProduto.EditValue = selProduto.Codigo;
            CarregarComposicaoDoProduto();
            txtQtdeProduto.EditValue = txtQtdeProduto.getDecimalValue() + selProduto.QtdeColetada;
            atualizaTotal();
            foreach (Produto item in listInsumo)
            {
                selInsumo = item;
                txtQtdeInsumo.Mask = item.getMaskQtde;
                txtQtdeInsumo.EditValue = item.QtdeColetada;
                addInsumo();
            }
        }

        /// <summary>
        /// Loads and validates the product's composition. For a new order it rebuilds the lines
        /// from the composition and fills the form with the estimate. In edit mode the saved lines
        /// are kept. Only Status is reset to pre-fabrication; StatusProducao is left as it was.
        /// </summary>
        private void CarregarComposicaoDoProduto()
        {
            selComposicao = ProdutoComposicaoBLL.getLightByProduto(selProduto);
            verificaComposicaoExistente();
            if (!editaFabricacao && selComposicao.Produto__Codigo.isNotEmpty())
            {
                selObject.ProducaoProduto = ProducaoProduto.geraListaByListComposicaoInsumo(selComposicao);
                fillForm(false);
                // The product field locks once a product with an Ide is loaded.
                txtCodProduto.IsEnabled = selProduto.Ide.isEmpty();
            }
            selObject.Status = Producao.STATUS.PREFABRICACAO.toInt();
        }
        #endregion
    }
}

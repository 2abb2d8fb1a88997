/*
 * Event handlers for the Bridge configuration window. Checkboxes enable or lock each integration's
 * field group; unchecking usually clears that integration's model properties and redraws the
 * fields. Product, operation, seller and CFOP fields are looked up in three ways: a search button,
 * the Down arrow, or typing a code and leaving the box. Each lookup writes a sel* field that the
 * matching fill* method copies into a code box and a name label. The buttons save, close,
 * activate, reset the database and manage the NuvemShop token, and most handlers send exceptions
 * to bStatus instead of letting them escape.
 */
namespace Bridge
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Entity;
    using Entity.Configs;
    using Entity.Scanntech;

    using Util.Enumerators;
    using Util.Exceptions;
    using Util.Extensions;

    using BLL.Configs;
    using BLL.Bridge;
    using BLL.NuvemShop;
    using BLL.Scanntech;
    using BLL.TelriBex;
    using MibeVio.Configuracoes;
    using DevExpress.Xpf.Ribbon;
    using DevExpress.Xpf.Core;

    public partial class Bridge_ConfigUI : DXWindow
    {
        #region Métodos

        /// <summary>
        /// Copies the selected iFood generic product into its code box and name label. An empty
        /// code gives a blank box rather than the code's string form.
        /// </summary>
        private void fillProdutoGenericoIfood()
        {
            txtProdutoGenericoIfood.EditValue = selProdutoGenericoIfood.Codigo.isEmpty() ? string.Empty : selProdutoGenericoIfood.Codigo.ToString();
            lblProdutoGenericoIfood__Nome.Label = selProdutoGenericoIfood.Nome;
        }

        private void callSearchProdutoGenericoIfood(String start_filtro)
        {
            // The dialog's selectedObject is assigned only when a product was chosen, so
            // cancelling keeps the current iFood product.
            using (MibeVio.Estoque.ProdutoSearchUI SearchUI = new MibeVio.Estoque.ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO))
            {
                if (!SearchUI.ShowDialog().Value) return;
                selProdutoGenericoIfood = SearchUI.selectedObject;
                fillProdutoGenericoIfood();
            }
        }

        /// <summary>
        /// The button and the Down arrow both open the search with whatever is currently typed as
        /// the starting filter.
        /// </summary>
        private void searchProdutoGenericoIfood_Click(object sender, RoutedEventArgs e) => callSearchProdutoGenericoIfood(txtProdutoGenericoIfood.DisplayText);

        private void txtProdutoGenericoIfood_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This is PreviewKeyDown, while the CCM and TelriBex code boxes react on PreviewKeyUp.
            // Only the Down arrow opens the search; other keys reach the editor as normal.
            if (e.Key.Equals(Key.Down)) callSearchProdutoGenericoIfood(txtProdutoGenericoIfood.DisplayText);
        }

        private void txtProdutoGenericoIfood_LostFocus(object sender, RoutedEventArgs e)
        {
            // A typed code is resolved when the box loses focus. Clearing the box swaps in a new
            // empty Produto, so the fill below blanks both the code and the name label.
            selProdutoGenericoIfood = this.txtProdutoGenericoIfood.DisplayText.isNotEmpty() ? BLL.ProdutoBLL.get(txtProdutoGenericoIfood.DisplayText) : new Entity.Produto();
            fillProdutoGenericoIfood();
        }

        #region Mercos

        /// <summary>
        /// Checking only unlocks the Mercos field group; values already in the model stay as they
        /// are.
        /// </summary>
        private void chkAtivarMercos_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                allowLayoutControl(llgCamposMercos, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void chkAtivarMercos_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The order matters: reset the model, lock the group, then refill from the reset
                // model so the screen shows the cleared values. Refilling before the reset would
                // leave the old values on screen.
                selObject.resetMercosProperties();
                allowLayoutControl(llgCamposMercos, false);
                fillMercosProperties();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Scanntech

        private void ChkAtivarScanntech_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlocks the group, then seeds default URLs and the sync date. Any failure,
                // including in the default-URL lookup, is shown in the status bar.
                allowLayoutControl(this.llgCamposScanntech, true);

                // The test reads the model's URLs, but the default is written to the text box.
                // Existing URLs are kept, and defaults appear only when the model has none.
                if (selObject.UrlsScanntech.isEmpty()) this.txtUrlsScanntech.EditValue = ScanntechBLL.getDefaultUrls();

                // Date drops the time, giving midnight of today. The box is reset to today on
                // every check, replacing any date shown before.
                this.txtDataSincScanntech.EditValue = DateTime.Now.Date;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarScanntech_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same reset, lock, refill order as Mercos, so the Scanntech controls end up
                // showing the cleared model.
                this.selObject.resetScanntechProperties();
                this.allowLayoutControl(this.llgCamposScanntech, false);
                this.fillScanntechProperties();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region CCM Pedido
        private void ChkAtivarCcmPedido_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking only unlocks the CCM order group; nothing is loaded or reset.
                allowLayoutControl(this.llgCamposCcmPedido, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarCcmPedido_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reset, lock, refill, in that order, so the CCM order fields show the cleared
                // model values.
                this.selObject.resetCcmPedidoProperties();
                this.allowLayoutControl(this.llgCamposCcmPedido, false);
                this.fillCcmPedidoProperties();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtOperacaoCcmPedido_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The typed code is looked up as a SAIDA-type operation, the same type the search
                // dialog filters by. An empty box resets to a new empty Operacao.
                if (this.txtOperacaoCcmPedido.DisplayText.isNotEmpty()) this.selOperacaoCcmPedido = BLL.OperacaoBLL.get(this.txtOperacaoCcmPedido.getIntValue(), Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA);
                else this.selOperacaoCcmPedido = new Entity.Operacao();
                
                this.fillOperacaoCcmPedido();
            }
            catch (ExceptionFP exfp)
            {
                // Only ExceptionFP is caught here; any other exception from the lookup leaves the
                // handler uncaught.
                this.bStatus.Content = exfp.getExceptionMessage();
            }                
        }

        private void txtOperacaoCcmPedido_PreviewKeyUp(Object sender, KeyEventArgs e)
        {
            // Only the Down arrow opens the operation search; other keys edit the box normally.
            if (e.Key.Equals(Key.Down)) this.callSearchOperacaoCcmPedido(this.txtOperacaoCcmPedido.DisplayText);
        }

        private void fillOperacaoCcmPedido()
        {
            // The code is written first and blanked afterwards. For example, an empty Operacao
            // with Codigo 0 first shows "0" and then an empty box, while its Nome still goes to
            // the label.
            this.txtOperacaoCcmPedido.EditValue = this.selOperacaoCcmPedido.Codigo.ToString();
            this.lblOperacaoCcmPedido__Nome.Label = this.selOperacaoCcmPedido.Nome;

            if (this.selOperacaoCcmPedido.Codigo.isZero()) this.txtOperacaoCcmPedido.EditValue = string.Empty;
        }

        private void searchOperacaoCcmPedido_Click(object sender, RoutedEventArgs e) => callSearchOperacaoCcmPedido(this.txtOperacaoCcmPedido.DisplayText);

        private void callSearchOperacaoCcmPedido(String start_filtro)
        {
            // The dialog receives SAIDA as a string filter, so only that operation type is
            // offered, matching the lost-focus lookup.
            using (MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI SearchUI = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(start_filtro, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString()))
            {
                // The dialog result is not checked. Whatever selectedObject holds when the dialog
                // closes replaces the current operation and is drawn by the fill.
                SearchUI.ShowDialog();
                this.selOperacaoCcmPedido = SearchUI.selectedObject;
                this.fillOperacaoCcmPedido();
            }
        }

        private void fillVendedorCcmPedido()
        {
            // Same pattern as the operation: a seller with code 0 shows as an empty box, and its
            // name still goes to the label.
            this.txtVendedorCcmPedido.EditValue = this.selFuncionarioCcmPedido.Codigo.ToString();
            this.lblVendedorCcmPedido__Nome.Label = this.selFuncionarioCcmPedido.Nome;
            if (selFuncionarioCcmPedido.Codigo.isZero()) this.txtVendedorCcmPedido.EditValue = string.Empty;
        }

        private void callSearchVendedorCcmPedido(string filtro)
        {
            // The search starts from the typed filter, and its selectedObject is taken without
            // checking the dialog result.
            using (MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search funcionarioSearchUI = new MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search(filtro))
            {
                funcionarioSearchUI.ShowDialog();
                this.selFuncionarioCcmPedido = funcionarioSearchUI.selectedObject;
                this.fillVendedorCcmPedido();
            }
        }

        private void txtVendedorCcmPedido_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchVendedorCcmPedido(this.txtVendedorCcmPedido.DisplayText);
        }

        private void txtVendedorCcmPedido_LostFocus(object sender, RoutedEventArgs e)
        {
            // The typed seller code is read as an integer. An empty box resets to a new
            // Funcionario. There is no try/catch here, so lookup errors leave the handler.
            if (this.txtVendedorCcmPedido.DisplayText.isNotEmpty()) this.selFuncionarioCcmPedido = BLL.FuncionarioBLL.get(this.txtVendedorCcmPedido.getIntValue());
            else this.selFuncionarioCcmPedido = new Entity.Funcionario();

            this.fillVendedorCcmPedido();
        }

        private void searchVendedorCcmPedido_Click(object sender, RoutedEventArgs e) => callSearchVendedorCcmPedido(this.txtVendedorCcmPedido.DisplayText);

        /// <summary>
        /// The button passes Text, while the Down-arrow handler below passes DisplayText, as the
        /// starting filter.
        /// </summary>
        private void searchProdutoParteClick(object sender, RoutedEventArgs e) => callSearchProdutoParte(this.txtProdutoParte.Text);

        private void txtProdutoPartePreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchProdutoParte(this.txtProdutoParte.DisplayText);
        }

        private void callSearchProdutoParte(String codigoParte)
        {
            try
            {
                // Opens the product search with an extra true argument that the iFood search does
                // not pass. Only a confirmed dialog replaces the CCM part product, and any error
                // goes to the status bar.
                using (MibeVio.Estoque.ProdutoSearchUI SearchUI = new MibeVio.Estoque.ProdutoSearchUI(codigoParte, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO, true))
                {
                    if(SearchUI.ShowDialog().Value)
                    {
                        this.selProdutoParteCcmPedido = SearchUI.selectedObject;
                        this.fillProdutoParteCcmParte();
                    }                    
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillProdutoParteCcmParte()
        {
            // EditValue gets the Codigo value itself, not its string, and is blanked afterwards
            // when the code is empty.
            this.txtProdutoParte.EditValue = this.selProdutoParteCcmPedido.Codigo;
            this.lblProdutoParte__Nome.Label = this.selProdutoParteCcmPedido.Nome;

            if (selProdutoParteCcmPedido.Codigo.isEmpty()) this.txtProdutoParte.EditValue = string.Empty;
        }

        private void txtProdutoParteLostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the other lost-focus handlers, an empty box keeps the previous part product.
            // The fill then writes that product's code back, so clearing this box on its own does
            // not clear the selection.
            if (this.txtProdutoParte.DisplayText.isNotEmpty()) this.selProdutoParteCcmPedido = BLL.ProdutoBLL.get(this.txtProdutoParte.DisplayText);

            this.fillProdutoParteCcmParte();
        }

        #endregion

        #region TelriBex

        private void ChkAtivarTelriBex_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking only unlocks the TelriBex field group.
                allowLayoutControl(this.llgCamposTelriBex, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarTelriBex_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same reset, lock, refill order as the CCM order section.
                this.selObject.resetTelriBexProperties();
                this.allowLayoutControl(this.llgCamposTelriBex, false);
                this.fillTelriBexProperties();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtOperacaoTelriBex_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors the CCM order lookup: a SAIDA-type operation, or a new empty Operacao
                // when the box is blank.
                if (this.txtOperacaoTelriBex.DisplayText.isNotEmpty()) this.selOperacaoTelriBex = BLL.OperacaoBLL.get(this.txtOperacaoTelriBex.getIntValue(), Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA);
                else this.selOperacaoTelriBex = new Entity.Operacao();

                this.fillOperacaoTelriBex();
            }
            catch (ExceptionFP exfp)
            {
                // Only ExceptionFP goes to the status bar; other exceptions propagate.
                this.bStatus.Content = exfp.getExceptionMessage();
            }
        }

        private void txtOperacaoTelriBex_PreviewKeyUp(Object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchOperacaoTelriBex(this.txtOperacaoTelriBex.DisplayText);
        }

        private void fillOperacaoTelriBex()
        {
            // A code of 0 is written as "0" and then replaced by an empty string below.
            this.txtOperacaoTelriBex.EditValue = this.selOperacaoTelriBex.Codigo.ToString();
            this.lblOperacaoTelriBex__Nome.Label = this.selOperacaoTelriBex.Nome;

            if (this.selOperacaoTelriBex.Codigo.isZero()) this.txtOperacaoTelriBex.EditValue = string.Empty;
        }

        private void searchOperacaoTelriBex_Click(object sender, RoutedEventArgs e) => callSearchOperacaoTelriBex(this.txtOperacaoTelriBex.DisplayText);

        private void callSearchOperacaoTelriBex(String start_filtro)
        {
            using (MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI SearchUI = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(start_filtro, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString()))
            {
                // The dialog result is ignored, and selectedObject is always taken as the new
                // TelriBex operation.
                SearchUI.ShowDialog();
                this.selOperacaoTelriBex = SearchUI.selectedObject;
                this.fillOperacaoTelriBex();
            }
        }

        private void fillVendedorTelriBex()
        {
            // A seller code of 0 ends up as an empty box, just as on the CCM order side.
            this.txtVendedorTelriBex.EditValue = this.selFuncionarioTelriBex.Codigo.ToString();
            this.lblVendedorTelriBex__Nome.Label = this.selFuncionarioTelriBex.Nome;
            if (selFuncionarioTelriBex.Codigo.isZero()) this.txtVendedorTelriBex.EditValue = string.Empty;
        }

        private void callSearchVendedorTelriBex(string filtro)
        {
            using (MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search funcionarioSearchUI = new MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search(filtro))
            {
                // The dialog's selectedObject is taken without checking ShowDialog's result.
                funcionarioSearchUI.ShowDialog();
                this.selFuncionarioTelriBex = funcionarioSearchUI.selectedObject;
                this.fillVendedorTelriBex();
            }
        }

        private void txtVendedorTelriBex_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchVendedorTelriBex(this.txtVendedorTelriBex.DisplayText);
        }

        private void txtVendedorTelriBex_LostFocus(object sender, RoutedEventArgs e)
        {
            // The typed code is parsed as an integer. An empty box resets to a new Funcionario,
            // and the lookup runs without a try/catch.
            if (this.txtVendedorTelriBex.DisplayText.isNotEmpty()) this.selFuncionarioTelriBex = BLL.FuncionarioBLL.get(this.txtVendedorTelriBex.getIntValue());
            else this.selFuncionarioTelriBex = new Entity.Funcionario();

            this.fillVendedorTelriBex();
        }

        private void searchVendedorTelriBex_Click(object sender, RoutedEventArgs e) => callSearchVendedorTelriBex(this.txtVendedorTelriBex.DisplayText);

        /// <summary>
        /// The button passes Text, while the key handler passes DisplayText, as the filter.
        /// </summary>
        private void searchProdutoParteTelriBexClick(object sender, RoutedEventArgs e) => callSearchProdutoParteTelriBex(this.txtProdutoParteTelriBex.Text);

        private void txtProdutoParteTelriBexPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchProdutoParteTelriBex(this.txtProdutoParteTelriBex.DisplayText);
        }

        private void callSearchProdutoParteTelriBex(String codigoParte)
        {
            try
            {
                // Only a confirmed dialog changes the TelriBex part product. Failures, including
                // ones from the dialog, are shown in bStatus.
                using (MibeVio.Estoque.ProdutoSearchUI SearchUI = new MibeVio.Estoque.ProdutoSearchUI(codigoParte, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO, true))
                {
                    if (SearchUI.ShowDialog().Value)
                    {
                        this.selProdutoParteTelriBex = SearchUI.selectedObject;
                        this.fillProdutoParteTelriBexParte();
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillProdutoParteTelriBexParte()
        {
            // Writes the raw Codigo value, then blanks the box when the product has no code.
            this.txtProdutoParteTelriBex.EditValue = this.selProdutoParteTelriBex.Codigo;
            this.lblProdutoParteTelriBex__Nome.Label = this.selProdutoParteTelriBex.Nome;

            if (this.selProdutoParteTelriBex.Codigo.isEmpty()) this.txtProdutoParteTelriBex.EditValue = string.Empty;
        }

        private void txtProdutoParteTelriBexLostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box leaves selProdutoParteTelriBex unchanged, so the fill restores its
            // previous code into the box.
            if (this.txtProdutoParteTelriBex.DisplayText.isNotEmpty()) this.selProdutoParteTelriBex = BLL.ProdutoBLL.get(this.txtProdutoParteTelriBex.DisplayText);

            this.fillProdutoParteTelriBexParte();
        }
        #endregion
        #region NuvemShop

        private void ChkAtivarNuvemShop_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking only unlocks the NuvemShop group.
                this.allowLayoutControl(this.llgCamposNuvemShop, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarNuvemShop_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlike most Unchecked handlers, this one does not refill the controls after the
            // reset and has no try/catch, so an exception from the reset leaves the handler.
            this.selObject.resetNuvemShopProperties();
            this.allowLayoutControl(this.llgCamposNuvemShop, false);
        }
        #endregion

        #region GalnoVia

        private void chkAtivarGalnoVia_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.allowLayoutControl(this.llgCamposGalnoVia, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void chkAtivarGalnoVia_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Disabling GalnoVia only locks the fields; no model properties are reset.
                this.allowLayoutControl(this.llgCamposGalnoVia, false);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region iMendes

        private void chkAtivarImendes_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking only unlocks the iMendes group.
                this.allowLayoutControl(this.llgCamposImendes, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void chkAtivarImendes_Unchecked(object sender, RoutedEventArgs e)
        {
            // Resets the model and locks the group without refilling the controls. Any exception
            // propagates.
            this.selObject.resetImendesProperties();
            this.allowLayoutControl(this.llgCamposImendes, false);
        }

        private void buscaCfopVendaImendes()
        {
            // The search is seeded with the current box text, and its selectedObject goes straight
            // to the fill whatever the dialog result.
            using (MibeVio.Estoque.CfopSearchUI cfopSearchUI = new MibeVio.Estoque.CfopSearchUI(this.txtCfopVendaImendes.getStringValue()))
            {
                cfopSearchUI.ShowDialog();
                this.fillCfopVendaImendes(cfopSearchUI.selectedObject);
            }
        }

        private void buscaCfopCompraImendes()
        {
            // Same flow as the sale CFOP search, applied to the purchase CFOP box.
            using (MibeVio.Estoque.CfopSearchUI cfopSearchUI = new MibeVio.Estoque.CfopSearchUI(this.txtCfopCompraImendes.getStringValue()))
            {
                cfopSearchUI.ShowDialog();
                this.fillCfopCompraImendes(cfopSearchUI.selectedObject);
            }
        }

        private void searchCfopVendaImendes_Click(object sender, RoutedEventArgs e) => this.buscaCfopVendaImendes();

        private void searchCfopCompraImendes_Click(object sender, RoutedEventArgs e) => this.buscaCfopCompraImendes();

        /// <summary>
        /// On focus loss the typed integer code is looked up, and the result fills both box and
        /// label; an empty box gets no separate branch.
        /// </summary>
        private void txtCfopVendaImendes_LostFocus(object sender, RoutedEventArgs e) => this.fillCfopVendaImendes(BLL.CfopBLL.get(this.txtCfopVendaImendes.getIntValue()));

        private void txtCfopCompraImendes_LostFocus(object sender, RoutedEventArgs e) => this.fillCfopCompraImendes(BLL.CfopBLL.get(this.txtCfopCompraImendes.getIntValue()));

        private void txtCfopVendaImendes_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.buscaCfopVendaImendes();
        }

        private void txtCfopCompraImendes_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.buscaCfopCompraImendes();
        }

        /// <summary>
        /// Reads cfop.Codigo and cfop.Nome directly, so callers must pass a non-null Cfop.
        /// </summary>
        private void fillCfopVendaImendes(Entity.Cfop cfop)
        {
            this.txtCfopVendaImendes.EditValue = cfop.Codigo;
            this.lyiCfopVendaImendes__Nome.Label = cfop.Nome;
        }

        private void fillCfopCompraImendes(Entity.Cfop cfop)
        {
            this.txtCfopCompraImendes.EditValue = cfop.Codigo;
            this.lyiCfopCompraImendes__Nome.Label = cfop.Nome;
        }

        /// <summary>
        /// grpImendesV30's visibility follows whether the selected version's integer equals V30's;
        /// any other selection turns it off through toVisibility.
        /// </summary>
        private void cbVersaoImendes_SelectedIndexChanged(object sender, RoutedEventArgs e) => 
            this.grpImendesV30.Visibility = this.cbVersaoImendes.getIntValue(false).Equals(Entity.Enumerators.BridgeEnumerators.ImendesEnumerators.VersaoImendesEnumerator.V30.toInt()).toVisibility(false);

        #endregion

        #endregion

        #region Eventos

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Handled on KeyUp for the whole window: Escape closes the form and F2 saves it.
            if (e.Key.Equals(Key.Escape)) this.closeForm();
            else if (e.Key.Equals(Key.F2)) this.saveForm();
        }

        private void DXWindow_Closed(object sender, EventArgs e)
        {
            // On a first login, closing without DialogResult set to true (null or false) ends the
            // whole process with exit code 0. Only a window closed with a true result lets the
            // program go on.
            if (firstLogin && (!this.DialogResult.HasValue || !this.DialogResult.Value)) System.Environment.Exit(0);
        }
        
        private void cbxModoSincronizacao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Only index 1 shows the lgMatriz group. Any other index, including -1 when nothing is
            // selected, collapses it.
            this.lgMatriz.Visibility = this.cbxModoSincronizacao.SelectedIndex.Equals(1) ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
        #region Botões

        private void btnSalvar_Click(object sender, RoutedEventArgs e) => this.saveForm();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => this.closeForm();

        private void btnAtivar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the status first, so a message left over from an earlier action is not
                // shown as this action's result.
                this.bStatus.Content = String.Empty;

                // Switches the filial to the selected default branch's code before the activation
                // window opens.
                Bridge_ConfigBLL.changeFilialCydaro(filialPadraoSelected.Codigo);

                Bridge_AtivarUI ativarUI = new Bridge_AtivarUI(true);
                ativarUI.ShowDialog();

                // Hidden, unlike Collapsed, keeps the button's space in the layout. The button
                // stays visible if activation did not complete.
                if (ativarUI.selObject.Ativado) this.btnAtivar.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnResetar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();

                // A reset is refused while the login is in bridge mode. The throw is caught below
                // and shown through setExceptionMessage.
                if (Entity.Login.get.ModoBridge) throw new Exception("Não é possível resetar o banco pois o bridge já está ativo no banco.");

                LiberarResetBancoBridgeUI liberarResetBancoBridgeUI = new LiberarResetBancoBridgeUI();
                // The confirmation window's result decides the branch; a false result skips the
                // reset and reports the cancellation.
                Boolean liberado = liberarResetBancoBridgeUI.ShowDialog().Value;

                if (liberado)
                {
                    // The splash is opened only on the confirmed path, but the finally block hides
                    // it on every path, including cancel and failure.
                    DevExpress.Xpf.Core.DXSplashScreen.Show<MibeVio.SplashScreen_View>(); //abre a janela de aguarda

                    BLL.Bridge.ResetBancoBridgeBLL.ResetarBancoBridge();

                    // After the reset, the model is replaced by a new Bridge_Config and the form
                    // is refilled, so the screen matches the emptied configuration.
                    this.selObject = new Entity.Configs.Bridge_Config();
                    this.fillForm();

                    // The log entry is written only after the reset returns; if the reset throws,
                    // no log is saved and the error is shown instead.
                    BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar,
                                    "Resetou banco para bridge.",
                                    Entity.Tela.Configuracao_Bridge);

                    this.bStatus.Content = "Banco de dados resetado com sucesso para utilização Bridge.";
                }
                else this.bStatus.Content = "Operação cancelada pelo usuário.";
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen(); //fecha a janela de aguarda      
            }
        }

        private void BtnAutorizarNuvemShop_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = String.Empty;

            try
            {
                // Exchanges the typed authorization code using the current model, then refreshes
                // the NuvemShop controls. The code box is cleared only on success, because an
                // exception skips the next lines.
                TokenNuvemShopBLL.generateAccessToken(this.txtAuthorizationCode.DisplayText, this.selObject);
                this.habilitaComponentesNuvemShop();

                this.txtAuthorizationCode.EditValue = String.Empty;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BtnResetarTokenNuvemShop_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = String.Empty;

            try
            {
                // Resets the stored token, then refreshes the NuvemShop controls; a failure shows
                // in the status bar and skips the refresh.
                Bridge_ConfigBLL.resetNuvemShopAccessToken();
                this.habilitaComponentesNuvemShop();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        /// <summary>
        /// Enabling or disabling the whole layout group also enables or disables every field inside
        /// it.
        /// </summary>
        private void allowLayoutControl(DevExpress.Xpf.LayoutControl.LayoutControl llg, Boolean allow) => llg.IsEnabled = allow;   
        
        /// <summary>
        /// Adds the DiasSemana value of each checked iMendes day box, so the result does not depend
        /// on check order and is 0 when no day is checked.
        /// </summary>
        private Int32 DiasDaSemanaImentesToInt()
        {
            Int32 result = 0;

            if (this.chkIMendesDomingo.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.DOMINGO.toInt();
            if (this.chkIMendesSegunda.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.SEGUNDA.toInt();
            if (this.chkIMendesTerca.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.TERCA.toInt();
            if (this.chkIMendesQuarta.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.QUARTA.toInt();
            if (this.chkIMendesQuinta.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.QUINTA.toInt();
            if (this.chkIMendesSexta.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.SEXTA.toInt();
            if (this.chkIMendesSabado.IsChecked.toBool()) result += Util.Enumerators.DiasSemana.SABADO.toInt();

            return result;
        }
    }
}

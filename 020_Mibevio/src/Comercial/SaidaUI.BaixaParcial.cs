/*
 * Backs the commercial outbound-movement window (SaidaUI) with the handlers for NFSe export and
 * print, the two commission-client fields, partial settlement, label printing, keyboard shortcuts,
 * tax recalculation and item editing. Almost every handler reads or replaces the shared selObject,
 * the movement being edited, and routes failures to the bStatus bar rather than rethrowing. The
 * blnAlterado flag marks unsaved edits, and the generate-movement, tax and label actions check it
 * before they run. Dialogs that can change the movement hand back their version, and the window
 * takes it over. Results of BLL calls are shown by calling the fill/refresh helpers afterwards.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using MibeVio.Comercial.SaidaUIs;
using Util.Exceptions;
using BLL;
using Entity;
using Entity.Enumerators.MovimentoEnumerators;
using DAL;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for SaidaUI.xaml
    /// </summary>
    /// 
    public partial class SaidaUI : ThemedWindow
    {
        #region NFE
        /// <summary>
        /// Requires a sequence shown in lblSequencia. Otherwise it raises ExceptionFP, whose
        /// message ends up in the status bar like any other failure.
        /// </summary>
        private void exportNFSe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    // The model is set before the dialog is built because the dialog receives
                    // selObject as it stands at that moment.
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
                    SaidaUI_ExportarNFe nfUI = new SaidaUI_ExportarNFe(selObject);
                    nfUI.ShowDialog();
                }
                else
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                // Every exception, business or not, is reduced to a status-bar message and
                // swallowed.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biPrintNFSe_ItemClick(object sender, ItemClickEventArgs e)
        {
            printNfse();
        }

        /// <summary>
        /// Chooses between sending and printing from the invoice situation text. Empty or the
        /// EmDigitacao description opens the send dialog. The AUTORIZADA description or a cancelled
        /// invoice opens NFe_Print. Any other situation raises ExceptionFP. Example: a situation
        /// equal to AUTORIZADA's description goes straight to printing.
        /// </summary>
        private void printNfse()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
                    // This validation runs before the branch, so when it fails neither the send
                    // dialog nor the print dialog opens.
                    validEnviaNFe();

                    // The comparison is against enum description strings, so NFe_Situacao must
                    // hold exactly that text to match.
                    if (selObject.Dados_NFe.NFe_Situacao.isEmpty() || selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.EmDigitacao.toStringDescription()))
                    {
                        SaidaUIEnviarNFSe frm = new SaidaUIEnviarNFSe(selObject, true);
                        frm.ShowDialog();
                        // The send dialog may hand back a different movement object, so selObject
                        // is taken from it and the fiscal-document fields are refilled.
                        selObject = frm.selObject;
                        fillDocFiscais();
                    }
                    else if (selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) || selObject.Dados_NFe.isCancelada())
                    {
                        NFe_Print frm = new NFe_Print(selObject);
                        frm.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada para impressão");
                }
                else
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region CLIENTE COMISSÃO
        /// <summary>
        /// An empty Ide blanks the code box while the name label still shows the object's Nome.
        /// Setting blnAlterado here means every refresh counts as an unsaved change for the save
        /// guards in the generate-movement handlers.
        /// </summary>
        private void fillClienteComissao1()
        {
            try
            {
                txtClienteComissao1.EditValue = selObject.ClienteComissionado1.Ide.isNotEmpty() ? selObject.ClienteComissionado1.Codigo.ToString() : string.Empty;
                lblClienteComissao1__Nome.Label = selObject.ClienteComissionado1.Nome;
                blnAlterado = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchClienteComissao1_Click(object sender, RoutedEventArgs e)
        {
            callSearchClienteComissao1(txtClienteComissao1.DisplayText);
        }

        /// <summary>
        /// The dialog result is not checked, so selectedObject replaces ClienteComissionado1
        /// however the search window closes.
        /// </summary>
        private void callSearchClienteComissao1(string start_filtro)
        {
            try
            {
                // The search is limited to customers with the SAIDAS search configuration and
                // seeded with the field's current text. The using block disposes the window after
                // its selection has been read.
                using (CRM.Cliente_SearchUI frm = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS))
                {
                    // Setting Owner keeps the modal search on top of this window.
                    frm.Owner = this;
                    frm.ShowDialog();
                    selObject.ClienteComissionado1 = frm.selectedObject;
                    fillClienteComissao1();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClienteComissao1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClienteComissao1(txtClienteComissao1.DisplayText);
        }

        private void txtClienteComissao1_LostFocus(object sender, RoutedEventArgs e)
        {
            clienteComissao1LostFocus();
        }

        /// <summary>
        /// A positive numeric code loads the client through Cli_ForBLL, and empty text resets to a
        /// new blank Cli_For. Any other text, such as zero or non-numeric input, keeps the current
        /// client. In all three cases the commission update is then persisted.
        /// </summary>
        private void clienteComissao1LostFocus()
        {
            try
            {
                if (txtClienteComissao1.getLongValue().isGreaterThanZero())
                    selObject.ClienteComissionado1 = BLL.Cli_ForBLL.get(txtClienteComissao1.getLongValue());
                else if (txtClienteComissao1.getStringValue().isEmpty())
                    selObject.ClienteComissionado1 = new Entity.Cli_For();
                // This runs on every focus loss, including when the client was left unchanged.
                BLL.MovimentoBLL.updateClienteComissao(selObject);
                blnAlterado = true;
                fillClienteComissao1();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Mirrors the first commission field, including setting blnAlterado on every refresh.
        /// </summary>
        private void fillClienteComissao2()
        {
            try
            {
                txtClienteComissao2.EditValue = selObject.ClienteComissionado2.Ide.isNotEmpty() ? selObject.ClienteComissionado2.Codigo.ToString() : string.Empty;
                lblClienteComissao2__Nome.Label = selObject.ClienteComissionado2.Nome;
                blnAlterado = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchClienteComissao2_Click(object sender, RoutedEventArgs e)
        {
            callSearchClienteComissao2(txtClienteComissao2.DisplayText);
        }

        private void callSearchClienteComissao2(string start_filtro)
        {
            try
            {
                using (CRM.Cliente_SearchUI frm = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS))
                {
                    frm.Owner = this;
                    frm.ShowDialog();
                    selObject.ClienteComissionado2 = frm.selectedObject;
                    fillClienteComissao2();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClienteComissao2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClienteComissao2(txtClienteComissao2.DisplayText);
        }

        private void txtClienteComissao2_LostFocus(object sender, RoutedEventArgs e)
        {
            clienteComissao2LostFocus();
        }

        /// <summary>
        /// Resolves the code like the first commission field, but persists only when a positive
        /// code loaded a client. Clearing the field changes just the in-memory object until the
        /// movement is saved some other way.
        /// </summary>
        private void clienteComissao2LostFocus()
        {
            try
            {
                if (txtClienteComissao2.getLongValue().isGreaterThanZero())
                {
                    selObject.ClienteComissionado2 = BLL.Cli_ForBLL.get(txtClienteComissao2.getLongValue());
                    BLL.MovimentoBLL.updateClienteComissao(selObject);
                }
                else if (txtClienteComissao2.getStringValue().isEmpty())
                    selObject.ClienteComissionado2 = new Entity.Cli_For();
                fillClienteComissao2();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Replaces the grid source with the BLL's filtered list and moves to the last row. It then
        /// recomputes the total with the same filter, so the label matches the rows on screen.
        /// </summary>
        private void filterListProdutos(Movimento.FILTRO_ITENS filtro)
        {
            try
            {
                gridControl.ItemsSource = MovimentoBaixaParcialBLL.filterListProdutos(selObject, filtro);
                gridControl.RefreshData();
                gridControl.View.MoveLastRow();
                exibeTotaisByFiltro(filtro);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void exibeTotaisByFiltro(Movimento.FILTRO_ITENS filtro)
        {
            // The "n" format gives group separators and two decimals in the current culture;
            // 1234.5 becomes "1,234.50" under en-US.
            lblTotal_Final.Label = MovimentoBaixaParcialBLL.calcTotaisByFiltro(selObject, filtro).ToString("n");
        }

        private void BiEfetivaEstoqueParaEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEfetivarEstoqueItem();
        }

        private void BiEstornaEstoqueParaEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEfetivarEstornoItem();
        }

        /// <summary>
        /// Builds a complete new movement from the current one using the operation configured for
        /// this screen. It reloads the new movement by its Ide and opens it in a separate,
        /// non-modal SaidaUI.
        /// </summary>
        private void BiGerarMovimentoTotal_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // Unsaved edits block generation only while the movement is not yet efetivado.
                // Altered and efetivado proceeds; altered and not efetivado throws.
                if (this.blnAlterado && !this.selObject.Efetivado)
                    throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

                Guid ide = MovimentoBaixaParcialBLL.gerarMovimentoTotal(this.selObject, this.configTela.OperacaoGerarMovTotal).Ide;
                SaidaUI nf = new SaidaUI(MovimentoBLL.get(ide, 0), false);
                nf.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiGerarMovimentoItensSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                if (this.blnAlterado && !this.selObject.Efetivado)
                    throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

                // Only the Ides of the selected grid rows go to the BLL.
                Guid ide = MovimentoBaixaParcialBLL.gerarMovimentoParcial(this.selObject, this.configTela.OperacaoGerarMovParcial, gridControl.listIdesFromSelectedRows()).Ide;
                // The item list is refreshed before the new window opens so this window reflects
                // which items now have a generated movement.
                fillListProdutos();
                SaidaUI nf = new SaidaUI(MovimentoBLL.get(ide, 0), false);
                nf.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Picks the split dialog by product type. A positive conversion factor is checked first
        /// and wins over sale-by-dimension. The dimensions dialog starts from txtQtde, and
        /// everything else uses the plain quantity dialog. The split is applied and the list
        /// refreshed only when the chosen dialog returns true.
        /// </summary>
        private void BiDesmembrarItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Guid ideMovProd = gridControl.getIdeFromSelectedItemAndValidateRow();
                // An Ide not found among ProdutosOnlyEntradaSaida yields an empty
                // Movimento_Produto, so validDesmembrarItem receives a blank item instead of null.
                Movimento_Produto ItemSelecionado = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Ide.Equals(ideMovProd)).FirstOrDefault() ?? new Movimento_Produto();

                MovimentoBaixaParcialBLL.validDesmembrarItem(selObject, ItemSelecionado);

                if (ItemSelecionado.Produto.Fator.isGreaterThanZero())
                {
                    // The factor dialog is opened with a quantity of 1, and its converted quantity
                    // is what gets split off.
                    SaidaUIs.FatorConversaoUI frmSlave = new SaidaUIs.FatorConversaoUI(ItemSelecionado.Produto, 1) { Owner = this };

                    if (frmSlave.ShowDialog().Value)
                    {
                        MovimentoBaixaParcialBLL.desmembrarItem(this.selObject, ItemSelecionado, frmSlave.qtdeConvertida);
                        fillListProdutos();
                    }
                }
                else if (ItemSelecionado.Produto.isVendaPorDimensao())
                {
                    SaidaUIs.SaidaUIInformarDimensoes frmSlave = new SaidaUIs.SaidaUIInformarDimensoes(ItemSelecionado.Produto, txtQtde.getDecimalValue()) { Owner = this };

                    if (frmSlave.ShowDialog().Value)
                    {
                        MovimentoBaixaParcialBLL.desmembrarItem(this.selObject, ItemSelecionado, frmSlave.QtdeCalculada);
                        fillListProdutos();
                    }
                }
                else
                {
                    SaidaUIs.SaidaUIDesmembrarItem frmSlave = new SaidaUIs.SaidaUIDesmembrarItem(ItemSelecionado) { Owner = this };

                    if (frmSlave.ShowDialog().Value)
                    {
                        MovimentoBaixaParcialBLL.desmembrarItem(this.selObject, ItemSelecionado, frmSlave.Qtde);
                        fillListProdutos();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiVerTodosMovimentosRelacionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The related movements are loaded before the window is built and shown
                // non-modally.
                SaidaUIs.SaidaUIMovimentoRelacionado frmSlave = new SaidaUIs.SaidaUIMovimentoRelacionado(MovimentoBaixaParcialBLL.listTodosMovimentosRelacionados(this.selObject.Ide));
                frmSlave.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiVerMovimentoPai_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens the parent movement through MovimentoRelacionadoPai__Ide in a new
                // non-modal window.
                SaidaUI nf = new SaidaUI(MovimentoBLL.get(selObject.MovimentoRelacionadoPai__Ide, 0), false);
                nf.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiTodosItens_ItemClick(object sender, ItemClickEventArgs e)
        {
            filterListProdutos(Movimento.FILTRO_ITENS.TODOS_ITENS);
        }

        private void BiItensEfetivados_ItemClick(object sender, ItemClickEventArgs e)
        {
            filterListProdutos(Movimento.FILTRO_ITENS.ITENS_EFETIVADOS);
        }

        private void BiItensNaoEfetivados_ItemClick(object sender, ItemClickEventArgs e)
        {
            filterListProdutos(Movimento.FILTRO_ITENS.ITENS_NAO_EFETIVADOS);
        }

        private void BiItensGeradoMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            filterListProdutos(Movimento.FILTRO_ITENS.ITENS_GERADO_MOVIMENTO);
        }

        private void BiItensNaoGeradoMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            filterListProdutos(Movimento.FILTRO_ITENS.ITENS_NAO_GERADO_MOVIMENTO);
        }

        private void BiVerMovimentosRelacionadosItensSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Looks in selObject.Produtos, not ProdutosOnlyEntradaSaida, and re-reads the
                // selected Ides for every product inside the predicate. Duplicates are kept, so
                // two selected items from the same related movement contribute the same Guid
                // twice.
                List<Guid> listId = selObject.Produtos.Where(i => gridControl.listIdesFromSelectedRows().Contains(i.Ide)).Select(a => a.MovimentoRelacionado__Ide).ToList();

                SaidaUIs.SaidaUIMovimentoRelacionado frmSlave = new SaidaUIs.SaidaUIMovimentoRelacionado(MovimentoBaixaParcialBLL.listMovimentosRelacionados(listId));
                frmSlave.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region etiquetas
        /// <summary>
        /// Both validations run before the Ide check. On an unsaved movement, the "find or save"
        /// message therefore appears only when the validations pass. isNfse is passed through to
        /// the label dialog unchanged.
        /// </summary>
        private void callPrintEtiquetas(bool isNfse = false)
        {
            try
            {
                // blnAlterado is handed to the validation so unsaved edits can be taken into
                // account.
                EtiquetaBLL.validPrintDav(selObject, blnAlterado);
                EtiquetaBLL.validPermissoesPrintDav(selObject.singleItemAsList());

                if (selObject.Ide.isNotEmpty())
                {
                    SaidaUIs.SaidaUIEtiquetaEntrega frm = new SaidaUIs.SaidaUIEtiquetaEntrega(new List<Movimento> { selObject }, this, isNfse);
                    frm.ShowDialog();
                }
                else
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnEtiqueta_Click(object sender, ItemClickEventArgs e)
        {
            callPrintEtiquetas(false);
        }

        private void btnEtiquetaNfse_Click(object sender, ItemClickEventArgs e)
        {
            callPrintEtiquetas(true);
        }
        #endregion

        /// <summary>
        /// Unlike the NFSe send and XML-authorization dialogs, selObject is not reassigned after
        /// this dialog closes.
        /// </summary>
        private void callGerenciarSituacao()
        {
            try
            {
                Comercial.SaidaUIs.SaidaUIGerenciarSituacao frm = new SaidaUIs.SaidaUIGerenciarSituacao(selObject) { Owner = this };
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only records that closing has started; the close is never cancelled here.
            this.isWindowClosing = true;
        }

        /// <summary>
        /// F2 saves and then selects the release button, and F6 prints non-NFSe labels. Letter
        /// shortcuts with Alt test SystemKey because WPF reports Alt combinations as Key.System
        /// with the letter in SystemKey. Those checks use Modifiers.Equals, so Alt plus Shift does
        /// not match. Some branches set Handled and F2, F4 and F5 do not.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F2))
                {
                    this.saveForm(false);
                    this.selectButtonLiberar();
                }
                else if (e.Key.Equals(Key.F3))
                {
                    this.callFinanceiro();
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.F4))
                    this.printTicketTermica(LayoutImpressao.TIPO_IMPRESSAO_TICKET.PEDIDO);
                else if (e.Key.Equals(Key.F5))
                    this.clearForm();
                else if (e.Key.Equals(Key.F6))
                {
                    this.callPrintEtiquetas();
                    e.Handled = true;
                }
                else if (e.SystemKey.Equals(Key.D) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                {
                    e.Handled = true;
                    this.callDesconto();
                }
                else if (e.SystemKey.Equals(Key.T) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                {
                    this.frete();
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.F) && Keyboard.Modifiers.Equals(ModifierKeys.Control))
                {
                    this.callSearchSeq();
                    e.Handled = true;
                }
                else if (e.SystemKey.Equals(Key.X) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                {
                    this.calcPromocao();
                    e.Handled = true;
                }
                else if (e.SystemKey.Equals(Key.R) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                {
                    this.callRomaneio();
                    e.Handled = true;
                }
                else if (e.SystemKey.Equals(Key.E) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                {
                    this.callEncomenda();
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.K) && Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) & Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                {
                    // The Ctrl+Alt shortcuts test e.Key with HasFlag, so extra modifiers such as
                    // Shift still match; the non-short-circuit & gives the same result as && here.
                    this.callMonitorDelivery();
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.W) && Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) & Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                {
                    this.callRecalcularImpostos();
                    e.Handled = true;
                }
            }
            catch (ExceptionFP ex)
            {
                // Business exceptions go to the status bar, while any other exception appears in a
                // message box, unlike the other handlers in this window.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.trataFoco();
        }

        private void BiGerenciarSituacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            callGerenciarSituacao();
        }

        private void biAutorizadosDownloadXml_ItemClick(object sender, ItemClickEventArgs e)
        {
            callAutorizadosDownloadXml();
        }

        private void callAutorizadosDownloadXml()
        {
            try
            {
                Comercial.SaidaUIs.SaidaUIAutorizadosDownloadXml frm = new SaidaUIs.SaidaUIAutorizadosDownloadXml(selObject);
                frm.ShowDialog();
                // The XML-authorization dialog returns its own movement, which replaces selObject.
                selObject = frm.selMovimento;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCalcImposto_ItemClick(object sender, ItemClickEventArgs e)
        {
            callRecalcularImpostos();
        }

        /// <summary>
        /// The unsaved-changes guard is skipped when the movement is already efetivado or not
        /// editable. The totals and the item list are refreshed after the recalculation, so both
        /// show the new tax values. The success text replaces any earlier status.
        /// </summary>
        private void callRecalcularImpostos()
        {
            try
            {
                if (this.blnAlterado && !this.selObject.Efetivado && !this.selObject.isNotEditable)
                    throw new Util.Exceptions.ExceptionFP("Movimento teve alterações, grave antes de prosseguir.");

                MovimentoBLL.recalculoDeImposto(selObject);
                calcTotalNota();
                fillListProdutos();

                this.bStatus.Content = "Imposto recalculado.";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biEtiquetaCarne_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new MibeVio.Financeiro.RecebiveisUIs.CarnePrint(this.selObject);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCodigoOS_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callSearchCodigoOS();
        }

        private void clearListMovimentosImportados()
        {
            MovimentoBLL.movimentosImportados.Clear();
        }

        /// <summary>
        /// The dialog receives this window itself. On a true result the returned movement is loaded
        /// into the form before its Ide is checked, so an unmatched code still fills the form
        /// before the error appears. The finally block hides the splash screen whether the search
        /// succeeds, fails or is cancelled.
        /// </summary>
        public void callSearchCodigoOS()
        {
            bStatus.Content = string.Empty;
            try
            {
                SaidaUIs.SaidaUICodigoOS frm = new SaidaUIs.SaidaUICodigoOS(this);
                frm.ShowDialog();

                // DialogResult is read through Value, which requires it to have been set by the
                // time the dialog closes.
                if (frm.DialogResult.Value)
                {
                    this.selObject = frm.movimento;
                    this.fillForm(selObject);
                    if (this.selObject.Ide.isEmpty())
                        throw new ExceptionFP("Código não corresponde a uma ordem de serviço.");
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void biAtivarContingenciaNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The contingency flag is kept on Login.get rather than on this window. Swapping
            // button visibility leaves only the opposite action available.
            Login.get.AtivarContingenciaNFe = true;
            this.biDesativarContingenciaNFe.IsVisible = true;
            this.biAtivarContingenciaNFe.IsVisible = false;
        }

        private void biAbrirClasseImposto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.validSelectedRow();

                // The first selected row handle is turned into a string and parsed back to an int
                // to fetch that row from the grid.
                object row_select = tableView1.Grid.GetRow(Int32.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()));
                Entity.Movimento_Produto mp = row_select as Entity.Movimento_Produto;

                // When the row's product has no tax-class Ide, the product is reloaded through
                // ProdutoBLL before its class is looked up.
                if (mp.Produto.ClasseImposto.Ide.isEmpty())
                    mp.Produto = BLL.ProdutoBLL.get(mp.Produto.Ide);

                Entity.ClasseImposto ci = BLL.ClasseImpostoBLL.get(mp.Produto.ClasseImposto.Ide);

                Estoque.ClasseImpostoUI frm = new MibeVio.Estoque.ClasseImpostoUI(ci);
                frm.Show();
            }
            catch (Exception ex)
            {
                // This handler reports the complete exception message rather than the short one
                // used by most handlers.
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void biDesativarContingenciaNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            Login.get.AtivarContingenciaNFe = false;
            this.biDesativarContingenciaNFe.IsVisible = false;
            this.biAtivarContingenciaNFe.IsVisible = true;
        }

        private void imgContato_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callClienteContato();
        }

        private void biSelecionarContato_ItemClick(object sender, ItemClickEventArgs e)
        {
            callClienteContato();
        }

        private void biEfetivar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                //trabalha somente para efetivar a saida
                MovimentoBLL.efetivarSaidaTransaction(this.selObject, Movimento_Financeiro.TIPO.SAIDA, this.configTela.VerificarEstoque, true);
                // These three refreshes run only when efetivation succeeds; a failure leaves the
                // form as it was.
                bloqueiaCamposParaMovimentosNaoEditaveis();
                fillListProdutos();
                fillIconEfetivado();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the grid row being edited and Escape discards it.
            if (e.Key.Equals(Key.Return))
                tableView1.UpdateRow();
            else if (e.Key.Equals(Key.Escape))
                tableView1.CancelRowEdit();
        }

        private void biEditarProduto_ItemClick(object sender, ItemClickEventArgs e)
        {
            editarProduto();
        }

        /// <summary>
        /// The permission check comes first. The selected row must then match an item in
        /// ProdutosOnlyEntradaSaida; First throws when none does, and the message lands in the
        /// status bar. The item must also pass the XML-altered/efetivado validation before the item
        /// fields are filled for editing. Finally the quantity field gets focus with its text
        /// selected.
        /// </summary>
        public void editarProduto()
        {
            try
            {                
                BLL.PermissionValidatorBLL.valPermissao(Tela.PermiteEditarItensMovimento);

                // The selected-row lookup and validation run once for each item the predicate
                // examines.
                var itemPedido = this.selObject.ProdutosOnlyEntradaSaida.Where(e => e.Ide.Equals(gridControl.getIdeFromSelectedItemAndValidateRow())).First();
                Movimento_ProdutoBLL.validAlteradoXmlOrEfetivado(itemPedido);

                selProduto = itemPedido.Produto;
                // The order-reference fields are copied from the movement item onto selProduto so
                // fillItem can show them alongside the product.
                selProduto.xPed = itemPedido.xPed;
                selProduto.nItemPed = itemPedido.nItemPed;

                fillItem(false);
                fillItemEdicao(itemPedido);
                txtQtde.selectAllAndFocus();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void clearIdeMovimentoProdutoParaEdicao()
        {
            ideMovimentoProdutoParaAtualizar = new Guid();
        }

        private void biObs_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void biEncomenda_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Runs the same action as the Alt+E shortcut.
            callEncomenda();
        }
    }
}

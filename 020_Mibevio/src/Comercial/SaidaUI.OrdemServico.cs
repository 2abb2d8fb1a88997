/*
 * Handles the service-order screen actions and several ribbon commands of the outbound movement
 * window. These cover releasing a movement to the bridge server and cancelling that release,
 * importing items from other movements or from an XML file, changing the price table, and filling
 * the customer and equipment fields. They also cover posting or reversing stock per item, closing
 * and reopening the service order, and opening linked transfers and invoice movements. Every
 * handler reads and replaces the shared selObject, then redraws the screen, mostly through
 * fillListProdutos, fillOS or fillForm. Failures end up in the bStatus bar, except that several
 * handlers show a message box for exceptions that are not ExceptionFP. The release actions depend
 * on Login.get: ModoBridge allows releasing, and BridgeServer allows cancelling a release.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using static Entity.Keys;
using static Entity.Log;
using static Entity.Movimento_Produto;
using static Entity.Movimento;
using Entity;
using Util.Extensions;
using static Entity.Operacao;
using Util.Exceptions;
using DevExpress.Xpf.Editors;
using Entity.Enumerators;
using System.Net.Http;
using System.Net.Http.Headers;
using DevExpress.Xpf.Core;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.TransferenciaUIs;
using static Entity.Tela;
using Newtonsoft.Json;
using System.Linq.Expressions;
using BLL;
using DAL;
using Util;
using Entity.Enumerators.PermissionValidatorEnumerators;
using TextEdit = DevExpress.Xpf.Editors.TextEdit;
using System.Windows.Media.TextFormatting;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DALCore;
using StringExtension = Util.Extensions.StringExtension;
using System.Windows.Markup;
using Control = System.Windows.Controls.Control;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataTable = System.Data.DataTable;
using MibeVio.Financeiro.CaixaUIs;
using DataGrid = System.Windows.Controls.DataGrid;


namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for SaidaUI.xaml
    /// </summary>
    public partial class SaidaUI : ThemedWindow
    {
        private void biTransformarReservaVenda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callTransformaReservaVenda();
        }

        private void biChaveNFe_ItemDoubleClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The key is read from the bar item's displayed Content. A null Content throws
                // here, and the message lands in the status bar instead of reaching the clipboard.
                BLL.CommonBLL.enviarClipboard(biChaveNFe.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biChaveNFCe_ItemDoubleClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                BLL.CommonBLL.enviarClipboard(biChaveNFCe.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCalcPromocao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            calcPromocao();
        }

        /// <summary>
        /// Recalculates promotions over the whole movement and then redraws the product grid so the
        /// new prices and totals appear. printTicketTermica also calls it before printing.
        /// </summary>
        private void calcPromocao()
        {
            BLL.ProdutoPromocaoBLL.calcPromocaoMovimento(selObject);
            fillListProdutos();
        }

        #region biLiberarMov_ItemClick()
        /// <summary>
        /// Releases a locked movement from a bridge station to the server. Three checks run before
        /// anything is saved: the movement is not posted, this is a bridge-mode station, and its
        /// release state is one of the two locked values. The permission check, the save with
        /// L_SERVIDOR and the log entry follow in that order.
        /// </summary>
        private void biLiberarMov_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (selObject.Efetivado)
                    throw new Exception("Não é possivel liberar movimentos efetivados");

                if (!Login.get.ModoBridge)
                    throw new Exception("Só é possivel liberar o movimento em uma estação");

                // Only INSERIDO and SINCRONIZADO count as locked. Any other state, including one
                // already released to the server, is refused with this message.
                if (selObject.Liberar_Movimento != Convert.ToInt32(Movimento.LIBERAR_MOVIMENTO.INSERIDO) &&
                    selObject.Liberar_Movimento != Convert.ToInt32(Movimento.LIBERAR_MOVIMENTO.SINCRONIZADO))
                    throw new Exception("Só é possivel liberar movimentos bloqueados");

                // The permission is checked only after the state checks pass. If it fails, it
                // throws before the save, so nothing is stored or logged.
                PermissionValidatorBLL.valPermissao(Tela.Liberar_Edicao_Servidor, TipoPermissionEnumerator.Permitir);
                MovimentoBLL.saveTransaction(selObject, true, false, true, LIBERAR_MOVIMENTO.L_SERVIDOR);
                // The log entry is written only after saveTransaction returns. A failed save
                // therefore leaves no record of a release.
                LogBLL.save(TipoPermissionEnumerator.Permitir, String.Format("Funcionário {0} liberou o movimento {1}", Login.get.copyUser.Apelido, selObject.Ide), Tela.Liberar_Edicao_Servidor, false);

                bStatus.Content = "Alterações no movimento liberadas para o servidor";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on success and failure alike, so the release buttons always match the
                // movement's current release state.
                selectButtonLiberar();
            }
        }
        #endregion

        #region biCancelarLiberacaoMov_ItemClick()
        /// <summary>
        /// Mirror of the release flow, run on the bridge server. It accepts only movements in state
        /// L_SERVIDOR and saves them with C_L_SERVIDOR. Its save call differs from the release call
        /// only in the third flag and the state passed.
        /// </summary>
        private void biCancelarLiberacaoMov_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (selObject.Efetivado)
                    throw new Exception("Não é possivel cancelar liberação de movimentos efetivados");

                if (!Login.get.BridgeServer)
                    throw new Exception("Só é possivel cancelar uma liberação no servidor");

                if (selObject.Liberar_Movimento != Convert.ToInt32(Movimento.LIBERAR_MOVIMENTO.L_SERVIDOR))
                    throw new Exception("Só é possivel cancelar a liberação de movimentos liberados para o servidor");

                PermissionValidatorBLL.valPermissao(Tela.Cancelar_Edicao_Servidor, TipoPermissionEnumerator.Permitir);
                MovimentoBLL.saveTransaction(selObject, true, true, true, LIBERAR_MOVIMENTO.C_L_SERVIDOR);
                LogBLL.save(TipoPermissionEnumerator.Permitir, String.Format("Funcionário {0} cancelou a liberação do movimento {1}",
                                                            Login.get.copyUser.Apelido, selObject.Ide),
                                                            Tela.Cancelar_Edicao_Servidor, false);
                bStatus.Content = "Alterações no movimento bloqueadas no servidor";

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                selectButtonLiberar();
            }
        }
        #endregion

        private void txtQtde_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The handler also fires when focus moves between the editor's own inner parts. This
            // check limits it to focus landing inside the sender.
            if (DevExpress.Xpf.Core.Native.LayoutHelper.IsChildElement(sender as DependencyObject, e.NewFocus as DependencyObject))
            {
                // focadoQuantidade stops the conversion dialog from reopening while focus stays in
                // the quantity editor. The flag is set only once a product is selected, so with no
                // product the call below runs on every focus entry.
                if (focadoQuantidade) return;
                if (selProduto.Ide.isNotEmpty())
                    focadoQuantidade = true;

                // Called even when no product is selected. In that case the flag stays false.
                callFatorConversaoOrVendaPorDimensaoUI();
            }
        }

        private void txtQtde_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The flag is cleared only when focus goes to an element outside the editor. A null
            // NewFocus leaves it set, so returning to the editor does not reopen the dialog.
            if (e.NewFocus != null && !DevExpress.Xpf.Core.Native.LayoutHelper.IsChildElementEx(sender as DependencyObject, e.NewFocus as DependencyObject, false))
                focadoQuantidade = false;
        }

        #region biImportProdutosOutroMovimento_ItemClick()
        private void biImportProdutosOutroMovimento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            importProdutos();
        }
        #endregion

        #region biImportProdutosXML_ItemClick()
        private void biImportProdutosXML_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Opens the import dialog for this movement with item type P_SAIDA. Nothing
                // changes unless the dialog is confirmed.
                using (SaidaUI_ImportXML ui = new SaidaUI_ImportXML(selObject, Entity.Movimento_Produto.TIPO.P_SAIDA, "",false))
                {
                    ui.Owner = this;
                    if (ui.ShowDialog().Value)
                    {
                        // Only the first referenced document of the imported XML is attached to
                        // the movement.
                        if (ui.selObj.DocumentosReferenciados.isNotEmpty())
                            MovimentoBLL.addDocumentoReferenciado(selObject, ui.selObj.DocumentosReferenciados.FirstOrDefault());

                        // Items are copied after the referenced document is added, and the grid is
                        // redrawn only after both steps.
                        selObject.copyItensXml(ui.selObj);
                        fillListProdutos();
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows ex.Message, not getExceptionMessage, unlike most handlers in this window.
                bStatus.Content = ex.Message;
            }
        }
        #endregion

        private void biAnalise_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                using (var ui = new SaidaUI_AnaliseLucro(selObject))
                {
                    if (ui.ShowDialog().Value)
                    {
                        // Either outcome replaces selObject: the dialog's new movement on confirm,
                        // its original copy otherwise. The screen always shows whichever object
                        // the dialog hands back.
                        selObject = ui.selObjMov_Novo;
                        fillListProdutos();
                    }
                    else
                    {
                        selObject = ui.selObjMov_Original;
                        fillListProdutos();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }


        #region importProdutos()
        private void importProdutos()
        {
            try
            {
                // Throws before the dialog opens if the movement cannot receive items. See
                // validImportProdutos for the rules and their order.
                validImportProdutos();

                // The dialog receives the movements already imported. The list it returns replaces
                // the field, so later imports in this window see everything imported so far.
                SaidaUI_ImportProdutos ui = new SaidaUI_ImportProdutos(selObject, Entity.Keys.TIPO.SAIDA, listMovimentosImportados);
                ui.ShowDialog();

                listMovimentosImportados = ui.listMovimentosImportados;
                fillListProdutos();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();

                // The message is compared with the constants validImportProdutos throws. This
                // moves focus to the operation, customer or seller field that is missing.
                if (ex.getExceptionMessage() == EXCEPTION_OPERACAO_NAO_ENCONTRADA)
                    txtOperacao.Focus();

                else if (ex.getExceptionMessage() == EXCEPTION_CLIENTE_NAO_ENCONTRADO)
                    txtCliente.Focus();

                else if (ex.getExceptionMessage() == EXCEPTION_VENDEDOR_NAO_ENCONTRADO)
                    fieldVendedor.txtFuncionario.focusAndSelectAll();
            }
        }
        #endregion

        #region validImportProdutos()
        /// <summary>
        /// Checks run in this order, and the first failure throws: bridge lock, release to the
        /// server, posted movement, operation code, customer code, seller code, then customer UF.
        /// </summary>
        private void validImportProdutos()
        {
            // Blocks a movement with status 1 when this station is not in bridge mode, is the
            // bridge server, and the movement is not released to the server.
            if (selObject.Status == 1
                && !Login.get.ModoBridge && (Login.get.BridgeServer && !selObject.Liberar_Movimento.Equals(Convert.ToInt32(Movimento.LIBERAR_MOVIMENTO.L_SERVIDOR))))
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge");

            // A station cannot edit a movement it has released to the server until that release is
            // cancelled there.
            if (Login.get.ModoBridge && selObject.Liberar_Movimento.Equals(Convert.ToInt32(Movimento.LIBERAR_MOVIMENTO.L_SERVIDOR)))
                throw new ExceptionFP("Necessário cancelar a liberação no servidor para poder editar o movimento");

            if (MovimentoBLL.isEfetivado(selObject))
                throw new ExceptionFP("Movimento já efetivado");

            // Any operation code of zero or below counts as no operation. The customer and seller
            // checks below reject only a code of exactly zero.
            if (selObject.Operacao.Codigo <= 0)
                throw new ExceptionFP(EXCEPTION_OPERACAO_NAO_ENCONTRADA);

            if (selObject.Cli_For.Codigo.Equals(0))
                throw new ExceptionFP(EXCEPTION_CLIENTE_NAO_ENCONTRADO);

            if (selObject.Vendedor.Codigo.Equals(0))
                throw new ExceptionFP(EXCEPTION_VENDEDOR_NAO_ENCONTRADO);

            // A customer without a UF is refused, because the message states the taxes cannot be
            // determined without it.
            if (string.IsNullOrEmpty(selObject.Cli_For.UF))
                throw new ExceptionFP("Cliente não possui UF, portanto não é possível determinar os impostos");
        }
        #endregion

        private void cbxTabela_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedIndex -1 (a cleared box) is ignored, and the movement keeps its table.
                if (cbxTabela.SelectedIndex != -1)
                {
                    TabelaPreco auxTabelaPreco = (TabelaPreco)cbxTabela.SelectedItem;

                    // Prices are recalculated only when the screen configuration asks for it and
                    // the chosen table's name differs from the name stored on the movement. For
                    // example, if the movement uses table A and the user picks table B with
                    // AlteraTabelaRecalcula on, the items are repriced. Picking A again only
                    // assigns the object.
                    if (configTela.AlteraTabelaRecalcula && !selObject.Tabela_Preco.Equals(auxTabelaPreco.Nome))
                    {
                        // The movement's existing VerificarEstoque setting is passed along, so
                        // repricing can fail on stock. The catch below then puts the box back.
                        MovimentoBLL.alteraTabelaRecalcula(selObject, auxTabelaPreco, configTela.VerificarEstoque, false, true);
                        fillListProdutos();
                        bStatus.Content = String.Empty;
                    }
                    else
                        selObject.TabelaPreco = auxTabelaPreco;
                }
            }
            catch (Exception ex)
            {
                // Refused: the box shows the sale's own table again (its change finds it unchanged).
                cbxTabela.SelectedItem = selTabelaPreco.Find(i => i.Nome.Equals(selObject.Tabela_Preco));
                bStatus.Content = ex.Message;
            }
        }

        private void fillClienteOS()
        {
            // A customer counts as present when its Ide is not empty. Otherwise every contact box
            // is cleared in the else branch.
            if (selObject.Cli_For.Ide.isNotEmpty())
            {
                txtEnderecoCliente.Text = selObject.Cli_For.Endereco;
                txtNumCliente.Text = selObject.Cli_For.Numero;
                txtComplementoCliente.Text = selObject.Cli_For.Complemento;
                txtBairroCliente.Text = selObject.Cli_For.Bairro;
                txtReferenciaCliente.Text = selObject.Cli_For.PontoReferencia;
                txtCidadeCliente.Text = selObject.Cli_For.Cidade;
                txtUFCliente.Text = selObject.Cli_For.UF;
                txtEmailCliente.Text = selObject.Cli_For.Email;
                txtTel1Cliente.Text = selObject.Cli_For.Fone1;
                txtTel2Cliente.Text = selObject.Cli_For.Fone2;
                // The customer's Fax field is shown in the cellphone box.
                txtCelularCliente.Text = selObject.Cli_For.Fax;

                // The ten identifier fields are copied from the customer only for an unsaved
                // movement. A saved movement keeps the values already in these boxes.
                if (selObject.Ide.isEmpty())
                {
                    txtCampo1.EditValue = selObject.Cli_For.OsIdentificador1;
                    txtCampo2.EditValue = selObject.Cli_For.OsIdentificador2;
                    txtCampo3.EditValue = selObject.Cli_For.OsIdentificador3;
                    txtCampo4.EditValue = selObject.Cli_For.OsIdentificador4;
                    txtCampo5.EditValue = selObject.Cli_For.OsIdentificador5;
                    txtCampo6.EditValue = selObject.Cli_For.OsIdentificador6;
                    txtCampo7.EditValue = selObject.Cli_For.OsIdentificador7;
                    txtCampo8.EditValue = selObject.Cli_For.OsIdentificador8;
                    txtCampo9.EditValue = selObject.Cli_For.OsIdentificador9;
                    txtCampo10.EditValue = selObject.Cli_For.OsIdentificador10;
                }
                txtObsCliente.Text = selObject.Cli_For.Obs;
            }
            else
            {
                // Clearing touches only the contact boxes. The ten identifier boxes keep whatever
                // they held.
                this.txtEnderecoCliente.Text = this.txtNumCliente.Text = this.txtComplementoCliente.Text =
                    this.txtBairroCliente.Text = this.txtReferenciaCliente.Text = this.txtCidadeCliente.Text =
                    this.txtUFCliente.Text = this.txtEmailCliente.Text = this.txtTel1Cliente.Text =
                    this.txtTel2Cliente.Text = this.txtCelularCliente.Text = this.txtObsCliente.Text = string.Empty;
            }
        }

        private void fillEqpto()
        {
            // For a service order only the description box is filled. For any other movement,
            // txtCampo1, txtCampo2 and the description all receive the equipment description.
            if (selObject.isOrdemServico())
                txtDescricaoEqpto.EditValue = selObject.Movimento_OS.Descricao_Equip;
            else
                txtCampo1.EditValue = txtCampo2.EditValue = txtDescricaoEqpto.EditValue = selObject.Movimento_OS.Descricao_Equip;
        }

        #region biEmailTicket_ItemClick()
        private void biEmailTicket_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // An empty sequence label means no movement has been found or saved, so there is
                // nothing to email.
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    SaidaUI_Enviar_EmailOrcamento _ui = new SaidaUI_Enviar_EmailOrcamento(selObject);
                    _ui.ShowDialog();
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        #region fillCombosOS()
        /// <summary>
        /// Loads the service-order type list, the active situations and the priority values into
        /// their combo boxes.
        /// </summary>
        private void fillCombosOS()
        {
            fillComboTipoOS();
            fillComboSituacaoOS();
            cbxPrioridade.fillFrom_PRIORIDADE();
        }

        private void fillComboTipoOS()
        {
            // The list is also kept in tiposOS, besides being bound to the combo box.
            tiposOS = BLL.OS_TipoBLL.list("");
            cbxTipoOS.ItemsSource = tiposOS;
        }
        #endregion

        #region biOsProdutos_ItemClick
        private void biOsProdutos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Each of the three product-mode buttons sets tipoProduto and the search filter,
                // then updates the tab header and redraws the grid for that mode.
                tipoProduto = TipoBuscaProduto.ProdutoOS;
                superBuscaProdutoParameter.TipoProduto = Entity.Produto.TIPO.F_PRODUTO_SERVICO;
                setLabelProdutos();
                fillListProdutos();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        #region biOsServicos_ItemClick
        private void biOsServicos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                tipoProduto = TipoBuscaProduto.ServicoOS;
                superBuscaProdutoParameter.TipoProduto = Entity.Produto.TIPO.OS_SERVICO;
                setLabelProdutos();
                fillListProdutos();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        #region biOsProdutosServicos_ItemClick
        private void biOsProdutosServicos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                tipoProduto = TipoBuscaProduto.All;
                // Uses the same search filter as the products-only mode. Only tipoProduto tells
                // the two apart.
                superBuscaProdutoParameter.TipoProduto = Entity.Produto.TIPO.F_PRODUTO_SERVICO;
                setLabelProdutos();
                fillListProdutos();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        private void fillComboSituacaoOS()
        {
            // Only active situations are listed, and the list is also stored in situacaoOS.
            situacaoOS = BLL.OS_SituacaoBLL.listOnlyAtivos();
            cbxSituacaoOS.ItemsSource = situacaoOS;
        }

        #region callEfetivarEstoqueItem()
        private void callEfetivarEstoqueItem()
        {
            bStatus.Content = string.Empty;
            try
            {
                // Throws when no grid rows are selected, so the stock call below never receives an
                // empty selection.
                gridControl.validSelectedRows();
                // Posts stock only for the selected items. blnAlterado is passed so the business
                // layer knows whether the movement has unsaved edits.
                Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(selObject, gridControl.getListSelectedItems<Movimento_Produto>()
                    , false, true, true, blnAlterado: blnAlterado);
                bStatus.Content = "Efetivado estoque com sucesso";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // In finally, so the grid shows the items' stock state after both success and
                // failure.
                fillListProdutos();
            }
        }
        #endregion

        #region callEfetivarEstornoItem()
        private void callEfetivarEstornoItem()
        {
            bStatus.Content = string.Empty;
            try
            {
                gridControl.validSelectedRows();
                // Same flow as stock posting, but this call passes four flags instead of three and
                // reverses stock for the selected items.
                Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(selObject, gridControl.getListSelectedItems<Movimento_Produto>()
                    , false, false, true, true, blnAlterado: blnAlterado);
                bStatus.Content = "Estornado estoque com sucesso";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                fillListProdutos();
            }
        }
        #endregion

        #region biEfetivaEstoqueItem_ItemClick()
        private void biEfetivaEstoqueItem_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEfetivarEstoqueItem();
        }
        #endregion

        #region biEstornaEstoqueItem_ItemClick()
        private void biEstornaEstoqueItem_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEfetivarEstornoItem();
        }
        #endregion

        private void biAbrirTransferencia_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // An empty Transferencia__Ide means the movement has no linked transfer.
                if (selObject.Transferencia__Ide.Equals(Guid.Empty))
                    throw new ExceptionFP("O movimento selecionado não está relaciondo a nenhuma transferência");

                TransferenciaUI ui = new TransferenciaUI(TransferenciaBLL.get(selObject.Transferencia__Ide));
                // The transfer window opens non-modally, so this screen is not refreshed after it
                // closes.
                ui.Show();

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #region setLabelProdutos()
        private void setLabelProdutos()
        {
            // Any other search mode leaves the tab header as it was.
            switch (tipoProduto)
            {
                case TipoBuscaProduto.All:
                    taiProdutos.Header = "Produtos / Serviços";
                    break;
                case TipoBuscaProduto.ProdutoOS:
                    taiProdutos.Header = "Produtos";
                    break;
                case TipoBuscaProduto.ServicoOS:
                    taiProdutos.Header = "Serviços";
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region biFecharOS_ItemClick()
        private void biFecharOS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callFecharOS();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        #region biReabrirOS_ItemClick()
        private void biReabrirOS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callReabrirOS();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        private void biAbrirNF_OS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callAbrirNF_OS();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #region callReabrirOS()
        private void callReabrirOS()
        {
            bStatus.Content = String.Empty;
            try
            {
                // Reopens with the situation configured as the default for reopening. Exceptions
                // go to biReabrirOS, which routes ExceptionFP to the status bar and anything else
                // to a message box.
                BLL.Movimento_OSBLL.reabrir(selObject, configTela.SituacaoPadrao_Reabertura_OS);

                // The success text is set only after fillOS, so it appears only when reopening and
                // refilling both succeed.
                fillOS();

                bStatus.Content = "Ordem de serviço reaberta com sucesso";
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void callAbrirNF_OS()
        {
            bStatus.Content = string.Empty;
            try
            {
                // movFilho holds the movement that generates the invoice for this outbound
                // movement. An empty Ide means none exists.
                if (movFilho.Ide.Equals(Guid.Empty))
                    throw new ExceptionFP("Não existe movimento gerador de NF para a saída");

                Movimento auxMov = BLL.MovimentoBLL.get(movFilho.Ide);
                if (movFilho.Ide.Equals(Guid.Empty))
                    throw new ExceptionFP("Não foi possível encontrar movimento gerador de NF para a saída");

                // Opens a second instance of this window modally on the invoice movement.
                SaidaUI ui = new SaidaUI(auxMov, false);
                ui.ShowDialog();
                // After that window closes, the current movement is reloaded from the database and
                // the form is refilled, because the other window may have changed it.
                selObject = BLL.MovimentoBLL.get(selObject.Ide);
                fillForm(selObject);

            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region callFecharOS()
        private void callFecharOS()
        {
            bStatus.Content = string.Empty;

            // The conclusion date is taken from the date box as it stands, and blnAlterado is
            // passed to the business layer along with the configured closing situation.
            DateTime dataConclusao = txtConclusao.DateTime;

            // No try block: exceptions go to biFecharOS, and the success text below is reached
            // only if closing and refilling both succeed.
            Movimento_OSBLL.fechar(selObject, configTela.SituacaoPadrao_Fechamento_OS, dataConclusao, blnAlterado);
            fillOS();

            bStatus.Content = "Ordem de serviço fechada com sucesso";
        }
        #endregion
        #region customizeControlePersonalizadoOS()
        /// <summary>
        /// Shapes one custom service-order field from its configuration. An empty CampoNome leaves
        /// the layout item and editor unchanged, including their visibility.
        /// </summary>
        private void customizeControlePersonalizadoOS(DevExpress.Xpf.LayoutControl.LayoutItem lly, TextEdit txt, CampoConfigOs configOs, string valueField)
        {
            if (configOs.CampoNome.isNotEmpty())
            {
                lly.Visibility = System.Windows.Visibility.Visible;
                lly.Label = configOs.CampoNome;
                txt.Mask = configOs.getMask();
                txt.MaskType = configOs.getMaskType();
                txt.AllowNullInput = true;
                // Integer and decimal fields get the value converted with toDecimal. Date and
                // date-time fields are converted with toDateTime only when the value is not empty.
                // Every other case, including an empty date, sets the string itself as EditValue.
                if (configOs.Tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.INTEIRO.toInt())
                   || configOs.Tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.DECIMAL.toInt()))
                    txt.EditValue = valueField.toDecimal();
                else if ((configOs.Tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.DATA.toInt())
                    || configOs.Tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.DATAHORA.toInt()))
                    && valueField.isNotEmpty())
                    txt.EditValue = valueField.toDateTime();
                else txt.EditValue = valueField;
            }
        }
        #endregion
    }
}

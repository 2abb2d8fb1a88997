/*
 * Ribbon commands and field handlers for the stock entry window. They all work on the shared
 * movement in selObject. Most commands first check that a sequence is loaded (the lblSequencia
 * label is non-empty) and often that there are no unsaved edits (blnAlterado). They then open a
 * dialog or call a BLL routine, and refresh parts of the form with the fill methods. Several
 * dialogs hand back a movement that replaces selObject, so every later fill and command reads the
 * returned object. In most handlers an ExceptionFP is shown in the bStatus bar, while any other
 * exception goes to a message box.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Estoque.EntradaUIs.PedidoUIs;
using MibeVio.Estoque.Relatorios.EstoqueUIs;
using MibeVio.Estoque.TransferenciaUIs;
using Util.Extensions;
using System;
using System.Linq;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators;
using System.Collections.Generic;
using Util.Exceptions;
using BLL;
using MibeVio.Configuracoes.ImpressaoUIs;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Interaction logic for EntradaUI.xaml
    /// </summary>
    public partial class EntradaUI
    {
        /// <summary>
        /// Prints the thermal ticket for the loaded movement. An unsaved, non-effectivated movement
        /// is refused. Depending on flags on the operation, the user may first pick a printer and
        /// then a ticket layout. Cancelling either dialog throws, so nothing is printed. Every
        /// exception, including the validation ones, ends up as text in the status bar.
        /// </summary>
        private void printTicketTermica()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    //val
                    if (blnAlterado && !selObject.Efetivado)
                        throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

                    //Print
                    string impressoraSelected = string.Empty;
                    // Without this flag, impressoraSelected keeps its initial value and is passed
                    // to the print call unchanged.
                    if (selObject.Operacao.Solicitar_Impressora)
                        using (var x = new ImpressoraUI_Search())
                        {
                            x.Owner = this;
                            if (x.ShowDialog().Value)
                                impressoraSelected = x.selObj;
                            else
                                throw new ExceptionFP("Selecione uma impressora!");
                        }

                    // The chosen layout is written onto selObject.Operacao itself, so later prints
                    // on the same in-memory movement see it as well.
                    if (selObject.Operacao.Solicitar_Ticket)
                        using (var x = new LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.MOVIMENTO))
                        {
                            x.Owner = this;
                            if (x.ShowDialog().Value)
                                selObject.Operacao.Layout_Ticket = x.selObj;
                            else
                                throw new ExceptionFP("Selecione uma impressora!");
                        }

                    // The MOVIMENTO ticket type matches the filter used by the layout search
                    // above.
                    TicketBLL.printTermica_Ticket(selObject, impressoraSelected, LayoutImpressao.TIPO_IMPRESSAO_TICKET.MOVIMENTO, false, false, false, false);
                    // This runs only if the ticket print returned without throwing.
                    checkPrintComprovanteCreditoCliente();
                }
                else
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void checkPrintComprovanteCreditoCliente()
        {
            // Only active financial entries are checked. One entry that is a return credit or
            // generates credit is enough to print the customer credit receipt.
            if (selObject.FinanceiroOnlyAtivos.Any(i => i.isCreditoDevolucao() || i.isGerarCredito()))
                TicketBLL.printTermica_ComprovanteCreditoCliente(selObject, null, 0);
        }

        #region Events
        private void biImprimirTicket_ItemClick(object sender, ItemClickEventArgs e)
        {
            printTicketTermica();
        }
        
        /// <summary>
        /// Opens the NF-e e-mail dialog. It is allowed only when the note is authorized, cancelled,
        /// in contingency or denied. Any other state throws. A missing sequence writes the status
        /// directly instead of throwing.
        /// </summary>
        private void biEmailNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    // The NF-e model is set before Dados_NFe is read, as every NF-e command in
                    // this file does.
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada())
                    {
                        SaidaUI_Enviar_EmailNFe x = new SaidaUI_Enviar_EmailNFe(selObject);
                        x.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada");
                    // The fiscal documents are refreshed after the modal dialog closes, so
                    // anything the dialog changed is shown.
                    fillDocFiscais();
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (ExceptionFP ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Cancels the NF-e. The situation is compared as the string form of the AUTORIZADA code
        /// character. The state check comes before the permission check, so a non-authorized note
        /// reports its state even to a user without permission.
        /// </summary>
        private void biCancelarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    if (!selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.getChar().ToString()))
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");
                    //checkPermissao
                    PermissionValidatorBLL.valPermissao(Tela.Cancelar_NFe);
                    SaidaUI_CancelarNFe x = new SaidaUI_CancelarNFe(selObject);
                    x.ShowDialog();
                    // Cancelado is read from selObject after the dialog, so the follow-up steps
                    // run only when the dialog actually cancelled the note.
                    if (selObject.Dados_NFe.Cancelado)
                    {
                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, "Cancelou NF-e saída Filial " + selObject.Filial.Codigo + " Ide " + selObject.Ide, Tela.Cancelar_NFCe);
                        // callDesefetivar shows its own Yes/No prompt. The user can therefore keep
                        // stock effectivated even after the note is cancelled. Passing true also
                        // requires the Desefetivar_Entrada permission.
                        callDesefetivar(true);
                    }
                    fillDocFiscais();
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

        /// <summary>
        /// Export has no note-state check, and every exception here goes to the status bar.
        /// </summary>
        private void biExportarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    SaidaUI_ExportarNFe x = new SaidaUI_ExportarNFe(selObject);
                    x.ShowDialog();
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The permission is checked and the access is logged before the dialog opens. The log
        /// entry is written even if the user closes the dialog without doing anything.
        /// </summary>
        private void biInutilizarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    PermissionValidatorBLL.valPermissao(Tela.InutilizarNF);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.InutilizarNF.logAcessou(), Tela.InutilizarNF);
                    SaidaUI_InutilizacaoNFe x = new SaidaUI_InutilizacaoNFe(selObject, true);
                    x.ShowDialog();
                    fillDocFiscais();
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
        
        /// <summary>
        /// A correction letter is allowed only for an authorized note. The check uses the same
        /// string comparison as cancellation.
        /// </summary>
        private void biCartaCorrecaoNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    if (!selObject.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.getChar().ToString()))
                        throw new ExceptionFP("Só é permitido emitir Carta de Correção para notas Autorizadas");

                    SaidaUI_CartaCorrecaoNFe x = new SaidaUI_CartaCorrecaoNFe(selObject);
                    x.ShowDialog();
                    fillDocFiscais();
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

        /// <summary>
        /// Opens the purchase-order report as a non-modal window, only for movements whose
        /// operation type matches the Pedido_Compra description. The distribution button passes
        /// true and the order report button passes false.
        /// </summary>
        private void callVisualizaReport(bool distribuicao)
        {
            try
            {
                Movimento movimento = this.selObject;
                if (!movimento.Operacao.Tipo.Equals(Operacao.TIPO.Pedido_Compra.toStringDescription()))
                    throw new ExceptionFP("O movimento selecionado não é um pedido de compra");

                //Rel.
                EstoqueRelUIResult frCarregamento = new EstoqueRelUIResult(movimento, distribuicao);

                //Exibi
                frCarregamento.Show();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// The freight dialog returns a movement that replaces selObject. The product list is then
        /// refilled from that returned object. No loaded-sequence check is made here.
        /// </summary>
        private void biFrete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUIFrete x = new SaidaUIFrete(this.selObject, false, true, true, null);
                x.ShowDialog();
                this.selObject = x.movimento;
                fillListProdutos();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        private void biDesefetivar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callDesefetivar(true);
        }

        /// <summary>
        /// Reverses the effectivation of the entry. The confirmation prompt comes before the
        /// sequence check, so with nothing loaded the user is asked first and then told to load a
        /// movement. validPermissao set to false skips the permission check. If the transaction
        /// throws, the icon, log and success status are all skipped.
        /// </summary>
        private void callDesefetivar(bool validPermissao)
        {
            try
            {
                MessageBoxResult usrRetorno = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), "Deseja DESEFETIVAR o movimento?" + "\n\nEssa operação não poderá ser revertida.", "Desefetivar movimento", MessageBoxButton.YesNo);
                if (usrRetorno == MessageBoxResult.Yes)
                {
                    if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                    {
                        //checkPermissao
                        if (validPermissao)
                            PermissionValidatorBLL.valPermissao(Tela.Desefetivar_Entrada);
                        MovimentoBLL.desefetivarEntradaTransaction(selObject);

                        // The icon is refreshed only after the transaction returns, so it reflects
                        // the new state.
                        fillIconEfetivado();
                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, "Desefetivou entrada Filial " + selObject.Filial.Codigo + " Ide " + selObject.Ide, Tela.Desefetivar_Entrada);
                        bStatus.Content = "Desefetivado com sucesso";
                    }
                    else
                        bStatus.Content = "Encontre ou grave uma operação antes";
                }
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// The observation dialog returns the movement to keep, and it replaces selObject.
        /// </summary>
        private void biObservacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUI_Obs x = new SaidaUI_Obs(this.selObject);
                x.ShowDialog();
                this.selObject = x.selObj;
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// As with the other editing dialogs, the returned selObj becomes the current movement.
        /// </summary>
        private void biDocReferenciado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUIDocReferenciado x = new SaidaUIDocReferenciado(this.selObject);
                x.ShowDialog();
                this.selObject = x.selObj;
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// Every exception, including ExceptionFP, goes to the status bar here.
        /// </summary>
        private void biInfoNota_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SaidaUIInformacoesNota x = new SaidaUIInformacoesNota(this.selObject);
                x.ShowDialog();
                this.selObject = x.selMovimento;
            }
            catch (Exception f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
        }

        /// <summary>
        /// The status is cleared first so an earlier message does not stay. EtiquetaBLL checks the
        /// movement, the sequence text and the unsaved flag. The label window is opened
        /// non-modally, so the success text is set as soon as Show returns, before the user works
        /// in that window.
        /// </summary>
        private void callAgendarImpressao()
        {
            bStatus.Content = string.Empty;
            try
            {
                EtiquetaBLL.isValidAgendarImpressao(selObject, lblSequencia.Label.ToString(), blnAlterado);
                EtiquetaUIGerenciarEtiquetaPerguntaAbertura etqUI = new EtiquetaUIGerenciarEtiquetaPerguntaAbertura(this, selObject);
                etqUI.Show();
                bStatus.Content = "As impressões de etiqueta foram agendadas com sucesso!";
            }
            catch (Exception f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
        }

        private void biGerarEtiquetas_ItemClick(object sender, ItemClickEventArgs e)
        {
            callAgendarImpressao();
        }
        /// <summary>
        /// Deletes the movement after a warning that stock and financial entries are not reversed.
        /// The permission is checked only after the user confirms. On success the form is cleared.
        /// </summary>
        private void biApagar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    MessageBoxResult usrRetorno = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), "Apagar o movimento não reverte estoque e financeiro, apenas remove o movimento da tela." + "\nConsidere desefetivar o movimento ao invés de apagar. " + "\n\nDeseja prosseguir?", "apagar movimento", MessageBoxButton.YesNo);
                    if (usrRetorno == MessageBoxResult.Yes)
                    {
                        PermissionValidatorBLL.valPermissao(Tela.Entrada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                        MovimentoBLL.apagarMovimento(selObject, Tela.Entrada);
                        clearForm();
                        bStatus.Content = "Apagado com sucesso";
                    }
                }
                else
                    bStatus.Content = "Encontre ou grave uma operação antes";
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                EntradaUI_Config config = new EntradaUI_Config();
                config.ShowDialog();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// Pre-conditions for XML import, checked in order; the first one that fails throws. The
        /// last check applies only to a saved movement (non-empty Ide) with pending edits.
        /// </summary>
        private void validImportXML()
        {
            if (selObject.Efetivado)
                throw new ExceptionFP("Operação já efetivada não é permitido alterar");

            if (selObject.Operacao.Codigo == 0)
                throw new ExceptionFP("Operação é obrigatório");

            if (selObject.Vendedor.Codigo == 0)
                throw new ExceptionFP("Informe um funcionário");

            // A null price table selection is replaced by a new TabelaPreco, so reading Ide never
            // hits a null.
            if (((TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco()).Ide.Equals(System.Guid.Empty))
                throw new ExceptionFP("Selecione uma tabela de preço");

            if (TabelaPrecoBLL.getTabela_Padrao_Custo().Ide.Equals(Guid.Empty))
                throw new ExceptionFP("É necessário informar uma tabela de custo padrão antes de importar o XML");

            if (selObject.Ide.isNotEmpty() && blnAlterado)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");
        }
        private void biImportXML_ItemClick(object sender, ItemClickEventArgs e)
        {
            importXML();
        }

        /// <summary>
        /// Imports a purchase XML. chaveXml and xml are optional and are empty for a plain ribbon
        /// click. The dialog gets a deep copy of selObject, so its edits touch nothing until the
        /// user accepts.
        /// </summary>
        private void importXML(string chaveXml = "", string xml = "")
        {
            try
            {
                validImportXML();
                using (var frm = new EntradaUI_ImportXML(configTela, Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(selObject), (TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco(), chaveXml, xml))
                {
                    frm.Owner = this;
                    if (frm.ShowDialog().Value)
                    {
                        // The existing entry and exit products are captured before selObject is
                        // replaced. They are then put back at index 0, ahead of the products from
                        // the import. For example, with 2 captured products and 3 in
                        // frm.selObj.Produtos, the list ends with 5 items, the 2 old ones first.
                        var produtos = selObject.ProdutosOnlyEntradaSaida;
                        selObject = frm.selObj;
                        selObject.Produtos.InsertRange(0, produtos);
                        // The lines are recalculated after the merge, and before the grid,
                        // customer and note panels are refilled.
                        selObject.recalculeLinhas_Produtos();
                        fillListProdutos();
                        fillCliente();
                        fillNota();
                    }
                    else
                        if (chaveXml.isNotEmpty() || xml.isNotEmpty())
                        Close();
                }
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// Price adjustment needs a saved movement. An effectivated movement passes even with
        /// pending edits.
        /// </summary>
        private void validReajustePrecos()
        {
            if (selObject.Ide.isEmpty())
                throw new ExceptionFP("Grave o movimento antes");

            if (blnAlterado && !selObject.Efetivado)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");
        }
        private void biReajustarPrecos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validReajustePrecos();

                // The adjustment window is non-modal, and this handler does not refresh the form
                // afterwards.
                EntradaUI_ReajustarPrecos frm = new EntradaUI_ReajustarPrecos(selObject, configTela);
                frm.Show();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        private void biEditarPedido_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callEditarPedido();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// Requires exactly one selected row. It throws a plain Exception, so callers that split
        /// ExceptionFP from other errors show this message in a message box.
        /// </summary>
        private void validSelectedRow()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void cbTipoNF_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            selObject.Nota_Entrada_Modelo = cbTipoNF.getIntValue(false);
        }

        private void txtSerie_LostFocus(object sender, RoutedEventArgs e)
        {
            // A failed parse leaves valor at 0. Non-numeric text is therefore stored as series 0,
            // which also stops the duplicate check.
            Int32.TryParse(txtSerie.Text, out int valor);
            selObject.Nota_Entrada_Serie = valor;
        }

        private void txtNota_LostFocus(object sender, RoutedEventArgs e)
        {
            // The duplicate check runs here because the number is the last field it needs.
            selObject.Nota_Entrada = txtNota.getIntValue();
            verificaNotaDuplicada();
        }

        private void txtData_Original_LostFocus(object sender, RoutedEventArgs e)
        {
            selObject.Nota_Entrada_Emissao = this.txtData_Original.getDateTimeValue();
        }

        /// <summary>
        /// Of the note field handlers in this file, only this one marks the movement as changed.
        /// </summary>
        private void txtNotaEntradaRecebimento_LostFocus(object sender, RoutedEventArgs e)
        {
            selObject.NotaEntradaRecebimento = txtNotaEntradaRecebimento.getDateTimeValue();
            blnAlterado = true;
        }

        /// <summary>
        /// After the modal note dialog closes, the note panel is refilled from selObject.
        /// </summary>
        private void callInformacoesEntrada()
        {
            try
            {
                EntradaUI_NF x = new EntradaUI_NF(selObject);
                x.ShowDialog();
                fillNota();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }
        
        private void biInformacoesEntrada_ItemClick(object sender, ItemClickEventArgs e)
        {
            callInformacoesEntrada();
        }

        /// <summary>
        /// Warns when another entry already exists for the same model, series, number and supplier.
        /// It needs all four values to be set. For example, series 1 with number 0 sends no query.
        /// The check only warns and does not block saving.
        /// </summary>
        private void verificaNotaDuplicada()
        {
            if (selObject.Nota_Entrada_Modelo != 0 && selObject.Nota_Entrada_Serie != 0 && selObject.Nota_Entrada != 0 && selObject.Cli_For__Ide != Guid.Empty)
            {
                if (MovimentoBLL.valExisteNotaEntrada((Movimento_NFe.MODELO)selObject.Nota_Entrada_Modelo, selObject.Nota_Entrada_Serie, selObject.Nota_Entrada, selObject.Cli_For__Ide))
                    MessageBox.Show("Já foi feito uma entrada referente a esta nota fiscal.");
            }
        }

        private void fillDadosPedido()
        {
            // The order data group is visible only for Pedido_Compra operations, and then it shows
            // the order's branches.
            if (selObject.Operacao.Tipo.Equals(Operacao.TIPO.Pedido_Compra.toStringDescription()))
            {
                biFilialPedido.Content = selObject.getFiliaisPedido();
                rpgDadosPedido.IsVisible = true;
            }
            else
            {
                biFilialPedido.Content = string.Empty;
                rpgDadosPedido.IsVisible = false;
            }
        }

        /// <summary>
        /// Editing accepts a purchase order or a quotation. The report commands accept only
        /// purchase orders.
        /// </summary>
        private void validEditarPedido()
        {
            if (blnAlterado && !selObject.Efetivado)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

            if (selObject.Operacao.isNotPedidoCompra() && selObject.Operacao.isNotCotacao())
                throw new ExceptionFP("O movimento selecionado não é um pedido de compra");
        }

        /// <summary>
        /// Opens the order editor. A splash screen covers the loading while the parameter is built:
        /// a date range from one month before today to today, the order config, a list holding only
        /// selObject, an empty Cli_For, and the wrapped movement. The splash is closed before the
        /// modal dialog so it cannot hide it. Afterwards the movement is reloaded from the BLL by
        /// Ide and the whole form is refilled, which discards in-memory state.
        /// </summary>
        private void callEditarPedido()
        {
            try
            {
                validEditarPedido();

                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                DXSplashScreen.SetState("Carregando pedido para edição...");

                var param = new Entity.Parameters.PedidoParameter(new Util.Collections.DateRangeVr(DateTime.Now.AddMonths(-1).Date, DateTime.Now.Date), BLL.Configs.Pedido_ConfigBLL.get(), new List<Movimento> { selObject }, new Cli_For(), false, false) { MovimentoPedidoWrapper = MovimentoPedidoWrapperBLL.convertMovimentoToMovimentoPedidoWrapper(selObject) };

                PedidoUI frm = new PedidoUI(selObject, MovimentoPedidoWrapperBLL.listForPedidoByMovimento(param)) { Owner = this };
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                frm.ShowDialog();

                //atualizPedido
                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                DXSplashScreen.SetState("Atualizando dados do movimento...");
                selObject = MovimentoBLL.get(selObject.Ide);
                fillForm(selObject);
            }
            catch (Exception ex)
            {
                // ex.Message is used here instead of getExceptionMessage, and every error goes to
                // the status bar.
                bStatus.Content = ex.Message;
            }
            finally
            {
                // The finally block closes any splash left open by an exception in either phase.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }
        }
        
        private void biGerarTransferencia_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                callGeraTransferencia();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.getExceptionMessage();
            }
            catch (Exception f)
            {
                MessageBox.Show(f.getExceptionMessage());
            }
        }

        /// <summary>
        /// Builds a stock transfer from the order's products. With no Pedido_Filial set (0), the
        /// user picks a branch, and only products whose own Pedido_Filial equals that code are
        /// used. Cancelling that picker returns with no message. Otherwise all entry and exit
        /// products go to the order's branch.
        /// </summary>
        private void callGeraTransferencia()
        {
            try
            {
                Transferencia transferencia = new Transferencia();
                if (selObject.Pedido_Filial.Equals(0))
                {
                    using (var frmC = new FilialUI_Search(string.Empty))
                        if (frmC.ShowDialog().Value)
                            transferencia = TransferenciaBLL.geraTransferenciaByListMovimento_Produto(frmC.filialSelected.Codigo, selObject.ProdutosOnlyEntradaSaida.Where(i => i.Pedido_Filial.Equals(frmC.filialSelected.Codigo)).ToList(), selObject);
                        else
                            return;
                }
                else
                    transferencia = TransferenciaBLL.geraTransferenciaByListMovimento_Produto(selObject.Pedido_Filial, selObject.ProdutosOnlyEntradaSaida, selObject);

                // An empty Ide on the result means the transfer was not generated.
                if (transferencia.Ide.Equals(Guid.Empty))
                    throw new ExceptionFP("Não foi possível gerar a transferência");

                TransferenciaUI frm = new TransferenciaUI(transferencia);
                frm.Show();
            }
            catch
            {
                // Rethrows unchanged, so biGerarTransferencia_ItemClick decides between the status
                // bar and a message box.
                throw;
            }
        }

        private void biRelatorioPedido_ItemClick(object sender, ItemClickEventArgs e)
        {
            callVisualizaReport(false);
        }

        private void biRelatorioDistribuicao_ItemClick(object sender, ItemClickEventArgs e)
        {
            callVisualizaReport(true);
        }

        /// <summary>
        /// Same action as biInformacoesEntrada_ItemClick.
        /// </summary>
        private void biInformacoesCompra_ItemClick(object sender, ItemClickEventArgs e)
        {
            callInformacoesEntrada();
        }
        #endregion
    }
}

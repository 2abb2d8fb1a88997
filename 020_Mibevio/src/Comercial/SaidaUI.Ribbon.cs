/*
 * Event handlers behind the ribbon and a few buttons of the outbound-movement window, all working
 * on the movement held in selObject and reporting problems through the bStatus bar. Most handlers
 * follow the same path: check that a sequence is loaded (an empty lblSequencia label means nothing
 * is loaded or saved), validate the movement's state or the user's permission, open a modal
 * dialog, then copy the dialog's result back into selObject and refresh the screen through the
 * fill* methods. Fiscal handlers set setTipo_NFe_Emissao to NF-e or NFC-e before reading
 * Dados_NFe. The undo path is shared: the desefetivar button and a confirmed NFC-e cancellation
 * both end in callDesefetivar and then desefetivarMovimento. Ticket printing relies on the
 * blnAlterado flag, which validPrintTicket reads and a successful print clears.
 */
using System;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.WindowsUI;
using MibeVio.Comercial.SaidaUIs;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Configuracoes.SaidasUIs;
using MibeVio.Estoque;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using MibeVio.Configuracoes.ImpressaoUIs;
using Util.Extensions;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Pdf;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Comercial
{
    public partial class SaidaUI : ThemedWindow, System.Windows.Markup.IComponentConnector
    {
        #region events

        /// <summary>
        /// Opens the correction-letter dialog only for an authorized NF-e. After it closes, the
        /// fiscal documents list is reloaded so a newly issued letter shows up.
        /// </summary>
        private void biCartaCorrecaoNFe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    // The model is set before Dados_NFe is read, the same order every fiscal
                    // handler in this file follows.
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    // The situation is stored as text, so the enum value is cast to char and then
                    // to string for the comparison. Any other situation aborts with a message that
                    // the ExceptionFP catch puts in the status bar.
                    if (!selObject.Dados_NFe.NFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.AUTORIZADA).ToString())) throw new ExceptionFP("Só é permitido emitir Carta de Correção para notas Autorizadas");
                    SaidaUI_CartaCorrecaoNFe f = new SaidaUI_CartaCorrecaoNFe(selObject);
                    f.ShowDialog();
                    fillDocFiscais();
                }
                else bStatus.Content = ExceptionFP.Movimento_EncontreOuGraveUmaSequenciaAntes;
            }
            catch (ExceptionFP ex)
            {
                // Business-rule failures (ExceptionFP) go to the status bar without interrupting
                // the user, while any other exception is shown in a message box below.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// NFC-e cancellation needs an authorized note and the Cancelar_NFCe permission. The
        /// situation is tested before the permission call. Because the finally block reloads the
        /// fiscal documents, the list is refreshed on every path, including the empty-sequence
        /// branch and failures.
        /// </summary>
        private void biCancelarNFCe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                    if (!selObject.Dados_NFe.NFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.AUTORIZADA).ToString())) throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");
                    PermissionValidatorBLL.valPermissao(Tela.Cancelar_NFCe, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    SaidaUI_CancelarNFe f = new SaidaUI_CancelarNFe(selObject);
                    f.ShowDialog();
                    // The dialog's return value is ignored; cancellation is detected by reading
                    // the Cancelado flag afterwards, so closing the dialog without cancelling
                    // skips both the log entry and the undo.
                    if (selObject.Dados_NFe.Cancelado)
                    {
                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, "Cancelou NFC-e saída Filial " + selObject.Filial.Codigo + " Ide " + selObject.Ide, Tela.Cancelar_NFCe);
                        // The movement is undone here when the bridge server is off or the
                        // movement carries no bridge token; callDesefetivar then runs its own
                        // permission and reason checks. Otherwise the user is only told to undo it
                        // on the terminal.
                        if (!Login.get.BridgeServer || Util.Extensions.GuidExtension.isEmpty(selObject.TokenBridge))
                        {
                            callDesefetivar();
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("Desefetive o movimento no terminal");
                        }
                    }
                }
                else bStatus.Content = ExceptionFP.Movimento_EncontreOuGraveUmaSequenciaAntes;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                fillDocFiscais();
            }
        }

        /// <summary>
        /// Export is offered for four situations: authorized, cancelled, contingency and denegated.
        /// Any other situation throws, and the message lands in the status bar.
        /// </summary>
        private void biExportarNFCe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (Util.Extensions.StringExtension.isNotEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                    if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada())
                    {
                        SaidaUI_ExportarNFe f = new SaidaUI_ExportarNFe(selObject);
                        f.ShowDialog();
                    }
                    else throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para ser exportada");
                }
                else bStatus.Content = ExceptionFP.Movimento_EncontreOuGraveUmaSequenciaAntes;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Starts the numbering-invalidation dialog for the NFC-e model. It requires a loaded
        /// sequence and the InutilizarNF permission, and it writes an access log entry before the
        /// dialog opens.
        /// </summary>
        private void biInutilizarNFCe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                    // Cleared first so a message left by an earlier action does not stay visible
                    // while the dialog is open.
                    bStatus.Content = string.Empty;
                    BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.InutilizarNF, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.InutilizarNF.logAcessou(), Tela.InutilizarNF);
                    SaidaUI_InutilizacaoNFe f = new SaidaUI_InutilizacaoNFe(selObject, true);
                    f.ShowDialog();
                    fillDocFiscais();
                }
                else bStatus.Content = ExceptionFP.Movimento_EncontreOuGraveUmaSequenciaAntes;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Called after a ticket has printed, handing the current movement to MovimentoBLL.
        /// </summary>
        private void checkPrintComprovanteCreditoCliente() => MovimentoBLL.checkPrintComprovanteCreditoCliente(selObject);

        /// <summary>
        /// Precondition for printing. A sequence must be loaded. Unsaved changes block printing
        /// only while the movement is neither effectuated, stock-effectuated nor a closed service
        /// order. Example: with blnAlterado true and Efetivado true, no exception is thrown and
        /// printing goes on.
        /// </summary>
        private void validPrintTicket()
        {
            if (Util.Extensions.StringExtension.isEmpty(lblSequencia.Label.ToString()))
                throw new ExceptionFP(ExceptionFP.Movimento_EncontreOuGraveUmaSequenciaAntes);
            if (blnAlterado && !selObject.Efetivado && !selObject.EfetivadoEstoque && !selObject.Movimento_OS.Fechada)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");
        }

        /// <summary>
        /// Thermal ticket flow: validate, optionally let the user pick a printer, optionally pick a
        /// layout, calculate promotions, print, print a raffle ticket when one is configured, check
        /// the customer credit receipt, then clear blnAlterado. Any exception stops the chain at
        /// that point and only sets the status text.
        /// </summary>
        private void printTicketTermica(LayoutImpressao.TIPO_IMPRESSAO_TICKET tipoTicket = LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORCAMENTO_OU_PEDIDO)
        {
            bStatus.Content = string.Empty;
            try
            {
                validPrintTicket();
                // Stays empty when the operation does not ask for a printer, and that empty string
                // is what the print call receives.
                string impressoraSelecionada = string.Empty;
                if (selObject.Operacao.Solicitar_Impressora)
                {
                    ImpressoraUI_Search fPrinterSearch = new ImpressoraUI_Search()
                    {
                        Owner = this
                    };
                    // The using block wraps the same instance created above, so the dialog is
                    // disposed right after its selection has been read.
                    using (ImpressoraUI_Search f = fPrinterSearch)
                    {
                        // Cancelling the printer dialog aborts the whole print, not just the
                        // printer choice.
                        if ((bool)f.ShowDialog()) impressoraSelecionada = f.selObj;
                        else throw new ExceptionFP("Selecione uma impressora!");
                    }
                }
                if (selObject.Operacao.Solicitar_Ticket)
                {
                    LayoutImpressaoUISearch fLayoutTicketSearch = new LayoutImpressaoUISearch(tipoTicket)
                    {
                        Owner = this
                    };
                    using (LayoutImpressaoUISearch f = fLayoutTicketSearch)
                    {
                        if ((bool)f.ShowDialog())
                        {
                            // The chosen layout is written onto the movement's operation, in the
                            // field that matches the ticket type. Any other ticket type leaves
                            // both fields untouched, and the selection is dropped.
                            switch (tipoTicket)
                            {
                                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORCAMENTO_OU_PEDIDO:
                                    selObject.Operacao.Layout_Ticket = f.selObj;
                                    break;
                                case LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORDEM_SERVICO:
                                    selObject.Operacao.Layout_Ticket_OS = f.selObj;
                                    break;
                            }
                        }
                        else throw new ExceptionFP("Selecione um modelo de ticket!");
                    }
                }

                // Runs only after both optional dialogs were confirmed, so cancelling either of
                // them leaves promotions uncalculated.
                calcPromocao();

                BLL.TicketBLL.printTermica_Ticket(selObject, impressoraSelecionada, tipoTicket);
                // The raffle ticket prints only when the screen configuration holds a non-empty
                // Guid.
                if (Util.Extensions.GuidExtension.isNotEmpty(configTela.TicketSorteio__Ide)) TicketBLL.prepareAndPrintSorteio(selObject, configTela.TicketSorteio__Ide);

                checkPrintComprovanteCreditoCliente();
                // Reached only when every step above succeeded. A failed print leaves the flag
                // set, so validPrintTicket keeps enforcing the save-first rule.
                blnAlterado = false;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The ribbon button always prints the default order-or-quote ticket type.
        /// </summary>
        private void biImprimirTicket_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => printTicketTermica();

        /// <summary>
        /// Freight dialog. When the carrier is fixed, the stored carrier is copied into the
        /// movement first. Totals are recalculated only for a movement that is not effectuated. On
        /// OK the dialog's movement replaces selObject, and its freight value is kept in
        /// currentFrete.
        /// </summary>
        private void frete()
        {
            try
            {
                if (FixarFrete) MovimentoBLL.copyTransportadora(selMovimentoTransportadora, selObject);
                if (!selObject.Efetivado) selObject.calcTotais();
                SaidaUIFrete f = new SaidaUIFrete(selObject, true, false, false, produtosRetirada);
                if ((bool)f.ShowDialog())
                {
                    selObject = f.movimento;
                    if (f.transportadoraFixada) FixarFrete = true;
                    if (FixarFrete && f.transportadoraFixada) MovimentoBLL.copyTransportadora(f.movimento, selMovimentoTransportadora);
                    currentFrete = selObject.Valor_Frete;
                    fillListProdutos();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biFrete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => frete();

        /// <summary>
        /// The confirmation comes before the sequence check, so the user is asked even when nothing
        /// is loaded and is only told afterwards.
        /// </summary>
        private void biDesefetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (BLL.CommonBLL.callMessageBox(this, "Desefetivar movimento", "Deseja DESEFETIVAR o movimento?" + "\n\n" + "Essa operação não poderá ser revertida."))
                {
                    if (Util.Extensions.StringExtension.isNotEmpty(lblSequencia.Label.ToString())) callDesefetivar();
                    else bStatus.Content = ExceptionFP.Movimento_EncontreOuGraveUmaOperacaoAntes;
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Requires the Desefetivar_Saida permission. When the permission check says a cancellation
        /// reason is mandatory, at least one reason of type SAIDA must be registered and one must
        /// be chosen. Its Ide and Codigo are stored on selObject before the undo runs; otherwise
        /// the undo runs directly.
        /// </summary>
        private void callDesefetivar()
        {
            PermissionValidatorBLL.valPermissao(Tela.Desefetivar_Saida, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
            {
                if (!MotivoCancelamentoBLL.existsByTipo(MotivoCancelamento.TIPO_CANCELAMENTO.SAIDA.toInt())) throw new ExceptionFP("Obrigatório motivo para cancelar movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.");
                using (CancelarMovimentoSearch f = new CancelarMovimentoSearch(MotivoCancelamento.TIPO_CANCELAMENTO.SAIDA))
                {
                    // A null dialog result counts as a cancel, through the ?? false.
                    if (!(f.ShowDialog() ?? false)) throw new ExceptionFP("Selecione um motivo de cancelamento!");
                    selObject.MotivoCancelamento__Ide = f.selectedObject.Ide;
                    selObject.MotivoCancelamento__Codigo = f.selectedObject.Codigo;
                    desefetivarMovimento();
                }
            }
            else desefetivarMovimento();
        }

        /// <summary>
        /// The undo runs through ProcessamentoModalUI with progressoParameter. The icon and product
        /// list are refreshed and the success text is set only if that call returns without
        /// throwing.
        /// </summary>
        private void desefetivarMovimento()
        {
            ProcessamentoModalUI.desefetivarSaidaTransaction(this, selObject, Tela.Desefetivar_Saida, progressoParameter);
            fillIconEfetivado();
            fillListProdutos();
            bStatus.Content = "Movimento desefetivado com sucesso.";
        }

        private void biObservacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // selObj from the dialog replaces selObject however the dialog was closed.
                SaidaUI_Obs f = new SaidaUI_Obs(selObject);
                f.ShowDialog();
                selObject = f.selObj;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biDocReferenciado_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // As with the notes dialog, selObject is replaced by the dialog's selObj whether
                // or not the user confirmed.
                SaidaUIDocReferenciado f = new SaidaUIDocReferenciado(selObject);
                f.ShowDialog();
                selObject = f.selObj;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biInfoNota_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // On OK, taxes and the note total are recalculated on the current selObject and
                // the grid is refreshed. Only after that is selObject replaced by f.selMovimento,
                // and that replacement also happens when the dialog is cancelled.
                SaidaUIInformacoesNota f = new SaidaUIInformacoesNota(selObject);
                if ((bool)f.ShowDialog())
                {
                    BLL.MovimentoBLL.recalculoDeImposto(selObject);
                    calcTotalNota();
                    gridControl.RefreshData();
                }
                selObject = f.selMovimento;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Simplified exchange. isValidTroca runs first, then the dialog opens with values taken
        /// from configTela. The exchange is linked only if it has entry or exit products; otherwise
        /// Troca__Ide is set to Guid.Empty and an empty Movimento is attached.
        /// </summary>
        private void biTrocaSimplificada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                BLL.MovimentoBLL.isValidTroca(selObject);

                TrocaSimplificadaUI fTrocaSimplificada = new TrocaSimplificadaUI(selObject, configTela.OperacaoTroca, configTela.ClientePadrao, configTela.ObrigatorioInformarClienteDevolucao, null, configTela.MostrarTabelaCusto, false, this.configTela.HabilitarClienteComissionado1, this.configTela.HabilitarClienteComissionado2, this.configTela.HabilitarVendedor2)
                {
                    Owner = this
                };

                using (TrocaSimplificadaUI f = fTrocaSimplificada)
                {
                    if ((bool)f.ShowDialog())
                    {
                        selObject.Troca__Ide = f.selObjTroca.ProdutosOnlyEntradaSaida.Any() ? f.selObjTroca.Ide : Guid.Empty;
                        selObject.Troca = f.selObjTroca.ProdutosOnlyEntradaSaida.Any() ? f.selObjTroca : new Movimento();
                        // A movement that is not effectuated is saved straight away, with
                        // Tipo_Operacao copied from its operation first so the saved type matches.
                        if (!selObject.Efetivado)
                        {
                            selObject.Tipo_Operacao = selObject.Operacao.Tipo;
                            BLL.MovimentoBLL.saveTransaction(selObject, true, false, true, Movimento.LIBERAR_MOVIMENTO.NORMAL, true, false, true);
                        }
                        fillTroca();
                        fillCliente();
                        fillVendedor();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Delete asks for confirmation, because removing the movement does not reverse stock or
        /// financial entries. The Apagar_Saida permission is checked only after the user answers
        /// Yes, then the form is cleared.
        /// </summary>
        private void biApagar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                BLL.MovimentoBLL.isValidOperacoesBridge(selObject, true); //nao apagar nada pois pode ter activities na base pendentes de atualização, cancelar é a operação correta pois desfaz as activities
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    MessageBoxResult resultado = WinUIMessageBox.Show(Window.GetWindow(this), "Apagar o movimento não reverte estoque e financeiro, apenas remove o movimento da tela." + "\n" + "Considere desefetivar o movimento ao invés de apagar." + " \n" + "\n" + "Deseja prosseguir?", "apagar movimento", MessageBoxButton.YesNo, MessageBoxImage.None);
                    if (resultado == MessageBoxResult.Yes)
                    {
                        PermissionValidatorBLL.valPermissao(Tela.Apagar_Saida, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                        BLL.MovimentoBLL.apagarMovimento(selObject, Tela.Saida);
                        clearForm();
                        bStatus.Content = "Apagado com sucesso";
                    }
                }
                else bStatus.Content = ExceptionFP.Movimento_EncontreOuGraveUmaOperacaoAntes;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Opens the screen configuration dialog; its result is not read here.
                new SaidaUI_Config().ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biGerarNF_OS_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callGerarNfProdutos();

        private void biGerarServicos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callGerarNfServicos();

        /// <summary>
        /// Shows the password dialog for the given screen and returns its blnValidado. The dialog
        /// is kept in the pass field so callers can read userLiberou afterwards.
        /// </summary>
        private bool callWinExigeSenhaUser(Tela telaPermissao)
        {
            bool result = false;
            BLL.MovimentoBLL.isValidOperacoesBridge(selObject); //feito somente validação das operações pois o processamento da senha é feito no bridge server ao criar a request
            pass = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, TipoPermissionEnumerator.Permitir);
            pass.ShowDialog();
            result = pass.blnValidado;
            return result;
        }

        /// <summary>
        /// Releases the sale. The movement must be saved (non-empty Ide) and must pass
        /// validMovimentoNotEditableDb.
        /// </summary>
        private void biLiberarEssaVenda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (selObject.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Movimento deve estar gravado para liberar.");
                MovimentoBLL.validMovimentoNotEditableDb(selObject, true, true);
                bool liberaBool = false;
                liberaBool = callWinExigeSenhaUser(Tela.Liberar_Venda);
                // The password result is stored even when false, so a failed attempt clears an
                // earlier release. The log entry records the releasing user and the movement Ide
                // only on success.
                selObject.Liberou_Saida = liberaBool;
                selObject.Liberou_User = pass.userLiberou;
                if (liberaBool)
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Liberar_Venda.logPermitiu("Liberou Saída " + selObject.getSeqOrIde + " Filial " + selObject.Filial.Codigo), Tela.Liberar_Venda, selObject.Liberou_User, selObject.Ide);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnComplemento_Click(object sender, System.Windows.RoutedEventArgs e) => abrirComplementoProduto();

        /// <summary>
        /// Passes the current complement and the product's notes. strComplemento takes the dialog's
        /// value however it was closed, and focus then moves to btnOK.
        /// </summary>
        private void abrirComplementoProduto()
        {
            try
            {
                using (SaidaUI_Complemento f = new SaidaUI_Complemento(strComplemento, selProduto.Obs))
                {
                    f.ShowDialog();
                    strComplemento = f.strComplemento;
                    btnOK.Focus();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnAlteraComposicao_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // selComposicao is replaced only when the dialog returns true, and focus then moves to
            // the quantity field. This handler has no catch of its own.
            Venda_RapidaUI_AlteraComposicao f = new Venda_RapidaUI_AlteraComposicao((Entity.ProdutoComposicao)Converter.Clone(selComposicao), true, selObject, txtValor_Final.getDecimalValue());
            if ((bool)f.ShowDialog())
            {
                selComposicao = f.selProdutoComposicao;
                txtQtde.Focus();
            }
        }

        private void btnAlteraImposto_Click(object sender, System.Windows.RoutedEventArgs e) => callAlteraImpostos();

        /// <summary>
        /// Adds the item with the current form values and then opens the tax dialog for it.
        /// selObject is set back to objBackup when that dialog is cancelled or any step throws,
        /// discarding the item added by addItemForSaida.
        /// </summary>
        private void callAlteraImpostos()
        {
            Movimento objBackup = Converter.deepClone(selObject);
            try
            {
                bStatus.resetContent();
                checkFaturamentoPendente(selObject, selProduto);
                // The composition is passed as null when its Ide is the empty Guid, since new
                // Guid() equals Guid.Empty. quantidadeComoValor is true when dcmValorFinal is
                // zero; for example, a final value of 0 gives true.
                var newProduto = MovimentoBLL.addItemForSaida(selObject, selProduto, selObject.Vendedor, txtQtde.getDecimalValue(), cbxTabela.SelectedItem as TabelaPreco, configTela.ComportNovoItem,
                    txtDesc_Valor.getDecimalValue(), configTela.ProdSemEstoque, false, false, txtValor_Unit.getDecimalValue(), Movimento_Produto.TIPO.DEVOLUCAO_VENDA_XPF, selComposicao.Ide.Equals(new Guid()) ? null : selComposicao, strComplemento, selObject.Operacao.TotalSomaComissao, 0, tipoProduto, true, false, true, true, FixarFrete, selMovimentoTransportadora, ideMovimentoProdutoParaAtualizar: ideMovimentoProdutoParaAtualizar, vendedor2: selObject.Vendedor2, filialCodigoEstoque: getFilialEfetivaEstoque(), quantidadeComoValor: dcmValorFinal.isZero());

                // A password is requested only when the product has ExigeSenha set and the
                // permission check also returns true.
                if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    callExigeSenhaUser(Tela.LiberarProdutoComSenha, false);

                SaidaUILancarImposto f = new SaidaUILancarImposto(newProduto, selObject);
                if ((bool)f.ShowDialog()) fillListProdutoAfterEditImposto(newProduto);
                else selObject = objBackup;
            }
            catch (Exception ex)
            {
                selObject = objBackup;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // Double-clicking a grid row opens the inputs consultation.
            callConsultaInsumos();
        }

        private void btInformarDespesas_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Expenses can be entered only once the movement has at least one product. The
                // dialog's selObj then replaces selObject and the product list is reloaded.
                if (selObject.Produtos.Count > 0)
                {
                    SaidaUI_DespesasAcessorias f = new SaidaUI_DespesasAcessorias(selObject);
                    f.ShowDialog();
                    selObject = f.selObj;
                    fillListProdutos();
                }
                else bStatus.Content = "Sem produtos adicionados.";
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biIde_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Copies the Ide text shown on the ribbon item to the clipboard.
                BLL.CommonBLL.enviarClipboard(biIde.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// validSelectedRow runs first. The first selected row handle goes through ToString and
        /// int.Parse, and that row's product is loaded in full by Codigo into a non-modal product
        /// window.
        /// </summary>
        private void biAbrirProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();
                object obj = tableView1.Grid.GetRow(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()));
                Movimento_Produto item_selected = obj as Movimento_Produto;
                ProdutoUI f = new ProdutoUI(ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(item_selected.Produto.Codigo));
                f.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAbrirCliente_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callEditCliente();

        private void grbSequencia_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            callSearchSeq();
        }

        /// <summary>
        /// Boleto HTML is generated only for a saved movement. An empty HTML string means no
        /// boletos and gives the same status text as an unsaved movement. The viewer opens
        /// non-modally.
        /// </summary>
        private void biImprimirBoletos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (selObject.Ide != Guid.Empty)
                {
                    string htmlBoleto = string.Empty;
                    htmlBoleto = Financeiro_ContaBLL.genHTMLBoletos(selObject);
                    if (!htmlBoleto.Equals(string.Empty))
                    {
                        SaidaUI_Boletos f = new SaidaUI_Boletos(selObject, htmlBoleto);
                        f.Show();
                    }
                    else
                        bStatus.Content = "Boletos não encontrados";
                }
                else
                    bStatus.Content = "Boletos não encontrados";
            }
            catch (ExceptionFP ex)
            {
                // This handler shows ex.Message for ExceptionFP, where the others use
                // getExceptionMessage.
                bStatus.Content = ex.Message;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void callTransformaOrcamentoVenda()
        {
            try
            {
                // Restricts the operation search to sale operations of output type.
                using (OperacaoSearchUI f = new OperacaoSearchUI(string.Empty, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.VENDA.toString(), Operacao.TIPO.SAIDA.toStringDescription(), true, null))
                {
                    bool? resultado = f.ShowDialog();
                    // The conversion runs only for a confirmed dialog that returned a selection
                    // with a non-zero Codigo. HasValue guards the nullable result.
                    if (resultado.HasValue && resultado.Value && f.selectedObject.Codigo.isNotZero())
                    {
                        MovimentoBLL.changeOrcamentoToVenda(selObject, f.selectedObject);
                        // The date label is read back from selObject after the conversion.
                        lblData.Label = selObject.Data.ToShortDateString();
                        fillOperacao();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reservation to sale. The operation search uses the current operation's Entrada_Saida.
        /// The BLL returns a movement whose date, sequence and operation fill the labels, and that
        /// movement then replaces selObject.
        /// </summary>
        private void callTransformaReservaVenda()
        {
            try
            {
                using (OperacaoSearchUI f = new OperacaoSearchUI(string.Empty, selObject.Operacao.Entrada_Saida, Operacao.TIPO.SAIDA.toStringDescription(), false, null))
                {
                    if ((bool)f.ShowDialog())
                    {
                        // The splash stays up during the conversion. The finally block hides it on
                        // every path, including a cancelled dialog where it was never shown.
                        DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                        Movimento movReserva = MovimentoReservaBLL.changeReservaToVenda(selObject, f.selectedObject, configTela.OperacaoRetornoReserva, configTela.OperacaoBaixaReserva);
                        lblData.Label = movReserva.Data.ToShortDateString();
                        lblSequencia.Label = movReserva.Sequencia.ToString();
                        txtOperacao.EditValue = movReserva.Operacao__Codigo;
                        lblOperacao__Nome.Label = movReserva.Operacao.Nome;
                        selObject = movReserva;
                        // The salesperson fields and the price table are enabled for the new sale
                        // before bloqueiaCamposParaMovimentosNaoEditaveis runs last to lock
                        // whatever the movement's state still forbids.
                        fieldVendedor.IsEnabled = true;
                        fieldVendedor2.IsEnabled = true;
                        cbxTabela.IsEnabled = true;
                        fillOperacao();
                        fillIconEfetivado();
                        bloqueiaCamposParaMovimentosNaoEditaveis();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// The ribbon item only forwards to callTransformaOrcamentoVenda, which handles its own
        /// errors.
        /// </summary>
        private void biTransformarOrcamentoVenda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callTransformaOrcamentoVenda();

        #endregion
    }
}

/*
 * Runs the fiscal-document and follow-up actions of the PDV sale screen on the current movement
 * held in selObject. The actions cover cancelling, exporting and printing NF-e, NFS-e and CF-e,
 * printing tickets, loading a saved sequence, switching customer or contact, and a few option
 * dialogs. Most public entry points share one shape: check that selObject has an Ide, set
 * selObject.setTipo_NFe_Emissao to the document model, check the document situation, gate by
 * permission or a password release through callLiberarPassword, then open a modal dialog owned by
 * principal and refresh the footer icons. Dialogs that can change the movement hand back an object
 * that replaces selObject. Entry points catch their own exceptions and show them through
 * mensagemPdv or MessageBox, while changeCliente, callSearchClienteContato and the private
 * validators let exceptions reach their callers.
 */
using DevExpress.Xpf.Core;
using Entity;
using MibeVio.CRM;
using MibeVio.Comercial;
using MibeVio.Comercial.AcertoEmprestimoUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Estoque;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Util.Extensions;
using WpfKb.Controls;
using Entity.Enumerators.PermissionValidatorEnumerators;


namespace PDV
{
    public partial class Venda_RapidaUI : UserControl
    {
        #region GRAVAR / NFE / CFE / PRINTS


        /// <summary>
        /// Cancels the authorized NF-e of the current movement in a fixed order: the Ide check,
        /// then the model is set to NFe ahead of the situation check that reads Dados_NFe, then the
        /// permission gate, then the cancel dialog.
        /// </summary>
        public void callCancelaNfe()
        {
            // Starts as the logged user and becomes userLiberou when someone releases the screen
            // by password. If the release is refused, the method returns without any message and
            // the dialog is never opened.
            var userCancela = Entity.Login.@get.User;
            try
            {
                if (selObject.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Encontre ou grave uma sequência antes");

                selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFe;

                if (selObject.Dados_NFe.isNotAutorizada())
                    throw new Util.Exceptions.ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");

                if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Cancelar_NFe, TipoPermissionEnumerator.Permitir, userCancela) is false)
                {
                    if (callLiberarPassword(Entity.Tela.Cancelar_NFe, TipoPermissionEnumerator.Permitir))
                        userCancela = userLiberou;
                    else
                        return;
                }

                // The dialog receives selObject itself, and the outcome is read afterwards from
                // selObject.Dados_NFe.Cancelado, so the cancellation must be recorded on that same
                // object for the log and reason steps to run.
                var saidaUICancelarNFe = new SaidaUI_CancelarNFe(selObject) { Owner = principal };
                saidaUICancelarNFe.ShowDialog();

                if (selObject.Dados_NFe.Cancelado)
                {
                    // The log entry and the cancellation-reason search run only when the note
                    // ended up cancelled. The footer icons are refreshed in every case that
                    // reaches the end of the try block.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, Entity.Tela.Cancelar_NFe.logPermitiu($"Cancelou NF-e saída Filial {selObject.Filial.Codigo} Ide {selObject.Ide}"), Entity.Tela.Cancelar_NFe);
                    callMotivoCancelamentoMovimentoSearch();
                }

                principal.setIconsFooter(selObject, false);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Opens the export dialog only for an NF-e whose situation is authorized or cancelled; any
        /// other situation, or a movement without Ide, ends in the error message.
        /// </summary>
        public void callExportarNfe()
        {
            try
            {
                if (selObject.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Encontre ou grave uma sequência antes");

                selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFe;

                if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada())
                {
                    var nfeExportar = new SaidaUI_ExportarNFe(selObject) { Owner = principal };
                    nfeExportar.ShowDialog();
                }
                else
                    throw new Util.Exceptions.ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para ser exportada");
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// NFS-e counterpart of the NF-e cancel. It compares NFe_Situacao with the description text
        /// of AUTORIZADA, opens the dialog without an owner and writes no log entry. Errors are
        /// shown through a plain MessageBox instead of mensagemPdv.
        /// </summary>
        public void callCancelaNfse()
        {
            try
            {
                if (selObject.Ide.isNotEmpty())
                {
                    selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFSe;
                    if (selObject.Dados_NFe.NFe_Situacao.Equals(Entity.Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) == false)
                        throw new global::Util.Exceptions.ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");
                    var saidaUICancelarNFe = new SaidaUI_CancelarNFe(selObject);
                    saidaUICancelarNFe.ShowDialog();
                    if (selObject.Dados_NFe.Cancelado)
                        callMotivoCancelamentoMovimentoSearch();
                    principal.setIconsFooter(selObject, false);
                }
                else
                    throw new global::Util.Exceptions.ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Sends or prints the NFS-e depending on its situation. An empty or pending situation
        /// opens the send dialog, an authorized one opens the print dialog, and any other situation
        /// throws. validEnviaNFe runs after the model is set and before any branch.
        /// </summary>
        public void callPrintNfse()
        {
            try
            {
                if (selObject.Ide.isNotEmpty())
                {
                    selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFSe;
                    validEnviaNFe();
                    if (selObject.Dados_NFe.NFe_Situacao.isEmpty() || selObject.Dados_NFe.NFe_Situacao.Equals(Entity.Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()))
                    {
                        var nfseEnviar = new SaidaUIEnviarNFSe(selObject, true);
                        nfseEnviar.ShowDialog();
                        // The send dialog returns the movement in its post-send state, and it
                        // replaces selObject so the footer and later calls see the new situation.
                        selObject = nfseEnviar.selObject;
                        principal.setIconsFooter(selObject, false);
                    }
                    else if (selObject.Dados_NFe.NFe_Situacao.Equals(Entity.Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                    {
                        var nfsePrint = new NFe_Print(selObject);
                        nfsePrint.ShowDialog();
                    }
                    else
                        throw new global::Util.Exceptions.ExceptionFP("Nota Fiscal deve estar Autorizada para impressão");
                }
                else
                    throw new global::Util.Exceptions.ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Emits the CF-e. The order is validEnviaNFe, then the operation's PermiteEmitirCfe flag,
        /// then the model, then the delivery check using the PDV's VerificarEstoque flag, then the
        /// send dialog. Afterwards selObject is replaced by the dialog's result, the footer is
        /// refreshed, the customer credit voucher is checked, and the after-print behaviour runs
        /// unless skipLimparTela is true.
        /// </summary>
        public void callCFe(bool skipLimparTela = false)
        {
            try
            {
                if (selObject.Ide.isNotEmpty())
                {
                    validEnviaNFe();
                    if (selObject.Operacao.PermiteEmitirCfe is false)
                        throw new Util.Exceptions.ExceptionFP("Operação não permite a emissão de CF-e");
                    selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;
                    BLL.MovimentoBLL.verificaDeliveryNaoRecebido(selObject, Entity.Login.@get.PDV.VerificarEstoque);
                    // The dialog takes its behaviour from the PDV settings: whether the NFC-e is
                    // printed automatically, whether the screen is in contingency mode
                    // (principal.modoContingencia) and whether multi-NF is used.
                    var cfe = new SaidaUI_EnviarNFe(selObject, true, Entity.Login.@get.PDV.NaoImprimirNFCeAuto, false, principal.modoContingencia(), Entity.Login.@get.PDV.TrabalharComMultiNf) { Owner = principal };
                    cfe.ShowDialog();
                    selObject = cfe.selObject;
                    principal.setIconsFooter(selObject, false);
                    checkPrintComprovanteCreditoCliente();
                    if (skipLimparTela is false) callComportamentoAposImpressao();
                }
                else
                {
                    // Unlike the other entry points, a movement without Ide is reported here with
                    // a direct MessageBox rather than by throwing into the catch block.
                    MessageBox.Show("Encontre ou grave uma sequência antes");
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// CF-e counterpart of callCancelaNfe, with the same order of Ide check, model, situation,
        /// permission or password release, dialog, log and reason search.
        /// </summary>
        public void callCancelaCfe()
        {
            var userCancela = Entity.Login.@get.User;
            try
            {
                if (selObject.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Encontre ou grave uma sequência antes");

                selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                // The CF-e situation is compared with the single-character text "A", not with a
                // SITUACAO description as in the NF-e and NFS-e paths.
                if (selObject.Dados_NFe.NFe_Situacao.Equals('A'.ToString()) == false)
                    throw new Util.Exceptions.ExceptionFP("CFe deve estar Autorizado para ser cancelado");

                if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Cancelar_CFe, TipoPermissionEnumerator.Permitir, userCancela) is false)
                {
                    if (callLiberarPassword(Entity.Tela.Cancelar_CFe, TipoPermissionEnumerator.Permitir))
                        userCancela = userLiberou;
                    else
                        return;
                }

                var saidaUICancelarNFe = new SaidaUI_CancelarNFe(selObject) { Owner = principal };
                saidaUICancelarNFe.ShowDialog();

                if (selObject.Dados_NFe.Cancelado)
                {
                    // The log text is built inline here, while the NF-e path formats it through
                    // logPermitiu.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, $"Cancelou CF-e saída Filial {selObject.Filial.Codigo.ToString()} Ide {selObject.Ide.ToString()}", Entity.Tela.Cancelar_CFe);
                    callMotivoCancelamentoMovimentoSearch();
                }

                principal.setIconsFooter(selObject, false);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Export is allowed only when the CF-e situation text is "A" or "C"; any other value
        /// throws.
        /// </summary>
        public void callExportarCfe()
        {
            try
            {
                if (selObject.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Encontre ou grave uma sequência antes");

                selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                if (selObject.Dados_NFe.NFe_Situacao.Equals('A'.ToString()) || selObject.Dados_NFe.NFe_Situacao.Equals('C'.ToString()))
                {
                    var cfeExportar = new SaidaUI_ExportarNFe(selObject) { Owner = principal };
                    cfeExportar.ShowDialog();
                }
                else
                    throw new Util.Exceptions.ExceptionFP("CFe deve estar Autorizado ou Cancelado para ser exportado");
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Delegates the TEF receipt print for the current movement; imprimeCancelados is passed
        /// through unchanged.
        /// </summary>
        public void printTEF(bool imprimeCancelados = false) => BLL.Tef.PrintTefBLL.printTEF(selObject, imprimeCancelados);

        /// <summary>
        /// Runs the general ticket/DAV validation first. It then asks for a password release only
        /// when the BLL reports that printing a ticket for a sale not yet effected requires one. A
        /// refused release throws with the screen's name as the message.
        /// </summary>
        private void validPermissaoPrintTicket()
        {
            BLL.MovimentoBLL.validPrintTicketOrDav(selObject);

            if (BLL.MovimentoBLL.validPermiteImprimirTicketDeVendaNaoEfetivado(selObject) &&
                callLiberarPassword(Entity.Tela.ExigirEfetivacaoImpressaoTicketVenda,
                TipoPermissionEnumerator.Permitir, true, true) == false)
            {
                throw new Util.Exceptions.ExceptionFP(Entity.Tela.ExigirEfetivacaoImpressaoTicketVenda.Nome);
            }
        }

        /// <summary>
        /// Applies three DAV gates in sequence: DAV printing itself, printing a DAV not yet
        /// effected, and reprinting. Each gate asks for its own password release only when its BLL
        /// check returns true. The first refusal throws with that screen's name and skips the
        /// remaining gates.
        /// </summary>
        private void validPermissaoPrintDav()
        {
            BLL.MovimentoBLL.validPrintTicketOrDav(selObject);

            if (BLL.MovimentoBLL.validPermiteImprimirDavDeVenda(selObject) &&
                callLiberarPassword(Entity.Tela.ImpressaoDav, TipoPermissionEnumerator.Permitir, true, true) == false)
            {
                throw new Util.Exceptions.ExceptionFP(Entity.Tela.ImpressaoDav.Nome);
            }

            if (BLL.MovimentoBLL.validPermiteImprimirDavDeVendaNaoEfetivado(selObject) &&
                callLiberarPassword(Entity.Tela.ExigirEfetivacaoImpressaoDavMovimento,
                TipoPermissionEnumerator.Permitir, true, true) == false)
            {
                throw new Util.Exceptions.ExceptionFP(Entity.Tela.ExigirEfetivacaoImpressaoDavMovimento.Nome);
            }

            if (BLL.MovimentoBLL.validPermiteReimpressaoDav(selObject) &&
                callLiberarPassword(Entity.Tela.NaoPermiteReimprimirDav,
                TipoPermissionEnumerator.Permitir, true, true) == false)
            {
                throw new Util.Exceptions.ExceptionFP(Entity.Tela.NaoPermiteReimprimirDav.Nome);
            }
        }

        /// <summary>
        /// Passes the current cash-register movement along with the sale. It is called after CF-e
        /// emission and after ticket printing.
        /// </summary>
        private void checkPrintComprovanteCreditoCliente()
        {
            BLL.MovimentoBLL.checkPrintComprovanteCreditoCliente(selObject, Entity.Login.@get.CaixaMov);
        }

        /// <summary>
        /// Prints the sale ticket. The order is: manual-save check, ticket validation (always,
        /// whatever validPermissao is), the optional first-print and reprint gates, printer and
        /// layout prompts, promotion recalculation, the print itself, the credit voucher, the
        /// raffle ticket and the after-print behaviour. Any exception, including a cancelled
        /// prompt, stops the sequence and is shown through mensagemPdv.
        /// </summary>
        public void callTicket(bool validPermissao = true, bool skipLimparTela = false, bool apenasTicketFormaPagamento = false)
        {
            try
            {
                isSaveManual();

                validPermissaoPrintTicket();

                // Stays empty unless the operation asks for a printer, and is passed as given to
                // printTermica_Ticket.
                string printer = string.Empty;
                if (validPermissao)
                {
                    // First-print gate. This call passes false as the third argument to
                    // callLiberarPassword, while every other gate in this file passes true.
                    if (BLL.MovimentoBLL.validPermitePrimeiraImpressaoTicket(selObject) &&
                    callLiberarPassword(Entity.Tela.ImpressaoTicket, TipoPermissionEnumerator.Permitir, false, true) is false)
                        throw new Util.Exceptions.ExceptionFP(Entity.Tela.ImpressaoTicket.Nome);


                    // Reprint gate. It applies only when TicketImpressoData holds a non-default
                    // date, that is, when a print date is already recorded on the movement. Its
                    // refusal message names both screens.
                    if (BLL.MovimentoBLL.validPermiteReimpressaoAndPrimeiraImpressaoTicket(selObject) &&
                        selObject.TicketImpressoData.isNotDefaultDate() &&
                        callLiberarPassword(Entity.Tela.NaoPermiteReimpressaoTicket, TipoPermissionEnumerator.Permitir, true, true) is false)
                        throw new Util.Exceptions.ExceptionFP(Entity.Tela.NaoPermiteReimpressaoTicket.Nome + " ou " + Entity.Tela.ImpressaoTicket.Nome);
                }

                if (selObject.Operacao.Solicitar_Impressora)
                {
                    // Cancelling the printer prompt aborts the whole ticket with an exception. The
                    // using block disposes the dialog either way.
                    using (var selImpUI = new ImpressoraUI_Search() { Owner = principal })
                        if ((bool)selImpUI.ShowDialog())
                            printer = selImpUI.selObj;
                        else
                            throw new Util.Exceptions.ExceptionFP("Selecione uma impressora!");
                }

                if (selObject.Operacao.Solicitar_Ticket)
                {
                    // The chosen layout is written into selObject.Operacao.Layout_Ticket, so it
                    // stays on the operation object after this print.
                    using (var selImpUI = new LayoutImpressaoUISearch(Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.Ticket) { Owner = principal })
                        if ((bool)selImpUI.ShowDialog())
                            selObject.Operacao.Layout_Ticket = selImpUI.selObj;
                        else
                            throw new Util.Exceptions.ExceptionFP("Selecione um layout de ticket!");
                }

                // Promotions are recalculated right before printing so the ticket shows the
                // current promotion values.
                callCalcPromocao();

                BLL.TicketBLL.printTermica_Ticket(selObject, printer, Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.Ticket, true, apenasTicketFormaPagamento: apenasTicketFormaPagamento);
                checkPrintComprovanteCreditoCliente();
                // A raffle ticket is printed only when the PDV configuration names a TicketSorteio
                // layout.
                if (Entity.Login.@get.PDV.TicketSorteio__Ide.isNotEmpty()) BLL.TicketBLL.prepareAndPrintSorteio(selObject, Entity.Login.@get.PDV.TicketSorteio__Ide, false);
                if (skipLimparTela is false) callComportamentoAposImpressao();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }
        #endregion
        #region CARREGAR MOVIMENTO
        /// <summary>
        /// Replaces the current sale with an effected movement chosen in the sequence search
        /// dialog.
        /// </summary>
        public void callSearchSeq()
        {

            try
            {

                // evite recarregar se o pedido está em andamento e ainda sem impressão

                if (selObject.isNotEfetivado() && selObject.ProdutosOnlyEntradaSaida.Count.isGreaterThanZero())
                {
                    // A sale that is not yet effected and has items is kept unless
                    // permiteLimpaTela allows clearing the screen. When it does,
                    // verificaImpressaoFechamento runs before the search; otherwise the method
                    // returns and the current sale stays.
                    if (permiteLimpaTela())
                    {
                        verificaImpressaoFechamento();
                    }
                    else
                        return;
                }

                // The dialog searches effected movements using the current price table and the
                // PDV's Recalcular_Produtos_Movimento flag.
                var UISear = new Venda_RapidaUI_Sequencia(Venda_RapidaUI_Sequencia.TIPO_BUSCA_SEQUENCIA.EFETIVADO, selTabela, Entity.Login.@get.PDV.Recalcular_Produtos_Movimento) { Owner = principal };
                var r = UISear.ShowDialog();
                if (r.HasValue && r.Value)
                {
                    // Both validations run before the assignment, so a movement of the wrong type
                    // or from another cash register that lacks permission throws without replacing
                    // selObject.
                    BLL.MovimentoBLL.isValidCarregarMovimentoTipoSaida(UISear.movimento);
                    BLL.MovimentoBLL.validPermissaoBuscarMovimentoOutroCaixa(selCaixa.Ide, UISear.movimento.Caixa.Ide);
                    selObject = UISear.movimento;
                    fillForm(false, true, false, false);
                }
            }
            catch (Exception ex)
            {
                // Any active splash screen is closed before the error message is shown. The
                // finally block repeats the same IsActive check for the success path, so Close is
                // never called on an inactive splash.
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
            finally
            {
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
            }
        }
        #endregion

        #region CLIENTE
        /// <summary>
        /// Returns whether the customer dialog was confirmed. It returns false when the dialog was
        /// cancelled or when any step threw, including validCliente or changeCliente, after the
        /// message has been shown.
        /// </summary>
        public bool callBuscaCliente(bool isDelivery = false)
        {
            try
            {
                BLL.MovimentoBLL.validTrocaClienteFromPdv(this.selObject);
                var cli = new Entity.Cli_For();

                // For delivery with a customer other than the PDV default, the dialog starts from
                // the full record of the current customer; otherwise it starts from an empty
                // Cli_For.
                if (isDelivery && Entity.Login.@get.PDV != null && !selObject.Cli_For.Ide.Equals(Entity.Login.@get.PDV.ClientePadrao))
                    cli = BLL.Cli_ForBLL.@get(selObject.Cli_For.Ide);
                using (var cliUI = new Cliente_SearchUI(cli, selObject, false, false, isSetDelivery: isDelivery) { Owner = principal })
                {
                    var r = cliUI.ShowDialog();
                    if ((bool)r)
                        changeCliente(cliUI.selectedObject);
                    // Runs whatever the dialog result, so a blocked customer already on the
                    // movement is reported even when the search was cancelled.
                    validCliente();
                    return (bool)r;
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// Throws only when both the PDV blocks sales to blocked customers and the movement's
        /// customer is flagged as blocked.
        /// </summary>
        private void validCliente()
        {
            if (Entity.Login.@get.PDV.ClienteBloqueado && selObject.Cli_For.Bloqueado)
                throw new Util.Exceptions.ExceptionFP("Cliente bloqueado.");
        }

        /// <summary>
        /// Applies a new customer to the movement, then refreshes the screen and saves. The
        /// customer is validated and, where required, password-checked before
        /// BLL.MovimentoBLL.changeClienteMovimento changes anything. The notices, contact prompt,
        /// freight, screen refresh and commission all read the already-updated selObject.Cli_For,
        /// and callGravar(false) runs last.
        /// </summary>
        public void changeCliente(Entity.Cli_For cliente, bool ignorarKeyUpInicial = false)
        {
            BLL.Cli_ForBLL.validCliForFromTrocaClientePdv(cliente);

            if (cliente.Ide.isNotEquals(Entity.Login.@get.PDV.ClientePadrao) && selObject.isClienteSenhaOnMovimentoNaoEfetivado(cliente))
            {
                var clienteSenhaVenda = new SaidaUIClienteSenhaVenda(cliente);
                // The comparison with false is true only for an explicit false result; a null
                // dialog result does not throw here.
                if (clienteSenhaVenda.ShowDialog() == false)
                    throw new Util.Exceptions.ExceptionFP("Senha do cliente não informada");
            }

            BLL.MovimentoBLL.changeClienteMovimento(selObject, cliente, Entity.Login.@get.PDV.VerificarEstoque, Entity.Login.@get.PDV.isNotGravarManual(), false, Entity.Login.@get.PDV.CalcularFreteAutomatico, Entity.Login.@get.PDV.TipoFretePadrao);

            // The customer note is shown only when the PDV exists and ExibirObsCliente is on, the
            // code is neither 0 nor 1, the customer is not the PDV default and the note is not
            // empty. For example, a customer with Codigo 1 is skipped even when it is not the
            // default customer.
            if (Entity.Login.@get.PDV != null && Entity.Login.@get.PDV.ExibirObsCliente && selObject.Cli_For.Codigo.isNotZero() && !selObject.Cli_For.Codigo.Equals(1) &&
                !selObject.Cli_For.Ide.Equals(Entity.Login.@get.PDV.ClientePadrao) && selObject.Cli_For.Obs.isNotEmpty())
                mensagemPdv(selObject.Cli_For.Obs, "", MessageBoxImage.Asterisk);

            if (selObject.Cli_For.isValidConsultaSpc())
                mensagemPdv(BLL.Cli_ForBLL.getSituacaoConsultaSpcCliente(selObject.Cli_For), "", MessageBoxImage.Hand);

            if (selObject.Cli_For.SolicitaContatoSaida)
                callSearchClienteContato(ignorarKeyUpInicial);

            // The current freight value is saved into currentFrete before calcFreteItens
            // recalculates the item freight for the new customer.
            if (Entity.Login.@get.PDV.canCalcularFreteAutomatico(selObject.Cli_For__Codigo))
            {
                currentFrete = selObject.Valor_Frete;
                BLL.MovimentoBLL.calcFreteItens(selObject, false, false, produtosRetirada);
            }

            fillListProdutos();
            fillCliente(true);
            fillTabela(true);
            fillVendedor(true, true);
            // The open-budget notice is checked only for a non-default customer, and only when
            // BuscarOrcamentoAbertoAoTrocarCliente is above zero; that value is passed to the BLL
            // check.
            if (cliente.Ide.isNotEquals(Entity.Login.@get.PDV.ClientePadrao) &&
                Entity.Login.@get.PDV.BuscarOrcamentoAbertoAoTrocarCliente.isGreaterThanZero() &&
                BLL.MovimentoBLL.verificaOrcamentoEmAbertoCliente(cliente.Ide, Entity.Login.@get.PDV.BuscarOrcamentoAbertoAoTrocarCliente))
                mensagemPdv("Existem orçamentos abertos para o cliente " + cliente.getCodigoNome, "", MessageBoxImage.None);

            // A default commissioned customer on the customer record is loaded through
            // getAndValidCliFor and fills the first commission slot, replacing whatever was there.
            if (selObject.Cli_For.ClienteComissionadoPadrao__Ide.isNotEmpty())
            {
                selObject.ClienteComissionado1 = BLL.Cli_ForBLL.getAndValidCliFor(selObject.Cli_For.ClienteComissionadoPadrao__Ide);
                fillClienteComissionado1(false);
            }

            callGravar(false);
        }

        /// <summary>
        /// Assigns the dialog's selected contact to the movement whatever the dialog result, then
        /// refreshes the customer panel.
        /// </summary>
        public void callClienteContato()
        {
            try
            {
                var clienteContato = new ClienteContatoUI(selObject);
                clienteContato.ShowDialog();
                selObject.PessoaContato = clienteContato.selClienteContato;
                fillCliente();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Has no try block, so exceptions reach the caller; changeCliente uses it and passes
        /// ignorarKeyUpInicial through.
        /// </summary>
        public void callSearchClienteContato(bool ignorarKeyUpInicial)
        {
            var clienteContato = new ClienteContatoSearchUI(selObject.Cli_For, selObject, ignorarKeyUpInicial);
            clienteContato.ShowDialog();
            selObject.PessoaContato = clienteContato.clienteContato;
            fillCliente();
        }
        #endregion
        #region OPÇÕES
        /// <summary>
        /// Opens the NFC-e contingency dialog either directly when the permission check passes with
        /// a null user argument, or after a successful password release. A refused release does
        /// nothing.
        /// </summary>
        public void callContingencia()
        {
            try
            {
                if (BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Enviar_Contingencia_NFCe, TipoPermissionEnumerator.Permitir, null))
                {
                    var UI = new ContingenciaUI(false, false, Entity.Keys.TIPO.PDV) { Owner = principal };
                    UI.ShowDialog();
                }
                else
                {
                    if (callLiberarPassword(Entity.Tela.Enviar_Contingencia_NFCe, TipoPermissionEnumerator.Permitir))
                    {
                        var UI = new ContingenciaUI(false, false, Entity.Keys.TIPO.PDV) { Owner = principal };
                        UI.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }


        public void callOutrasOpcoes()
        {
            try
            {
                // The first check is a negative permission, so the password prompt is only reached
                // when that check returns false; the || stops at the first true.
                if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Entity.Tela.NaoPermiteAbrirOutrasOpcoesPdv, TipoPermissionEnumerator.Permitir)
                    || callLiberarPassword(Entity.Tela.NaoPermiteAbrirOutrasOpcoesPdv, TipoPermissionEnumerator.Permitir, true))
                {
                    using (var oOUI = new OutrasOpcoes(this) { Owner = principal })
                    {
                        var r = oOUI.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        #endregion

        /// <summary>
        /// Runs the profitability analysis on the current movement. A deep clone is taken first and
        /// restored by the catch block if anything throws. On a normal return the dialog's result
        /// decides between the new and the original movement, and the product list is refilled.
        /// </summary>
        public void callAnaliseDeLucratividade()
        {
            try
            {
                selObjectClone = Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(selObject);
                using (var analiseLucroUI = new SaidaUI_AnaliseLucro(selObject, false))
                {
                    analiseLucroUI.ShowDialog();
                    // Reading DialogResult.Value throws when the result is null, which sends
                    // control to the catch block and restores the clone.
                    if (analiseLucroUI.DialogResult.Value)
                        selObject = analiseLucroUI.selObjMov_Novo;
                    else
                        selObject = analiseLucroUI.selObjMov_Original;
                    fillListProdutos();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
                selObject = selObjectClone;
            }
        }

        /// <summary>
        /// Shows the loan settlement date dialog, then replaces selObject with the dialog's
        /// movement and saves it. The date check reads selObject before the replacement, and when
        /// it throws nothing is saved.
        /// </summary>
        public void callAcertoDataEmprestimo()
        {
            try
            {
                var ui = new AcertoEmprestimoUI_DataAcerto(selObject);
                ui.ShowDialog();
                if (selObject.DataAcerto.isDefaultDate())
                    throw new Util.Exceptions.ExceptionFP("É necessário informar a data de acerto para operações do tipo empréstimo");
                selObject = ui.selObject;
                saveMovimento();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Looks up the product typed in txtEan for a discount or surcharge. A missing price table
        /// only shows a message and does not stop the lookup.
        /// </summary>
        private Entity.Produto searchProdForDescontoAcrescimo()
        {
            Entity.Produto produto = null;
            if (selTabela.Ide.isEmpty())
                System.Windows.MessageBox.Show("SELECIONAR TABELA DE PREÇOS.");

            if (!String.IsNullOrEmpty(txtEan.DisplayText))
            {
                string cod = txtEan.DisplayText;
                string code = txtEan.DisplayText;
                decimal v = 0;

                // A leading "*" means a plain code. The star is dropped, the rest is searched, and
                // the stripped code is written back to txtEan.
                if (code.Substring(0, 1).Equals("*"))
                {
                    code = code.Substring(1);
                    produto = BLL.ProdutoBLL.getAllCodigoForMovimento(code);
                    txtEan.EditValue = code;
                }
                else
                {
                    // Scale label: a 13-digit code starting with "2" while the PDV uses a scale.
                    // The product code is the BalancaDigitos digits after the "2", parsed as int
                    // so leading zeros drop. The remaining digits before the final check digit
                    // form the value. Example with BalancaDigitos 4 and "2001200125009": the code
                    // is "12", i is 5, x is 7, and "0012500" becomes "00125,00".
                    if (Entity.Login.@get.PDV.BalancaUtiliza && (cod.Substring(0, 1).Equals("2") && cod.Length == 13))
                    {
                        code = int.Parse(cod.Substring(1, Entity.Login.@get.PDV.BalancaDigitos)).ToString();
                        produto = BLL.ProdutoBLL.getAllCodigoForMovimento(code);
                        int i = Entity.Login.@get.PDV.BalancaDigitos + 1;
                        int x = cod.Length - i - 1;
                        if (Entity.Login.@get.PDV.BalancaEtiquetaTipoRetorno == 0)
                        {
                            // Return type 0 places the comma two digits from the right. Otherwise
                            // it is placed produto.Qtde_Decimal digits from the right, so 3 turns
                            // "0012500" into "0012,500". The value is rounded to that many places
                            // with midpoint away from zero.
                            var p = cod.Substring(i, x).Insert(x - 2, ",");
                            v = decimal.Round(Decimal.Parse(p), 2, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            var p = cod.Substring(i, x).Insert(x - produto.Qtde_Decimal, ",");
                            v = decimal.Round(Decimal.Parse(p), produto.Qtde_Decimal, MidpointRounding.AwayFromZero);
                        }
                    }
                    else
                        produto = BLL.ProdutoBLL.getAllCodigoForMovimento(code);
                }
            }

            // A null product, an empty Codigo or an Insumo product only shows a message, and the
            // product is still returned, so the result may be null.
            if (produto == null || String.IsNullOrEmpty(produto.Codigo) || produto.Insumo)
                System.Windows.MessageBox.Show("PRODUTO NÃO ENCONTRADO.");
            return produto;
        }

        /// <summary>
        /// Throws when the movement must not be edited. The cases are: Status 1 while the login is
        /// not in bridge mode but is the bridge server and Liberar_Movimento is not 2; bridge mode
        /// with Liberar_Movimento 2; a movement that is not editable; and a movement in reception
        /// mode. The checks run in that order and the first match decides the message.
        /// </summary>
        public void valStatusMovimento()
        {
            if (selObject.Status == 1 && !Entity.Login.@get.ModoBridge && (Entity.Login.@get.BridgeServer && !selObject.Liberar_Movimento.Equals(2)))
                throw new Util.Exceptions.ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge");

            if (Entity.Login.@get.ModoBridge && selObject.Liberar_Movimento.Equals(2))
                throw new Util.Exceptions.ExceptionFP("Necessário cancelar a liberação no servidor para poder editar o movimento");

            if (selObject.isNotEditable)
                throw new Util.Exceptions.ExceptionFP("Movimento já efetivado.");

            if (selObject.ModoRecebimento)
                throw new Util.Exceptions.ExceptionFP("Movimento em modo recebimento.");
        }
    }
}

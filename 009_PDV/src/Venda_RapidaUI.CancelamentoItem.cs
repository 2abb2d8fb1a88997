/*
 * Handles the point-of-sale screen's item cancellation, the hand-off to payment and its aftermath,
 * product exchange, and supervisor password release, all working on the shared current movement
 * held in selObject. cancelaItem works out which line or lines to remove and calls
 * executaCancelamentoItem for each. That method decides which permission or password applies, then
 * callRemoveItem either ends the whole sale or calls excluiLinha for a single line.
 * callRecebimento validates the sale, opens the payment window and, when that window effects the
 * movement, calls runAfterFinish to emit fiscal documents and reset the screen.
 * callLiberarPassword stores the releasing user in userLiberou, which the removal paths read right
 * after it returns true.
 */
using BLL;
using BLL.CresceVendas;
using BLL.Tef;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Tef;
using System;
using System.Data.Entity;
using System.Data.Linq;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net.Http;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using MibeVio.Comercial.TransporteUIs;
using Newtonsoft.Json;
using Util;
using Util.Extensions;
using Util.Exceptions;
using static Entity.Movimento;
using System.Windows.Controls;
using static BLL.TabelaPrecoBLL;
using MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs;
using Entity.Enumerators.PdvEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using static BLL.TabelaPrecoBLL;
using PDV;

namespace PDV
{
    ///
    /// <summary>
    /// Interação lógica para Venda_RapidaUI.xaml
    /// </summary>
    ///
    public partial class Venda_RapidaUI : UserControl, IDisposable
    {
        /// 
        /// <summary>
        /// Executa as ações que precisam ser realizadas após a finalização do Processamento modal
        /// </summary>
        ///
        private void runAfterFinish()
        {
            // Reloads the product grid and the client, table, seller, commissioned-client and
            // operation fields from selObject, so the screen matches the movement as the modal
            // processing left it.
            fillListProdutos();
            fillCliente(true, false);
            fillTabela(true);
            fillVendedor(true, true);
            fillVendedor2(Login.get.PDV.HabilitaLabelVendedor, true);
            fillClienteComissionado1(true);
            fillClienteComissionado2(Login.get.PDV.HabilitarClienteComissionado2);
            fillOperacao();

            // The fiscal and printing steps below run only once the movement is effected; a
            // cancelled or pending payment only refreshes the fields.
            if (selObject.isEfetivado())
            {
                // Opens the cash drawer before any fiscal document is sent.
                BLL.WinSpool.Driver.AcionaGavetaNF();

                //Validação Envio NFCe
                if ((Login.get.PDV.AposEfetivar
                        .Equals(Saida_Config.APOS_EFETIVAR.envia_NFCe.toInt()) ||
                    selObject.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendNfce) ||
                    sendNfceAuto()) &&
                    selObject.isNotOnlyTroca()
                )
                    callNf(
                        Login.get.PDV.AlterarNfceParaNfeCasoCnpj && selObject.Cli_For.isPessoaJuridica()
                            ? Movimento_NFe.MODELO.NFe
                            : Movimento_NFe.MODELO.NFCe
                    );

                //Validação Envio CFe
                else if (
                    (Login.get.PDV.AposEfetivar
                        .Equals(Saida_Config.APOS_EFETIVAR.envia_SAT.toInt()) ||
                    selObject.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendCfe) ||
                    sendCfeAuto()) &&
                    selObject.isNotOnlyTroca()
                ) callCFe(true);

                //Validação Imprime ticket
                if (Login.get.PDV.AposEfetivar
                        .Equals(Saida_Config.APOS_EFETIVAR.imprime_ticket.toInt()) ||
                    selObject.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico)
                )
                    callTicket(false, true, Login.get.PDV.AposEfetivar.isNotEquals(Saida_Config.APOS_EFETIVAR.imprime_ticket.toInt()));

                // Prints the TEF receipts after the fiscal documents and ticket.
                printTEF(false);

                if (Login.get.PDV.AposEfetivar.Equals(Saida_Config.APOS_EFETIVAR.nao_faz_nada.toInt()) ||
                    Login.get.PDV.AposImprimir.Equals(ComportamentoAposImpressaoEnumerator.FechaMovimento.toInt()))
                {
                    // When nothing else is configured after effecting, or the configuration closes
                    // the movement after printing, the closing print is checked and the form is
                    // cleared for the next sale.
                    verificaImpressaoFechamento();
                    clearForm(false, false);
                }
            }

            // These three calls run whether or not the movement was effected.
            setTxtEan(true, false);

            principal.setIconsFooter(selObject, false);

            setColorForSangriaCaixa();
        }

        /// <summary>
        /// Requires scheduled-delivery details when that option is on. Then recalculates item
        /// freight for clients that allow automatic freight and refreshes the grid.
        /// </summary>
        public void verificarEntregaProgramada()
        {
            // The dialog only opens for a movement that is not effected and not only an exchange.
            // If the user closes it without confirming, ExceptionFP is thrown, which aborts
            // callRecebimento before the payment window opens.
            if (Login.get.PDV.MostrarEntregaProgramada
                 && selObject.isNotEfetivado()
                 && selObject.isNotOnlyTroca()
                 && !new EntregaProgramadaUIInformarDetalhe(selObject).ShowDialog().Value
                ) throw new ExceptionFP("Obrigatório informa dados para entrega programada");

            if (Login.get.PDV.canCalcularFreteAutomatico(selObject.Cli_For__Codigo))
            {
                // Stores the products that are not delivered in the produtosRetirada field and
                // passes them to the freight calculation.
                produtosRetirada = MovimentoProdutoEntregaBLL.listApenasNaoEntrega(selObject.Ide);
                MovimentoBLL.calcFreteItens(selObject, false, true, produtosRetirada);
                // Saves the movement after the freight change.
                isSaveManual();
            }

            fillListProdutos();

        }

        /// <summary>
        /// Switches the movement to the wholesale table when canAlterarTabelaAutomatico allows it
        /// and reports whether it did so. The fourth argument of alteraTabelaRecalcula is the
        /// negation of GravarManual, the same flag excluiLinha uses when it reverts to the default
        /// table.
        /// </summary>
        private bool alterarTabelaAutomaticamente()
        {
            if (Login.get.PDV.canAlterarTabelaAutomatico(selObject))
            {
                var tabela = TabelaPrecoBLL.get(Login.get.PDV.TabelaParaAtacado);
                MovimentoBLL.alteraTabelaRecalcula(selObject, tabela, false, !Login.get.PDV.GravarManual, false);
                selTabela = tabela;
                mensagemPdv("Alteração de tabela", "Movimento recalculado para a tabela automática", MessageBoxImage.Exclamation);
                // The message is shown before the table field is refreshed, and the method returns
                // true so the caller knows the prices changed.
                fillTabela(true);
                return true;
            }
            return false;
        }




        /// <summary>
        /// Executa a janela para recebimento SaidaUIRecebimento
        /// </summary>
        public void callRecebimento()
        {
            try
            {
                // Both validations run before anything else, so an invalid exchange mode or a
                // movement that cannot open payment ends in the catch without any window opening.
                selObject.isValidModoTroca();
                MovimentoBLL.isValidOpenRecebimento(selObject);

                // With no entry/exit products in either the sale or its exchange, nothing happens
                // apart from the TEF print in finally.
                if (selObject.ProdutosOnlyEntradaSaida.Any() || selObject.Troca?.ProdutosOnlyEntradaSaida.Any() == true)
                {
                    if (Login.get.PDV.VerificarEstoqueAntesRecebimento)
                        MovimentoBLL.checkEstoque(selObject);

                    // Applies promotions and asks for the CPF before prices are validated, so the
                    // validation sees the final prices.
                    callCalcPromocao();

                    solicitaCPF(); //Solicita CPF para emissao de NFCe

                    MovimentoBLL.isValidPrecoVenda(selObject);

                    // Records whether the movement or exchange was already effected before the
                    // payment window. The outcome checks below compare against this value to find
                    // out whether the window itself effected it.
                    var MovimentoEfetivadoOrTrocaEfetivado = selObject.isMovEfetivadoOrMovOnlyTrocaEfetivado();

                    isSaveManual();

                    // Tables and orders (comanda) are put into review before payment.
                    if (selObject.Movimento_Mesa.Mesa.isMesa() || selObject.Movimento_Mesa.Mesa.isComanda())
                        callColocaMesaEmConferencia();

                    verificarEntregaProgramada();

                    using (var recebimento = new SaidaUIRecebimento(selObject, Login.get.PDV.VerificarEstoque, null, SaidaUIRecebimento.TIPO.todosCredito))
                    {
                        recebimento.Owner = principal;

                        // The window is skipped only when the movement was not effected at the
                        // capture above but is effected now, after the save and table steps. In
                        // that case the first outcome branch still runs runAfterFinish.
                        if (MovimentoEfetivadoOrTrocaEfetivado || !selObject.isMovEfetivadoOrMovOnlyTrocaEfetivado())
                            recebimento.ShowDialog();

                        // Newly effected, or confirmed by the window: run the post-payment
                        // actions. A movement that was already effected before the window gets
                        // none of the branches.
                        if (!MovimentoEfetivadoOrTrocaEfetivado && (selObject.isMovEfetivadoOrMovOnlyTrocaEfetivado() || (recebimento.DialogResult.HasValue && recebimento.DialogResult.Value)))
                        {
                            runAfterFinish();
                        }
                        //Caso o processo de recebimento seja cancelando precisa remove o item adicionado ao efetivar o movimento
                        else if (!MovimentoEfetivadoOrTrocaEfetivado && selObject.isNotEfetivado() && (recebimento.DialogResult.HasValue && !recebimento.DialogResult.Value))
                        {
                            // The window was cancelled and the movement is still open, so the
                            // payments already entered are removed and any discounts applied by
                            // CresceVendas are reverted.
                            ProcessamentoModalUI.removeAllFinanceiro(this, selObject, progressoParameter);
                            CresceVendasBLL.revertDescontosCresceVendas(selObject, true);
                            fillListProdutos();
                        }
                        else if (!MovimentoEfetivadoOrTrocaEfetivado)
                            fillListProdutos();
                    }
                }
            }
            catch (Exception e)
            {
                principal.bResult.setExceptionMessage(e);
            }
            finally
            {
                // Runs on every exit, including exceptions and the case with no products, so
                // pending TEF cancellation receipts are always printed.
                PrintTefBLL.printCancelamentoTEF();
            }
        }

        /// <summary>
        /// Removing the only remaining product outside exchange mode ends the sale instead of
        /// cancelling one line. The tela, obs and motivoIde arguments are used only in the
        /// single-line path.
        /// </summary>
        private void callRemoveItem(int linha, Tela tela, Funcionario func, string obs, Guid motivoIde)
        {
            if (selObject.isNotModoTroca() && selObject.ProdutosOnlyEntradaSaida.Count.Equals(1))
            {
                if (selObject.Movimento_Mesa.Ide.isNotEmpty())
                {
                    // For a table movement the unfinished table is closed with the given employee.
                    // Otherwise, with KDS active, the single item is sent to the print areas and
                    // KDS as Deixar_Produzir.
                    fechaMesaNaoEfetivada(func);
                }
                else if(selObject.isNotModoTroca() && MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                {
                    MovimentoBLL.
                        imprimeItemNasAreasDeImpressaAndLancaKds(selObject, 
                        selObject.ProdutosOnlyEntradaSaida.FirstOrDefault(),
                            TIPO_IMPRESSAO_ITEM.Deixar_Produzir,
                            Login.get.PDV.AreasImpressao,
                            false, true, false);
                }

                // Runs after either branch above, so the screen is cleared whenever the last item
                // is removed.
                clearForm(false, false);
            }
            else
            {
                excluiLinha(linha, tela, func, obs, motivoIde);
            }
        }

        /// <summary>
        /// An EAN entry that starts with "/" is a cancel-by-code command. cancelaItem strips that
        /// prefix to match products, and this clears the field once the command has been handled or
        /// abandoned.
        /// </summary>
        private void resetTxtEanForCancelamento()
        {
            //Reseta quando o codigo for de cancelamento
            if (txtEan.getStringValue().Trim().StartsWith("/"))
                txtEan.EditValue = string.Empty;
        }

        private void executaCancelamentoItem(int linha, Guid motivoIde, string obs = "", bool validarPermissao = true)
        {
            resetTxtEanForCancelamento();

            if (linha > 0)
            {
                // After Liberou_Saida is set, the item is removed with no permission check, in the
                // current user's name.
                if (selObject.Liberou_Saida)
                {
                    callRemoveItem(linha, Tela.Permite_Retirar_Item_Saida, Login.get.User, obs, motivoIde);
                }
                else if (selObject.isNotModoTroca() && linha == (selObject.isNotModoTroca() ? selObject.ProdutosOnlyEntradaSaida.Count : selObject.Troca.ProdutosOnlyEntradaSaida.Count))
                {
                    // With passwords required for every removal, including the last, a password is
                    // always requested. The only-item case (linha 1 with one product) uses
                    // ExcluirUltimoProdutoMovimentoPdv, and any other last line uses
                    // ExcluirUltimoProdutoLancadoPdv.
                    if (Login.get.PDV.ExigeSenhaRemoverItem && !Login.get.PDV.ExigeSenhaRemoverItemExcetoUltimo)
                    {
                        if (linha.Equals(1) && selObject.ProdutosOnlyEntradaSaida.Count.Equals(1))
                        {
                            if (callLiberarPassword(Tela.ExcluirUltimoProdutoMovimentoPdv))
                                callRemoveItem(linha, Tela.ExcluirUltimoProdutoMovimentoPdv, userLiberou, obs, motivoIde);
                        }
                        else
                        {
                            if (callLiberarPassword(Tela.ExcluirUltimoProdutoLancadoPdv))
                                callRemoveItem(linha, Tela.ExcluirUltimoProdutoLancadoPdv, userLiberou, obs, motivoIde);
                        }
                    }
                    else
                    {
                        // The current user's permission is tried first. Any exception inside this
                        // try, whether from valPermissao or from the removal, falls back to the
                        // password dialog in the catch with the matching Tela.
                        try
                        {
                            if (validarPermissao)
                            {
                                //valida se o a solicitacao de liberacao por senha
                                if (linha.Equals(1) && selObject.ProdutosOnlyEntradaSaida.Count.Equals(1))
                                    PermissionValidatorBLL.valPermissao(Tela.ExcluirUltimoProdutoMovimentoPdv);
                                else
                                    PermissionValidatorBLL.valPermissao(Tela.ExcluirUltimoProdutoLancadoPdv);
                            }

                            callRemoveItem(linha, Tela.ExcluirUltimoProdutoLancadoPdv, Login.get.User, obs, motivoIde);
                        }
                        catch
                        {
                            if (linha.Equals(1) && selObject.ProdutosOnlyEntradaSaida.Count.Equals(1))
                            {
                                if (callLiberarPassword(Tela.ExcluirUltimoProdutoMovimentoPdv))
                                    callRemoveItem(linha, Tela.ExcluirUltimoProdutoMovimentoPdv, userLiberou, obs, motivoIde);
                            }
                            else
                            {
                                if (callLiberarPassword(Tela.ExcluirUltimoProdutoLancadoPdv))
                                    callRemoveItem(linha, Tela.ExcluirUltimoProdutoLancadoPdv, userLiberou, obs, motivoIde);
                            }
                        }
                    }
                }
                else
                {
                    // Lines other than the last, and any line in exchange mode, need a password
                    // when either password setting is on.
                    if (Login.get.PDV.ExigeSenhaRemoverItem || Login.get.PDV.ExigeSenhaRemoverItemExcetoUltimo)
                    {
                        if (callLiberarPassword(Tela.Permite_Retirar_Item_Saida))
                            callRemoveItem(linha, Tela.Permite_Retirar_Item_Saida, userLiberou, obs, motivoIde);
                    }
                    else
                    {
                        // Same pattern as for the last line: check the current user, and on any
                        // exception ask for a password for Permite_Retirar_Item_Saida.
                        try
                        {
                            if (validarPermissao)
                                PermissionValidatorBLL.valPermissao(Tela.Permite_Retirar_Item_Saida);

                            callRemoveItem(linha, Tela.Permite_Retirar_Item_Saida, Login.get.User, obs, motivoIde);
                        }
                        catch
                        {
                            if (callLiberarPassword(Tela.Permite_Retirar_Item_Saida))
                                callRemoveItem(linha, Tela.Permite_Retirar_Item_Saida, userLiberou, obs, motivoIde);
                        }
                    }
                }
            }

            // Renumbers the product lines after a removal. When saving is not manual, the database
            // lines are recalculated starting from the removed line.
            selObject.recalculeLinhas_Produtos();

            if (!Login.get.PDV.GravarManual)
                MovimentoBLL.recalculaLinhasDb(selObject, linha);
        }




        /// <summary>
        /// Cancels items either by product code typed in txtEan (cancelamentoPorCodigo) or by line
        /// number. solicitaLinhaMotivo decides whether a dialog asks for the line and the reason.
        /// ExceptionFP is shown as a plain message, and any other exception as an error.
        /// </summary>
        public void cancelaItem(bool solicitaLinhaMotivo, bool cancelamentoPorCodigo = false)
        {
            try
            {
                // In exchange mode, line counts and lookups use the exchange movement instead of
                // the sale.
                Movimento selecetedMovimento = selObject.isNotModoTroca() ? selObject : selObject.Troca;

                //compara se selobject esta diferente do banco, caso esteja diferente atualiza
                if (selObject.Movimento_Mesa.Mesa.Ide.isNotEmpty())
                {
                    // For a table movement, the last open movement of that table is read from the
                    // database, so items added by another terminal are taken into account.
                    var movimentoDb = MovimentoBLL.getLastByMesaOnlyIfOpen(selObject.Movimento_Mesa.Mesa);
                    if (movimentoDb.Ide.isNotEmpty())
                    {
                        // Flags an update when either product count differs between memory and the
                        // database; the message below is shown only then.
                        var updateRequired = ((selecetedMovimento.Produtos.Count - movimentoDb.Produtos.Count != 0)
                                            | (selecetedMovimento.ProdutosOnlyEntradaSaida.Count - movimentoDb.ProdutosOnlyEntradaSaida.Count != 0));

                        // The database movement replaces the one used for counts and lookups, and
                        // fillForm reloads the screen from it.
                        selecetedMovimento = movimentoDb;
                        fillForm(true, true, true, false);

                        //Informa que o movimento foi atualizado
                        if (updateRequired)
                            principal.setResult("Movimento atualizado");
                    }
                }

                var updtProdCount = selecetedMovimento?.ProdutosOnlyEntradaSaida.Count ?? 0;

                if (cancelamentoPorCodigo)
                {
                    // Only sale-mode lines whose product accepts the typed code, with the leading
                    // "/" removed, are candidates.
                    var movimentoToCancelByCodigo = selObject.ProdutosLinhaForPDV
                                                                            .Where(i => i.PDV_Mode.Equals(Movimento_Linha_PDV.PDV_MODE.venda.toInt()) && i.MovimentoProduto.Produto.isCodigoValido(txtEan.getStringValue().TrimStart('/')))
                                                                            .ToList();

                    if (movimentoToCancelByCodigo.Count.isZero()) throw new ExceptionFP("Nenhum item encontrado para remover.");

                    if (movimentoToCancelByCodigo.Count.Equals(1))
                    {
                        if (solicitaLinhaMotivo)
                        {
                            // A single match opens the reason dialog prefilled with that item's
                            // line. Cancelling the dialog only clears the code from the EAN field.
                            using (Cancela_ItemUI formSobrescreve = new Cancela_ItemUI(movimentoToCancelByCodigo.FirstOrDefault().Linha.toInt(), selVendedor, false, MotivoCancelamento.TIPO_CANCELAMENTO.linha, true))
                            {
                                if (formSobrescreve.ShowDialog().Value)
                                    executaCancelamentoItem(formSobrescreve.Linha, formSobrescreve.MotivoCancelamento.Ide, formSobrescreve.Obs);
                                else resetTxtEanForCancelamento();
                            }
                        }
                        else executaCancelamentoItem(movimentoToCancelByCodigo.FirstOrDefault().Linha.toInt(), Guid.Empty);
                    }
                    else
                    {
                        using (var formSobrescreve = new CancelaItemFiltradoUI(movimentoToCancelByCodigo, selVendedor))
                        {
                            if (formSobrescreve.ShowDialog().Value)
                            {
                                if (formSobrescreve.cancelaTodos)
                                    movimentoToCancelByCodigo.ForEach(i => executaCancelamentoItem(selecetedMovimento.ProdutosOnlyEntradaSaida.Where(j => j.Ide.Equals(i.Ide)).FirstOrDefault().Linha, formSobrescreve.MotivoCancelamento.Ide, formSobrescreve.Obs, i.Ide.Equals(movimentoToCancelByCodigo.FirstOrDefault().Ide)));
                                else executaCancelamentoItem(formSobrescreve.linha, formSobrescreve.MotivoCancelamento.Ide, formSobrescreve.Obs);
                            }
                            else resetTxtEanForCancelamento();
                        }
                    }
                }
                else
                {
                    // Cancelling by line needs at least one product; with none, the method only
                    // refreshes the screen.
                    if (updtProdCount > 0)
                    {
                        // The movement status is validated before any dialog opens.
                        valStatusMovimento();

                        if (solicitaLinhaMotivo)
                        {
                            // The dialog starts at the last line (updtProdCount) and returns the
                            // chosen line, reason and note.
                            using (Cancela_ItemUI formSobrescreve = new Cancela_ItemUI(updtProdCount, selVendedor, false, MotivoCancelamento.TIPO_CANCELAMENTO.linha))
                            {
                                formSobrescreve.Owner = principal;
                                bool? Resultado = formSobrescreve.ShowDialog().Value;
                                if (Resultado.Value) executaCancelamentoItem(formSobrescreve.Linha, formSobrescreve.MotivoCancelamento.Ide, formSobrescreve.Obs);
                            }
                        }
                        else
                        {

                            if (updtProdCount.isZero()) throw new ExceptionFP("Nenhum item encontrado para remover.");

                            // Without a dialog the last line is cancelled, with no reason.
                            executaCancelamentoItem(updtProdCount, Guid.Empty);
                        }
                    }
                }

                //sempre atualiza a lista
                fillListProdutos();
                // The refresh runs after every successful path, including a dialog that was
                // cancelled.
                txtEan.focusAndSelectAll();
                txtNomeProd.EditValue = string.Empty;
                setaFotoProduto();
            }
            catch (ExceptionFP e)
            {
                mensagemPdv(e.getExceptionMessage());
            }
            catch (Exception e)
            {
                mensagemPdv(e.getExceptionMessage(), string.Empty, MessageBoxImage.Error);
            }
        }



        /// <summary>
        /// Loads the client by code and validates that the current movement may switch to it before
        /// applying the change.
        /// </summary>
        public void trocarClienteModoRapido(long codCliente)
        {
            var cliente = Cli_ForBLL.get(codCliente);

            //valida se o cliente do parametro vai poder efetuar a troca
            MovimentoBLL.validTrocaClienteFromPdv(selObject, cliente);
            changeCliente(cliente, true);
        }

        /// 
        /// <summary>
        /// Habilita modo de contingência
        /// </summary>
        ///
        internal void callModoContingencia()
        {
            try
            {
                // The toggle runs only if valPermissaoNegativa does not throw for
                // NaoPermiteAtivarModoContingenciaPDV. An exception is shown as an error and the
                // mode is left unchanged.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAtivarModoContingenciaPDV);
                principal.toggleModoContingencia();
            }
            catch (Exception e)
            {
                mensagemPdv(e.getExceptionMessage(), string.Empty, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Valida solicitação de liberação e retorna se o usuário é valido ou não
        /// </summary>
        public bool callLiberarPassword(Tela telaPermissao, PermissionValidatorEnumerators.TipoPermissionEnumerator type = PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false, bool saveLog = false, string customLogMenssagem = "")
        {
            // Asks for a release for telaPermissao and returns whether it was validated. The
            // releasing user is stored in the userLiberou field, which callers pass to the action
            // they run next. An exception is shown and leaves the result false.
            bool retorno = false;

            // UsarSenhaBarras selects the barcode-password dialog; otherwise the user-and-password
            // dialog is used. Both branches validate, log and close the window in the same way.
            if (Login.get.PDV.UsarSenhaBarras)
            {
                var pass = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa, type) { Owner = principal };

                try
                {
                    pass.ShowDialog();
                    userLiberou = pass.userLiberou;

                    // A log entry is written only when saveLog was requested and the release
                    // succeeded.
                    if (saveLog && pass.blnValidado)
                        LogBLL.save(TipoPermissionEnumerator.Permitir, customLogMenssagem, telaPermissao, pass.userLiberou);

                    retorno = pass.blnValidado;
                }
                catch (Exception ex)
                {
                    mensagemPdv(ex.getExceptionMessage(), string.Empty, MessageBoxImage.Error);
                }
                finally
                {
                    // Closing in finally ensures the dialog window is closed even when ShowDialog
                    // or the logging throws.
                    pass.Close();
                }
            }
            else
            {
                try
                {
                    pass = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa) { Owner = principal };

                    pass.ShowDialog();

                    retorno = pass.blnValidado;
                    userLiberou = pass.userLiberou;

                    if (saveLog && pass.blnValidado)
                        LogBLL.save(TipoPermissionEnumerator.Permitir, customLogMenssagem, telaPermissao, pass.userLiberou);
                }
                catch (Exception ex)
                {
                    mensagemPdv(ex.getExceptionMessage(), string.Empty, MessageBoxImage.Error);
                }
                finally
                {
                    pass.Close();
                }
            }

            //caso seja solicitaldo liberação para produtos com obrigatórioito de senha é obrigatório a informação de um usuario
            if (telaPermissao.Equals(Tela.LiberarProdutoComSenha) && !retorno)
                throw new ExceptionFP("Este usuário não pode executar essa função.");

            return retorno;
        }




        ///
        /// <summary>
        /// Buscar Nfe para troca ou cria nova troca
        /// </summary>
        ///
        public void callTroca()
        {
            // Opens the simplified exchange window and attaches the exchange it returns to the
            // current sale.
            try
            {
                selObject.isValidModoTroca();
                MovimentoBLL.isValidTrocaPDV(selObject);

                bool blnSenhaUser = false;

                // Users without Troca_Simplificada permission need a release. blnSenhaUser tells
                // the exchange window that access was granted by password, and a refused release
                // returns without opening the window.
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Troca_Simplificada))
                {
                    blnSenhaUser = callLiberarPassword(Tela.Troca_Simplificada);
                    if (!blnSenhaUser) return;
                }


                using (TrocaSimplificadaUI formTroca = new TrocaSimplificadaUI(selObject, Login.get.PDV.OperacaoTroca, Login.get.PDV.ClientePadrao, Login.get.PDV.ObrigatorioInformarClienteDevolucao, selTabela, Login.get.PDV.MostrarTabelaCusto, blnSenhaUser, false, false, true))
                {
                    formTroca.Owner = principal;

                    if (formTroca.ShowDialog().Value)
                    {
                        // An exchange with no entry/exit products is detached, with an empty Ide
                        // and a new empty Movimento, so an empty exchange is never linked.
                        selObject.Troca__Ide = formTroca.selObjTroca.ProdutosOnlyEntradaSaida.Any() ? formTroca.selObjTroca.Ide : Guid.Empty;
                        selObject.Troca = formTroca.selObjTroca.ProdutosOnlyEntradaSaida.Any() ? formTroca.selObjTroca : new Movimento();

                        if (selObject.isNotEfetivado())
                        {
                            // For an open movement the operation type is copied from its
                            // operation. The movement is saved only when it has more than the
                            // exchange, and then the grid and fields are refreshed.
                            selObject.Tipo_Operacao = selObject.Operacao.Tipo;

                            if (selObject.isNotOnlyTroca())
                                MovimentoBLL.saveTransaction(selObject, true, false, true);

                            fillListProdutos(); // Preenche o Grid de produtos
                            fillCliente(true, true); // Preenche as informações do cliente
                            fillVendedor(true, true);
                            fillTabela(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), string.Empty, MessageBoxImage.Error);
            }
        }

        private void excluiLinha(int linha, Tela tela, Funcionario func, string obs, Guid motivoIde)
        {
            try
            {
                // The line is searched in the exchange movement when in exchange mode, otherwise
                // in the sale.
                Movimento mov = selObject.isNotModoTroca() ? selObject : selObject.Troca;

                // If no product has that line, an empty Movimento_Produto is passed on instead of
                // null.
                Movimento_Produto movProduto = mov.ProdutosOnlyEntradaSaida.Where(i => i.Linha.Equals(linha)).FirstOrDefault() ?? new Movimento_Produto();

                // With manual saving the cancellation stays in memory; otherwise it is persisted
                // at once.
                if (Login.get.PDV.GravarManual)
                    MovimentoBLL.cancelaItem(mov, movProduto, func, tela, false, motivoIde: motivoIde, MotivoDescricao: obs);
                else MovimentoBLL.cancelaItem(mov, movProduto, func, tela, true, motivoIde: motivoIde, MotivoDescricao: obs);

                // After the removal, the movement may have to revert from the automatic table to
                // the default table, which recalculates all prices.
                if (Login.get.PDV.isAlterarTabelaFromAutomaticaToPadrao(selObject))
                {
                    var tabela = TabelaPrecoBLL.get(Login.get.PDV.TabelaPadrao);
                    MovimentoBLL.alteraTabelaRecalcula(selObject, tabela, false, !Login.get.PDV.GravarManual, false);
                    selTabela = tabela;
                    fillTabela(true);
                }

                // The cancelled item is sent to the print areas and KDS as Deixar_Produzir only
                // outside exchange mode, and only when automatic cancel printing or KDS is
                // enabled.
                if (selObject.isNotModoTroca() && (Login.get.PDV.ImprimeCancelAuto || MovimentoProdutoKdsBLL.modoKdsIsAtivo()))
                {
                    MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(mov, movProduto, TIPO_IMPRESSAO_ITEM.Deixar_Produzir, Login.get.PDV.AreasImpressao, false, true, false);
                }
            }
            catch
            {
                throw;
            }
        }

        private void validSearchProduto()
        {
            // Returns without action when isNotEditable is false. When it is true, ExceptionFP
            // reports that the movement is already effected.
            if (!selObject.isNotEditable) return;
            throw new ExceptionFP("Movimento já efetivado.");
        }
    }
}

/*
 * Maps the quick-sale screen's keyboard shortcuts to its action methods and adds the two steps
 * that release a movement for server-side editing and withdraw that release. UserControl_KeyDown
 * is one first-match chain over key and modifier combinations. F4 and F6 to F12 defer to the
 * terminal's configured buttons through callFuncaoFx, while every other key is fixed.
 * callLiberarMovimento runs where ModoBridge is set and callCancelarLiberacao where BridgeServer
 * is set. Each checks the movement's state and permission, saves the new release state, logs it
 * and updates Principal's bLiberarToBridge indicator. Errors from all three are shown through
 * mensagemPdv.
 */
using BLL;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.XtraReports.UI;
using Entity;
using Enumerators = Entity.Enumerators;
using MibeVio;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Util.Exceptions;
namespace PDV
{
    public partial class Venda_RapidaUI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The chain is first-match, so order settles overlaps. For example, Ctrl+Shift+E is tested
        /// before Alt+E and Ctrl+E. Only some branches set e.Handled. F5, F2, F3 and most Alt-only
        /// branches run their action and let the key keep routing. Alt-only shortcuts read
        /// e.SystemKey and need the modifiers to be exactly Alt, so Alt+Shift+L matches none of
        /// them and falls through to the final else.
        /// </summary>
        public void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // While the splash screen is up, every key is dropped without being marked
                // handled.
                if (DXSplashScreen.IsActive)
                    return;
                // While the error grid is visible it captures the keyboard. Escape closes it and
                // every other key is swallowed, so no shortcut can run behind the message.
                if (this.gridException.Visibility.Equals((object)System.Windows.Visibility.Visible))
                {
                    if (e.Key.Equals((object)Key.Escape))
                        this.fecharGridExcpetion();
                    else
                        e.Handled = true;
                }
                else
                {
                    // Escape leaves only from the Produto or ComandasAssociadas views. In any
                    // other view it matches nothing below and reaches the final else, which
                    // ignores it.
                    if (e.Key.Equals((object)Key.Escape) && (this.modoVisualizacao.Equals((object)Venda_RapidaUI.VISUALIZACAO.Produto) || this.modoVisualizacao.Equals((object)Venda_RapidaUI.VISUALIZACAO.ComandasAssociadas)) && this.gridException.Visibility.Equals((object)System.Windows.Visibility.Collapsed))
                    {
                        e.Handled = true;
                        // Alt+O also calls callEscape, but without this view-mode check.
                        this.callEscape();
                    }
                    else if (e.Key == Key.F4)
                    {
                        e.Handled = true;
                        // F4 and F6 to F12 run whichever button the terminal configuration assigns
                        // to that key, the same path the on-screen function buttons use. If the
                        // Sair button is assigned to F7, F7 runs callEscape in any view. Errors
                        // raised inside callFuncaoFx are shown by its own catch and never reach
                        // the one at the end of this handler.
                        this.callFuncaoFx(Login.get.PDV.FuncaoF4);
                    }
                    else if (e.Key == Key.F6)
                    {
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF6);
                    }
                    else if (e.Key == Key.F7)
                    {
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF7);
                    }
                    else if (e.Key == Key.F8)
                    {
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF8);
                    }
                    else if (e.Key == Key.F9)
                    {
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF9);
                    }
                    else if (e.SystemKey == Key.F10)
                    {
                        // F10 is tested on e.SystemKey because WPF reports a lone F10 as
                        // Key.System, with the real key in SystemKey.
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF10);
                    }
                    else if (e.Key.Equals((object)Key.F11))
                    {
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF11);
                    }
                    else if (e.Key == Key.F12)
                    {
                        e.Handled = true;
                        this.callFuncaoFx(Login.get.PDV.FuncaoF12);
                    }
                    else if (e.Key == Key.F5)
                        this.callLimpar();
                    else if (e.Key == Key.F2)
                        this.callGravar(true);
                    else if (e.Key == Key.F3)
                        this.callSearchProduto();
                    else if (e.SystemKey == Key.A && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callAbreGaveta(Login.get.User);
                    else if (e.SystemKey == Key.B && Keyboard.Modifiers == ModifierKeys.Alt)
                    {
                        e.Handled = true;
                        // Unlike the Alt+A and Alt+C branches around it, this one marks the key
                        // handled.
                        this.callHabilitaLeituraQRCode(false);
                    }
                    else if (e.SystemKey == Key.C && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callCancelaNFCe();
                    else if (e.SystemKey == Key.D && Keyboard.Modifiers == ModifierKeys.Alt)
                    {
                        e.Handled = true;
                        this.callDescontoAcrescimo(false);
                    }
                    else if (e.Key.Equals((object)Key.E) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        // Ctrl+Shift branches mask the modifiers down to Control and Shift, so
                        // both must be held and any other modifier is ignored. They read e.Key,
                        // not SystemKey.
                        e.Handled = true;
                        this.callEncomendarProdutos();
                    }
                    else if (e.SystemKey == Key.E && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callCarneRapido();
                    else if (e.SystemKey == Key.G && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callModoContingencia();
                    else if (e.SystemKey == Key.H && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callSearchProduto();
                    else if (e.SystemKey == Key.I && Keyboard.Modifiers == ModifierKeys.Alt)
                    {
                        e.Handled = true;
                        this.callDescontoAcrescimo(true);
                    }
                    else if (e.SystemKey == Key.J && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callContingencia();
                    else if (e.SystemKey == Key.K && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callDesefetivaWithConfirm();
                    else if (e.SystemKey == Key.L && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callLiberaVenda();
                    else if (e.SystemKey == Key.M && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callListarMesas("");
                    else if (e.SystemKey == Key.N && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callNf(Movimento_NFe.MODELO.NFCe, false);
                    else if (e.SystemKey == Key.O && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callEscape();
                    else if (e.SystemKey == Key.P && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callAlteraComposicao();
                    else if (e.SystemKey == Key.Q && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callTransformaOrcamentoVenda();
                    else if (e.Key.Equals((object)Key.R) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        e.Handled = true;
                        // Tested before Alt+R, which runs callRelatorioCaixaAberto.
                        this.callBuscarEncomendas();
                    }
                    else if (e.SystemKey == Key.R && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callRelatorioCaixaAberto();
                    else if (e.SystemKey == Key.S && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callTicket(true, false, false);
                    else if (e.SystemKey == Key.T && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callRelatoriosGerenciais();
                    else if (e.SystemKey == Key.U && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callTrocaTabela();
                    else if (e.SystemKey == Key.V && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callInformaVendedor();
                    else if (e.SystemKey == Key.X && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callCalcPromocao();
                    else if (e.SystemKey == Key.Y && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callTefMenuAdministrativo();
                    else if (e.SystemKey == Key.W && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callTrocaOperacao();
                    else if (e.SystemKey == Key.Z && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callTroca();
                    else if (e.SystemKey.Equals((object)Key.F) && System.Windows.Input.Keyboard.Modifiers.Equals((object)ModifierKeys.Alt))
                        this.callFrete();
                    else if (e.SystemKey == Key.Left && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.loadMovimentoAnterior();
                    else if (e.SystemKey == Key.Right && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.loadProximoMovimento();
                    else if ((e.SystemKey == Key.OemPlus || e.SystemKey == Key.Add) && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callEntradaCaixa(Login.get.User);
                    else if ((e.SystemKey == Key.OemMinus || e.SystemKey == Key.Subtract) && Keyboard.Modifiers == ModifierKeys.Alt)
                        this.callRetiradaCaixa(Login.get.User);
                    else if (e.Key.Equals((object)Key.E) && System.Windows.Input.Keyboard.Modifiers.Equals((object)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        // Reached only with Control alone, because Ctrl+Shift+E was already taken
                        // above.
                        this.callEnviarEmail();
                    }
                    else if (e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        e.Handled = true;
                        this.callSearchSeq();
                    }
                    else if (e.Key.Equals((object)Key.I) && System.Windows.Input.Keyboard.Modifiers.Equals((object)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callFotoMovimento();
                    }
                    else if (e.Key == Key.L && Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        e.Handled = true;
                        // Ctrl-only branches compare the modifiers for equality with Control, so
                        // adding Shift skips them and leaves the letter to a later branch. Ctrl+L
                        // runs callCancelarLiberacao, while Ctrl+Shift+L fails this test and the
                        // Ctrl+Alt L test and reaches callAnaliseDeLucratividade.
                        this.callCancelarLiberacao();
                    }
                    else if (e.Key == Key.M && Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        e.Handled = true;
                        this.callJuntarMesa(false);
                    }
                    else if (e.Key == Key.T && Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        e.Handled = true;
                        this.callReimprimirTef();
                    }
                    else if (e.Key == Key.J && Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        e.Handled = true;
                        this.callClienteContato();
                    }
                    else if (e.Key.Equals((object)Key.K) && Keyboard.Modifiers.Equals((object)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callClonarMovimento();
                    }
                    else if (e.Key.Equals((object)Key.D) && Keyboard.Modifiers.Equals((object)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        // Passes false here. Ctrl+Shift+D below passes true, as does the
                        // ImprimirDavNfse configured button.
                        this.callImprimirDav(false);
                    }
                    else if (e.Key == Key.A && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        // Ctrl+Alt branches test the event's modifiers with HasFlag, so they match
                        // whenever Control and Alt are both down, with or without Shift.
                        e.Handled = true;
                        this.callLiberarMovimento();
                    }
                    else if (e.Key == Key.B && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callSolicitaCpfUI(true);
                    }
                    else if (e.Key == Key.C && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callCancelaCfe();
                    }
                    else if (e.Key == Key.I && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        // This is the same call the CancelarItem configured button makes.
                        this.cancelaItem(true, false);
                    }
                    else if (e.Key == Key.L && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callBuscaCliente(false);
                    }
                    else if (e.Key == Key.M && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callBuscaMovimento();
                    }
                    else if (e.Key == Key.N && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callCFe(false);
                    }
                    else if (e.Key == Key.O && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        // This is the same call the OutrasFormas configured button makes.
                        this.callRecebimento();
                    }
                    else if (e.Key == Key.P && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callOutrasOpcoes();
                    }
                    else if (e.Key == Key.Q && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callCancelaModoRecebimento();
                    }
                    else if (e.Key == Key.R && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callExportarCfe();
                    }
                    else if (e.Key == Key.U && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callExportarNFCe();
                    }
                    else if (e.Key.Equals((object)Key.D) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callImportarProdutosMovimento();
                    }
                    else if (e.Key.Equals((object)Key.S) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callAssociarComanda();
                    }
                    else if (e.Key.Equals((object)Key.E) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callTransformaReservaVenda();
                    }
                    else if (e.Key.Equals((object)Key.K) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callMonitorDelivery();
                    }
                    else if (e.Key.Equals((object)Key.G) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callDelivery();
                    }
                    else if (e.Key.Equals((object)Key.T) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callPrintNfse();
                    }
                    else if (e.Key.Equals((object)Key.J) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callCancelaNfse();
                    }
                    else if (e.Key.Equals((object)Key.X) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callCancelarComissao();
                    }
                    else if (e.Key.Equals((object)Key.Y) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callAlterarComissao();
                    }
                    else if (e.Key.Equals((object)Key.H) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callTotem();
                    }
                    else if (e.Key.Equals((object)Key.F) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callCancelarMesa();
                    }
                    else if (e.Key.Equals((object)Key.V) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callEfetivar();
                    }
                    else if (e.Key.Equals((object)Key.Z) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callImprimirCarne();
                    }
                    else if (e.Key.Equals((object)Key.W) && e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag((Enum)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        this.callRecalcularImpostos();
                    }
                    else if (e.Key.Equals((object)Key.V) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        e.Handled = true;
                        this.callInformaVendedor2();
                    }
                    else if (e.Key.Equals((object)Key.O) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        e.Handled = true;
                        this.callInformarClienteComissionado();
                    }
                    else if (e.Key.Equals((object)Key.P) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        e.Handled = true;
                        this.callInformarClienteComissionado2();
                    }
                    else if (e.Key.Equals((object)Key.N) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        e.Handled = true;
                        // Calls callNf with the NFe model, while Alt+N passes NFCe to the same
                        // method.
                        this.callNf(Movimento_NFe.MODELO.NFe, false);
                    }
                    else if (e.Key.Equals((object)Key.U) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        e.Handled = true;
                        this.callExportarNfe();
                    }
                    else if (e.Key.Equals((object)Key.C) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals((object)(ModifierKeys.Control | ModifierKeys.Shift)))
                    {
                        e.Handled = true;
                        this.callCancelaNfe();
                    }
                    else if (e.Key.Equals((object)Key.A) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals((object)(ModifierKeys.Control | ModifierKeys.Shift)))
                    {
                        e.Handled = true;
                        this.toggleAutoatendimento();
                    }
                    else if (e.Key.Equals((object)Key.L) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals((object)(ModifierKeys.Control | ModifierKeys.Shift)))
                    {
                        e.Handled = true;
                        this.callAnaliseDeLucratividade();
                    }
                    else if (e.Key.Equals((object)Key.O) && Keyboard.Modifiers.Equals((object)ModifierKeys.Control))
                    {
                        e.Handled = true;
                        // Checked after the Ctrl+Shift group, but Control must be held alone here,
                        // so it never competes with Ctrl+Shift+O.
                        this.callObsProduto();
                    }
                    else if (e.Key.Equals((object)Key.S) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals((object)(ModifierKeys.Control | ModifierKeys.Shift)))
                    {
                        e.Handled = true;
                        this.callBuscaSorteio();
                    }
                    else if (e.Key.Equals((object)Key.D) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals((object)(ModifierKeys.Control | ModifierKeys.Shift)))
                    {
                        e.Handled = true;
                        this.callImprimirDav(true);
                    }
                    else
                    {
                        // The last shortcut, Ctrl+Shift+M, is tested in inverted form: any other
                        // key returns here without being marked handled.
                        if (!e.Key.Equals((object)Key.M) || !(Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals((object)(ModifierKeys.Control | ModifierKeys.Shift)))
                            return;
                        e.Handled = true;
                        this.callAcertoDataEmprestimo();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a matched action, or from reading the terminal configuration,
                // is shown here with the Hand icon. e.Handled keeps whatever the branch set before
                // the failing call.
                this.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand, true);
            }
        }

        /// <summary>
        /// Puts a released movement back to the blocked state. The rules are checked in order and
        /// each throws ExceptionFP, so the operator sees the first failed rule's message and
        /// nothing is saved.
        /// </summary>
        public void callCancelarLiberacao()
        {
            try
            {
                if (this.selObject.isEfetivado())
                    throw new ExceptionFP("Não é possivel cancelar liberação de movimentos efetivados");
                if (!Login.get.BridgeServer)
                    throw new ExceptionFP("Só é possivel cancelar uma liberação no servidor");
                // Only release state 2 can be withdrawn, while callLiberarMovimento accepts only
                // states 0 and 1, so the two methods act on separate states.
                if (this.selObject.Liberar_Movimento != 2)
                    throw new ExceptionFP("Só é possivel cancelar a liberação de movimentos liberados para o servidor");
                // Permission is checked after the state rules and before anything is written.
                PermissionValidatorBLL.valPermissao(Tela.Cancelar_Edicao_Servidor, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, (Funcionario)null);
                // The arguments match callLiberarMovimento's save except for the third flag (true
                // here) and the BLOQUEADO state.
                MovimentoBLL.saveTransaction(this.selObject, true, true, true, Movimento.LIBERAR_MOVIMENTO.BLOQUEADO, true, false, true, (List<Guid>)null);
                // The log records the logged-in user's Apelido, read from copyUser, and the
                // movement's Ide, under the same Tela used for the permission.
                LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Funcionário {0} cancelou a liberação do movimento {1}", (object)Login.get.copyUser.Apelido, (object)this.selObject.Ide), Tela.Cancelar_Edicao_Servidor, false);
                // Hides Principal's release indicator, which callLiberarMovimento shows.
                this.principal.bLiberarToBridge.IsVisible = false;
                this.principal.setResult("Alterações no movimento bloqueadas no servidor");
            }
            catch (Exception ex)
            {
                // A failure in the log or indicator step leaves the save already made in place,
                // and this message is all the operator gets.
                this.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand, true);
            }
        }

        /// <summary>
        /// Releases a finalized-free movement for editing on the server. The state rules are
        /// checked in order, then permission, and only then comes the save with LIBERADO, the log
        /// and showing Principal's indicator. Any failed rule stops it before the save.
        /// </summary>
        public void callLiberarMovimento()
        {
            try
            {
                if (this.selObject.isEfetivado())
                    throw new ExceptionFP("Não é possivel liberar movimentos efetivados");
                // The two sides are separated by flag: releasing needs ModoBridge, and withdrawing
                // a release needs BridgeServer.
                if (!Login.get.ModoBridge)
                    throw new ExceptionFP("Só é possivel liberar o movimento em uma estação");
                // Accepts states 0 and 1 only, while state 2 is the one callCancelarLiberacao
                // withdraws.
                if (this.selObject.Liberar_Movimento != 1 && this.selObject.Liberar_Movimento != 0)
                    throw new ExceptionFP("Só é possivel liberar movimentos bloqueados");
                PermissionValidatorBLL.valPermissao(Tela.Liberar_Edicao_Servidor, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, (Funcionario)null);
                // Differs from the withdraw save only in the third flag (false here) and the
                // LIBERADO state.
                MovimentoBLL.saveTransaction(this.selObject, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERADO, true, false, true, (List<Guid>)null);
                LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Funcionário {0} liberou o movimento {1}", (object)Login.get.copyUser.Apelido, (object)this.selObject.Ide), Tela.Liberar_Edicao_Servidor, false);
                this.principal.bLiberarToBridge.IsVisible = true;
                this.principal.setResult("Alterações no movimento liberadas para o servidor");
            }
            catch (Exception ex)
            {
                this.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Hand, true);
            }
        }
    }
}

/*
 * Handles the fast-sale screen's fiscal-document and navigation actions: emitting NFC-e or CF-e,
 * cancelling them or reversing the sale, importing a customer's earlier orders, reserving tables,
 * toggling self-service mode and keyboard shortcuts. Most sensitive actions follow one pattern: if
 * the logged user holds the permission the action runs at once, otherwise principal opens a
 * user-and-password prompt with a TIPO_INPUT code. The origem field, set by the cancel entry
 * points, decides whether the movements come from this sale or from the sales-search grid
 * selection. The movimentosDesefetivacao field carries the list to reverse between
 * desefetivarMovimentos and cancelaMovimentos. Click and key handlers catch exceptions and show
 * them through principal.setResult, while the cancel methods rethrow to their callers.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;
using MibeVio.Comercial.SaidaUIs;
using Entity;
using Entity.Enumerators;
using Gourmet.InputView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BLL;
using MibeVio.Comercial;
using DevExpress.Xpf.LayoutControl;
using Util.Exceptions;
using System.Data.Entity;
using Util.Extensions;
using ConstantManager;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Enumerators.GourmetEnumerators;
using DAL;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace Gourmet
{
    /// <summary>
    /// Interaction logic for Venda_RapidaUI.xaml
    /// </summary>
    public partial class Venda_RapidaUI : UserControl
    {
        /// <summary>
        /// Leaving for the waiting-orders list: an order without a table that has already been
        /// saved may only be dropped if it is already effected or the user may close non-effected
        /// orders; otherwise a credential prompt decides. An order that has a table, or has not
        /// been saved yet (empty Ide), goes straight to the list.
        /// </summary>
        private void btnPedidosEmEspera_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        //se não tem mesa
                        if (selObject.Movimento_Mesa.Mesa.Ide.isEmpty() && selObject.Ide.isNotEmpty())
                        {
                            //ver se é efetivado ou não
                            if (selObject.Efetivado ||
                                PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Fecha_Pedido_Nao_Efetivado_Gourmet,
                                    TipoPermissionEnumerator.Permitir, Login.get.User))
                            {
                                callPedidosEmEspera();
                            }
                            else
                            {
                                principal.callInputUserAndPassword("Limpar Pedido", Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_PEDIDOS_ESPERA, Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, TipoPermissionEnumerator.Permitir);
                            }
                        }
                        else
                        {
                            callPedidosEmEspera();
                        }
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex.getExceptionMessage());
                    }
        }

        //botão que BUSCA O PEDIDO EM BLOCO
        private void btnPedido_Click(object sender, EventArgs e)
        {
                    try
                    {
                        // The tile that was clicked carries its Movimento in Content, so the cast
                        // chain depends on the tile list being built that way; any other sender
                        // fails here and the error is shown through setResult.
                        Movimento movimento = ((sender as Tile).Content as Movimento);
                        //Pega o Ide e verifica se o movimento existe // Pega a Grid configurada com a tela de venda ou devolucao
                        principal.callVendaRapidaUI(movimento.Ide, false);
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex.getExceptionMessage());
                    }
        }


        //FIM--botão que BUSCA O PEDIDO EM BLOCO



        public void emitirDfe(Movimento_NFe.MODELO modeloDfe)
        {
            // Emits the fiscal document of the current sale, or of its split-off part, in the
            // chosen model.
            try
            {
                principal.clearResult();

                // The table must pass the gourmet-operation checks before anything happens; a
                // failure throws and skips both emission paths.
                MesaBLL.validMesaForOperacoesGourmet(selMesa);

                //caso nao esteja efetivada ##################################################
                if (!movimentoOrDesmembrado.Efetivado)
                {
                    //caso necessário
                    verifTelaRecebimentoIsLoaded();
                    //efetivar
                    recebUI.concluirRecebimentos(modeloDfe.Equals(Movimento_NFe.MODELO.NFCe), modeloDfe.Equals(Movimento_NFe.MODELO.CFe));
                }
                else //ja esta efetivada
                 {
                    principal.sendDfe(movimentoOrDesmembrado, modeloDfe, false, this);//emite o dfe do desmembrado
                }

                // Footer icons are refreshed after either path so they reflect the new fiscal
                // state; if an exception is thrown, this refresh is skipped.
                principal.setIconsFooter(selObject);

            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        private void btnEmitirNfce_Click(object sender, RoutedEventArgs e) => emitirDfe(Movimento_NFe.MODELO.NFCe);

        private void btnEmitirCfe_Click(object sender, RoutedEventArgs e) => emitirDfe(Movimento_NFe.MODELO.CFe);

        /// <summary>
        /// Cancels an authorized NFC-e with the given justification and, on success, logs it under
        /// the authorizing employee and reverses the sale.
        /// </summary>
        public void cancelaNFCe(string justificativa, Funcionario f)
        {
            try
            {
                Movimento movimentoSelec = setaMovimentoPelaOrigem();

                // Justifications shorter than 15 characters are rejected, e.g. a 14-character text
                // throws and no dialog opens.
                if (justificativa.Length < 15)
                    throw new ExceptionFP("Justificativa deve ter mais de 15 caracteres");

                SaidaUI_CancelarNFe ttv = new SaidaUI_CancelarNFe(movimentoSelec, justificativa);
                ttv.Owner = principal;
                // The cancel dialog is modal, so the Cancelado flag below is read only after the
                // user closes it; if the user backs out, nothing is logged or reversed.
                ttv.ShowDialog();

                if (movimentoSelec.Dados_NFe.Cancelado)
                {
                    LogBLL.save(TipoPermissionEnumerator.Permitir, "Cancelou NFC-e saída Filial " + movimentoSelec.Filial.Codigo.ToString() + " Ide " + movimentoSelec.Ide.ToString(), Tela.Cancelar_NFCe, f);
                    desefetivarMovimento(Login.get.copyUser);
                }
            }
            catch (Exception)
            {
                // Exceptions are passed on unchanged so the caller's own handler reports them.
                throw;
            }
        }

        /// <summary>
        /// Same flow as cancelaNFCe but for CF-e, which takes no justification text and logs under
        /// the CF-e cancel screen.
        /// </summary>
        public void cancelaCFe(Funcionario f)
        {
            try
            {
                Movimento movimentoSelec = setaMovimentoPelaOrigem();

                SaidaUI_CancelarNFe ttv = new SaidaUI_CancelarNFe(movimentoSelec);
                ttv.Owner = principal;
                ttv.ShowDialog();

                if (movimentoSelec.Dados_NFe.Cancelado)
                {
                    LogBLL.save(TipoPermissionEnumerator.Permitir, "Cancelou CF-e saída Filial " + movimentoSelec.Filial.Codigo.ToString() + " Ide " + movimentoSelec.Ide.ToString(), Tela.Cancelar_CFe, f);
                    desefetivarMovimento(movimentoSelec);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Entry point for NFC-e cancellation from a given origin. An authorized note goes to the
        /// justification input, and any other state offers a plain reversal; both steps are gated
        /// by a permission or a credential prompt.
        /// </summary>
        public void callCancelNFCe(ORIGEM_CANCELAMENTO_NFCE origem, bool validNFCe = true)
        {
            try
            {
                // Stored before anything else because setMovimentosDesefetivacaoPelaOrigem reads
                // it later to pick which movements to reverse.
                this.origem = origem;
                Movimento movimentoSelec = setaMovimentoPelaOrigem();
                // Marks the movement as an NFC-e so the following cancel steps treat it with that
                // model.
                movimentoSelec.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

                // With validation on, a non-authorized note throws inside validCancelNFCe, so the
                // reversal branch below is only reached when validNFCe is false.
                if (validNFCe)
                    validCancelNFCe(movimentoSelec);

                //se for autorizada
                if (movimentoSelec.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_NFCe, TipoPermissionEnumerator.Permitir, Login.get.User))
                        principal.callInputJustificarCancelNFCe(Login.get.User);
                    else
                        principal.callInputUserAndPassword("Cancelar NFCe", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_NFCE, Tela.Cancelar_NFCe, TipoPermissionEnumerator.Permitir);
                }
                else //se nao 
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir, Login.get.User))
                        desefetivarMovimento(Login.get.User);
                    else
                        principal.callInputUserAndPassword("Desefetivar saída", Input_View.TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO, Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Cancellation started from the sales-search screen, working on all movements selected in
        /// its grid.
        /// </summary>
        public void cancelaNfceByBuscaVenda()
        {
            origem = ORIGEM_CANCELAMENTO_NFCE.BUSCAR_VENDAS;
            var movimentoSelec = principal.mesaView.buscaVendaUI.movimentosSelecionados;

            // One authorized note among the selection is enough to take the cancel path; if none
            // is authorized, the selected movements are reversed instead.
            if (movimentoSelec.Any(i => i.Dados_NFe.isAutorizada()))
            {
                // Any returned true, so the list is not empty and FirstOrDefault yields an item;
                // only that first item gets the NFC-e model set.
                movimentoSelec.FirstOrDefault().setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

                if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_NFCe, TipoPermissionEnumerator.Permitir, Login.get.User))
                    principal.callInputJustificarCancelNFCe(Login.get.User);
                else
                    principal.callInputUserAndPassword("Cancelar NFCe", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_NFCE, Tela.Cancelar_NFCe, TipoPermissionEnumerator.Permitir);
            }
            else
                callDesefetivarMovimentos();
        }

        /// <summary>
        /// CF-e counterpart of cancelaNfceByBuscaVenda. With permission it cancels immediately
        /// through cancelaCFe, since CF-e needs no justification.
        /// </summary>
        public void cancelaCfeByBuscaVenda()
        {
            origem = ORIGEM_CANCELAMENTO_NFCE.BUSCAR_VENDAS;
            var movimentoSelec = principal.mesaView.buscaVendaUI.movimentosSelecionados;

            if (movimentoSelec.Any(i => i.Dados_NFe.isAutorizada()))
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_CFe, TipoPermissionEnumerator.Permitir, Login.get.User))
                    cancelaCFe(Login.get.User);
                else
                    principal.callInputUserAndPassword("Cancelar CFe", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CFE, Tela.Cancelar_CFe, TipoPermissionEnumerator.Permitir);
            }
            else
                callDesefetivarMovimentos();
        }

        /// <summary>
        /// Reverses the grid-selected movements, directly if the user may do so, otherwise after a
        /// credential prompt.
        /// </summary>
        void callDesefetivarMovimentos()
        {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir, Login.get.User))
                desefetivarMovimentos(false);
            else
                principal.callInputUserAndPassword("Desefetivar saída", Input_View.TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO, Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir);
        }

        /// <summary>
        /// With movimentoDaVenda true the current sale is reversed first and the field keeps its
        /// present contents; with false the field is loaded from the sales-search selection. The
        /// field is then handed on either way.
        /// </summary>
        public void desefetivarMovimentos(bool movimentoDaVenda = false)
        {
            if (movimentoDaVenda)
                desefetivarMovimento(Login.get.User);
            else
                movimentosDesefetivacao = principal.mesaView.buscaVendaUI.movimentosSelecionados;

            // When a cancellation reason is mandatory, the reason-search view is created with the
            // list instead of reversing here; otherwise the reversal runs at once.
            if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir))
                new Gourmet.InputView.MotivoCancelamentoSearchUI(principal, MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESFETIVACAO.toInt(), null, movimentosDesefetivacao);
            else
                cancelaMovimentos(movimentosDesefetivacao);
        }

        /// <summary>
        /// Reverses the movements in one transaction through the modal processing screen, reports
        /// success, and prints a thermal receipt per movement if the gourmet settings require it.
        /// </summary>
        void cancelaMovimentos(List<Movimento> movimentos)
        {
            // The list reversed here comes from origem, not from the parameter; the parameter only
            // drives the receipt printing below.
            ProcessamentoModalUI.desefetivaSaidasTransaction(this, setMovimentosDesefetivacaoPelaOrigem(), Tela.Desefetivar_Saida);

            principal.bResult.Content = "Movimento(s) desefetivado(s) com sucesso";

            if (Login.get.Gourmet.ImprimirDesefetivacao)
                foreach (var mov in movimentos)
                    TicketBLL.printTermica_Desefetivacao(mov);
        }

        /// <summary>
        /// Picks the movements to reverse from origem: VENDAS gives the stored
        /// movimentosDesefetivacao field, BUSCAR_VENDAS the current grid selection, and any other
        /// value an empty list.
        /// </summary>
        private List<Movimento> setMovimentosDesefetivacaoPelaOrigem()
        {
            switch (origem)
            {
                case ORIGEM_CANCELAMENTO_NFCE.VENDAS:
                    return movimentosDesefetivacao;
                case ORIGEM_CANCELAMENTO_NFCE.BUSCAR_VENDAS:
                    return principal.mesaView.buscaVendaUI.movimentosSelecionados;

                default:
                    return new List<Movimento>();

            }
        }

        /// <summary>
        /// Precondition for cancelling: the movement must have been saved (non-empty Ide) and its
        /// situation must equal the authorized description; either failure throws a user-facing
        /// message.
        /// </summary>
        private void validCancelNFCe(Movimento mov)
        {
            if (mov.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Encontre ou grave uma sequência antes");
            //validar se essa nota foi autorizada ou se apenas salva no banco
            if (!mov.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");
        }

        /// <summary>
        /// CF-e version of callCancelNFCe. It reuses the same validation, and when the note is
        /// authorized and the user has permission it cancels at once instead of asking for a
        /// justification.
        /// </summary>
        public void callCancelCfe(ORIGEM_CANCELAMENTO_NFCE origem, bool validCFe = true)
        {
            try
            {
                this.origem = origem;
                Movimento movimentoSelec = setaMovimentoPelaOrigem();
                // Sets the CF-e model before validation so the later steps treat the movement with
                // that model.
                movimentoSelec.setTipo_NFe_Emissao = Movimento_NFe.MODELO.CFe;

                if (validCFe)
                    validCancelNFCe(movimentoSelec);//valida a se o pedido é uma NFe

                //se for autorizada
                if (movimentoSelec.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                {
                    //se o usuario logado tiver a permissao pode cancelar sem solicitar senha
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_CFe, TipoPermissionEnumerator.Permitir, Login.get.User))
                        cancelaCFe(Login.get.User);
                    else
                        principal.callInputUserAndPassword("Cancelar CFe", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CFE, Tela.Cancelar_CFe, TipoPermissionEnumerator.Permitir);
                }
                else //se nao 
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir, Login.get.User))
                        desefetivarMovimento(Login.get.User);
                    else
                        principal.callInputUserAndPassword("Desefetivar saída", Input_View.TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO, Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Imports the orders picked in the history view into the current sale, then rebuilds the
        /// item list and the total and closes the auxiliary panes.
        /// </summary>
        private void btnImportFromHistorico_Click(object sender, RoutedEventArgs e)                                             //BOTÃO IMPORTAR
        {
            try
            {
                try
                {
                    // The import is one transaction using the current seller, second seller,
                    // customer and table.
                    MovimentoBLL.importPedidoClienteTransaction(selObject, historicoPedidosCliente.listForImport, selVendedor, selCliente, selMesa, selVendedor2);
                    // The table is read back from the sale after the import, so selMesa matches
                    // whatever table the imported order left on it.
                    selMesa = selObject.Movimento_Mesa.Mesa;

                    fillItens();
                    fillValorTotalVenda();
                    callCloseTelasAuxiliares(false, false, false);

                    // Reservation state is checked again after the import, as the table may have
                    // changed.
                    checkReservaMesa();
                }
                catch (Exception ex)
                {
                    principal.setResult(ex.getExceptionMessage());
                }
            }
            finally
            {
                // Placed in finally so the footer icons are refreshed even when the import fails.
                principal.setIconsFooter(selObject);
            }
        }

        private void btnHistoricoPedidoCliente_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        callLayHistoricoPedidoCliente();
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex.getExceptionMessage());
                    }
        }

        /// <summary>
        /// Opens the customer order history in its own pane. A new view is built on every call and
        /// the pane is cleared first, so it never holds more than one history view.
        /// </summary>
        void callLayHistoricoPedidoCliente()
        {
            try
            {
                principal.clearResult();
                // Throws if the table's reservation does not allow this sale, before any pane is
                // touched.
                Movimento_MesaBLL.validMesaReservada(selMesa, selObject, false);

                historicoPedidosCliente = new Historico_Pedidos_ClienteUI(this);
                hideAllView();
                layHistoricoPedidoCliente.Children.Clear();
                layHistoricoPedidoCliente.Children.Add(historicoPedidosCliente);
                // The chained assignment shows both the pane and its title together.
                layHistoricoPedidoCliente.Visibility = 
                    txtTituloHistoricoPedido.Visibility = Visibility.Visible;
                fillBotoes(COMPORTAMENTO_BOTOES.HISTORICO_PEDIDOS_CLIENTE);
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        private void btnCancelImportFromHistorico_Click(object sender, RoutedEventArgs e)                                   //BOTÃO CANCELAR
        {
            try
            {
                // The second argument is true only when the sale has no product left that is not
                // cancelled, e.g. an empty sale after a cancelled import.
                callCloseTelasAuxiliares(false, !selObject.ProdutosNaoCancelados.Any(), false);
                checkReservaMesa();
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Keyboard shortcuts of the screen. Branches are tested in order and the first match wins;
        /// each one except Escape also needs its button to be visible, so shortcuts follow the
        /// current button layout.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
                    try
                    {
                        if (e.Key.Equals(Key.F2) && btnConcluirRecebimento.IsVisible)
                        {
                            e.Handled = true;
                            callConcluirRecebimento();
                        }
                        else if (e.Key.Equals(Key.F3) && btnSearchProd.IsVisible)
                        {
                            e.Handled = true;
                            callSearchProd(classifcMercView.getTxtBarcodeValue());
                        }
                        else if (e.Key.Equals(Key.F4) && btnFecharMesa.IsVisible)
                        {
                            e.Handled = true;
                            callFecharMesa();
                        }
                        else if (e.Key.Equals(Key.F5) && btnInicio.IsVisible)
                        {
                            e.Handled = true;
                            callInicio();
                        }
                        else if (e.Key.Equals(Key.F9) && btnReceber.IsVisible)
                        {
                            e.Handled = true;
                            callReceber();
                        }
                        else if (e.Key.Equals(Key.F11) && btnClienteSearch.IsVisible)
                        {
                            e.Handled = true;
                            callClienteSearch();
                        }
                        else if (e.Key.Equals(Key.F12) && btnOpcoes.IsVisible)
                        {
                            e.Handled = true;
                            callOpenOpcoes();
                        }
                        else if (e.Key.Equals(Key.Escape))
                        {
                            e.Handled = true;
                            callSair();
                        }
                        else if (e.SystemKey.Equals(Key.M) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt))
                        {
                            e.Handled = true;
                            callMesaComandaSearch();
                        }
                        else if (e.SystemKey.Equals(Key.N) && Keyboard.Modifiers.Equals(ModifierKeys.Alt) && btnEmitirNfce.IsVisible)
                        {
                            e.Handled = true;
                            emitirDfe(Movimento_NFe.MODELO.NFCe);
                        }
                        else if (e.SystemKey.Equals(Key.T) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) && btnConfirmarChamadaGarcom.IsVisible)
                        {
                            e.Handled = true;
                           
                                confirmaChamadaGarcom();
                            
                        }
                        else if (e.Key.Equals(Key.G) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt)
                            && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) && btnDelivery.IsVisible)
                        {
                            e.Handled = true;
                            callSetMovimentoAsDelivery();
                        }
                        else if (e.Key.Equals(Key.K) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt)
                            && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) && btnMonitorDelivery.IsVisible)
                        {
                            e.Handled = true;
                            callMonitorDelivery();
                        }
                        else if (e.Key.Equals(Key.M) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt)
                            && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) && btnBuscarVendas.IsVisible)
                        {
                            e.Handled = true;
                            callBuscarVendas();
                        }
                        else if (e.Key.Equals(Key.N) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt)
                            && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) && btnEmitirCfe.IsVisible)
                        {
                            e.Handled = true;
                            emitirDfe(Movimento_NFe.MODELO.CFe);
                        }
                        else if (e.Key.Equals(Key.M) && Keyboard.Modifiers.Equals(ModifierKeys.Control) && btnJuntarMesa.IsVisible)
                        {
                            e.Handled = true;
                            validAndCallJuntarMesa();
                        }
                        //Ctrl+Shift+A - Inicia o modo de autoatendimento
                        else if (e.Key.Equals(Key.A) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                        {
                            e.Handled = true;
                            toggleAutoatendimento();
                        }
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex.getExceptionMessage());
                    }
        }

        private void btnReservarMesa_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.MesaReserva, TipoPermissionEnumerator.Permitir, Login.get.User))
                            principal.callInputReservaMesa();
                        else
                            principal.callInputUserAndPassword("Reservar mesa", Input_View.TIPO_INPUT.LIBERA_PERMISSAO_RESERVAR_MESA, Tela.MesaReserva, TipoPermissionEnumerator.Permitir);
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex.getExceptionMessage());
                    }
        }

        private void btnLiberarReservaMesa_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        principal.callInputLiberaReservaMesa();
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex.getExceptionMessage());
                    }
        }

        /// <summary>
        /// resizeSimpleButtons receives the current flag and its result is stored back, so the
        /// resizing state is kept across repeated Loaded events.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        //botão Fechar Comanda Sem Produtos

        private void btnFecharComandaSemProduto_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        // The static opening mode is set before the confirmation, so it stays set
                        // even if the user answers no.
                        Mesa_View.modoAberturaComanda = ModoAberturaComandaEnumerator.ComandaSemProdutos.toInt();
                        if (principal.callMensagemYesNo("Deseja fechar esta comanda?"))
                        {
                            // The table movement is cancelled only for a sale already saved; an
                            // unsaved sale has nothing stored to cancel.
                            if (selObject.Ide.isNotEmpty())
                                Movimento_MesaBLL.cancelar(selObject.Movimento_Mesa);

                            MesaBLL.resetComandaAbertaSemProdutos(selMesa);
                            MesaBLL.limpaApelidoComanda(selMesa);
                            // After resetting the comanda flag and clearing its nickname, control
                            // returns to the table search.
                            principal.callMesaSearch(1);
                        }
                    }
                    catch (Exception ex)
                    {
                        principal.bResult.setExceptionMessage(ex);
                    }
        }

        private void btnAjudaOperador_Click(object sender, RoutedEventArgs e) => toggleAutoatendimento();

        private void btnAtivarAutoatendimento_Click(object sender, RoutedEventArgs e) => toggleAutoatendimento();

        /// <summary>
        /// Switches self-service mode on or off, but only when the gourmet settings are configured
        /// for self-service.
        /// </summary>
        public void toggleAutoatendimento()
        {
                    try
                    {
                        if (!Login.get.Gourmet.ModoGourmet.Equals(ModoGourmetEnumerator.AUTO_ATENDIMENTO.toInt()))
                            throw new ExceptionFP("Modo autoatendimento não configurado");

                        if (Login.get.Gourmet.isModoAutoatendimento())
                        {
                            // Leaving self-service needs a validated user: callExigeSenhaUser
                            // throws on refusal, which skips the deactivation and the button
                            // restore below.
                            callExigeSenhaUser(Tela.PermiteDesativarAutoatendimento, false);
                            configAutoatendimento(false);
                            // Null-conditional because no item view may be open.
                            selectedItemUI?.forceShowButtonsParaAutoatendimento();
                        }
                        else
                            configAutoatendimento(true);
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex);
                    }
        }

        private void btnVoltarRecebimentoAutoatendimento_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        callVoltar();
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex);
                    }
        }

        private void btnVoltarClassificacao_Click(object sender, RoutedEventArgs e) => callVoltarInicioClassificacao();

        private void btnFecharSelectedItem_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        selectedItemUI.callClose();
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex);
                    }
        }

        private void btnCancelarPedido_Click(object sender, RoutedEventArgs e)
        {
                    try
                    {
                        // The confirmation is queued at ContextIdle so it runs once the dispatcher
                        // is idle. The surrounding try covers only the queuing, and the dialog and
                        // callNovoPedido run later, outside it.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                       new Action(() =>
                       {
                           bool verificacao = CommonVr.mensagemPdv(principal, "Cancelar pedido", "Tem certeza que deseja cancelar o pedido?", MessageBoxImage.None);
                           if (verificacao)
                               callNovoPedido();
                       }));
                    }
                    catch (Exception ex)
                    {
                        principal.setResult(ex);
                    }
        }

        private void btnConfirmarChamadaGarcom_Click(object sender, RoutedEventArgs e) => confirmaChamadaGarcom();

        /// <summary>
        /// Marks the waiter call for this table as answered and hides its button; if the
        /// transaction throws, the button stays visible.
        /// </summary>
        private void confirmaChamadaGarcom()
        {
                    try
                    {
                        GarcomNotificacaoBLL.confirmarChamadaTransaction(selMesa);
                        System.Windows.MessageBox.Show("Chamado marcado como atendido");
                        btnConfirmarChamadaGarcom.Visibility = Visibility.Collapsed;
                    }
                    catch (Exception erro)
                    {
                        principal.setResult(erro);
                    }
        }

        /// <summary>
        /// Shows a modal credential dialog for the given screen permission and throws when it does
        /// not validate, so callers continue only after approval.
        /// </summary>
        public void callExigeSenhaUser(Tela telaPermissao, bool validaPermissaoNegativa = false)
        {
            Venda_RapidaUI_ExigeSenhaUser login = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, TipoPermissionEnumerator.Permitir, validaPermissaoNegativa);
            login.ShowDialog();

            if (!login.blnValidado)
                throw new ExceptionFP("Este usuário não pode executar essa função.");
        }

        /// <summary>
        /// Clears the split-table flag on each item of the sale.
        /// </summary>
        public void RecarregarItemAposDesmembrarMesa()
        {
            foreach (var item in lstMovProd)
                item.isDesmembrarMesa = false;
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element and returns the nearest ancestor of
        /// type T, excluding the element itself, or null at the root. For example, a click on a
        /// text inside a Tile returns that Tile.
        /// </summary>
        T LocalizarCliqueNoTile<T>(DependencyObject child)
        where T : DependencyObject
        {                      
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return LocalizarCliqueNoTile<T>(parentObject);
            }
        }
    }
}

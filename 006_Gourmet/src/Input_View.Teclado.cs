/*
 * Handles key releases for the Input_View input panel and builds its on-screen keypads.
 * UserControl_KeyUp reads the current Tipo and routes by key. F2 confirms. Return or F13 runs the
 * confirmation, validation or permission step for that mode. The plus keys feed the client credit
 * field, F9 calls searchEnderecoByCep in client-editing modes, and Escape calls callVoltar.
 * criaTeclados creates the login keypad and lays out four numeric keyboards and two alphabetic
 * ones. The numeric pads' OK key sends F13, which KeyUp treats the same as Return. An ExceptionFP
 * raised along the way goes to principal.setResult, and any other exception is shown in a message
 * box.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using MibeVio;
using System.Windows.Threading;
using DevExpress.Xpf.LayoutControl;
using System.Collections.ObjectModel;
using BLL;
using MibeVio.Comercial.SaidaUIs;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using ConstantManager;
using Entity;
using DevExpress.Xpf.Editors;
using WpfKb.Controls;
using WpfKb.LogicalKeys;
using DevExpress.Mvvm.Native;
using Util;
using DevExpress.Data.Filtering;
using MibeVio.Comercial;
using Enumerators = Util.Enumerators;

namespace Gourmet
{
    public partial class Input_View : UserControl
    {
        /// <summary>
        /// Key handling runs on key up, so each branch acts once per physical key release and never
        /// on auto-repeat.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // While the login keypad's spin editor reports a validation error, every key
                // release is ignored, including Escape. The user must correct the value before the
                // panel reacts again.
                if (TecladoLogin.spinEdit.HasValidationError) return;

                // F2 confirms only while layDescAcresc is collapsed. When that layout is visible,
                // F2 matches no later branch either, so it does nothing.
                if (e.Key.Equals(Key.F2) && layDescAcresc.Visibility.Equals(Visibility.Collapsed))
                {
                    callConfirmar();
                }
                else if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return))
                {
                    // Return and F13 share this switch. Each group of modes picks its own
                    // completion path, and a Tipo not named in any case leaves the switch without
                    // doing anything.
                    switch (Tipo)
                    {
                        case TIPO_INPUT.INFORMA_QTDE_PRODUTO:
                        case TIPO_INPUT.RECEBIMENTO_VALOR:
                        case TIPO_INPUT.INFORMA_PESO_BALANCA:
                        case TIPO_INPUT.INFORMA_QTDE_ADICIONAL:
                        case TIPO_INPUT.INFORMA_VALOR_PRODUTO:
                        case TIPO_INPUT.ENTRADA_CAIXA:
                        case TIPO_INPUT.RETIRADA_CAIXA:
                        case TIPO_INPUT.INFORMA_QTDE_REPETIR_PRODUTO:
                        case TIPO_INPUT.INFORMA_PESO_BALANCA_REPETIR_PRODUTO:
                        case TIPO_INPUT.GERAR_CREDITO_CLIENTE:
                        case TIPO_INPUT.InformaQtdeAlterarProduto:
                        case TIPO_INPUT.InformaPesoAlterarProduto:
                            // Quantity, weight and value modes confirm only when the spin editor
                            // shows text. An empty display leaves the panel open. validQtde runs
                            // before confirmAndCloseInput, so if it throws an ExceptionFP the
                            // panel stays open and the catch below passes the error to
                            // principal.setResult.
                            if (!TecladoLogin.spinEdit.DisplayText.Equals(string.Empty) && !TecladoLogin.spinEdit.HasValidationError)
                            {
                                validQtde();
                                principal.confirmAndCloseInput(true, false);
                            }
                            break;
                        case TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA:
                        case TIPO_INPUT.INFORMA_OBS_ADICIONAL:
                        case TIPO_INPUT.INFORMA_OBS_ITEM_KIT:
                        case TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA_PARA_MOVER_ITENS_JUNTAR_MESAS:
                        case TIPO_INPUT.INFORMA_NUMERO_MESA_PARA_MESCLAR:
                        case TIPO_INPUT.JUSTIFICAR_CANCELAMENTO_NFCE:
                        case TIPO_INPUT.INFORMA_OBS_MOVIMENTO:
                        case TIPO_INPUT.INFORMA_VALOR_FRETE:
                        case TIPO_INPUT.INFORMA_OBS_PEDIDO:
                        case TIPO_INPUT.INFORMA_OBS_PEDIDO_EM_ESPERA:
                        case TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_FECHAR:
                        case TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_RETORNAR_INICIO:
                        case TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_BUSCAR_VENDA:
                        case TIPO_INPUT.SOLICITA_VALOR_DELIVERY:
                            // Table number, observation, freight and delivery-value modes close
                            // straight away with no check in this method.
                            principal.confirmAndCloseInput(true, false);
                            break;
                        //Enter ou F13
                        case TIPO_INPUT.LOGIN:
                        case TIPO_INPUT.CANCELAMENTO_RECEBIMENTO:
                        case TIPO_INPUT.CANCELAMENTO_TODOS_RECEBIMENTOS:
                        case TIPO_INPUT.CANCELAMENTO_COMISSAO_MOVIMENTO:
                        case TIPO_INPUT.CANCELAMENTO_COMISSAO_ITEM:
                            // Login and cancellation modes go through password validation.
                            // validSenhaAndClose decides whether the panel closes, so Enter does
                            // not call confirmAndCloseInput directly here.
                            validSenhaAndClose();
                            break;
                        //Enter ou F13
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_RECEBIMENTO:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_TODOS_RECEBIMENTOS:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_MOVIMENTO:
                        case TIPO_INPUT.LIBERA_FECHAMENTO_MESA_NAO_EFETIVADA:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_ULTIMO_ITEM:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_QUALQUER_ITEM:
                        case TIPO_INPUT.LIBERA_HABILITAR_PRODUTO_COUVERT:
                        case TIPO_INPUT.LIBERA_DESABILITAR_PRODUTO_COUVERT:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_ITEM:
                        case TIPO_INPUT.LIBERA_JUNTAR_MESAS:
                        case TIPO_INPUT.LIBERA_MESA_EM_CONFERENCIA:
                        case TIPO_INPUT.LIBERA_MESA_ASSOCIADA_EM_CONFERENCIA:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA_ASSOCIADA:
                        case TIPO_INPUT.LIBERA_MOVER_ITENS:
                        case TIPO_INPUT.LIBERA_ALTERAR_QTDE_ITEM:
                        case TIPO_INPUT.LIBERA_REIMPRIMIR_ITEM:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_TAXA_DELIVERY:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY:
                        case TIPO_INPUT.LIBERA_ENTRADA_CAIXA:
                        case TIPO_INPUT.LIBERA_RETIRADA_CAIXA:
                        case TIPO_INPUT.LIBERA_RETIRADA_CAIXA_COM_CONTA:
                        case TIPO_INPUT.LIBERA_ABRIR_GAVETA:
                        case TIPO_INPUT.LIBERA_RESUMO_CAIXA:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_NFCE:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_CFE:
                        case TIPO_INPUT.LIBERA_GERAR_CREDITO_CLIENTE:
                        case TIPO_INPUT.LIBERA_CONSULTAR_MOVIMENTOS:
                        case TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO:
                        case TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY_TELA_GERENCIAR_DELIVERY:
                        case TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO:
                        case TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_AO_BUSCAR_VENDA:
                        case TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_LANCAMENTO:
                        case TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_INICIO:
                        case TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_MESA:
                        case TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_PEDIDOS_ESPERA:
                        case TIPO_INPUT.LIBERA_ABRIR_MESA:
                        case TIPO_INPUT.LIBERA_ABRIR_MESA_SEARCH_COMANDA:
                        case TIPO_INPUT.LIBERA_ABRIR_PEDIDO:
                        case TIPO_INPUT.LIBERA_PERMISSAO_RESERVAR_MESA:
                        case TIPO_INPUT.LIBERA_PERMISSAO_FINALIZAR_RESERVA_MESA:
                        case TIPO_INPUT.LIBERA_PERMISSAO_EDITAR_RESERVA_MESA:
                        case TIPO_INPUT.LIBERA_ACESSAR_PEDIDO_EM_ESPERA:
                        case TIPO_INPUT.LIBERA_MOVER_PEDIDO_BALCAO_PARA_MESA:
                        case TIPO_INPUT.LIBERA_CANCELAR_TRANSITO_DELIVERY:
                        case TIPO_INPUT.CADASTRAR_AREA_ENTREGA:
                        case TIPO_INPUT.BuscarMovimentoComEncomenda:
                        case TIPO_INPUT.BuscaProduto:
                        case TIPO_INPUT.LiberaFechamentoMesaNaoEfetivadaCancelaItem:
                        case TIPO_INPUT.LiberarReimprimirMesa:
                        case TIPO_INPUT.LiberaAbrirComandaVazia:
                        case TIPO_INPUT.LiberaLancaPrimeiroItem:
                            // Authorisation modes pass the login keypad's spin editor and password
                            // box to checkPermissao. GERAR_TEF below passes its own TEF pair to
                            // the same method.
                            checkPermissao(TecladoLogin.spinEdit, TecladoLogin.txtPassword);
                            break;
                        case TIPO_INPUT.INFORMA_QTDE_PESSOAS:
                        case TIPO_INPUT.INFORMA_QTDE_PESSOAS_PARA_RECEBIMENTO:
                        case TIPO_INPUT.INFORMA_QTDE_PESSOAS_PARA_MOVER_ITENS:
                            // People-count modes are confirmed through validPessoasNaMesa, which
                            // owns both the validation and the closing.
                            validPessoasNaMesa();
                            break;
                        case TIPO_INPUT.SEARCH_PRODUTO:
                        case TIPO_INPUT.SEARCH_PRODUTO_COUVERT:
                        case TIPO_INPUT.SEARCH_CLIENTE:
                        case TIPO_INPUT.SEARCH_FORNECEDOR:
                        case TIPO_INPUT.SEARCH_PLANO_CONTAS:
                        case TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY:
                        case TIPO_INPUT.SEARCH_CLIENTE_GERAR_CREDITO:
                            // Search modes treat Enter as picking the row currently selected in
                            // the result grid.
                            selectedRowDataGrid();
                            break;
                        case TIPO_INPUT.APLICA_DESCONTO_ITEM:
                        case TIPO_INPUT.APLICA_DESC_ACRESC_MOVIMENTO:
                            // Item discount and movement discount/surcharge both go through
                            // aplicaDescAcresc; Enter here is separate from the F2 path, which is
                            // blocked while layDescAcresc is visible.
                            aplicaDescAcresc();
                            break;
                        case TIPO_INPUT.PAGAMENTO_CREDITO_CLIENTE:
                            // Return is forwarded to the credit field's shortcut handler before
                            // the panel closes, so that handler sees the key and acts on it first.
                            credClienteUI.atalhosTxtValorCredito(Key.Return);
                            principal.confirmAndCloseInput(true, false);
                            break;
                        case TIPO_INPUT.GERAR_TEF:
                            // TEF uses its own spin editor and password box instead of the login
                            // keypad's.
                            checkPermissao(spinEditTEF, txtPasswordTEF);
                            break;
                        case TIPO_INPUT.INFORMA_VALOR_RETIRADA_COM_CONTA:
                            confirmValorRetiradaComConta();
                            break;
                        case TIPO_INPUT.INFORMA_DESCRICAO_RETIRADA_COM_CONTA:
                            confirmDescricaoRetiradaComConta();
                            break;
                        case TIPO_INPUT.INFORMA_OBSERVACAO_PARA_RESERVA_MESA:
                            confirmObsReservaMesa();
                            break;
                        case TIPO_INPUT.LiberarVenda:
                            aplicaLiberarVenda();
                            break;
                        case TIPO_INPUT.LoginWithCodigoAndNome:
                            // Login by code and name looks up the employee from the spin editor
                            // and then checks the password box.
                            getFuncionarioAndValidLogin(TecladoLogin.spinEdit, TecladoLogin.txtPassword);
                            break;
                        case TIPO_INPUT.InformaGarcom:
                            // The waiter is chosen from the number typed in the login keypad's
                            // spin editor.
                            selecionaGarcom(TecladoLogin.spinEdit);
                            break;
                        case TIPO_INPUT.CancelarKit:
                            // For CancelarKit, Enter is recorded as the answer Nao before closing,
                            // so confirming here means "no".
                            simNaoInformado = Enumerators.SimNao.Nao;
                            principal.confirmAndCloseInput(true, false);
                            break;
                        case TIPO_INPUT.LiberarMenuAdministrativoTef:
                            // The administrative TEF menu is opened through
                            // callMenuAdministrativoTef instead of closing the panel.
                            callMenuAdministrativoTef();
                            break;
                        case TIPO_INPUT.LiberaFormaPagamentoCliente:
                            principal.confirmAndCloseInput(true, false);
                            break;
                    }
                }
                else if (e.Key.Equals(Key.OemPlus) || e.Key.Equals(Key.Add))
                {
                    // Plus and numeric-pad Add reach only the client credit mode. The actual key
                    // is forwarded so the handler can tell the two apart. Every other mode ignores
                    // them.
                    switch (Tipo)
                    {
                        case TIPO_INPUT.PAGAMENTO_CREDITO_CLIENTE:
                            credClienteUI.atalhosTxtValorCredito(e.Key);
                            break;
                    }
                }
                else if (e.Key.Equals(Key.F9) && (Tipo.Equals(TIPO_INPUT.SEARCH_CLIENTE) || Tipo.Equals(TIPO_INPUT.EDITAR_CLI_FOR)
                    || Tipo.Equals(TIPO_INPUT.EDITAR_CLI_FOR_TO_DELIVERY) || Tipo.Equals(TIPO_INPUT.EDITAR_CLI_FOR_GERAR_CREDITO)))
                    searchEnderecoByCep();
                else if (e.Key.Equals(Key.Escape))
                    callVoltar();
            }
            catch (ExceptionFP ex)
            {
                // Errors of type ExceptionFP are handed back to principal as the input result
                // instead of being displayed here.
                principal.setResult(ex);
            }
            catch (Exception ex)
            {
                // Any other exception is reported in a message box built from getExceptionMessage,
                // and the panel stays as it was.
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Both flags apply to every numeric pad built here. TecladoLogin is replaced on each call,
        /// and layOnlyNumbers is cleared first so the previous instance is not left alongside the
        /// new one.
        /// </summary>
        private void criaTeclados(bool incluiVirgula, bool incluiMais)
        {
            TecladoLogin = new InputView.TecladoLoginUI(incluiVirgula,
                incluiMais);
            layOnlyNumbers.Children.Clear();
            layOnlyNumbers.Children.Add(TecladoLogin);
            // The reserve, discount/surcharge, client credit and TEF keyboards all receive the
            // same layout and the same optional keys as the login keypad.
            criaTecladoOnlyNumbers(KeyboardReserva, incluiVirgula, incluiMais);
            criaTecladoOnlyNumbers(KeyboardDescAcresc, incluiVirgula, incluiMais);
            criaTecladoOnlyNumbers(KeyboardCreditoCliente, incluiVirgula, incluiMais);
            criaTecladoOnlyNumbers(KeyboardTEF, incluiVirgula, incluiMais);
            // The two alphabetic keyboards are built by Extensions and do not depend on
            // incluiVirgula or incluiMais.
            Extensions.criaTecladoAlpha(KeyboardAlpha);
            Extensions.criaTecladoAlpha(KeyboardAlphaSearch);
        }

        /// <summary>
        /// Builds a calculator-style pad with three columns. Rows 0 to 2 hold 7-8-9, 4-5-6 and
        /// 1-2-3. Row 3 holds Del (Backspace), 0 and OK (F13). An optional row 4 is added when the
        /// flags ask for it, so the pad has between 12 and 14 keys.
        /// </summary>
        private void criaTecladoOnlyNumbers(UniformOnScreenKeyboard keyboard, bool incluiVirgula, bool incluiMais)
        {
            ObservableCollection<OnScreenKey> items = new ObservableCollection<OnScreenKey>
            {
                new OnScreenKey
                {
                    // GridRow and GridColumn place each key in the keyboard's grid. For example,
                    // "5" sits at row 1, column 1, the centre cell, and "OK" sits at row 3, column
                    // 2, the bottom right of the base pad.
                    GridRow = 0,
                    GridColumn = 0,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_7, "7")
                },
                new OnScreenKey
                {
                    GridRow = 0,
                    GridColumn = 1,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_8, "8")
                },
                new OnScreenKey
                {
                    GridRow = 0,
                    GridColumn = 2,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_9, "9")
                },
                new OnScreenKey
                {
                    GridRow = 1,
                    GridColumn = 0,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_4, "4")
                },
                new OnScreenKey
                {
                    GridRow = 1,
                    GridColumn = 1,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_5, "5")
                },
                new OnScreenKey
                {
                    GridRow = 1,
                    GridColumn = 2,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_6, "6")
                },
                new OnScreenKey
                {
                    GridRow = 2,
                    GridColumn = 0,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_1, "1")
                },
                new OnScreenKey
                {
                    GridRow = 2,
                    GridColumn = 1,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_2, "2")
                },
                new OnScreenKey
                {
                    GridRow = 2,
                    GridColumn = 2,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_3, "3")
                },
                new OnScreenKey
                {
                    GridRow = 3,
                    GridColumn = 0,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.BACK, "Del")
                },
                new OnScreenKey
                {
                    GridRow = 3,
                    GridColumn = 1,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_0, "0")
                },
                new OnScreenKey
                {
                    GridRow = 3,
                    GridColumn = 2,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.F13, "OK")
                },
            };

            // The comma goes in the left cell of row 4, under Del.
            if (incluiVirgula)
                items.Add(new OnScreenKey
                {
                    GridRow = 4,
                    GridColumn = 0,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.OEM_COMMA, ",")
                });

            // The plus goes in the right cell of row 4, under OK. With both flags set, row 4 has
            // the comma on the left, the plus on the right and an empty middle. With one flag set,
            // only that key appears.
            if (incluiMais)
                items.Add(new OnScreenKey
                {
                    GridRow = 4,
                    GridColumn = 2,
                    Key = new VirtualKey(WindowsInput.VirtualKeyCode.ADD, "+")
                });

            // Assigning a new collection replaces the keyboard's whole key set, so calling this
            // again rebuilds the pad rather than adding to it.
            keyboard.Keys = items;
        }
    }
}

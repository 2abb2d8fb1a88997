/*
 * Drives the quick-sale screen of the Gourmet module: it reads the barcode field, adds products,
 * opens tables and sets sellers, cancels sales, and moves delivery orders through their statuses.
 * Most methods act on shared fields of the partial class (selObject, selProduto, selMesa,
 * selCliente, listPedidosSelecionadosForDelivery, statusChange, comportamentoTela) and then
 * refresh the screen with fillItens and fillValorTotalVenda. Errors are mostly caught and shown
 * through principal.setResult, though a few public methods pass them on to the caller. After each
 * barcode read, setTxtBarCode queues focus handling on the dispatcher, so it runs after the
 * current work. Delivery status changes for more than one order need a confirm step:
 * configToChangeStatus stores the pending status, and btnConfirmarSendToStatus_Click applies it.
 */
using BLL;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.CRM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Configs.Gourmet_Config;
using static Entity.Delivery;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Enumerators;

namespace Gourmet
{
    /// <summary>
    /// Interaction logic for VendaRapidaUI.xaml
    /// </summary>
    public partial class Venda_RapidaUI : UserControl
    {
        /// <summary>
        /// Recomputes the selected item after a discount, saves it, and refreshes the screen.
        /// Nothing is saved while a table split (desmembramentoMesaAtivo) is active; the split flow
        /// keeps its changes in memory until it saves them.
        /// </summary>
        public void aplicaDescontoItem()
        {
            try
            {
                recalculaComissaoItemSelecionado();

                if (!desmembramentoMesaAtivo)
                {
                    // When the sale has a freight value, the whole Movimento is saved through
                    // MovimentoBLL.save. Otherwise only the selected item goes through the lighter
                    // saveLightTransaction.
                    if (selObject.Valor_Frete.isGreaterThanZero())
                        MovimentoBLL.save(selObject);
                    else
                        MovimentoBLL.saveLightTransaction(selObject, selMov_Prod);
                }

                // Any employee release granted for the discount is cleared after the save, so the
                // next discount needs a new authorization.
                MovimentoBLL.resetFuncionarioLiberacao(selObject);
                principal.setIconsFooter(selObject);
                fillItens();
                fillValorTotalVenda();
                callCloseSelectedItem();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the item's commission to zero before calcularTotais recomputes the totals of
        /// selMov_Prod inside selObject. The commission is therefore rebuilt from the discounted
        /// values and not carried over.
        /// </summary>
        public void recalculaComissaoItemSelecionado()
        {
            selMov_Prod.Comissao = 0;
            new Movimento_ProdutoBLL().calcularTotais(selObject, selMov_Prod, true);
        }

        /// <summary>
        /// Applies promotion rules to the given Movimento, or to the current sale (selObject) when
        /// none is passed. The item list and total are then redrawn from selObject either way.
        /// </summary>
        public void calcPromocao(Movimento mov = null)
        {
            if (mov == null)
                ProdutoPromocaoBLL.calcPromocaoMovimento(selObject);
            else
                ProdutoPromocaoBLL.calcPromocaoMovimento(mov);

            fillItens();
            fillValorTotalVenda();
        }

        /// <summary>
        /// Reads one barcode entry and chooses an action from its shape. A leading "-" sets the
        /// seller, a leading "+" opens a table or comanda, a leading "*" looks up a product by
        /// code, and a 13-digit code starting with "2" is a scale label when the scale is enabled.
        /// Anything else is a plain product code. Exceptions are shown on screen, and the finally
        /// block always resets the barcode field.
        /// </summary>
        public void searchByBarCode(String barcode)
        {
            // Becomes true only when no product matches and a search is opened. setTxtBarCode then
            // receives it as bypassClearQtde, so the quantity already typed is kept for the
            // search.
            var clearQtde = false;
            try
            {
                principal.runTimer();
                focarQtd = false;

                char[] obs = { '-', '+' };

                var vendedor = new Funcionario();
                selProduto = new Produto();

                principal.clearResult();

                if (barcode.isNotEmpty())
                {
                    var newBarCode = barcode.Substring(1);
                    // The star is removed before the "-" and "+" checks, so "*-12" is still read
                    // as seller 12. The "*" branch below tests the raw barcode.
                    var barCodeSReplace = barcode.Replace("*", String.Empty);

                    // No path continues without a default price table; even a seller or table code
                    // is rejected first.
                    if (selTabela.Ide.isEmpty()) throw new ExceptionFP("É necessário configurar uma tabela de preço padrão");

                    if (barCodeSReplace.StartsWith("-")) //Registrando o lançamento do Vendedor na venda
                    {
                        // A client with a mandatory seller cannot have the seller changed by
                        // barcode.
                        if (!selCliente.Vendedor_Obrigatorio.Ide.Equals(Guid.Empty))
                            throw new ExceptionFP("Cliente atual exige utilização do vendedor obrigatório");

                        classifcMercView.txtBarCode.Text = barCodeSReplace;
                        int codigoVendedor;
                        // For "-12" the digits after the sign give seller code 12. Text that is
                        // not a number, such as "-ab", falls through to the same "not found" error
                        // as an unknown code.
                        bool valida = int.TryParse(barCodeSReplace.Substring(1), out codigoVendedor);

                        if (valida)
                        {
                            selVendedor = FuncionarioBLL.get(codigoVendedor);

                            if (selVendedor.Inativo)
                            {
                                selVendedor = new Funcionario();
                                throw new ExceptionFP("Vendedor informado encontra-se inativo");
                            }
                            // A seller that is not found comes back with Codigo 0, not null. That
                            // is why the check is on the code value.
                            if (!selVendedor.Codigo.Equals(0))
                            {
                                fillVendedor();
                            }
                            else
                            {
                                throw new ExceptionFP("Vendedor informado não encontrado");
                            }
                        }
                        else
                        {
                            throw new ExceptionFP("Vendedor informado não encontrado");
                        }
                    }
                    else if (barCodeSReplace.StartsWith("+")) //Busca a Mesa no campo do codigo de barras
                    {
                        int codigoComanda;
                        // The whole text, sign included, is parsed: int.TryParse accepts a leading
                        // plus, so "+15" gives comanda 15.
                        bool valida = int.TryParse(barCodeSReplace, out codigoComanda);

                        if (valida)
                        {
                            selMesa = MesaBLL.getAndValidMesa(codigoComanda);
                            if (!selMesa.Ide.Equals(Guid.Empty))
                            {
                                // Leaving a saved order that is not yet effective and has no table
                                // needs the Fecha_Pedido_Nao_Efetivado_Gourmet permission. Without
                                // it, a user and password prompt is shown, and the table is not
                                // opened here.
                                if (selObject.Movimento_Mesa.Mesa.Ide.isEmpty()
                                && selObject.Ide.isNotEmpty()
                                && !selObject.Efetivado
                                && !PermissionValidatorBLL.valPermissaoBool(Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, TipoPermissionEnumerator.Permitir, Login.get.User))
                                    principal.callInputUserAndPassword("Limpar Pedido", Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_MESA, Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, TipoPermissionEnumerator.Permitir);
                                else
                                    abrirMesa();
                            }
                            else
                            {
                                throw new ExceptionFP("Comanda informada não encontrada");
                            }
                        }
                        else
                        {
                            throw new ExceptionFP("Comanda informada não encontrada");
                        }
                    }
                    //Registrando o lançamento do produto na venda
                    else if (barcode.StartsWith("*"))
                    {
                        String codigoProduto = barcode.Substring(1);
                        if (!String.IsNullOrEmpty(codigoProduto))
                        {
                            selProduto = ProdutoBLL.getAllCodigoForMovimento(codigoProduto);
                            if (String.IsNullOrEmpty(selProduto.Codigo))
                            {
                                throw new Exception("Produto " + barcode.Replace("*", "") + " não encontrado.");
                            }
                            else if (selProduto.Venda_Por_Preco)
                            {
                                callAddItem(selProduto);
                            }
                            else
                            {
                                classifcMercView.txtBarCode.EditValue = codigoProduto;
                                focarQtd = true;
                            }
                        }
                    }
                    else if (Login.get.Gourmet.BalancaUtiliza && barcode.Substring(0, 1).Equals("2") && barcode.Length.Equals(13))
                    {
                        var codigo = barcode.Substring(1, Login.get.Gourmet.BalancaDigitos);

                        // The round trip through an integer drops leading zeros, so "0012" becomes
                        // "12". A code of all zeros becomes "0" and is rejected below.
                        var codigoVar = codigo.toInt().ToString();

                        if (codigoVar.isNotEmpty() && codigoVar.All(i => i.Equals('0')))
                            throw new ExceptionFP("Código do produto da balança não pode ser 0.");

                        selProduto = ProdutoBLL.getAllCodigoForMovimento(codigoVar);
                        if (!selProduto.Exportar_Balanca)
                            throw new ExceptionFP("Produto não está configurado como exportar para balança.");

                        // With BalancaDigitos 4: inicio is 5 and fim is 13 - 5 - 1 = 7, so the
                        // field is the seven characters at positions 5 to 11.
                        var inicio = Login.get.Gourmet.BalancaDigitos + 1;
                        var fim = barcode.Length - inicio - 1;

                        if (!Login.get.Gourmet.BalancaEtiquetaTipoRetorno.Equals(Saida_Config.ETIQUETA_RETORNO.PESO.toInt()))
                        {
                            // The label holds a price. A comma is placed before the last two
                            // digits, so "0001250" becomes "00012,50", and the parsed value is
                            // rounded to 2 places away from zero. It is passed as the second
                            // argument of addItem, with 0 as the first.
                            var valor = barcode.Substring(inicio, fim).Insert(fim - 2, ",");

                            var retorno = decimal.Round(decimal.Parse(valor), 2, MidpointRounding.AwayFromZero);

                            addItem(0, retorno);
                        }
                        else
                        {
                            // The label holds a weight. The comma goes before the product's
                            // Qtde_Decimal digits, so "0001250" with 3 decimals becomes
                            // "0001,250", or 1.250. That value is rounded to the same number of
                            // decimals and used as the quantity.
                            var peso = barcode.Substring(inicio, fim).Insert(fim - selProduto.Qtde_Decimal, ",");

                            addItem(peso.toDecimal().getRound(selProduto.Qtde_Decimal, TipoArredondamento.ARREDONDAMENTO_AUTOMATICO));
                        }

                    }
                    else //Busca o produto pelo codigo na Tabela de Produto
                    {
                        selProduto = ProdutoBLL.getAllCodigoForMovimento(barcode);

                        // An unknown code opens the product search with the typed text, without
                        // raising an error.
                        if (selProduto.Codigo.isEmpty())
                        {
                            clearQtde = true;
                            callSearchProd(barcode);
                        }
                        else
                        {
                            // Supplies (Insumo) and couvert products cannot be sold by barcode.
                            // The field is cleared before the error is raised.
                            if (selProduto.Insumo)
                            {
                                setTxtBarCode(false, true, false, false);
                                throw new Exception("Não é permitido a venda de insumos!");
                            }
                            else if (selProduto.Produto_Couvert)
                            {
                                setTxtBarCode(false, true, false, false);
                                throw new Exception("Não é permitido a venda de produtos marcados como couvert!");
                            }

                            callAddItem(selProduto);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                principal.setResult(e);
            }
            finally
            {
                // This always runs, even after an error. clearField is false, so the field content
                // is only cleared on paths that already cleared it.
                setTxtBarCode(focarQtd, false, false, clearQtde);
            }
        }

        /// <summary>
        /// Opens the table in selMesa. If the current sale is linked to another table, MovimentoBLL
        /// first checks whether anything must be printed before leaving it.
        /// </summary>
        public void abrirMesa()
        {
            try
            {
                if (selObject.Movimento_Mesa.Mesa__Ide.isNotEmpty())
                    MovimentoBLL.verificaNecessidadeDeImpressaoAoSairDaMesa(selObject);

                // A table that is already open is loaded at once. Opening a new one passes when
                // valPermissaoNegativaBoolean on Nao_Permite_Abrir_Mesa returns true; otherwise a
                // user and password prompt is shown.
                if (!Movimento_MesaBLL.verificaMesaAberta(selMesa))
                {
                    if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Mesa, TipoPermissionEnumerator.Permitir))
                        configInicial(selMesa);
                    else
                        principal.callInputUserAndPassword("Abrir Mesa", Input_View.TIPO_INPUT.LIBERA_ABRIR_MESA_SEARCH_COMANDA, Tela.Nao_Permite_Abrir_Mesa, TipoPermissionEnumerator.Permitir, true);
                }
                else
                {
                    configInicial(selMesa);
                }
            }
            catch (Exception exc)
            {
                principal.setResult(exc.getExceptionMessage());
            }
        }

        /// <summary>
        /// Adds the selected product with the typed quantity. This happens only when comanda
        /// reading is enabled, the quantity is nonzero, and a product code is selected; otherwise
        /// nothing happens.
        /// </summary>
        public void addItemQtd(Decimal qtd)
        {
            try
            {
                if (Login.get.Gourmet.Habilita_Leitura_Comandas && !qtd.Equals(0) && !String.IsNullOrEmpty(selProduto.Codigo))
                {

                    // A quantity above 999999, or one the box flags as invalid, keeps focus on the
                    // quantity box (focarQtd true), and an error is shown.
                    if (classifcMercView.txtQtde.HasValidationError || classifcMercView.txtQtde.getDecimalValue() > 999999)
                    {
                        setTxtBarCode(true, true, false, false);
                        throw new ExceptionFP("Quantidade informada é inválida");
                    }
                    else
                    {
                        callAddItem(selProduto);
                        setTxtBarCode(false, true, false, false);
                    }
                }
            }
            catch (Exception e)
            {
                principal.setResult(e.getExceptionMessage());
            }
        }

        /// <summary>
        /// Puts focus back where the screen's current state expects it. The work is queued with
        /// BeginInvoke, so it runs after the caller returns, and at Background priority when
        /// runOnBackground is set. The checks go in order: pending orders list, then the extra
        /// options panel, then the barcode field when no item is open, and otherwise the items
        /// list.
        /// </summary>
        public void setTxtBarCode(Boolean focarQtd = false, Boolean clearField = true, Boolean runOnBackground = false, Boolean bypassClearQtde = false, Boolean useDispatcher = true)
        {
            try
            {
                principal.runTimer();

                DispatcherPriority priority = !runOnBackground ? DispatcherPriority.Normal : DispatcherPriority.Background;
                this.Dispatcher.BeginInvoke(priority, new Action(() =>
                {
                    if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA))
                    {
                        srvPedidos.Focus();
                    }
                    else if (layOutrasOpcoes.Visibility.Equals(Visibility.Visible))
                    {
                        callOpenOpcoes();
                    }
                    else if (laySelectedItem.Visibility.Equals(Visibility.Collapsed) && classifcMercView.txtBarCode.Visibility.Equals(Visibility.Visible))
                    {
                        
                        // The quantity is cleared unless bypassClearQtde asks to keep it, as after
                        // a failed product lookup.
                        if(bypassClearQtde == false)
                            classifcMercView.txtQtde.Clear();

                        if (!focarQtd)
                        {
                            if (clearField)
                                classifcMercView.txtBarCode.Clear();

                            classifcMercView.txtBarCode.Focus();

                        }
                        else
                        {
                            // When focus goes to the quantity box, clearField makes the box
                            // visible instead of clearing it.
                            if (clearField)
                                classifcMercView.txtQtde.Visibility = Visibility.Visible;

                            classifcMercView.txtQtde.Focus();
                        }
                    }
                    else
                    {
                        srvItens.Focus();
                    }


                }));
            }
            catch
            {
                throw;
            }


        }

        public void setColorForSangria()
        {
            // The style key for the start button comes from the cash register logic, so the button
            // can show a cash-withdrawal (sangria) state.
            btnInicio.Style = FindResource(Financeiro_CaixaBLL.getStyleButtonGourmetForSangria()) as Style;
        }

        private void VendaRapidaUI_MouseMove(object sender, MouseEventArgs e)
        {
            principal.runTimer();
        }

        /// <summary>
        /// Picks the Movimento to cancel from the screen that started the cancellation: the current
        /// sale, or the one selected in the sales search view. Any other origin falls back to a new
        /// Movimento, which must still pass the Ide check below.
        /// </summary>
        private Movimento setaMovimentoPelaOrigem()
        {
            Movimento mov;

            switch (origem)
            {
                case ORIGEM_CANCELAMENTO_NFCE.GOURMET:
                    mov = this.selObject;
                    break;
                case ORIGEM_CANCELAMENTO_NFCE.BUSCAR_VENDAS:
                    mov = principal.mesaView.buscaVendaUI.selObject;
                    break;
                default:
                    mov = new Movimento();
                    break;
            }

            if (mov.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Não foi poissível selecionar o movimento");

            return mov;
        }

        #region desefetivarMovimento(Entity.Movimento movimento)
        /// <summary>
        /// metodo para desefetivar movimento na sala gourmet.
        /// </summary>
        /// <param name="movimento">movimento parametro para o metodo.</param>
        public void desefetivarMovimento(Movimento movimento)
        {
            // When a cancellation reason is mandatory, the reason screen takes over the flow.
            // Otherwise cancelaMovimento runs at once.
            if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir))
                new InputView.MotivoCancelamentoSearchUI(principal, MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAR_NOTA.toInt(), movimento);
            else
                cancelaMovimento(movimento);
        }
        #endregion

        /// <summary>
        /// The employee argument is not used. The Movimento comes from setaMovimentoPelaOrigem,
        /// which raises an error when it has no Ide.
        /// </summary>
        public void desefetivarMovimento(Funcionario f)
        {
            Movimento mov = setaMovimentoPelaOrigem();
            // The reason screen gets the Movimento directly for the Gourmet origin, and a one-item
            // list with a null single argument for other origins.
            if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir))
                if (origem.Equals(ORIGEM_CANCELAMENTO_NFCE.GOURMET))
                    new InputView.MotivoCancelamentoSearchUI(principal, MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAR_NOTA.toInt(), mov);
                else
                {
                    List<Movimento> listMov = new List<Movimento> { mov };
                    new InputView.MotivoCancelamentoSearchUI(principal, MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAR_NOTA.toInt(), null, listMov);
                }

            else
                cancelaMovimento(mov);
        }

        /// <summary>
        /// Checks that the sale is saved and the cash register is open before the reversal. Only
        /// then are the footer icons and the message updated, and the reversal receipt printed if
        /// ImprimirDesefetivacao is on.
        /// </summary>
        public void cancelaMovimento(Movimento mov)
        {
            validDesefetivarMovimento(mov);
            Financeiro_Caixa_MovBLL.validCaixaAberto();

            ProcessamentoModalUI.desefetivarSaidaTransaction(this, mov, Tela.Desefetivar_Saida);

            principal.setIconsFooter(mov);

            principal.bResult.Content = "Movimento desefetivado com sucesso.";

            if (Login.get.Gourmet.ImprimirDesefetivacao)
                TicketBLL.printTermica_Desefetivacao(mov);
        }

        private void validDesefetivarMovimento(Movimento m)
        {
            if (m.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Encontre ou grave uma operação antes");
        }

        /// <summary>
        /// Asks for a contact only when the client's SolicitaContatoSaida flag is set.
        /// </summary>
        private void verificaContatoAgregado()
        {
            if (selObject.Cli_For.SolicitaContatoSaida)
                callSearchClienteContato();
        }

        /// <summary>
        /// Shows the contact dialog modally and saves the chosen contact on the sale. Errors are
        /// raised again as a plain Exception that carries only the message.
        /// </summary>
        public void callClienteContato()
        {
            try
            {
                ClienteContatoUI clienteContatoView = new ClienteContatoUI(selObject);
                clienteContatoView.ShowDialog();
                selObject.PessoaContato = clienteContatoView.selClienteContato;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.getExceptionMessage());
            }
        }

        /// <summary>
        /// After the modal search, the chosen contact, possibly none, replaces PessoaContato, and
        /// the client panel is redrawn.
        /// </summary>
        public void callSearchClienteContato()
        {
            ClienteContatoSearchUI contatoSearchUI = new ClienteContatoSearchUI(selObject.Cli_For, selObject);
            contatoSearchUI.ShowDialog();

            selObject.PessoaContato = contatoSearchUI.clienteContato;

            fillCliente();
        }


        public void callCancelarTaxaDelivery(Funcionario funcionario)
        {
            // Cancels the delivery fee for the given employee, then redraws items and total, since
            // the fee affects both.
            DeliveryBLL.cancelaTaxaDeliveryTransaction(selObject, funcionario);

            fillItens();
            fillValorTotalVenda();
        }

        public void callCancelarDelivery(Funcionario f)
        {
            // selObject is passed by ref, so the cancel transaction may replace the current sale
            // object before the screen is redrawn.
            DeliveryBLL.cancelaDeliveryTransaction(ref selObject, f);

            fillItens();
            fillValorTotalVenda();

            callCloseTelasAuxiliares(false, false, false);
        }
        #region Comportamento Delivery

        private void btnSelecionarEntregador_Click(object sender, RoutedEventArgs e)
        {
            // An unsaved sale (empty Ide) starts the courier choice in "new order" mode; a saved
            // one uses the mode for an existing order.
            callInformarEntregador(selObject.Ide.isEmpty() ? MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_NOVO_PEDIDO : MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_PEDIDO);
        }

        private void btnPedidosDoEntregador_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The courier's orders are listed only when a courier is set on the selected table
                // entry; otherwise the click does nothing.
                if (selecionaMesaUI.mesaSelecionada.Funcionario.Ide.isNotEmpty())
                {
                    callLayGerenciarDelivery(TIPO_GERENCIAR.FORA_DO_MONITOR, selecionaMesaUI.mesaSelecionada.Funcionario);
                }
            }
            catch (Exception exc)
            {
                principal.setResult(exc.getExceptionMessage());
            }
        }

        private void btnConfirmarEntregador_Click(object sender, RoutedEventArgs e)
        {
            confirmarEntregador();
        }

        /// <summary>
        /// Starts turning the sale into a delivery after MovimentoBLL checks whether that is
        /// allowed. The default client must first be swapped for a real one. A client with notes
        /// shows the notes first, and any other client opens the registration screen in
        /// DEFINIR_DELIVERY mode, which continues the flow.
        /// </summary>
        private void callSetMovimentoAsDelivery()
        {
            try
            {
                Movimento_Delivery_StatusBLL.isValidIniciarDeliveryGourmet(selObject, desmembramentoMesaAtivo);

                if (selCliente.Ide.Equals(Login.get.Gourmet.ClientePadraoObj.Ide))
                {
                    principal.callInputSearchClienteToDelivery();

                }
                else
                {
                    if (selCliente.Obs.isNotEmpty())
                    {
                        principal.callInputObsParaCliente(true);
                    }
                    else
                    {
                        new InputView.CadastrarClienteUI(principal, this, InputView.CadastrarClienteUI.FINALIDADE.DEFINIR_DELIVERY, "", InputView.CadastrarClienteUI.USAR_COMO.NOME, "", false, selCliente, true);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void callImprimirConferencias()
        {
            principal.printConferenciaFromList(listPedidosSelecionadosForDelivery);
        }

        private void callSelectPedidosParaImpressaoConferencia()
        {
            try
            {
                principal.clearResult();

                callImprimirConferencias();
            }
            catch (Exception e)
            {
                principal.setResult(e);
            }
        }

        private void btnImprimirConferencia_Click(object sender, RoutedEventArgs e)
        {
            callSelectPedidosParaImpressaoConferencia();
        }

        /// <summary>
        /// Assigns the courier chosen in selecionaMesaUI to the selected delivery orders, or to the
        /// current sale when none are selected.
        /// </summary>
        private void confirmarEntregador() //Para associar para outros pedidos (deliverys) e não para a mesa
        {
            try
            {
                principal.clearResult();

                
                listPedidosSelecionadosForDelivery = (listPedidosSelecionadosForDelivery.Any()) ? listPedidosSelecionadosForDelivery : new List<Movimento> { selObject };

                if (!listPedidosSelecionadosForDelivery.Any()) return;

                // Management mode is the one set by the status buttons. In that mode the
                // management view is rebuilt afterwards; otherwise the in-progress list is
                // refreshed, or the helper panels are closed.
                bool comportamentoGerenciamento = selecionaMesaUI != null && selecionaMesaUI.modoSelecao.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO);

                DeliveryBLL.setEntregadorForPedidoTransaction(listPedidosSelecionadosForDelivery, selecionaMesaUI.mesaSelecionada.Funcionario, comportamentoGerenciamento, true, "", false);

                if (comportamentoGerenciamento)
                    callLayGerenciarDelivery(TIPO_GERENCIAR.MONITOR, new Funcionario());
                else if (comportamentoTela.Equals(COMPORTAMENTO_TELA.DELIVERYS_EM_ANDAMENTO))
                    updatePedidosDelivery();
                else
                    callCloseTelasAuxiliares(false, false, false);

            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Undoes "out for delivery" on the current sale by setting it back to ready for delivery,
        /// then closes the helper panels.
        /// </summary>
        public void callCancelTransitoDelivery()
        {
            DeliveryBLL.setNewDeliveryStatusTransaction(new List<Movimento> { selObject },
                                                        Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PRA_ENTREGA,
                                                        true);
            callCloseTelasAuxiliares(false, false, false);
        }

        /// <summary>
        /// Records the return of the selected deliveries, rebuilds the management view, and clears
        /// the selection. A saved sale is reloaded from the database so its status is current, and
        /// any pending status change is reset.
        /// </summary>
        private void callConfirmRetorno()
        {
            try
            {
                if (!listPedidosSelecionadosForDelivery.Any()) return;

                principal.callConfirmRetornoDelivery(listPedidosSelecionadosForDelivery, this);

                callLayGerenciarDelivery(TIPO_GERENCIAR.MONITOR, new Funcionario());

                listPedidosSelecionadosForDelivery.Clear();
                fillMovimento(selObject.Ide.isNotEmpty() ? MovimentoBLL.get(selObject.Ide) : new Movimento());
                configToChangeStatus(DELIVERY_CHANGE_STATUS.NONE);
            }
            catch (Exception e)
            {
                principal.setResult(e);
            }
        }

        /// <summary>
        /// Opens the selected delivery order in a new sale screen. An error is shown when no order
        /// is selected.
        /// </summary>
        private void btnEditarPedidoDelivery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();
                if (pedidoDelivery.Ide.isEmpty()) throw new ExceptionFP("Selecione um movimento.");
                principal.callVendaRapidaUI(pedidoDelivery.Ide, false, true);
            }
            catch (Exception exc)
            {
                principal.setResult(exc);
            }
        }

        /// <summary>
        /// Marks the current sale as a delivery, using the fee charging mode from the Gourmet
        /// settings and the amount typed. It then redraws the screen and opens payment. A courier
        /// prompt follows only if InformarEntregador is on and the sale is now a delivery.
        /// </summary>
        public void setMovimentoAsDelivery(Decimal inputValorSolicitado)
        {
            try
            {
                MovimentoBLL.setMovimentoAsDeliveryTransaction(selObject, (COBRANCA_TAXA_ENTREGA)Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega, inputValorSolicitado);

                fillItens();
                fillValorTotalVenda();

                callReceberVenda();

                if (Login.get.Gourmet.InformarEntregador && selObject.isDelivery())
                    callInformarEntregador(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_PEDIDO);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Replaces the delivery panel with a new PedidosAndDeliverysUI for the given mode, after
        /// hiding the other views. The title is "Gerenciar Delivery" in monitor mode; otherwise it
        /// is the courier's nickname, or an empty text when the nickname is null.
        /// </summary>
        public void callLayGerenciarDelivery(TIPO_GERENCIAR tipoTela, Funcionario entregador)
        {
            try
            {
                principal.clearResult();
                deliveryPedidos = new PedidosAndDeliverysUI(this, tipoTela, entregador);
                hideAllView();

                layDeliveryPedidos.Children.Clear();
                layDeliveryPedidos.Children.Add(deliveryPedidos);
                layDeliveryPedidos.Visibility = txtTituloPedidosEntregador.Visibility = Visibility.Visible;

                txtTituloPedidosEntregador.Text = tipoTela.Equals(TIPO_GERENCIAR.MONITOR) ? "Gerenciar Delivery" : entregador.Apelido ?? "";

                fillBotoes(tipoTela.Equals(TIPO_GERENCIAR.MONITOR) ? COMPORTAMENTO_BOTOES.GERENCIAR_DELIVERY : COMPORTAMENTO_BOTOES.ENTREGADOR_PEDIDOS);
            }
            catch (Exception exc)
            {
                principal.setResult(exc.getExceptionMessage());
            }
        }

        /// <summary>
        /// Does nothing when no orders are selected. Otherwise it sets them to ready for delivery,
        /// reloads the list, and clears the selection.
        /// </summary>
        private void callSendToProntoParaEntrega()
        {
            if (!listPedidosSelecionadosForDelivery.Any()) return;

            DeliveryBLL.setProntoPraEntregaTransaction(listPedidosSelecionadosForDelivery);
            deliveryPedidos.updateDeliverys();
            listPedidosSelecionadosForDelivery.Clear();

            fillValorTotalVenda();
        }

        private void btnSendToProntoParaEntrega_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();

                // Zero or one selected order is handled at once. With more, for example 3, the
                // screen switches to the "Pronto Para Entrega" confirm step.
                if (listPedidosSelecionadosForDelivery.Count.Equals(1) || listPedidosSelecionadosForDelivery.Count <= 1)
                    callSendToProntoParaEntrega();
                else
                    configToChangeStatus(DELIVERY_CHANGE_STATUS.PRONTO_PRA_ENTREGA);
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        private void btnSendToSaiuParaEntrega_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();

                if (!listPedidosSelecionadosForDelivery.Any()) return;

                // If any selected order is still in preparation, the
                // Gerar_Entrega_Pedidos_Em_Preparacao permission is checked.
                if (listPedidosSelecionadosForDelivery.Exists(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.EM_PREPARACAO.toInt())))
                    PermissionValidatorBLL.valPermissao(Tela.Gerar_Entrega_Pedidos_Em_Preparacao, TipoPermissionEnumerator.Permitir);

                // A courier must be chosen when any order has none or the couriers differ. When
                // all share the same courier, that courier is reused and confirmed without asking.
                if (listPedidosSelecionadosForDelivery.Exists(i => i.Delivery.Entregador__Ide.isEmpty()) || listPedidosSelecionadosForDelivery.Exists(i => i.Delivery.Entregador__Ide.isNotEquals(listPedidosSelecionadosForDelivery.First().Delivery.Entregador__Ide)))
                    callOpenSelecionarMesa(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO);
                else
                {
                    selecionaMesaUI.modoSelecao = MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO;
                    selecionaMesaUI.mesaSelecionada.Funcionario = listPedidosSelecionadosForDelivery.First().Delivery.Entregador;
                    confirmarEntregador();
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }

        }

        private void btnSendToBaixa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();

                // As with ready-for-delivery, one order or none is handled at once, and more go
                // through the "Dar Baixa" confirm step.
                if (listPedidosSelecionadosForDelivery.Count.Equals(1) || listPedidosSelecionadosForDelivery.Count <= 1)
                    callConfirmRetorno();
                else
                    configToChangeStatus(DELIVERY_CHANGE_STATUS.BAIXA);
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Stores the pending status in statusChange and swaps title and buttons to match. NONE
        /// returns to the normal management buttons.
        /// </summary>
        private void configToChangeStatus(DELIVERY_CHANGE_STATUS status)
        {
            hideAllButtons();

            statusChange = status;

            if (status.Equals(DELIVERY_CHANGE_STATUS.NONE))
            {
                txtTituloPedidosEntregador.Text = "Gerenciar Delivery";
                fillBotoes(COMPORTAMENTO_BOTOES.GERENCIAR_DELIVERY);
            }
            else
            {
                txtTituloPedidosEntregador.Text = status.Equals(DELIVERY_CHANGE_STATUS.PRONTO_PRA_ENTREGA) ? "Pronto Para Entrega" : "Dar Baixa";
                fillBotoes(COMPORTAMENTO_BOTOES.CHANGE_STATUS_DELIVERY);
            }

        }

        private void btnCancelarSendToStatus_Click(object sender, RoutedEventArgs e)
        {
            configToChangeStatus(DELIVERY_CHANGE_STATUS.NONE);
        }

        private void btnConfirmarSendToStatus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();

                // Applies the status stored by configToChangeStatus, then always returns to the
                // normal management view.
                if (statusChange.Equals(DELIVERY_CHANGE_STATUS.PRONTO_PRA_ENTREGA))
                    callSendToProntoParaEntrega();
                else
                    callConfirmRetorno();

                configToChangeStatus(DELIVERY_CHANGE_STATUS.NONE);
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }


        private void btnMonitorDelivery_Click(object sender, RoutedEventArgs e)
        {
            callMonitorDelivery();
        }

        private void callMonitorDelivery()
        {
            // A Gourmet setting decides whether deliveries are managed in the separate monitor or
            // in the panel on this screen.
            if (Login.get.Gourmet.ComportamentoGerenciarDelivery.Equals(COMPORTAMENTO_GERENCIAR_DELIVERY.VIA_MONITOR.toInt()))
                principal.callMonitorDelivery();
            else
                callLayGerenciarDelivery(TIPO_GERENCIAR.MONITOR, new Funcionario());
        }

        #endregion

        private void btnComanda_Click(object sender, EventArgs e)
        {
            try
            {
                // The tile's Content is expected to hold the Movimento, and that Movimento's table
                // is opened in a sale screen.
                Mesa mesa = ((Movimento)((Tile)sender).Content).Movimento_Mesa.Mesa;
                principal.callVendaRapidaUI(mesa);
            }
            catch (Exception exc)
            {
                principal.setResult(exc.getExceptionMessage());
            }
        }

        private void btnSelecionarComandas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.callInputSelecaoMesaParaMoverItens_JuntarMesas();
            }
            catch (Exception exc)
            {
                principal.setResult(exc.getExceptionMessage());
            }
        }

        /// <summary>
        /// Opens the pending orders list when the user has AcessarPedidosEmEsperaGourmet; otherwise
        /// a user and password prompt for that permission is shown.
        /// </summary>
        public void callPedidosEmEspera()
        {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.AcessarPedidosEmEsperaGourmet, TipoPermissionEnumerator.Permitir, Login.get.User))
                principal.callTelaPedidosEmEspera(selObject);
            else
                principal.callInputUserAndPassword("Acessar pedidos em espera", Input_View.TIPO_INPUT.LIBERA_ACESSAR_PEDIDO_EM_ESPERA, Tela.AcessarPedidosEmEsperaGourmet, TipoPermissionEnumerator.Permitir);
        }
    }
}

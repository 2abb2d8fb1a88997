/*
 * Event handlers and helpers for a quick-sale screen that sells to tables, comandas and orders:
 * splitting a table's bill, adjusting per-item split quantities from tile clicks, the bottom-bar
 * actions (receipts, closing, printing, moving items, loading items, delivery, new order), adding
 * products, assigning a client and applying discounts. The handlers share the form's state:
 * selObject as the current movement, movDesmembrado and linhasADesmembrar for the split in
 * progress, the running tot*MovDesmembrado totals, and recebUI, which is created lazily by
 * verifTelaRecebimentoIsLoaded and cleared by unloadRecebimento. Most handlers catch every
 * exception and pass it to principal.setResult. Many of them also re-arm the barcode field in a
 * finally block. Splitting needs the items loaded first, and any code that touches recebUI calls
 * verifTelaRecebimentoIsLoaded before it.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using Gourmet.InputView;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    public partial class Venda_RapidaUI
    {
        #region Desmembrar Mesa
        /// <summary>
        /// Throws ExceptionFP when the current movement cannot be split: a single product line with
        /// quantity 1, a movement with no table or comanda record (empty Guid), or items not yet
        /// loaded. The checks run in this order, so the first failing rule decides the message.
        /// </summary>
        private void validPreDesmembraMesa()
        {
            // Only the case of exactly one line with quantity 1 is blocked; one line with quantity
            // 2, or two lines with quantity 1 each, passes this check.
            if (selObject.Produtos.Count.Equals(1) && selObject.Produtos.FirstOrDefault().Qtde.Equals(1)) throw new ExceptionFP("É necessario ao menos 2 itens lançados para desmembrar uma mesa");
            if (selObject.Movimento_Mesa.Ide.Equals(new System.Guid())) throw new ExceptionFP("Não é possível desmembrar movimentos não relacionados a uma mesa/comanda");
            // Items_Carregados is set to true by btnCarregarItens_Click before the items are
            // loaded.
            if (!selObject.Items_Carregados) throw new ExceptionFP("É necessário carregar os itens antes de desmembrar uma mesa");
        }
        private void btnCancDesmembrMesa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();
                // The split is cancelled first so that the buttons and totals below are rebuilt
                // for the unsplit movement.
                cancelaDesmembramentoMesa();
                // An empty Ide means the movement has never been saved, so the button layout for a
                // table without items is used instead of the one for an open table.
                if (selObject.Ide.Equals(new System.Guid())) fillBotoes(COMPORTAMENTO_BOTOES.MESA_SEM_ITENS);
                else fillBotoesParaMesaAberta();
                fillValorTotalVenda();
                RecarregarItemAposDesmembrarMesa();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                // Runs on success and on failure alike, so the barcode field is set the same way
                // whether or not cancelling threw.
                setTxtBarCode(false, true, false, false, true);
            }
            #endregion
        }
        private void btnConfDesmembrMesa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                principal.clearResult();
                // If this validation throws, the split is not confirmed and the handler goes
                // straight to the catch.
                validCallAbaterItens();
                // Both movements are passed by ref, so the BLL call can replace the references
                // held in selObject and movDesmembrado. linhasADesmembrar holds the Ide of each
                // product line picked for the split.
                MovimentoBLL.confirmaDesmembramentoMesa(ref selObject, ref movDesmembrado, linhasADesmembrar);
                RecarregarItemAposDesmembrarMesa();
                // The closing flow starts only after the confirmed split has been reloaded on
                // screen.
                callFechamentoMesa();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                setTxtBarCode(false, true, false, false, true);
            }
            #endregion
        }
        #endregion

        #region Lançar kit
        /// <summary>
        /// Handles clicks on product tiles. A click on the tile's + or − button changes how much of
        /// that line goes into the split and updates the running split totals. Any other click on
        /// the tile opens or closes the item for editing.
        /// </summary>
        private void btnMov_Prod_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DevExpress.Xpf.LayoutControl.Tile tile = null;

                // The tile stays null when the original source is not a DependencyObject.
                System.Windows.DependencyObject dependencyObject = e.OriginalSource as System.Windows.DependencyObject;

                if (dependencyObject != null)
                    tile = LocalizarCliqueNoTile<DevExpress.Xpf.LayoutControl.Tile>(dependencyObject);

                // Clicks on the inner + and − buttons arrive with the Button itself as
                // OriginalSource. Clicks anywhere else on the tile fall to the else branch.
                Button btn = e.OriginalSource as Button;

                if (btn != null)
                {
                    Movimento_Produto movimento_Produto = tile.DataContext as Movimento_Produto;
                    // Marking the routed event handled stops it from bubbling further up the WPF
                    // tree after the quantity change.
                    e.Handled = true;

                    if (btn.Name.Equals("btnRemQtd"))
                    {
                        if (movimento_Produto.qtdeDesmembrado.isNotEquals(0))
                        {
                            // Removes one unit, or the remaining fraction when less than one unit
                            // is marked. With 0.5 marked, 0.5 − 1 is negative, so 0.5 is removed
                            // and the line drops to zero.
                            var qtdeRemover = movimento_Produto.qtdeDesmembrado - 1 >= 0 ? 1 : movimento_Produto.qtdeDesmembrado;

                            movimento_Produto.qtdeDesmembrado = movimento_Produto.qtdeDesmembrado - qtdeRemover;

                            // A line whose split quantity reaches zero is taken out of
                            // linhasADesmembrar, so it is no longer sent to the confirmation.
                            if (movimento_Produto.qtdeDesmembrado.isLessThanEqualToZero()) linhasADesmembrar.Remove(movimento_Produto.Ide);

                            // Each total moves by the per-unit share times the quantity changed.
                            // With Valor_Total 30, Qtde 3 and one unit removed, the split product
                            // total drops by 10.
                            totProdMovDesmembrado -= ((movimento_Produto.Valor_Total / movimento_Produto.Qtde) * qtdeRemover);
                            totDescontosMovDesmembrado -= ((movimento_Produto.getValorDescontoTotal / movimento_Produto.Qtde) * qtdeRemover);
                            // Commission is recomputed before Comissao is read below. The second
                            // seller's percentage applies only when Vendedor2 has a non-empty Ide;
                            // otherwise 0 is passed.
                            movimento_Produto.calcComissao(movimento_Produto.getPercComissaoByProdutoTipo, movimento_Produto.Vendedor2.Ide.isNotEmpty() ? movimento_Produto.getPercentualComissaoByProdutoTipoVendedor2() : 0);
                            totComissaoMovDesmembrado -= ((movimento_Produto.Comissao / movimento_Produto.Qtde) * qtdeRemover);
                            totalMovDesmembrado -= ((movimento_Produto.Valor_Final / movimento_Produto.Qtde) * qtdeRemover);

                            fillValorTotalVenda();
                        }
                    }
                    else if (btn.Name.Equals("btnAddQtd"))
                    {
                        // This validation runs before any value changes, so a rejected add leaves
                        // the quantity and the totals as they were.
                        Movimento_ProdutoBLL.isValidAlterarQtdeDesmembrar(movimento_Produto.Qtde, movimento_Produto.qtdeDesmembrado);

                        // Adds one unit unless that would exceed the line quantity, in which case
                        // only the remainder is added. With Qtde 2.5 and 2 marked, 3 > 2.5, so 0.5
                        // is added and the line is fully marked.
                        var qtdeAdicionar = movimento_Produto.qtdeDesmembrado + 1 <= movimento_Produto.Qtde ? 1 : movimento_Produto.Qtde - movimento_Produto.qtdeDesmembrado;

                        movimento_Produto.qtdeDesmembrado = movimento_Produto.qtdeDesmembrado + qtdeAdicionar;

                        // The Contains check keeps each line Ide in linhasADesmembrar at most
                        // once, even after repeated clicks.
                        if (movimento_Produto.qtdeDesmembrado.isGreaterThanZero() && !linhasADesmembrar.Contains(movimento_Produto.Ide)) linhasADesmembrar.Add(movimento_Produto.Ide);

                        // Mirrors the removal branch: per-unit share times the added quantity, for
                        // product value, discounts, commission and final value.
                        totProdMovDesmembrado += ((movimento_Produto.Valor_Total / movimento_Produto.Qtde) * qtdeAdicionar);
                        totDescontosMovDesmembrado += ((movimento_Produto.getValorDescontoTotal / movimento_Produto.Qtde) * qtdeAdicionar);
                        movimento_Produto.calcComissao(movimento_Produto.getPercComissaoByProdutoTipo, movimento_Produto.Vendedor2.Ide.isNotEmpty() ? movimento_Produto.getPercentualComissaoByProdutoTipoVendedor2() : 0);
                        totComissaoMovDesmembrado += ((movimento_Produto.Comissao / movimento_Produto.Qtde) * qtdeAdicionar);
                        totalMovDesmembrado += ((movimento_Produto.Valor_Final / movimento_Produto.Qtde) * qtdeAdicionar);

                        fillValorTotalVenda();
                    }
                }
                else
                {
                    // Returning here still runs the finally block, so the barcode field is reset
                    // even when the click is ignored.
                    if (principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit()) return;

                    //nesse caso para a exclusão de todos os itens não pode deixar desmarcar nenhum item, senão vai ter erro no desmembramento, pois o recebimento no caso não ira bater
                    //o valor pelo movimento desmembrado porque não terá nenhum produto selecionado
                    if (!selObject.Movimento_Mesa.StatusMesa.Equals(2))
                    {
                        // While a split is active, plain tile clicks do nothing; only the + and −
                        // buttons act.
                        if (!desmembramentoMesaAtivo)
                        {
                            // A tile whose background string matches frmMarcada counts as already
                            // selected, so clicking it again closes the selected-item panel
                            // instead of reopening it.
                            if (((Control)tile).Background.ToString().Equals(frmMarcada.toString())) selectedItemUI.callClose();
                            else
                            {
                                Movimento_Produto movimento_Produto = (Movimento_Produto)tile.Content;

                                // Service-type items are not opened in the selected-item panel.
                                // The self-service button change below still runs for them.
                                if (!movimento_Produto.Tipo.Equals(Movimento_Produto.TIPO.Serviço.toStringDescription()))
                                {
                                    selMov_Prod = movimento_Produto;
                                    hideAllView();
                                    showSelectedItem();
                                    marcaItemComoSelecionado(selMov_Prod);
                                }

                                // In self-service mode, outside the receipt view, the customer
                                // gets a button back to the classification and the cancel-order
                                // button is hidden while an item is open.
                                if (Login.get.Gourmet.isModoAutoatendimento() && !visaoRecebimento()) 
                                {
                                    btnVoltarClassificacaoAutoatendimento.Visibility = Visibility.Visible;
                                    btnCancelarPedido.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
            }
            #region catch/finally
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                setTxtBarCode(false, true, true, false, true);
            }
            #endregion
        }
        #endregion

        #region Botões
        private void btnOpcoes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callOpenOpcoes();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        /// <summary>
        /// Requires at least one active payment on the receipt screen. A user who has the
        /// cancel-receipts permission only re-enters their password; anyone else must give the user
        /// and password of someone who has it.
        /// </summary>
        private void btnCancelarTodosRecebimentos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validRecebimento();
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancela_Recebimento_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    principal.callInputPassword("Cancelar todos os recebimentos", Login.get.copyUser, Input_View.TIPO_INPUT.CANCELAMENTO_TODOS_RECEBIMENTOS);
                else principal.callInputUserAndPassword("Cancelar todos os recebimentos", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_TODOS_RECEBIMENTOS, Tela.Cancela_Recebimento_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        /// <summary>
        /// Concludes the receipt, or first asks for the number of people when the table has none.
        /// The bottom bar is disabled for the duration and doubles as a guard against a second call
        /// while one is still running.
        /// </summary>
        public void callConcluirRecebimento()
        {
            // A disabled bar means another call is still in progress, so this one returns without
            // doing anything.
            if (!lycBarraInferiorGourmet.IsEnabled) return;

            try
            {
                lycBarraInferiorGourmet.IsEnabled = false;
                principal.clearResult();

                verifTelaRecebimentoIsLoaded();

                // A table with zero people cannot be concluded directly; the people-count input is
                // opened instead and the receipt is not concluded in this call.
                if (recebUI.selMovimento.Movimento_Mesa.Qtde_Pessoas.isZero()) principal.callInputInformaQtdePessoas(0, false);
                else recebUI.concluirRecebimentos(false, false);

                setColorForSangria();
                // Focus is moved at SystemIdle priority, so it happens after the dispatcher has
                // finished the pending layout and input work.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, (System.Action)delegate ()
                {
                    btnOpcoes.Focus();
                });
            }
            #region catch/finally
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                // Re-enabled in finally so that an exception cannot leave the bottom bar locked.
                lycBarraInferiorGourmet.IsEnabled = true;
            }
            #endregion
        }
        private void btnConcluirRecebimento_Click(object sender, RoutedEventArgs e) => callConcluirRecebimento();
        private void btnFecharMesa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callFecharMesa();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        public void callFecharMesa()
        {
            // Only a real table that has an associated movement (non-empty Ide) takes the
            // association closing path; comandas and unassociated tables use the plain closing.
            if(selMesa.isMesa() && selMovMesa_Associada.Ide.isNotEmpty()) callFechamentoMesaComAssociacao();
            else callFechamentoMesa();
        }
        private void btnImprimirConferenciaMesa_Click(object sender, RoutedEventArgs e) => callPrintTicketConferencia();
        /// <summary>
        /// Prints the check ticket. Without associated comandas it prints the current movement, or
        /// the split one, after applying promotions. With associated comandas it validates, then
        /// reloads and prints each movement of the association separately.
        /// </summary>
        private void callPrintTicketConferencia()
        {
            principal.clearResult();
            try
            {
                if (!selMovMesa_Associada.HasComandasAssociadas)
                {
                    // Promotions are calculated before printing so the ticket shows the discounted
                    // values.
                    calcPromocao();
                    principal.printConferencia(movimentoOrDesmembrado);
                }
                else
                {
                    validConferenciaMesaComAssociacao();
                    var lstMov = MovimentoBLL.listMovimentosWithComandas(selMovMesa_Associada);

                    foreach (var mov in lstMov)
                    {
                        // Each movement is fetched again by Ide before printing, rather than
                        // printing the list entry itself.
                        var movAux = MovimentoBLL.get(mov.Ide, 0);
                        principal.printConferencia(movAux);
                    }
                }
            }
            #region catch
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        private void btnMoverParaMesa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The releasing employee is reset before each move attempt, so a release from an
                // earlier attempt is not reused.
                funcLiberacao = new Funcionario();
                // The items to move are built from the lines marked in linhasADesmembrar before
                // validation, so validCallMoverItens checks this list.
                lstProdutosAMover = BLL.Movimento_ProdutoBLL.fillItensToMove(selObject, linhasADesmembrar);

                validCallMoverItens();

                // Users who have the Mover_Itens permission move directly as themselves; otherwise
                // a user and password with that permission are requested and the move goes on from
                // that input.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Mover_Itens, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    callMoverItens(Login.get.User);
                else principal.callInputUserAndPassword("Mover itens", Input_View.TIPO_INPUT.LIBERA_MOVER_ITENS, Tela.Mover_Itens, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                setTxtBarCode(false, true, false, false, true);
            }
            #endregion
        }
        private void btnCarregarItens_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag is set before loading, and validPreDesmembraMesa relies on it to allow
                // a split.
                selObject.Items_Carregados = true;
                BLL.MovimentoBLL.loadProdutosToGourmet(selObject);
                fillItens();
                // The load button is hidden once the items are shown, so they are loaded only once
                // for this movement.
                btnCarregarItens.Visibility = Visibility.Collapsed;
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            finally
            {
                setTxtBarCode(false, true, true, false, true);
            }
            #endregion
        }
        private void btnDelivery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSetMovimentoAsDelivery();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        private void btnNovoPedido_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callNovoPedido();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        #endregion

        #region Métodos auxiliares
        /// <summary>
        /// Makes sure the receipt screen exists, then throws when the movement has no active
        /// payments to cancel.
        /// </summary>
        private void validRecebimento()
        {
            verifTelaRecebimentoIsLoaded();
            if (recebUI.selMovimento.FinanceiroOnlyAtivos.Count.Equals(0)) throw new ExceptionFP("Não há pagamentos lançados para serem cancelados");
        }
        /// <summary>
        /// Creates the receipt screen on first use for the current or split movement.
        /// unloadRecebimento sets it back to null, so the next call builds a new one.
        /// </summary>
        public void verifTelaRecebimentoIsLoaded()
        {
            //não pode deixar cancelar os outros recebimentos (promissoria gerada). Tenho que pergutar se quer cancella-los ou não antes. Pois se nao exitir na recebimentos não vai poder cancaelar o recebimento anterior dependente
            //pra isso, tenho que ver se não exite na tela de recebimentos, antes de permitir cancelar os outros.
            if (recebUI == null) recebUI = new RecebimentoUI(this, movimentoOrDesmembrado);
        }

        /// <summary>
        /// Walks the whole visual tree below depObj depth-first and returns every descendant of
        /// type T, not including depObj itself. Each child comes before its own descendants, which
        /// come before the next child. A null depObj gives an empty list.
        /// </summary>
        public static List<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            List<T> lst = new List<T>();

            if (depObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        lst.Add((T)child);
                    }

                    // The recursion runs for every child, matching or not, so T elements nested
                    // inside other types are still found.
                    List<T> childOfChildren = FindVisualChildren<T>(child);
                    if (childOfChildren != null && childOfChildren.Count() > 0)
                    {
                        foreach (T objInfo in childOfChildren)
                        {
                            lst.Add(objInfo);
                        }
                    }
                }
            }
            return lst;
        }
        #endregion

        #region Events
        /// <summary>
        /// Returns to the start of the merchandise classification, but only while that view is
        /// active. An open selected item is unmarked and closed first, and selMov_Prod is replaced
        /// with a new empty line.
        /// </summary>
        private void callVoltarInicioClassificacao()
        {
            if (visaoClassMercad())
            {
                if (laySelectedItem.Visibility.isVisible()) //exemplo de quando retorna a chamar a classificação pelo botão de duvidas de produto. Quero que deixe o produto desmarcado
                {
                    desmarcaBotoesMovProd();
                    callCloseSelectedItem();
                    selMov_Prod = new Movimento_Produto();
                }

                // The classification scroll area is made visible again before visaoClasses
                // rebuilds the class view.
                classifcMercView.srvClassMercad.Visibility = Visibility.Visible;
                hideButtomVoltarClassificacaoAutoatendimento();
                visaoClasses();
            }
        }
        private void txtTitulo_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => callVoltarInicioClassificacao();
        private void LayoutControl_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                callMesaComandaSearch();
            }
            #region catch/finaly
            catch (System.Exception ex)
            {
                principal.setResult(ex);
            }
            #endregion
        }
        /// <summary>
        /// Opens the table or comanda selection. It stops when the pending kit still lacks its
        /// minimum add-ons, and it cancels any split in progress so that it does not carry over to
        /// another table.
        /// </summary>
        private void callMesaComandaSearch()
        {
            if (principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit()) return;
            cancelaDesmembramentoMesa();
            principal.callInputSelecaoMesaOuComanda(0, true);
        }
        /// <summary>
        /// Collapses every side panel and title before a single panel is shown.
        /// </summary>
        private void hideAllView()
        {
            layClassMercadReceb.Visibility = Visibility.Collapsed;
            txtTitulo.Visibility = Visibility.Collapsed;
            layOutrasOpcoes.Visibility = Visibility.Collapsed;
            txtTituloOpcoes.Visibility = Visibility.Collapsed;
            laySelectedItem.Visibility = Visibility.Collapsed;
            txtTituloSelectedItem.Visibility = Visibility.Collapsed;
            laySelecionarMesa.Visibility = Visibility.Collapsed;
            txtTituloSelecionarMesas.Visibility = Visibility.Collapsed;
            layMesaEmConferencia.Visibility = Visibility.Collapsed;
            layHistoricoPedidoCliente.Visibility = Visibility.Collapsed;
            layMesaAssociada.Visibility = Visibility.Collapsed;
            layPedidosEmEspera.Visibility = Visibility.Collapsed;
            txtTituloHistoricoPedido.Visibility = Visibility.Collapsed;
            layDeliveryPedidos.Visibility = Visibility.Collapsed;
            txtTituloPedidosEntregador.Visibility = Visibility.Collapsed;
            layMesaEntregador.Visibility = Visibility.Collapsed;
            // Tile marks are cleared only when no split is active, so the lines picked for a split
            // stay marked.
            if (!desmembramentoMesaAtivo) desmarcaBotoesMovProd();
        }
        /// <summary>
        /// Hides and drops the receipt screen, then puts the classification view back as the only
        /// child of the shared container and restores its title.
        /// </summary>
        public void unloadRecebimento()
        {
            recebUI.Visibility = Visibility.Collapsed;
            recebUI = null;
            txtTitulo.Text = "Classificação Mercadológica";
            layClassMercadReceb.Children.Clear();
            layClassMercadReceb.Children.Add(classifcMercView);
        }
        /// <summary>
        /// Adds a product to the current movement. It checks pending billing data, lets the user
        /// pick a variant and then a grade, asks for a password when the chosen product needs one,
        /// and then either asks for a table association or adds the item. Scale failures lead to
        /// manual weight entry.
        /// </summary>
        public void callAddItem(Produto prod) 
        {
            try
            {
                checkFaturamentoPendente(selObject, prod);

                if (prod.isVariante())
                {
                    // The password check runs once for the variant parent before the variant
                    // picker opens, and again below for whatever product was finally picked.
                    if (prod.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null))
                    {
                        if (Login.get.Gourmet.UsarSenhaBarras)
                        {
                            MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha tela_ExigeSenha = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha(Tela.LiberarProdutoComSenha);

                            tela_ExigeSenha.ShowDialog();

                            // The dialog sets blnValidado; a failed validation stops the whole add
                            // with this message.
                            if (!tela_ExigeSenha.blnValidado) throw new ExceptionFP("Este usuário não pode executar essa função.");
                        }
                        else callExigeSenhaUser(Tela.LiberarProdutoComSenha);
                    }

                    using (var varieSearch = new MibeVio.Estoque.VarianteUIs.VariacoesUISearch(prod, selTabela.Ide))
                    {
                        varieSearch.ShowDialog();
                        // prod is replaced by the variant chosen in the dialog, so the grade and
                        // password checks below apply to the chosen variant.
                        prod = varieSearch.selProduto;
                    }
                }

                if (prod.isGrade())
                {
                    using (var gradeSearch = new MibeVio.Estoque.ProdutoUIs.ProdutosUI_SearchGrade(prod))
                    {
                        gradeSearch.ShowDialog();
                        prod = gradeSearch.selProduto;
                    }
                }

                if (prod.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null))
                {
                    if (Login.get.Gourmet.UsarSenhaBarras)
                    {
                        MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha tela_ExigeSenha = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha(Tela.LiberarProdutoComSenha);

                        tela_ExigeSenha.ShowDialog();

                        if (!tela_ExigeSenha.blnValidado) throw new ExceptionFP("Este usuário não pode executar essa função.");
                    }
                    else callExigeSenhaUser(Tela.LiberarProdutoComSenha);
                }

                // With mandatory association on, a comanda that has no associated table must be
                // associated before the product is added. The copied product is kept in selProduto
                // so the add can go on after the association.
                if (Login.get.Gourmet.Obriga_Associar_Mesa && selMesa.Tipo.Equals(Mesa.TIPO_MESA.COMANDA.toInt()) && selObject.Movimento_Mesa.Mesa_Associada__Ide.isEmpty())
                {
                    // The product is deep-cloned so that quantity and value changes made during
                    // the add do not touch the Produto passed in.
                    selProduto = DeepCopyByExpressionTrees.deepCloneByExpressionTree(prod);
                    callAssociarMesa(Login.get.User);
                }
                else
                {
                    selProduto = DeepCopyByExpressionTrees.deepCloneByExpressionTree(prod);
                    // Resets the people count kept for this add, so a value from an earlier
                    // product is not reused.
                    qtdePessoasNaMesa = 0;

                    // Products with decimal quantity open the quantity or value input unless
                    // verificaQtdeViaBalanca returns true; the rest are added at once.
                    if ((selProduto.Qtde_Decimal.isNotZero() && !verificaQtdeViaBalanca()))
                        new InputView.InformarQuantidadeOrValorUI(principal, selProduto);
                    else
                    {
                        addItem();
                        // Once an item is added, the button to close a comanda without products is
                        // hidden.
                        if (btnFecharComandaSemProduto.Visibility.Equals(Visibility.Visible)) btnFecharComandaSemProduto.Visibility = Visibility.Collapsed;
                        srvItens.ScrollToBottom();
                    }
                }
            }
            catch (ExceptionFP bex) 
            {
                // These exact scale messages open manual weight entry with the product's quantity
                // mask. Any other ExceptionFP is only shown to the user.
                if (bex.Message.Equals("Balança não configurada") || bex.Message.Equals("A Balança não responde.") || bex.Message.Equals("Peso zerado.") ||
                    bex.Message.Equals("A Balança não está estabilizada.")) principal.callInputInformaPesoBalanca(selProduto.getMaskQtde);
                else principal.setResult(bex);
            }
            catch (System.Exception ex) 
            {
                // A missing COM1 port is also treated as a scale failure and leads to manual
                // weight entry.
                if (ex.Message.Equals("A porta 'COM1' não existe.")) principal.callInputInformaPesoBalanca(selProduto.getMaskQtde);
                else principal.setResult(ex);
            }
        }

        /// <summary>
        /// For service products while billing data is still pending, loads the tax rule for the
        /// product's tax class, the operation code and the client's state. When that rule
        /// calculates the ISS percentage automatically, the billing dialog opens, and the add is
        /// refused if the data is still pending after it closes.
        /// </summary>
        private void checkFaturamentoPendente(Movimento mov, Produto prod)
        {
            if (prod.Tipo.Equals(Produto.TIPO.Serviço.toStringDescription()) && Login.get.FaturamentoPendente)
            {
                ClasseImpostoOperacao impOP = ClasseImpostoOperacaoBLL.get(prod.ClasseImposto.Ide, mov.Operacao.Codigo, mov.Cli_For.UF);

                if (impOP.CalculoAutomaticoIssPerc)
                {
                    var sim = new MibeVio.Estoque.ImpostoUIs.TabelaSimplesNacionalFaturamentoUI();
                    sim.ShowDialog();

                    if (Login.get.FaturamentoPendente) throw new ExceptionFP("Não é possivel lançar esse produto com dados do faturamento pendente.");
                }
            }
        }
        private void txtTituloSelecionarMesas_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only comandas and tables can open the selection for moving items or joining tables;
            // other movement types ignore the click.
            List<int> lstTipoMesa = new List<int>() { Mesa.TIPO_MESA.COMANDA.toInt(), Mesa.TIPO_MESA.MESA.toInt() };

            if (lstTipoMesa.Contains(selMesa.Tipo)) principal.callInputSelecaoMesaParaMoverItens_JuntarMesas();
        }
        /// <summary>
        /// Launches an item on the current movement. Returns false when the item is held back so
        /// the number of people can be asked first, and true once it is launched. The first item
        /// takes a separate path from the rest.
        /// </summary>
        public bool addItem(decimal qtdeProduto = 0, decimal valorEtiqueta = 0)
        {
            //primeiro item lançado
            if (selObject.Ide.isEmpty() || isComandaAbertaSemItens)
            {
                // The people count is required when mandatory people-count is on, or when a
                // couvert per person applies. A cover charge is treated as applying when a couvert
                // product is set, the charging type is 1, and no exemption covers an order without
                // a table.
                bool blnValidaPessoas = false;
                if (Login.get.Gourmet.Produto_Couvert_Ativo.Equals(string.Empty) || !Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals(1) ||
                    (Login.get.Gourmet.NaoCobrarCouvertEmPedidos && selMesa.Ide.isEmpty())) blnValidaPessoas = Login.get.Gourmet.ObrigaQtde_Pessoas;
                else blnValidaPessoas = true;

                if (blnValidaPessoas)
                {
                    // A quantity of 0 means none was passed in, so the quantity typed in the
                    // classification text box is kept instead, for use after the people-count
                    // input returns.
                    qtdeItemLancadoBackup = qtdeProduto == 0 ? classifcMercView.txtQtde.getDecimalValue() : qtdeProduto;
                    principal.callInputInformaQtdePessoas(movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas);
                    // Nothing is launched yet; the item is added later, after the people count has
                    // been entered.
                    return false;
                }

                // When no people count is required, the table defaults to one person before the
                // first item is launched.
                movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas = 1;
                if (isComandaAbertaSemItens) lancaPrimeiroItemComandaAberta(qtdeProduto, valorEtiqueta);
                else lancaPrimeiroItem(qtdeProduto, valorEtiqueta);

                showEfetuarPagamentoAutoatendimento();
            }
            else
            {
                showEfetuarPagamentoAutoatendimento();
                lancaDemaisItens(qtdeProduto, valorEtiqueta);
            }

            return true;
        }
        /// <summary>
        /// In self-service mode shows the empty-cart button and hides the payment button; in other
        /// modes both are hidden.
        /// </summary>
        public void showCarrinhoVazioAutoatendimento()
        {
            if (Login.get.Gourmet.isModoAutoatendimento())
            {
                btnCarrinhoVazio.Visibility = Visibility.Visible;
                btnRecebimentoAutoatendimento.Visibility = Visibility.Collapsed;
            }
            else btnCarrinhoVazio.Visibility = btnRecebimentoAutoatendimento.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// In self-service mode hides the empty-cart button. Payment and cancel-order appear only
        /// while no item is open in the selected-item panel. Outside self-service mode all three
        /// are hidden.
        /// </summary>
        public void showEfetuarPagamentoAutoatendimento()
        {
            if (Login.get.Gourmet.isModoAutoatendimento())
            {
                btnCarrinhoVazio.Visibility = Visibility.Collapsed;
                if(!this.laySelectedItem.IsVisible) btnRecebimentoAutoatendimento.Visibility = btnCancelarPedido.Visibility = Visibility.Visible;
            }
            else btnCarrinhoVazio.Visibility = btnRecebimentoAutoatendimento.Visibility = btnCancelarPedido.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Assigns a client. For a comanda with no movement yet, it opens the comanda with the
        /// client attached, or asks for authorization when opening is not allowed. With a split
        /// active the client goes to the split movement, otherwise to the main one. The screen is
        /// then refreshed, and the receipt opens when callRecebimento is true.
        /// </summary>
        public void informaCliente(Cli_For cliente, bool saveMovimento, bool callRecebimento = false)
        {
            try
            {
                // Stored first because the authorization path ends in
                // informaClienteComandaVaziaLiberado, which reads selCliente.
                selCliente = cliente;

                if (selObject.Ide.isEmpty() && selMesa.Ide.isNotEmpty() && selMesa.isComanda())
                {
                    if (Movimento_MesaBLL.verificaMesaAberta(selMesa) || PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    {
                        selObject = Movimento_MesaBLL.atrelaClienteComandaTransaction(selMesa, cliente);
                        callMesaAberta();
                        checkReservaMesa();
                    }
                    else
                    {
                        // The receipt flag is kept so that informaClienteComandaVaziaLiberado can
                        // open the receipt after the authorization succeeds.
                        callRecebimentoComandaVaziaPendente = callRecebimento;
                        principal.apelidoComandaOrigem = null;
                        principal.callInputUserAndPassword("Abrir Mesa", Input_View.TIPO_INPUT.LiberaAbrirComandaVazia, Tela.Nao_Permite_Abrir_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true);
                        // Returns before the refresh below; the follow-up happens after the
                        // authorization input completes.
                        return;
                    } 
                }
                else if (desmembramentoMesaAtivo) MovimentoBLL.changeClienteMovimento(movDesmembrado, selCliente, Login.get.Gourmet.VerificarEstoque, false, false, false, 9);
                else MovimentoBLL.changeClienteMovimentoGourmetWithoutDesmembramentoAtivo(selObject, selCliente, saveMovimento);

                verificaContatoAgregado();
                fillCliente();
                fillItens();
                fillValorTotalVenda();

                if (callRecebimento) receberVenda();
            }
            catch (System.Exception) { throw; }
        }
        /// <summary>
        /// Follow-up after opening an empty comanda is authorized: it attaches selCliente, opens
        /// the table and refreshes like informaCliente. It then opens the receipt if the flag saved
        /// there is set. Errors are shown as a message and not rethrown.
        /// </summary>
        public void informaClienteComandaVaziaLiberado()
        {
            try
            {
                selObject = Movimento_MesaBLL.atrelaClienteComandaTransaction(selMesa, selCliente);
                callMesaAberta();
                checkReservaMesa();
                verificaContatoAgregado();
                fillCliente();
                fillItens();
                fillValorTotalVenda();
                if (callRecebimentoComandaVaziaPendente) receberVenda();
            }
            catch (System.Exception ex) { principal.setResult(ex.getExceptionMessage()); }
        }
        /// <summary>
        /// Saves the current or split movement, refreshes the item list and totals, then makes sure
        /// the receipt screen exists before handing it the saved movement and refreshing its
        /// values.
        /// </summary>
        public void gravarMovimentoGourmetAndRefreshValues()
        {
            MovimentoBLL.saveTransaction(movimentoOrDesmembrado, true);
            fillItens();
            fillValorTotalVenda();
            verifTelaRecebimentoIsLoaded();
            recebUI.selMovimento = movimentoOrDesmembrado;
            recebUI.atualizaValores();
        }
        /// <summary>
        /// Recalculates line totals after a discount or surcharge. Without a split, totals are
        /// recalculated on selObject and saved. With a split, the movement totals are recalculated
        /// on movDesmembrado and not saved here. Both paths then reset the releasing employee,
        /// refresh the footer, items and totals, and update the receipt balance.
        /// </summary>
        public void aplicaDescAcrescMovimento()
        {
            try
            {
                if (!desmembramentoMesaAtivo)
                {
                    // Each entry/exit product line is recalculated before calcTotais, so the
                    // movement total is built from the updated line values.
                    foreach (var movProd in selObject.ProdutosOnlyEntradaSaida) new Movimento_ProdutoBLL().calcularTotais(selObject, movProd, true);
                    selObject.calcTotais();
                    MovimentoBLL.saveTransaction(selObject, true);
                }
                else
                {
                    foreach (var movProd in selObject.ProdutosOnlyEntradaSaida) new Movimento_ProdutoBLL().calcularTotais(selObject, movProd, true);
                    movDesmembrado.calcTotais();
                }

                MovimentoBLL.resetFuncionarioLiberacao(selObject);
                principal.setIconsFooter(selObject);
                fillItens();
                fillValorTotalVenda();
                verifTelaRecebimentoIsLoaded();
                // The receipt screen is created if needed, then its balance is checked against
                // selObject before its values are refreshed.
                recebUI.verificaSaldo(selObject);
                recebUI.atualizaValores();
                callCloseSelectedItem();
            }
            catch (System.Exception) { throw; }
        }
        #endregion
    }
}

/*
 * Drives the table and tab (mesa/comanda) side of a WPF point-of-sale screen, along with several
 * actions on the sale that is currently shown. A table is picked from a paged DevExpress grid,
 * from the list of associated tabs, or by code, and every path goes through loadMesa. loadMesa
 * decides whether to reload the movement already on screen, show the tabs linked to the table,
 * adopt the table's open movement, or start a new sale. Every method works on the shared selObject
 * movement and the main window principal. Most methods catch their own errors and show them
 * through mensagemPdv. callColocaMesaEmConferencia and callMotivoCancelamentoMovimentoSearch let
 * errors reach their caller, and editItemAdicionais writes its errors to the status line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Entity;
using BLL;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using Entity.Enumerators;
using Entity.Models.Input.PedidoInputModels;
using MibeVio.Configuracoes.ImpressaoUIs;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using DevExpress.XtraReports.UI;
using static Entity.Tela;
using static Entity.Configs.Saida_Config;
using Util;
using Util.Extensions;
using Entity.Enumerators.PdvEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Login;
using System.Windows.Interop;
using Util.Exceptions;
using BLL.CresceVendas;
using MibeVio.Financeiro.RecebiveisUIs;

namespace PDV
{
    public partial class Venda_RapidaUI : UserControl
    {
        #region Search Mesa/Comanda

        /// <summary>
        /// Enter loads the selected table. The key is ignored while a DevExpress splash screen is
        /// active.
        /// </summary>
        private void tableViewMesas_KeyDown(object sender, KeyEventArgs e)
        {
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                return;

            if (e.Key.Equals(Key.Return))
                loadMesaByIde();
        }

        /// <summary>
        /// getIdeFromSelectedItemAndValidateRow reads the "getIdeMesa" field of the selected row
        /// and validates the row first. The table is then fetched and handed to loadMesa, and any
        /// error is shown rather than rethrown.
        /// </summary>
        private void loadMesaByIde()
        {
            try
            {
                Guid ideMesa = gridMesas.getIdeFromSelectedItemAndValidateRow("getIdeMesa");
                var mesa = MesaBLL.get(ideMesa);

                loadMesa(mesa);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same flow as loadMesaByIde, but the table is looked up by its numeric code instead of a
        /// grid row.
        /// </summary>
        private void loadMesaByCodigo(int codMesa)
        {
            try
            {
                var mesa = MesaBLL.get(codMesa);

                loadMesa(mesa);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Chooses one of three paths. If the screen already shows this table's open movement, it
        /// is simply refreshed. If the table has associated tabs, the tab list is shown. Otherwise
        /// the table's open movement is adopted or a new sale is configured. On every path that
        /// reaches fillForm, a movement whose table status is RECEBIMENTO is switched to receiving
        /// mode.
        /// </summary>
        private void loadMesa(Mesa mesa)
        {
            try
            {
                // The rest of the method treats an empty Ide on this result as "the table has no
                // open movement".
                var movMesa = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa);

                //recarregando apenas se a comanda estiver no mesmo atendente
                if (selObject.Ide.Equals(movMesa.Ide) && selObject.Ide.isNotEmpty())
                {
                    // Reached only when both movements share the same non-empty Ide. The
                    // isNotEmpty check stops an unsaved new sale (empty Ide) from matching a table
                    // without an open movement (also empty).
                    selObject = movMesa;

                    principal.setResult("Movimento atualizado");
                    setModoVisualizacao(VISUALIZACAO.Produto);

                    if (selObject.Movimento_Mesa.StatusMesa.Equals(Movimento_Mesa.STATUS_MESA.RECEBIMENTO.toInt()))
                        selObject.ModoRecebimento = true;

                    fillForm(true);
                }
                else
                {
                    // When the table has nothing open and the screen holds an unsaved sale with
                    // products, permiteLimpaTela(mesa) decides whether that sale may be dropped.
                    // If it refuses, nothing changes and the current sale stays on screen.
                    if (movMesa.Ide.isEmpty() && selObject.isNotEfetivado() && selObject.ProdutosOnlyEntradaSaida.Count.isGreaterThanZero() && !permiteLimpaTela(mesa))
                        return;

                    // A table with nothing open gets its Movimento_Mesa from returnMesaIfAssociada
                    // and an empty associated table. Every branch assigns Mesa_Associada, so
                    // movMesa never continues with it null.
                    if (movMesa.Ide.isEmpty() && mesa.isMesa())
                    {
                        movMesa.Movimento_Mesa = Movimento_MesaBLL.returnMesaIfAssociada(mesa);
                        movMesa.Movimento_Mesa.Mesa_Associada = new Movimento_Mesa();
                    }
                    else if (movMesa.Movimento_Mesa.Mesa_Associada__Ide.isNotEmpty())
                        movMesa.Movimento_Mesa.Mesa_Associada = Movimento_MesaBLL.get(movMesa.Movimento_Mesa.Mesa_Associada__Ide);
                    else
                        movMesa.Movimento_Mesa.Mesa_Associada = new Movimento_Mesa();


                    // With linked tabs, the screen lists them instead of products, and the table's
                    // movement becomes current so callColocaMesaEmConferencia can walk
                    // ListaComandasAssocidas.
                    if (movMesa.Movimento_Mesa.HasComandasAssociadas)
                    {
                        selObject = movMesa;

                        setModoVisualizacao(VISUALIZACAO.ComandasAssociadas);
                        fillForm(true);
                    }
                    else
                    {
                        //verifica se existe impressão de fechamento da mesa pendente
                        verificaImpressaoFechamento();

                        // checkReservaMesa runs before configNewVenda. If it throws, the catch
                        // reports the error and no new sale is set up. On both branches the table
                        // is then written into selObject.Movimento_Mesa.
                        if (movMesa.Ide.isNotEmpty())
                            selObject = movMesa;
                        else
                        {
                            checkReservaMesa(mesa);
                            configNewVenda();
                        }

                        selObject.Movimento_Mesa.Mesa = mesa;

                        setModoVisualizacao(VISUALIZACAO.Produto);

                        if (selObject.Movimento_Mesa.StatusMesa.Equals(Movimento_Mesa.STATUS_MESA.RECEBIMENTO.toInt()))
                            selObject.ModoRecebimento = true;

                        fillForm(true);
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Holds the most recent paged source, so the Unloaded handler disposes whichever source is
        /// current when the control unloads.
        /// </summary>
        private InfiniteSource sourceMesas;

        /// <summary>
        /// Every search builds a fresh InfiniteSource whose FetchRows closure captures criterio.
        /// The Unloaded handler is attached only while sourceMesas is still null, which means only
        /// on the first call, so repeated searches do not stack handlers.
        /// </summary>
        public void updateListMesas(string criterio)
        {
            try
            {
                var source = new InfiniteSource { ElementType = typeof(MesaWrapper) };
                if (sourceMesas == null)
                    Unloaded += (o, e) => sourceMesas?.Dispose();
                sourceMesas = source;
                // The grid raises FetchRows to request each page, passing the offset in e.Skip. It
                // stops asking once HasMoreRows is false.
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRowsMesa(e, criterio);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                (gridMesas.ItemsSource as InfiniteSource)?.Dispose();
                gridMesas.ItemsSource = source;
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Each page is limited to the current PDV's sectors and the search text, covers all table
        /// types, and uses the user's Linhas setting as the page size. HasMoreRows is true only
        /// when the page came back full. With Linhas = 50: a page of 50 leads to another fetch with
        /// Skip 50, and a page of 37 ends the list. A full last page costs one extra fetch that
        /// returns 0 rows and then stops.
        /// </summary>
        FetchRowsResult FetchRowsMesa(FetchRowsEventArgs e, string criterio)
        {
            List<Guid> setores = Login.get.PDV.Setores;
            string filtroComandaCodigoOuDesc = criterio;

            List<MesaWrapper> mesa;
            mesa = MesaBLL.listMesasComandas(setores, filtroComandaCodigoOuDesc, new Guid(), e.Skip, get.User.Linhas, Entity.Mesa.FILTRO_TIPO_MESA.TODOS, Login.get.PDV.VisualizarComandas);

            object[] arrMesas = mesa.ToArray();

            return new FetchRowsResult(
                arrMesas,
                mesa.Count == get.User.Linhas,
                null);
        }
        /// <summary>
        /// Requires the Fechar_Mesa permission or a password release, otherwise it throws. Once the
        /// table is set in conference, the optional auto-print issues one conference ticket per
        /// movement. Errors are not caught here and reach the caller, but the finally block always
        /// rebinds the associated-tabs grid.
        /// </summary>
        public void callColocaMesaEmConferencia()
        {
            try
            {
                try
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Fechar_Mesa) || callLiberarPassword(Fechar_Mesa))
                    {
                        MovimentoBLL.setaMesaEmConferencia(selObject, selVendedor);
                        if (get.PDV.ImprimeConferenciaAuto)
                        {
                            var listId = new List<Guid>();
                            // When tabs are linked, only their Ides are printed and the table's
                            // own movement is not added to the list.
                            if (selObject.Movimento_Mesa.HasComandasAssociadas)
                                listId.AddRange(selObject.Movimento_Mesa.ListaComandasAssocidas.Select(i => i.Ide));
                            else
                                listId.Add(selObject.Ide);


                            foreach (var item in listId)
                            {
                                // Each movement is reloaded by its Ide, so the ticket is built
                                // from what MovimentoBLL.get returns rather than from selObject.
                                var mov = MovimentoBLL.get(item, 0);

                                // Stays empty when the operation does not ask for a printer, and
                                // is passed on as-is to printTermica_Ticket.
                                string impressoraSelected = string.Empty;
                                if (mov.Operacao.Solicitar_Impressora)
                                {
                                    ImpressoraUI_Search search = new ImpressoraUI_Search { Owner = principal };

                                    using (search)
                                    {
                                        // Cancelling the printer dialog throws, which leaves the
                                        // loop. Movements earlier in the list have already been
                                        // printed, and the conference state is already set.
                                        if ((bool)search.ShowDialog())
                                            impressoraSelected = search.selObj;
                                        else
                                            throw new ExceptionFP("Selecione uma impressora");
                                    }
                                }
                                
                                if (mov.Operacao.Solicitar_Ticket)
                                {
                                    // The chosen layout is stored only on this reloaded movement's
                                    // Operacao, so the next movement in the loop asks again.
                                    var search = new MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs.LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.CONFERENCIA) { Owner = principal };

                                    using (search)
                                    {
                                        if ((bool)search.ShowDialog())
                                            mov.Operacao.Layout_Ticket = search.selObj;
                                        else
                                            throw new ExceptionFP("Selecione um layout de ticket!");
                                    }
                                }
                                TicketBLL.printTermica_Ticket(mov, impressoraSelected, LayoutImpressao.TIPO_IMPRESSAO_TICKET.CONFERENCIA);
                            }
                        }
                    }
                    else
                        throw new ExceptionFP("Este usuário não pode executar essa função.");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            finally
            {
                // Runs whether the conference succeeded or threw, so the grid always reflects
                // selObject's current associated tabs.
                fillComandasAssociadas();
            }
        }
        /// <summary>
        /// RefreshData makes the grid re-read the list even when the same list instance is assigned
        /// again.
        /// </summary>
        void fillComandasAssociadas()
        {
            try
            {
                gridComandasAssociadas.ItemsSource = selObject.Movimento_Mesa.ListaComandasAssocidas;
                gridComandasAssociadas.RefreshData();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Toggles the link between the current tab and a table. An empty Mesa_Associada__Ide means
        /// there is no link, so a table is searched for and linked after confirmation. Otherwise
        /// the user is asked to unlink. Closing the search without a table (empty Ide) does
        /// nothing.
        /// </summary>
        public void callAssociarComanda()
        {
            try
            {
                if (selObject.Movimento_Mesa.Mesa_Associada__Ide.isEmpty())
                {
                    Venda_Rapida_SearchComandaUI searchMesa = new Venda_Rapida_SearchComandaUI(this);
                    searchMesa.Owner = principal;
                    searchMesa.ShowDialog();
                    var mesaAssociada = searchMesa.mesa;

                    if (mesaAssociada.Ide.isNotEmpty() && mensagemPdv($"Deseja realmente associar a comanda atual à mesa {mesaAssociada.Numero}?", "", MessageBoxImage.None, false))
                    {
                        selObject.Movimento_Mesa.Mesa_Associada = Movimento_MesaBLL.associarMesa(selObject.Movimento_Mesa, selObject.Ide, mesaAssociada);
                        // Copying the Ide matters because the toggle decision reads
                        // Mesa_Associada__Ide, not the object. Without this copy the next call
                        // would offer to link again.
                        selObject.Movimento_Mesa.Mesa_Associada__Ide = selObject.Movimento_Mesa.Mesa_Associada.Ide;
                    }
                }
                else
                {
                    if (mensagemPdv($"Deseja realmente desassociar a comanda atual da mesa {selObject.Movimento_Mesa.Mesa_Associada.Mesa.Numero}?", "", MessageBoxImage.None, false))
                        selObject.Movimento_Mesa = Movimento_MesaBLL.removeAssociacaoComMesa(selObject.Movimento_Mesa, selObject.Ide);
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// A tab opened without products only needs confirmation before it is reset. A table is
        /// first validated, which happens before the question, so an invalid table errors without
        /// asking. It then needs confirmation and the Fecha_Mesa_Nao_Efetivada_Gourmet permission,
        /// or a password release. Any early return skips callLimpar, so the sale stays on screen.
        /// </summary>
        public void callCancelarMesa()
        {
            // Starts as the logged-in user and is replaced by userLiberou when another user
            // authorises the close.
            Funcionario user = get.User;
            try
            {
                if (selObject.Movimento_Mesa.Mesa.AbertaSemProduto)
                {
                    if (!mensagemPdv("Deseja desefetivar essa comanda?", "", MessageBoxImage.None, false))
                        return;

                    MesaBLL.resetComandaAbertaSemProdutos(selObject.Movimento_Mesa.Mesa);
                }
                else
                {
                    Movimento_MesaBLL.isValid(selObject.Movimento_Mesa, true);
                    if (!mensagemPdv("Deseja desefetivar essa mesa?", "", MessageBoxImage.None, false))
                        return;

                    if (!PermissionValidatorBLL.valPermissaoBool(Fecha_Mesa_Nao_Efetivada_Gourmet))
                    {
                        if (callLiberarPassword(Fecha_Mesa_Nao_Efetivada_Gourmet))
                            user = userLiberou;
                        else
                            return;
                    }

                    MesaBLL.validMesaForOperacoesGourmet(selObject.Movimento_Mesa.Mesa);

                    // fechaMesaNaoEfetivada runs only for a movement not yet efetivado. The screen
                    // is cleared either way.
                    if (!selObject.isEfetivado())
                        fechaMesaNaoEfetivada(user);
                }

                callLimpar();
                principal.bResult.Content = "Mesa cancelada com sucesso.";
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Constructing CarnePrint is the whole action, and only constructor errors are reported
        /// here.
        /// </summary>
        public void callImprimirCarne() 
        {
            try
            {
                new CarnePrint(selObject);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// The result of valPermissao is not used, so it can stop the method only by throwing. An
        /// unsaved sale with products must pass permiteLimpaTela before verificaImpressaoFechamento
        /// and navigation. The other-cashier check runs before selObject is replaced, so a refusal
        /// leaves the current sale displayed.
        /// </summary>
        public void loadMovimentoAnterior()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(BuscaVendas);
                    
                if (selObject.isNotEfetivado() && selObject.ProdutosOnlyEntradaSaida.Count.isGreaterThanZero())
                {
                    if (permiteLimpaTela())
                        verificaImpressaoFechamento();
                    else
                        return;
                }
                // The previous movement is located from the current branch, the current movement's
                // Id and the PDV's default operation code.
                var mov = MovimentoBLL.loadMovimentoAnterior(get.Filial.Codigo, selObject.Id, get.PDV.OperacaoPadrao.Codigo);
                MovimentoBLL.validPermissaoBuscarMovimentoOutroCaixa(selCaixa.Ide, mov.Caixa.Ide);
                selObject = mov;
                fillForm();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Double-clicking an associated tab opens it through the same path as the Enter key.
        /// </summary>
        private void tableViewComandasAssociadas_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            loadComandaByIde();
        }

        private void tableViewComandasAssociadas_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                return;

            if (e.Key == Key.Return)
                loadComandaByIde();
        }
        /// <summary>
        /// Rows of this grid are movements, so the table Ide is read through the
        /// "Movimento_Mesa.Mesa.Ide" path. Going through loadMesa applies its unsaved-sale guard
        /// and its view selection.
        /// </summary>
        private void loadComandaByIde()
        {
            try
            {
                Guid ideMesa = gridComandasAssociadas.getIdeFromSelectedItemAndValidateRow("Movimento_Mesa.Mesa.Ide");
                var mesa = MesaBLL.get(ideMesa);

                loadMesa(mesa);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Mirrors loadMovimentoAnterior, stepping to the next movement with the same permission,
        /// unsaved-sale and cashier checks in the same order.
        /// </summary>
        public void loadProximoMovimento()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(BuscaVendas);

                if (selObject.isNotEfetivado() && selObject.ProdutosOnlyEntradaSaida.Count.isGreaterThanZero())
                {
                    if (permiteLimpaTela())
                        verificaImpressaoFechamento();
                    else
                        return;
                }

                Entity.Movimento mov = MovimentoBLL.loadProximoMovimento(get.Filial.Codigo, selObject.Id, get.PDV.OperacaoPadrao.Codigo);
                MovimentoBLL.validPermissaoBuscarMovimentoOutroCaixa(selCaixa.Ide, mov.Caixa.Ide);
                selObject = mov;
                fillForm();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        public void callReimprimirTef() 
        {
            try
            {
                printTEF(true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        #endregion

        #region ProdutoAdicionais

        /// <summary>
        /// Double-clicking a product line opens its add-ons editor.
        /// </summary>
        private void tableViewProdutos_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            editItemAdicionais();
        }

        private void tableViewProdutos_KeyDown(object sender, KeyEventArgs e)
        {
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                return;

            if (e.Key.Equals(Key.Return))
                editItemAdicionais();
        }

        /// <summary>
        /// Opens the add-ons dialog only when add-ons are enabled, automatic selection is on, and
        /// the product has at least one add-on. Otherwise it does nothing.
        /// </summary>
        private void selectItemAutomaticamente(Entity.Movimento_Produto movProd)
        {
            if (get.PDV.HabilitarAdicionais && get.PDV.SelecionaItemAuto && AdicionalBLL.hasAnyAdicional(movProd.Produto))
                selectItemAdicionais(movProd);
        }
        /// <summary>
        /// Exactly one row must be selected, and its PDV_Mode must be PRODUTO_ENTRADA_SAIDA. Each
        /// failure throws an ExceptionFP whose message the caller shows.
        /// </summary>
        private void isValidSelectItem()
        {
            if (tableViewProdutos.Grid.GetSelectedRowHandles().Length.isZero())
                throw new ExceptionFP("Selecione um produto.");

            if (tableViewProdutos.Grid.GetSelectedRowHandles().Length > 1)
                throw new ExceptionFP("Selecione apenas um produto.");

            if (!gridProdutos.getIntValueFromSelectedItem("PDV_Mode").Equals(Movimento_Linha_PDV.PDV_MODE.PRODUTO_ENTRADA_SAIDA.toInt()))
                throw new ExceptionFP("Linha inválida");

            MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject);
        }
        /// <summary>
        /// Does nothing when add-ons are disabled. The product is matched by the selected row's
        /// Linha among the entrada/saida products. After the dialog, the sale is saved with
        /// callGravar(false), automatic printing is checked for that item, and the screen is reset.
        /// Errors go to the status line instead of a message box.
        /// </summary>
        private void editItemAdicionais()
        {
            try
            {
                if (get.PDV.HabilitarAdicionais)
                {
                    isValidSelectItem();

                    var movProd = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Linha.Equals(gridProdutos.getIntValueFromSelectedItem("Linha"))).FirstOrDefault();

                    selectItemAdicionais(movProd);

                    callGravar(false);

                    verificaImpressaoAutomatica(movProd);

                    resetaTela();
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// txtEan is disabled while the dialog is open, and the finally block re-enables it, so the
        /// field comes back even when the dialog or the KDS update throws. Errors are rethrown to
        /// the caller.
        /// </summary>
        private void selectItemAdicionais(Entity.Movimento_Produto movProd)
        {
            try
            {
                txtEan.IsEnabled = false;

                var si = new VendaRapidaUIAdicionais(this, movProd);
                si.ShowDialog();

                // In KDS mode the kit or combined add-on field is updated after the dialog closes,
                // so it reflects whatever the dialog changed.
                if (MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                    MovimentoProdutoKdsBLL.updateFieldAdicionalKitOrCombinado(selObject, movProd);

                txtEan.IsEnabled = true;
            }
            catch
            {
                throw;
            }
            finally
            {
                txtEan.IsEnabled = true;
            }
           
        }
        #endregion

        #region Search Contato Movimento 
        private void imgContato_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callClienteContato();
        }
        #endregion

        #region Searches
        /// <summary>
        /// The list of already-imported movements goes into the dialog and is read back from it, so
        /// it carries over between imports. The sale is then saved automatically with that list,
        /// and the product grid is refilled. In this region, setTxtEan follows each error message.
        /// </summary>
        public void callImportarProdutosMovimento()
        {
            try
            {
                MovimentoBLL.validImportProdutos(selObject);
                var si = new SaidaUI_ImportProdutos(selObject, Keys.TIPO.PRODUTO, listMovimentosImportados);
                si.ShowDialog();
                listMovimentosImportados = si.listMovimentosImportados;
                MovimentoBLL.saveAutomatico(selObject, listMovimentosImportados);
                fillListProdutos();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
                setTxtEan();
            }
        }

        /// <summary>
        /// Totals are recalculated only after the taxes, so calcTotalNota works with the new tax
        /// values.
        /// </summary>
        public void callRecalcularImpostos()
        {
            try
            {
                MovimentoBLL.recalculoDeImposto(selObject);
                calcTotalNota();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
                setTxtEan();
            }
        }
        /// <summary>
        /// The movement must already have an Ide, and the user needs the AcessarTelaDeEncomenda
        /// permission or a password release before the order window opens.
        /// </summary>
        public void callEncomendarProdutos()
        {
            try
            {
                if (selObject.Ide.isEmpty())
                    throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");
                if (PermissionValidatorBLL.valPermissaoBool(AcessarTelaDeEncomenda) || callLiberarPassword(AcessarTelaDeEncomenda))
                {
                    SaidaUIEncomenda encomenda = new SaidaUIEncomenda(selObject);
                    encomenda.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
                setTxtEan();
            }
        }

        /// <summary>
        /// Busca de encomendas
        /// </summary>
        public void callBuscarEncomendas()
        {
            try
            {
                // The search opens in order-consultation mode. Only when it returns true is the
                // chosen movement reloaded by Ide and shown.
                var busca = new BuscarMovimentoUI(new BuscaMovimentoViewModel(), false, "", isConsultaEncomenda: true);
                if ((bool)busca.ShowDialog())
                {
                    selObject = MovimentoBLL.get(busca.movimentoSelected.Ide);
                    fillForm();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
                setTxtEan();
            }
        }

        public void callEnviarEmail()
        {
            try
            {
                new SaidaUI_Enviar_EmailOrcamento(selObject) { Owner = principal }.ShowDialog();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
                setTxtEan();
            }
        }

        /// <summary>
        /// On confirmation the clone becomes selObject. An entrada clone is saved, the form is
        /// cleared, and its sequence and branch are shown. Otherwise discounts may be reverted,
        /// then the clone is saved and shown.
        /// </summary>
        public void callClonarMovimento()
        {
            try
            {
                var clonarSearch = new ClonarMovimentoUI(selObject, !get.PDV.ProdSemEstoque);

                if ((bool)clonarSearch.ShowDialog())
                {
                    selObject = clonarSearch.movimentoNovo;

                    if (clonarSearch.movimentoNovo.isEntrada())
                    {
                        callGravar(true);
                        clearForm();
                        mensagemPdv("Clonar movimento", $"Movimento {clonarSearch.movimentoNovo.getSeqOrIde} gravado na filial {clonarSearch.movimentoNovo.Filial__Codigo}", MessageBoxImage.None);
                    }
                    else
                    {
                        // Because && binds tighter than ||, the revert runs either for a positive
                        // CresceVendas voucher discount on a configured branch or for any positive
                        // Total_Desconto on its own.
                        if ((get.Filial.isCresceVendasConfigurado() && selObject.TotalDescontoValeComprasCresceVendas.isGreaterThanZero())
                            || selObject.Total_Desconto.isGreaterThanZero())
                            CresceVendasBLL.revertDescontosCresceVendas(selObject, get.PDV.isNotGravarManual());

                        callGravar(true);
                        fillForm(false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
                setTxtEan();
            }
        }

        /// <summary>
        /// Acts only when TrocarVendedorAlteraMovProd is set. The product grid is refilled only
        /// when the caller asks for it.
        /// </summary>
        private void recalculaComissaoProdutos(bool refreshGridItems = false)
        {
            if (get.PDV.TrocarVendedorAlteraMovProd)
            {
                MovimentoBLL.trocaVendedorRecalculandoComissaoProdutoAndSaveForPdv(selObject);
                if (refreshGridItems)
                    fillListProdutos();
            }
        }
        #endregion

        #region Autoatendimento

        private void btnReceberAutoatendimento_Click(object sender, EventArgs e)
        {
            callRecebimento();
        }

        private void imgImagem_MouseUp(object sender, MouseButtonEventArgs e)
        {
            HandleInteraction();
        }

        private void imgImagem_TouchUp(object sender, TouchEventArgs e)
        {
            HandleInteraction();
        }

        /// <summary>
        /// clickCount is kept between taps with no time window. Every third tap on the image opens
        /// the other-options menu and resets the count, so taps 3, 6, 9 each open it.
        /// </summary>
        private void HandleInteraction()
        {
            clickCount++;

            if (clickCount >= 3)
            {
                callOutrasOpcoes();
                clickCount = 0;  // Reset click count after executing command
            }
        }

        private void btnAjudaAutoatendimento_Click(object sender, EventArgs e)
        {
            toggleAutoatendimento();
        }

        /// <summary>
        /// Throws unless the PDV mode is AUTOATENDIMENTO. Entering self-service needs no check.
        /// Leaving it always prompts for the PermiteDesativarAutoatendimento password, and a
        /// refusal keeps self-service on.
        /// </summary>
        public void toggleAutoatendimento()
        {
            try
            {
                if (!get.PDV.ModoPdv.Equals(ModoPdvEnumerator.AUTOATENDIMENTO.toInt()))
                    throw new ExceptionFP("Modo autoatendimento não configurado");

                if (get.PDV.isModoAutoatendimento())
                {
                    bool hasPermiteDesativar = callLiberarPassword(Tela.PermiteDesativarAutoatendimento);

                    if (hasPermiteDesativar)
                        configAutoatendimento(false);
                }
                else
                    configAutoatendimento(true);
            }
            catch (Exception ex)
            {
                setTxtEan();
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Adds another tab through callJuntarMesa(false).
        /// </summary>
        private void btnAdicionarMaisComandaAutoatendimento_Click(object sender, EventArgs e)
        {
            callJuntarMesa(false);
        }

        #endregion

        /// <summary>
        /// Only the NOVO_MOVIMENTO setting clears the screen after printing. Any other value leaves
        /// the sale displayed.
        /// </summary>
        private void callComportamentoAposImpressao()
        {
            if (get.PDV.AposImprimir.Equals(ComportamentoAposImpressaoEnumerator.NOVO_MOVIMENTO.toInt()))
                callLimpar();
        }

        /// <summary>
        /// A row must be selected, and the product observation of that line's MovimentoProduto is
        /// shown in a dialog.
        /// </summary>
        public void callObsProduto()
        {
            try
            {
                gridProdutos.validRegistroSelecionado();

                Movimento_Produto movProd = gridProdutos.getSelectedItem<Entity.Movimento_Linha_PDV>().MovimentoProduto;

                new SaidaUI_Obs(movProd.Produto.Obs).ShowDialog();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }

        public void callBuscaSorteio()
        {
            try
            {
                new MibeVio.Comercial.SaidaUIs.SorteioUIs.SorteioSearchUI().ShowDialog();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), mode: MessageBoxImage.Hand);
            }
        }
        #region Chamar Operações
        public void callMotivoCancelamentoMovimentoSearch()
        {
            // As MibeVio's callers: a mandatory reason with none registered is told before the
            // window (which could not be closed without one) and the sale is left as it was.
            if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir)
                && !MotivoCancelamentoBLL.existsByTipo(Entity.MotivoCancelamento.TIPO_CANCELAMENTO.DESEFETIVACAO.toInt()))
                throw new ExceptionFP("Obrigatório motivo para cancelar movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.");
            // Not wrapped in try, so a missing reason or a dialog error reaches the caller.
            MibeVio.Configuracoes.SaidasUIs.CancelarMovimentoSearch cancelarMovimentoSearch = new MibeVio.Configuracoes.SaidasUIs.CancelarMovimentoSearch(Entity.MotivoCancelamento.TIPO_CANCELAMENTO.DESEFETIVACAO);
            cancelarMovimentoSearch.Owner = principal;

            using (cancelarMovimentoSearch)
            {
                cancelarMovimentoSearch.ShowDialog();

                // The reason's Ide and Codigo are written to selObject before callDesefetivar, so
                // the desefetivation runs with them set.
                selObject.MotivoCancelamento__Ide = cancelarMovimentoSearch.selectedObject.Ide;
                selObject.MotivoCancelamento__Codigo = cancelarMovimentoSearch.selectedObject.Codigo;
                callDesefetivar();
            }
        }
        #endregion Chamar Operações
    }
}

/*
 * Code-behind for the quick-sale screen: it reacts to the barcode field, drives product and
 * comanda searches, cash-drawer and cash in/out actions, salesperson and delivery changes, and
 * refreshes the item grid and totals. Nearly every method works on the current sale in selObject
 * and reads the session configuration in Login.get. After a sale changes, fillListProdutos rebinds
 * the grid and recalculates the total. Permission checks either pass for the current user or fall
 * back to callLiberarPassword, after which userLiberou is used as the authorizing user.
 * Validations throw ExceptionFP, and the public entry points catch it and show the message with
 * mensagemPdv.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using MibeVio;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.GeneralUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Parameter;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using DevExpress.Mvvm.Native;
using System.Windows.Threading;

namespace PDV
{
    public partial class Venda_RapidaUI : UserControl, IDisposable
    {
        private void fillListProdutos()
        {
            // The grid is rebound to the sale's line list each time, so it shows the sale's
            // current items after any change.
            gridProdutos.DataContext = selObject.ProdutosLinhaForPDV;

            gridProdutos.RefreshData();
            // Quantity and total are refreshed together with the grid so the summary fields always
            // match the rows just shown.
            fillQtdeItem();
            calcTotalNota();
            gridProdutos.SelectedItem = null;

            // Delay postergado - invocado após o ciclo de renderização do WPF
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                gridProdutos.View.MoveLastRow();
            }));
        }

        private void fillQtdeItem()
        {
            // With ExibirQtdeItens off the field is left as it is, not cleared.
            if(Login.get.PDV.ExibirQtdeItens)
            txtQtdeItem.EditValue = selObject.getQtde_Total;
        }

        private void fillObsItem()
        {
            // The note dialog is modal, so the caller resumes only after it closes.
            if (prodSel.ExibirObsVenda)
                new MibeVio.Comercial.SaidaUI_Obs(prodSel.Obs).ShowDialog();
        }

        public void calcTotalNota()
        {
            // calcTotais runs first because both displayed values depend on totals it computes.
            selObject.calcTotais();
            // For a table with associated comandas the screen shows the sum of every comanda's
            // Total_Final, not just this sale's total; "n2" formats it in the current culture with
            // two decimals.
            if (selObject.Movimento_Mesa.HasComandasAssociadas)
                txtTotal.Text = selObject.Movimento_Mesa.ListaComandasAssocidas.Sum(i => i.Total_Final).ToString("n2");
            else
                txtTotal.Text = selObject.Total_Final.ToString("n2");
        }

        private void txtEan_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys are ignored while the splash screen is open.
                if (DXSplashScreen.IsActive)
                    return;

                // Only Enter and Tab confirm the field; every other key passes through untouched.
                if (e.Key == Key.Enter || e.Key == Key.Tab)
                {
                    if (modoVisualizacao.Equals(VISUALIZACAO.Produto))
                    {
                        // The comanda prefix is checked here, before any clearing of an
                        // effectivated sale, so a comanda read never starts a new sale. The check
                        // excludes the quick customer-change shortcut because that shortcut can
                        // also begin with the comanda prefix.
                        if (Login.get.PDV.Leitura_Comanda_Vendedor_Na_Busca && txtEan.DisplayText.StartsWith(ATALHO_PDV.BUSCA_COMANDA.toStringDescription()) && !txtEan.DisplayText.StartsWith(ATALHO_PDV.TrocaRapidaCliente.toStringDescription()))
                        {
                            callSearchComanda(txtEan.DisplayText);

                            e.Handled = true;
                            return;
                        }

                        // Reading a code after the sale was effectivated starts a new sale.
                        if (selObject.isEfetivado())
                        {
                            string cb = txtEan.DisplayText;
                            // The typed code and the quantity flag are saved before clearForm and
                            // written back after it, so the code just read is still processed on
                            // the new sale whatever clearForm does to them.
                            bool s = mudaQtd;

                            // Taken together the two branches run clearForm when the field is
                            // empty or AposEfetivar is zero or greater; only a non-empty code with
                            // a negative AposEfetivar keeps the current form.
                            if (!cb.Equals(string.Empty) && Login.get.PDV.AposEfetivar.Equals(0))
                                clearForm(false, false);
                            else if (Login.get.PDV.AposEfetivar > 0 || string.IsNullOrEmpty(cb))
                                clearForm(false, false);

                            txtEan.EditValue = cb;
                            mudaQtd = s;

                            habilitaLabelVendedor(Login.get.PDV.HabilitaLabelVendedor);
                        }

                        _handler = false;

                        if (txtEan.DisplayText.isNotEmpty())
                        {
                            if (txtEan.DisplayText.StartsWith(ATALHO_PDV.TrocaRapidaCliente.toStringDescription()))
                            {
                                // The first two characters are dropped as the shortcut prefix and
                                // the rest is parsed as the customer code; for a prefix followed
                                // by 123 the customer code is 123.
                                string cb = txtEan.getStringValue();
                                trocarClienteModoRapido(cb.Substring(2, cb.Length - 2).toLong());
                                txtEan.EditValue = string.Empty;
                            }
                            else if (Login.get.PDV.Leitura_Comanda_Vendedor_Na_Busca && txtEan.DisplayText.StartsWith(ATALHO_PDV.BUSCA_COMANDA.toStringDescription()))
                                callSearchComanda(txtEan.DisplayText);
                            else if (txtEan.DisplayText.Equals(ATALHO_PDV.ATIVA_MODO_TROCA.toStringDescription()) && !selObject.ModoRecebimento)
                                callAtivarModoTroca();
                            else if (txtEan.DisplayText.Equals(ATALHO_PDV.REMOVE_FINANCEIRO.toStringDescription()))
                            {
                                // The same shortcut has two meanings. Outside receipt mode it
                                // cancels an item and asks for a reason when the reason permission
                                // makes it mandatory. In receipt mode it removes the latest
                                // payment.
                                if (!selObject.ModoRecebimento)
                                {
                                    bool boolObrigatorioSenhaCanItem = PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem, TipoPermissionEnumerator.Permitir);
                                    this.cancelaItem(boolObrigatorioSenhaCanItem, false);
                                }
                                else
                                    callCancelaFinanceiroItem();
                                txtEan.EditValue = string.Empty;
                            }
                            else
                            {
                                // In receipt mode no item operation is allowed: the field is reset
                                // first, then the throw is caught below and shown as a message.
                                if (selObject.ModoRecebimento)
                                {
                                    setTxtEan();
                                    throw new ExceptionFP("Operação não permitida em Modo de Recebimento.");
                                }

                                // A lone "*" opens the quantity entry. Text like "3*789" sets the
                                // quantity and reads a code in one step. A leading "*" skips that
                                // branch and is treated as a code.
                                if (txtEan.DisplayText.Equals("*"))
                                    callQtde();
                                else if (!txtEan.DisplayText.StartsWith("*") && txtEan.DisplayText.Contains("*") && !selObject.ModoRecebimento)
                                {
                                    //Outra forma de liberar quantidade antes da leitura adicionar ProdutoUI
                                    bool naoPodeDigitarQtePdvLiberada = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPodeLancarQtdeAsteriscoPdv,
                                        TipoPermissionEnumerator.Permitir);

                                    // The permission is negative: if the user is not restricted
                                    // the quantity is accepted directly, otherwise a password
                                    // release is asked for.
                                    if (naoPodeDigitarQtePdvLiberada || callLiberarPassword(Tela.NaoPodeLancarQtdeAsteriscoPdv, 
                                        TipoPermissionEnumerator.Permitir, true))
                                    {
                                        int pos = this.txtEan.getStringValue().IndexOf("*");

                                        // Everything before the first "*" is the quantity. For
                                        // "3*789" it is "3", which parses to 3, and the mask
                                        // becomes "f0".
                                        string valStrQtd = this.txtEan.getStringValue().Substring(0, pos);

                                        decimal qtd;
                                        if (decimal.TryParse(valStrQtd, out qtd))
                                        {
                                            // A comma switches the mask to five decimals, so
                                            // "1,5*789" keeps its fraction. decimal.TryParse uses
                                            // the current culture, so whether the comma parses as
                                            // a decimal separator depends on it.
                                            txtQtd.Mask = (valStrQtd.Contains(",")) ? "n5" : "f0";
                                            txtQtd.EditValue = qtd;

                                            string restoEAN = this.txtEan.getStringValue().Substring(pos + 1);

                                            // With "3*" and nothing after it, only the quantity is
                                            // set and the field is cleared so the next read uses
                                            // that quantity.
                                            if (restoEAN.isNotEmpty())
                                            {
                                                this.txtEan.EditValue = restoEAN;
                                                procuraItem();
                                            }
                                            else
                                                this.txtEan.EditValue = string.Empty;
                                        }
                                        else
                                            throw new ExceptionFP("Qtde não é valida");
                                    }
                                }
                                else if (this.txtEan.DisplayText.StartsWith(ATALHO_PDV.BuscaCodigoCancelamento.toStringDescription()))
                                {
                                    // Here the item to cancel is searched by its code; the second
                                    // argument is true, unlike the shortcut path above, which
                                    // passes false.
                                    cancelaItem(PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem, TipoPermissionEnumerator.Permitir), true);
                                }
                                else
                                    if (!selObject.ModoRecebimento)
                                    {
                                        procuraItem();
                                    }
                            }
                        }
                    }
                    else if (modoVisualizacao.Equals(VISUALIZACAO.Mesa))
                        callListarMesas(txtEan.DisplayText);
                    else if (modoVisualizacao.Equals(VISUALIZACAO.ComandasAssociadas))
                        callSearchComanda(txtEan.DisplayText);

                    // Marking the key handled stops Enter or Tab from being processed further, so
                    // Tab does not move focus out of the field.
                    e.Handled = true;
                }

            }
            catch (Exception ex)
            {
                // Any failure, including the ExceptionFP validations thrown above, resets the
                // field and is shown as a PDV message instead of propagating.
                setTxtEan();
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        private void procuraItem()
        {
            // The field's AcceptsReturn setting chooses between a single-product search and a
            // search that lists several products.
            if (!txtEan.AcceptsReturn)
                procuraProduto();
            else
            {
                procuraListProduto();
            }
        }

        private void callAtivarModoTroca()
        {
            // Both validations run before any permission prompt, so an invalid exchange fails
            // without asking for a password.
            selObject.isValidModoTroca();
            MovimentoBLL.isValidTrocaPDV(selObject);

            Funcionario liberador = Login.get.User;

            // The logged-in user is checked first. Only if that user lacks permission is a release
            // requested, and then the authorizer, not the operator, is recorded in the log.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.TrocaAvulsa,
                TipoPermissionEnumerator.Permitir, liberador))
            {
                if (callLiberarPassword(Tela.TrocaAvulsa, TipoPermissionEnumerator.Permitir))
                {
                    liberador = this.userLiberou;
                    LogBLL.save(TipoPermissionEnumerator.Permitir, $"Autorizou modo troca PDV para usuário: {Login.get.User.Codigo} - Movimento: {selObject.getSeqOrIde}", Tela.TrocaAvulsa, liberador);
                }
                else
                {
                    // A refused release returns the field to its ready state and leaves exchange
                    // mode off.
                    setTxtEan();
                    return;
                }
            }

            // Exchange mode is set only after every check passes. The grid is then refreshed so
            // the lines appear in the new mode.
            selObject.ModoTroca = true;
            fillListProdutos();
            setTxtEan();
        }

        private void callCancelaFinanceiroItem()
        {
            try
            {
                // Payment removal needs at least one active financial entry; without one the user
                // is told to press ESC to leave receipt mode instead.
                if (selObject.FinanceiroOnlyAtivos.Any())
                {
                    MovimentoBLL.isEfetivado(selObject);

                    bool obrigaCanFinPdv = PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteRemoverPagamento, TipoPermissionEnumerator.Permitir);

                    // When removing a payment is restricted, a successful password release clears
                    // the flag. A refused release keeps it set and nothing is removed.
                    if (obrigaCanFinPdv)
                        obrigaCanFinPdv = !callLiberarPassword(Tela.NaoPermiteRemoverPagamento, TipoPermissionEnumerator.Permitir, true);

                    // Only the most recent active entry is removed: entries are ordered by
                    // Data_Alteracao and the last one is taken.
                    if (!obrigaCanFinPdv)
                        ProcessamentoModalUI.removeFinanceiro(this, selObject, selObject.FinanceiroOnlyAtivos.OrderBy(i => i.Data_Alteracao).Last().Ide, progressoParameter);
                }
                else
                    throw new ExceptionFP("Não existe recebimento para cancelar. Para anular o Modo de Recebimento pressione ESC");

                // The grid and total are refreshed even when the release was refused.
                fillListProdutos();
            }
            catch (Exception ex)
            {
                // Errors here go to the main window's result area rather than to mensagemPdv.
                this.principal.bResult.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Metodo para chamar processo de abertura de gaveta
        /// </summary>
        public void callAbreGaveta(Funcionario func)
        {
            try
            {
                // Either the given employee has the drawer permission or someone releases it by
                // password. The drawer is opened in func's name in both cases.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Permite_Abrir_Gaveta_PDV, TipoPermissionEnumerator.Permitir, func) || callLiberarPassword(Tela.Permite_Abrir_Gaveta_PDV, TipoPermissionEnumerator.Permitir))
                    CommonBLL.openGaveta(func);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Metodo para chamar processo de retirada de caixa
        /// </summary>
        private void movimentacaoCaixa(Funcionario func, bool entrada)
        {
            // The cash-movement window is modal and owned by the main window; the entrada flag
            // selects a credit (true) or a withdrawal (false).
            Venda_Rapida_Movimentacao_CaixaUI movCaixa = new Venda_Rapida_Movimentacao_CaixaUI(entrada, (Funcionario)func, Login.get.CaixaMov.CaixaObj, selObject, this);
            movCaixa.Owner = this.principal;
            movCaixa.ShowDialog();
            // After the dialog closes, the customer label is shown only when the sale's customer
            // differs from the configured default customer.
            habilitaLabelCliente(!selObject.Cli_For.Ide.Equals(Login.get.PDV.ClientePadrao));
            setColorForSangriaCaixa();
        }

        public void callRetiradaCaixa(Funcionario func)
        {
            try
            {
                // When func lacks permission, the user who released the password becomes the
                // operator of the withdrawal.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Retirada_Caixa, TipoPermissionEnumerator.Permitir, func))
                    movimentacaoCaixa(func, false);
                else if (callLiberarPassword(Tela.Retirada_Caixa, TipoPermissionEnumerator.Permitir,
                     false, false, ""))
                    movimentacaoCaixa(userLiberou, false);

                // The withdrawal indicator colour is recomputed even when no withdrawal was made.
                setColorForSangriaCaixa();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Método que chama o processo de entrada de caixa
        /// </summary>
        public void callEntradaCaixa(Funcionario func)
        {
            try
            {
                // Same release rule as a withdrawal. The colour refresh happens inside
                // movimentacaoCaixa, so nothing runs when permission is refused.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Creditar_Caixa, TipoPermissionEnumerator.Permitir, func))
                    movimentacaoCaixa(func, true);
                else if (callLiberarPassword(Tela.Creditar_Caixa, TipoPermissionEnumerator.Permitir,
                     false, false, ""))
                    movimentacaoCaixa(userLiberou, true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Shared guard for changes to the sale: an effectivated sale and receipt mode both block
        /// it.
        /// </summary>
        private void validAlterarTabela()
        {
            if (selObject.isEfetivado())
                throw new ExceptionFP("Movimento já efetivado.");
            if (selObject.ModoRecebimento)
                throw new ExceptionFP("Modo recebimento ativado, não é permitido executar essa função.");
        }
        private void validAlterarVendedor(bool validManterVendedor = true)
        {
            // The checks run in a fixed order and the first failure throws: sale state, the
            // keep-movement-salesperson setting (skippable through the parameter), the negative
            // permission to choose a salesperson, and finally a customer with a mandatory
            // salesperson.
            this.validAlterarTabela();
            if (validManterVendedor && Login.get.PDV.ManterVendedorDoMovimento)
                throw new ExceptionFP(TROCA_VENDEDOR_MOV_ORIGINAL);

            if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteInformarVendedorPDV, TipoPermissionEnumerator.Permitir, Login.get.User))
                throw new ExceptionFP("Este usuário não possui permissão para trocar o vendedor.");

            // A non-zero Vendedor_Obrigatorio code means the customer has a mandatory salesperson,
            // which only users with that permission may replace.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente, TipoPermissionEnumerator.Permitir, Login.get.User)
                    && !selObject.Cli_For.Vendedor_Obrigatorio.Codigo.Equals(0))
                throw new ExceptionFP(TROCA_VENDEDOR_CLI_OBRIGATORIO);
        }

        /// <summary>
        /// Validation failures are caught below and shown as messages, so the search dialog never
        /// opens for a blocked change.
        /// </summary>
        public void callVendedor(bool validManterVendedor = true)
        {
            try
            {
                validAlterarVendedor(validManterVendedor);

                using (FuncionarioUI_Search search = new FuncionarioUI_Search(string.Empty, tipo_busca: FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.AMBOS,
                    onlyVendedores: true, onlyFilialAcesso: Login.get.PDV.FiltrarVendedoresDaFilial)
                {
                    Owner = this.principal
                })
                {
                    // The search is set so it cannot be closed without choosing a salesperson.
                    search.desabFecharTelaSemVendedor();

                    search.ShowDialog();

                    if (search.DialogResult == true)
                    {
                        selObject.Vendedor = search.selectedObject;
                        // selVendedor is taken from the sale here; fillVendedor below copies it
                        // again because updateSelVendedor is true.
                        this.selVendedor = selObject.Vendedor;
                        // The choice also becomes the session's waiter. The session's second
                        // salesperson is set from the new salesperson's preferred second
                        // salesperson.
                        Login.get.Garcom = selVendedor;
                        Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
                    }

                    // The label and commissions are refreshed even if the dialog was not
                    // confirmed.
                    fillVendedor(updateSelVendedor: true);

                    habilitaLabelVendedor(Login.get.PDV.HabilitaLabelVendedor);

                    recalculaComissaoProdutos();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        public void callVendedor2(bool validManterVendedor = true)
        {
            try
            {
                // Only the sale state is checked here. The keep-salesperson and permission checks
                // that guard the first salesperson are not applied.
                validAlterarTabela();

                using (FuncionarioUI_Search search = new FuncionarioUI_Search(string.Empty, tipo_busca: FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.AMBOS,
                    onlyVendedores: true, onlyFilialAcesso: Login.get.PDV.FiltrarVendedoresDaFilial)
                { Owner = this.principal })
                {
                    search.desabFecharTelaSemVendedor();

                    search.ShowDialog();

                    if (search.DialogResult == true)
                    {
                        selVendedor2 = new FuncionarioForComissaoViewModel(search.selectedObject);
                        Login.get.Vendedor2 = selVendedor2;

                        // The session always takes the new second salesperson; the sale itself
                        // takes it only when the configuration does not lock the movement's
                        // salespeople.
                        if (!Login.get.PDV.ManterVendedorDoMovimento)
                            selObject.Vendedor2 = selVendedor2;
                    }

                    fillVendedor2(Login.get.PDV.HabilitaLabelVendedor);

                    habilitaLabelVendedor2(Login.get.PDV.HabilitaLabelVendedor);

                    // Commissions are recalculated after either salesperson changes because both
                    // take part in them.
                    recalculaComissaoProdutos();
                }
            }
            catch (Exception ex)
            {
                this.mensagemPdv(ex.getExceptionMessage());
            }
        }

        public void callDelivery()
        {
            try
            {
                // Each step can throw: the negative permission, then the sale's delivery
                // validation. The fee dialog appears only after both pass.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteDefinirVendaDeliveryPDV, TipoPermissionEnumerator.Permitir);

                decimal taxaEntrega = 0;

                DeliveryBLL.validDeliveryPdv(selObject, true);

                // A sale still on the default customer must get a real customer first, so the
                // customer search opens before delivery is set.
                if (selObject.Cli_For.Ide.Equals(Login.get.PDV.ClientePadrao))
                    callBuscaCliente(true);

                // Customer code 1 is refused only when the configuration blocks delivery for it.
                if (selObject.Cli_For__Codigo.Equals(1) && Login.get.PDV.BloqueiaDeliveryParaConsumidor)
                    throw new ExceptionFP("Não é possível definir delivery para cliente 1 - Consumidor");            

                Gourmet_Config.COBRANCA_TAXA_ENTREGA tipoCobTaxa = (Gourmet_Config.COBRANCA_TAXA_ENTREGA)Login.get.PDV.TipoCobrancaTaxaEntrega;

                // The fee is asked for only in this charging mode, starting from the sale's
                // current freight value. In every other mode the fee passed on stays 0.
                if (tipoCobTaxa.Equals(Gourmet_Config.COBRANCA_TAXA_ENTREGA.DESEJAR_INFORMAR_VALOR_DA_TAXA_DE_ENTREGA_NA_VENDA))
                {
                    using (InformarTaxaEntregaUI ui = new InformarTaxaEntregaUI(this.selObject.Valor_Frete) { Owner = this.principal })
                    {
                        ui.ShowDialog();

                        // Closing the fee dialog without confirming aborts delivery with a
                        // message.
                        if (ui.DialogResult.Value)
                            taxaEntrega = ui?.valorTaxaEntrega ?? 0;
                        else
                            throw new ExceptionFP("Não foi possível identificar o valor da taxa de entrega.");
                    }
                }

                // The charging mode and fee are applied to the movement in one transaction; the
                // grid is then refreshed to show the result.
                MovimentoBLL.setMovimentoAsDeliveryTransaction(selObject, tipoCobTaxa, taxaEntrega);

                fillListProdutos();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        public void callMonitorDelivery()
        {
            try
            {
                // The validation runs with false here, unlike the true used when setting delivery.
                // The monitor opens only if it passes.
                BLL.DeliveryBLL.validDeliveryPdv(selObject, false);
                principal.callMonitorDelivery();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        

        #region Operacoes

        private void fillOperacao()
        {
            // Operation is displayed as "code - name", e.g. 5 and "Venda" give "5 - Venda".
            txtOperacao.EditValue = string.Format("{0} - {1}", selObject.Operacao.Codigo, selObject.Operacao.Nome);
            txtSequencia.EditValue = selObject.Sequencia;
        }

        #endregion

        #region Vendedor

        /// <summary>
        /// Se o movimento esta efetivado ou foi trocado o vendedor o objeto selVendedor é atualizado
        /// </summary>
        /// <param name="visibleLabel"></param>
        /// <param name="updateSelVendedor"></param>
        private void fillVendedor(bool visibleLabel = false, bool updateSelVendedor = false)
        {
            // An effectivated sale, or an explicit update, makes the screen follow the sale's
            // salesperson. The second salesperson is replaced only when the salesperson has a
            // preferred one.
            if (selObject.isEfetivado() || updateSelVendedor)
            {
                this.selVendedor = selObject.Vendedor;
                if (selVendedor.Vendedor2Preferencial__Ide.isNotEmpty())
                {
                    this.selVendedor2 = FuncionarioBLL.getVendedorForComissao(selVendedor.Vendedor2Preferencial__Ide);
                    selObject.Vendedor2 = selVendedor2;
                }
            }
            else if(selObject.isNotEfetivado() && selObject.Vendedor.Codigo.Equals(0))
            {
                if (selObject.Cli_For.Vendedor_Obrigatorio.Ide.isNotEmpty() && PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente, TipoPermissionEnumerator.Permitir, Login.get.User))
                    selObject.Vendedor = selVendedor;
                else if(selObject.Cli_For.Vendedor_Obrigatorio.Ide.isEmpty())
                    selObject.Vendedor = selVendedor;
            }
            else if (selObject.isNotEfetivado() && Login.get.PDV.TrocarVendedorAlteraMovProd) // Caso o vendedor nao esteja efetivado, permite alterar o vendedor do movimento
                selObject.Vendedor = selVendedor;

            // A preferred second salesperson on the sale's salesperson also refreshes the
            // second-salesperson field.
            if (selObject.Vendedor.Vendedor2Preferencial__Ide.isNotEmpty())
                fillVendedor2(Login.get.PDV.HabilitaLabelVendedor);

            // The field shows the screen's selVendedor, which may differ from the sale's Vendedor
            // when none of the branches above copied it.
            txtVendedor.EditValue = string.Format("{0} - {1}", selVendedor.Codigo, selVendedor.Apelido);
            habilitaLabelVendedor(visibleLabel);
        }

        /// <summary>
        /// Se o movimento esta efetivado ou foi trocado o vendedor o objeto selVendedor2 é atualizado
        /// </summary>
        /// <param name="visibleLabel"></param>
        /// <param name="updateSelVendedor"></param>
        private void fillVendedor2(bool visibleLabel = false, bool updateSelVendedor = false)
        {
            // The same direction rule as fillVendedor: effectivated or forced updates load from
            // the sale's Vendedor2__Ide; otherwise, if the configuration allows it, the screen's
            // choice is pushed to the sale.
            if (selObject.isEfetivado() || updateSelVendedor)
                this.selVendedor2 = FuncionarioBLL.getVendedorForComissao(selObject.Vendedor2__Ide);
            else if (selObject.isNotEfetivado() && Login.get.PDV.TrocarVendedorAlteraMovProd) // Caso o vendedor nao esteja efetivado, permite alterar o vendedor do movimento
                selObject.Vendedor2 = selVendedor2;

            // The label is shown only when requested and the sale actually has a second
            // salesperson.
            visibleLabel = visibleLabel && selObject.Vendedor2__Ide.isNotEmpty();
            txtVendedor2.EditValue = selVendedor2.getCodigoWithApelido();
            habilitaLabelVendedor2(visibleLabel);
        }

        private void gerarCreditoCliente(Funcionario func, decimal valor)
        {
            // The permission is checked for func before the credit is created and the receipt
            // printed.
            PermissionValidatorBLL.valPermissao(Tela.Gerar_Credito_Via_Entrada_PDV, TipoPermissionEnumerator.Permitir, func);

            Financeiro_Conta c = new Financeiro_Conta()
            {
                Valor = valor,
                Vendedor = func,
                Cliente = selObject.Cli_For,
                Caixa = selCaixa,
            };

            // Credit generation comes first, so the thermal receipt is printed only after it
            // returns without an exception.
            Financeiro_ContaBLL.generateCreditoClienteTransaction(c, Login.get.CaixaMov);
            TicketBLL.printTermica_ComprovanteCreditoCliente(c, Login.get.CaixaMov);
        }

        private bool sendNfceAuto()
        {
            // Automatic NFC-e issue needs all of these: a non-zero threshold, a total strictly
            // above it, the automatic mode set, a CPF/CNPJ on the customer, and a sale that is not
            // only an exchange. With a threshold of 100, a total of 100 gives false and 100.01
            // gives true.
            return Login.get.PDV.Solicitar_CPF_APartir_De.isNotZero()
                && selObject.Total_Final > Login.get.PDV.Solicitar_CPF_APartir_De
                && Login.get.PDV.EmiteNfceAoSolicitarCpf.Equals(Entity.Configs.Saida_Config.EMISSAO_AO_INFORMAR_CPF.AUTOMATICO.toInt())
                && selObject.Cli_For.CNPJ.isNotEmpty() && selObject.isNotOnlyTroca();
        }

        private bool sendCfeAuto()
        {
            // Same conditions as sendNfceAuto, except that the configured mode must be the
            // automatic CF-e mode; since the mode holds a single value, at most one of the two
            // methods returns true.
            return Login.get.PDV.Solicitar_CPF_APartir_De.isNotZero()
                && selObject.Total_Final > Login.get.PDV.Solicitar_CPF_APartir_De
                && Login.get.PDV.EmiteNfceAoSolicitarCpf.Equals(Entity.Configs.Saida_Config.EMISSAO_AO_INFORMAR_CPF.AUTOMATICO_CFE.toInt())
                && selObject.Cli_For.CNPJ.isNotEmpty() && selObject.isNotOnlyTroca();
        }

        #endregion
    }
}

/*
 * Handles the customer, operation, salesperson and product-code fields of the sales window, all
 * acting on the shared movement object selObject. A customer reaches changeCliente from the code
 * box losing focus, from the search or new-customer dialogs, or after editing. changeCliente
 * validates the customer, applies it through MovimentoBLL and re-runs the customer rules only when
 * the code really changed; fillCliente then redraws the panel from selObject. The operation and
 * salesperson fields work the same way: validate, store on selObject, recalculate through
 * MovimentoBLL, then call the matching fill method. ExceptionFP messages go to the status bar,
 * while other exceptions usually open a message box.
 */
using BLL;
using BLL.Configs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.CRM;
using MibeVio.Estoque;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Models.View.FuncionarioViewModels;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;
using Util;
using Util.Exceptions;
using static System.Net.WebRequestMethods;
using Entity.Enumerators.ConfiguracaoEnumerators;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using Cursors = System.Windows.Input.Cursors;
using static DevExpress.Xpf.Printing.Native.PrintDocumentView;
using Util.Extensions;
using Entity.Enumerators.MovimentoEnumerators;
using ValPermissao = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for SaidaUI.xaml
    /// </summary>
    public partial class SaidaUI : ThemedWindow
    {
        /// <summary>
        /// Chooses the first focused field from the single-letter code in configTela.FocoPadrao.
        /// With any other code, focus goes to the operation box when lblSequencia is empty and to
        /// the customer box otherwise.
        /// </summary>
        private void trataFoco()
        {
            switch (configTela.FocoPadrao)
            {
                case "O":
                    // For "O", focus falls back to the customer box when the operation box is
                    // disabled, because a disabled control cannot take focus.
                    if (txtOperacao.IsEnabled)
                    {
                        txtOperacao.Focus();
                    }
                    else txtCliente.Focus();
                    break;
                case "C": txtCliente.Focus(); break;
                case "V": fieldVendedor.txtFuncionario.Focus(); break;
                case "T": cbxTabela.Focus(); break;
                case "P": txtCodigo.Focus(); break;
                default:
                    if (lblSequencia.Label.ToString().isEmpty())
                    {
                        txtOperacao.Focus();
                    }
                    else txtCliente.Focus();
                    break;
            }
        }
        /// <summary>
        /// Applies when the customer has an Ide but code zero. It sets skipLostFocusCliente before
        /// moving focus, so the customer box's lost-focus handler reaches changeCliente and returns
        /// once instead of treating the empty code as a change.
        /// </summary>
        private void trocaFocoVendedorClienteLocalizadoEmBridge()
        {
            if(selObject.Cli_For.Codigo.isZero() && selObject.Cli_For.Ide.isNotEmpty())
            {
                skipLostFocusCliente = true;
                fieldVendedor.txtFuncionario.selectAllAndFocus();
            }
        }
        /// <summary>
        /// Redraws the customer panel from selObject and sets blnAlterado. Then it refreshes the
        /// open accounts, available limit, notes and service-order customer data. It updates the
        /// freight for the customer and finally rebuilds the product grid, so the grid reflects the
        /// new freight.
        /// </summary>
        private void fillCliente()
        {

            // The code is shown only when a customer is actually loaded, which keeps a stray 0 out
            // of the box for an empty customer.
            txtCliente.EditValue = selObject.Cli_For.Ide.isNotEmpty() ? selObject.Cli_For.Codigo.ToString() : string.Empty;
            lblCliente__Nome.Label = selObject.Cli_For.Nome;
                blnAlterado = true;

            // The credit panel is hidden and cleared before any lookup, so the previous customer's
            // credit never stays on screen.
            llyCredito.Visibility = Visibility.Collapsed;
            lblCliente__Credito.Label = string.Empty;

            if (selObject.Cli_For.Ide.isEmpty())
            {
                txtCliente.EditValue = string.Empty;
                cbxTabela.IsEnabled = true;
            }
            else
            {
                #region Credito
                // The credit lookup is skipped when the screen config forbids it and for customer
                // code 1. A failed lookup only shows a message and the rest of the fill still
                // runs.
                if (configTela.PermiteCredito && !selObject.Cli_For.Codigo.Equals(1L))
                {
                    try
                    {
                        var credito = Financeiro_ContaBLL.getTotalCreditoServer(selObject.Cli_For);

                        // The panel appears only for a non-zero credit, so a zero balance stays
                        // hidden.
                        if (credito.isNotZero())
                        {
                            llyCredito.Visibility = Visibility.Visible;
                            lblCliente__Credito.Label = credito.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.getCompleteExceptionMessage());
                    }
                }
                #endregion

                #region Tabela de Preço
                // Guid.Empty means the customer has no mandatory price table, so the combo stays
                // free. Otherwise the matching table from selTabelaPreco is selected and the combo
                // is locked.
                if (selObject.Cli_For.Tabela_Obrigatoria.Ide.Equals(System.Guid.Empty))
                {
                    cbxTabela.IsEnabled = true;
                }
                else //Tabela obrigatória
                {
                    cbxTabela.SelectedItem = selTabelaPreco.Find(i => i.Ide.Equals(selObject.Cli_For.Tabela_Obrigatoria.Ide));
                    cbxTabela.IsEnabled = false;
                }
                #endregion
            }

            // The contact icon is visible only while a contact is attached to the movement.
            imgContato.Visibility = selObject.PessoaContato.Ide.isEmpty() ? Visibility.Collapsed : Visibility.Visible;

            fillContasEmAberto();
            fillLimiteDisponivel();
            fillClienteObs();
            fillClienteOS();
            MovimentoBLL.setFreteCliente(selObject);
            fillListProdutos();
        }

        /// <summary>
        /// Shows the customer's SPC status in a message box, but only when isValidConsultaSpc
        /// accepts the customer under the current screen config.
        /// </summary>
        private void checkSituacaoSpc()
        {
            if (selObject.Cli_For.isValidConsultaSpc(configTela))
            {
                System.Windows.MessageBox.Show(Cli_ForBLL.getSituacaoConsultaSpcCliente(selObject.Cli_For));
            }
        }

        private void verificaVendedorObrigatorio()
        {
            // The mandatory salesperson is forced onto the movement only while it is not
            // effectuated in both senses, so finished movements keep their salesperson.
            if (selObject.Cli_For.Vendedor_Obrigatorio.Ide.isNotEmpty() && selObject.isNotEfetivado() && selObject.isNotEfetivadoEstoque())
            {
                MovimentoBLL.alteraVendedorObrigatorio(selObject, true, configTela.HabilitarVendedor2);
                fillVendedor();
            }

            // Both salesperson fields share one enabled state. They are editable when the customer
            // has no mandatory salesperson, or when the user has write permission on
            // Altera_Vendedor_Obrigatorio_Cliente.
            fieldVendedor.IsEnabled = fieldVendedor2.IsEnabled = selObject.Cli_For.Vendedor_Obrigatorio.Ide.isEmpty() || PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente, ValPermissao.Gravar, Login.get.User);
        }

        /// <summary>
        /// Imposes the customer's mandatory price table on the movement and recalculates the items.
        /// Its catch only rethrows, so errors surface in changeCliente's handlers.
        /// </summary>
        private void verificaTabelaPrecoObrigatoria()
        {
            try
            {
                if (!selObject.Cli_For.Tabela_Obrigatoria.Ide.Equals(Guid.Empty))
                {
                    // The check compares the movement's table name with the mandatory table's
                    // Nome. Recalculation and the grid refresh run only when the names differ.
                    if (!selObject.Tabela_Preco.Equals(selObject.Cli_For.Tabela_Obrigatoria.Nome))
                    {
                        MovimentoBLL.alteraTabelaRecalcula(selObject, selObject.Cli_For.Tabela_Obrigatoria, configTela.VerificarEstoque, false);
                        fillListProdutos();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void callSearchCliente(string start_filtro)
        {
            // Opens the customer search filtered to CLIENTE for the sales window, starting from
            // the typed text.
            using (Cliente_SearchUI search = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, configTela))
            {
                search.Owner = this;
                search.ShowDialog();
                // An empty Ide means nothing was chosen, so the movement is left untouched.
                if (search.selectedObject.Ide.isEmpty())
                    return;
                // The code is written to the box before changeCliente runs, because changeCliente
                // compares the box value with the current customer code to decide whether the
                // customer rules are re-applied.
                txtCliente.EditValue = search.selectedObject.Codigo; //Segurança no numérico do Cliente
                changeCliente(search.selectedObject);
            }
        }

        /// <summary>
        /// Verifica se é obrigatório o preenchimento do contato
        /// </summary>
        private void verificaContatoAgregado()
        {
            try
            {
                // The contact prompt opens when either the customer itself or the global customer
                // config asks for a contact on sales.
                if (selObject.Cli_For.SolicitaContatoSaida || CliForConfigBLL.get().SolicitaContatoSaida)
                {
                    callSearchClienteContato();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the contact window for the movement and stores its choice. fillCliente then runs
        /// so the contact icon matches the new state.
        /// </summary>
        public void callClienteContato()
        {
            ClienteContatoUI search = new ClienteContatoUI(selObject);
            search.ShowDialog();
            selObject.PessoaContato = search.selClienteContato;
            fillCliente();
        }

        /// <summary>
        /// Stores the chosen contact without redrawing the panel. The caller, changeCliente,
        /// redraws it in its finally block.
        /// </summary>
        public void callSearchClienteContato()
        {
            ClienteContatoSearchUI search = new ClienteContatoSearchUI(selObject.Cli_For, selObject);
            search.ShowDialog();
            selObject.PessoaContato = search.clienteContato;
        }

        /// <summary>
        /// Loads the customer fresh by Ide for the edit dialog, then reloads it afterwards, so
        /// changes saved in the dialog reach the movement through changeClienteMovimento. The call
        /// also refreshes currentFrete and logs the access before redrawing.
        /// </summary>
        private void callEditCliente()
        {
            try
            {
                // Editing needs a loaded customer; without one the message goes to the status bar.
                if (selObject.Cli_For.Ide.isEmpty())
                    throw new ExceptionFP("Selecione um cliente");

                ClienteUI cliente = new ClienteUI(Cli_ForBLL.get(selObject.Cli_For.Ide), false, true);
                cliente.ShowDialog();
                Cli_For new_cliente = Cli_ForBLL.get(selObject.Cli_For.Ide);
                MovimentoBLL.changeClienteMovimento(selObject, new_cliente, configTela.VerificarEstoque, false, configTela.HabilitarClienteComissionado1, configTela.CalcularFreteAutomatico, configTela.TipoFretePadrao);
                currentFrete = selObject.Valor_Frete;
                lblCliente__Nome.Label = selObject.Cli_For.Nome;
                LogBLL.save(TipoPermissionEnumerator.Acessar, $"Funcionário {Login.get.copyUser.Apelido} acessou a tela de edição dos dados do cliente: {selObject.Cli_For.Ide} no movimento: {selObject.Ide}", Tela.Saida, selObject.Ide);
                fillCliente();
            }
            catch (System.Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The Down arrow opens the search, using the current text as the starting filter.
                if (e.Key == Key.Down)
                    callSearchCliente(txtCliente.Text);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty box replaces the customer with a new empty Cli_For. If the box holds
                // the same code as the current customer, nothing happens, so leaving the field
                // unchanged re-runs no rules.
                if(txtCliente.getStringValue().isEmpty())
                {
                    selObject.Cli_For = new Cli_For();
                    fillCliente();
                }
                else if(!(txtCliente.getLongValue() == selObject.Cli_For.Codigo))
                    changeCliente();
            }
            catch (System.Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Applies a customer to the movement, either the given object or the one loaded from the
        /// code in the box. fillCliente runs in finally on every path, including the early returns,
        /// so after a rejection the panel shows the customer that selObject still holds.
        /// </summary>
        private void changeCliente(Cli_For cliente = null)
        {
            try
            {
                // This is the one-shot skip set by trocaFocoVendedorClienteLocalizadoEmBridge. The
                // flag is cleared and the call does nothing, and this applies only while the
                // customer still has an Ide but code zero.
                if (skipLostFocusCliente && selObject.Cli_For.Codigo.isZero() && selObject.Cli_For.Ide.isNotEmpty())
                {
                    skipLostFocusCliente = false;
                    return;
                }

                // A movement that cannot be edited keeps its customer. The finally block then puts
                // the old customer back on screen.
                if (selObject.isNotEditable)
                    return;

                Cli_For c = new Cli_For();

                // && binds before ||, so this branch runs for a positive code in the box or for a
                // passed customer with an Ide. In any other case the movement gets an empty
                // customer with FOB freight, commission off and automatic freight off.
                if (txtCliente.getLongValue().isGreaterThanZero() || cliente != null && cliente.Ide.isNotEmpty())
                {
                    // Example: current customer 15 and box 27 gives true, and the rules re-run.
                    // Box 15 gives false, so only changeClienteMovimento runs. A zero box with a
                    // passed object also gives true.
                    bool reaplicarProcessos = !selObject.Cli_For.Codigo.Equals(txtCliente.getLongValue()) || txtCliente.getLongValue().isZero();

                    // clienteHandler is set to true only when the box code differs from the
                    // movement's customer code and the window is not closing.
                    clienteHandler = !txtCliente.getLongValue().Equals(selObject.Cli_For__Codigo) && !isWindowClosing;

                    // A passed customer with an Ide is used as is; otherwise the customer is
                    // loaded by the code in the box.
                    c = cliente == null || cliente.Ide.isEmpty() ? Cli_ForBLL.get(txtCliente.getLongValue()) : cliente;

                    // The password window appears only for a different customer that is not
                    // ClientePadrao and only when isClienteSenhaOnMovimentoNaoEfetivado asks for
                    // it. Cancelling throws before changeClienteMovimento, so the movement keeps
                    // its customer.
                    if (c.Ide.isNotEquals(selObject.CliFor__Ide) && c.Ide.isNotEquals(ClientePadrao.Ide) && selObject.isClienteSenhaOnMovimentoNaoEfetivado(c) && !new SaidaUIClienteSenhaVenda(c).ShowDialog().Value)
                        throw new System.Exception("Senha do cliente não informada");

                    // A blocked customer is rejected only when the screen config enables that
                    // check.
                    if (configTela.ClienteBloqueado && c.Bloqueado)
                        throw new System.Exception("Cliente bloqueado.");

                    MovimentoBLL.changeClienteMovimento(selObject, c, configTela.VerificarEstoque, false, configTela.HabilitarClienteComissionado1, configTela.CalcularFreteAutomatico, configTela.TipoFretePadrao);

                    // The customer rules run in this order: mandatory salesperson, mandatory price
                    // table, contact, open-quote warning, commissioned customer, automatic
                    // freight, then SPC status.
                    if (reaplicarProcessos)
                    {
                        verificaVendedorObrigatorio();
                        verificaTabelaPrecoObrigatoria();
                        verificaContatoAgregado();
                        verificaOrcamentoCliente();

                        // The commissioned-customer field is filled only when the config enables
                        // it, the customer has a default and the movement already carries one.
                        if (configTela.HabilitarClienteComissionado1 && c.ClienteComissionadoPadrao__Ide.isNotEmpty() && selObject.ClienteComissionado1__Ide.isNotEmpty())
                            fillClienteComissao1();

                        verificaFreteAutomatico();
                        checkSituacaoSpc();
                    }
                }
                else
                    MovimentoBLL.changeClienteMovimento(selObject, c, configTela.VerificarEstoque, false, false, false, TipoFreteEnumerator.FOB.toInt());
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                // Runs after success, error or early return, so the panel always matches
                // selObject.
                fillCliente();
            }
        }

            /// <summary>
            /// When canCalcularFreteAutomatico accepts the customer code, it saves the current
            /// freight value in currentFrete. It applies that value with the default freight type
            /// and spreads the freight over the items, leaving out produtosRetirada.
            /// </summary>
            private void verificaFreteAutomatico()
            {
                if (configTela.canCalcularFreteAutomatico(selObject.Cli_For__Codigo))
                {
                    currentFrete = selObject.Valor_Frete;
                    selObject.informarFrete(configTela.TipoFretePadrao, currentFrete);
                    MovimentoBLL.calcFreteItens(selObject, false, false, produtosRetirada);
                }
            }

            private void verificaOrcamentoCliente()
            {
                // The open-quote warning is skipped for ClientePadrao and when
                // BuscarOrcamentoAbertoAoTrocarCliente is zero or less. Otherwise that setting is
                // passed to the BLL check.
                if (selObject.CliFor__Ide.isNotEquals(ClientePadrao.Ide) && configTela.BuscarOrcamentoAbertoAoTrocarCliente.isGreaterThanZero() && MovimentoBLL.verificaOrcamentoEmAbertoCliente(selObject.CliFor__Ide, configTela.BuscarOrcamentoAbertoAoTrocarCliente))
                        System.Windows.MessageBox.Show("Existem orçamentos abertos para o cliente " + selObject.Cli_For.getCodigoNome);
            }

        /// <summary>
        /// Opens the customer registration window. If it returns a customer with an Ide, that
        /// customer follows the same path as a search result.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e) //Incluir Cliente
        {
            try
            {
                using (var cliente = new CRM.ClienteUI(true))
                {
                    cliente.ShowDialog();

                    // The code goes into the box first so changeCliente sees the change and
                    // re-applies the customer rules.
                    if (cliente.selectedObject.Ide.isNotEmpty())
                    {
                        txtCliente.EditValue = cliente.selectedObject.Codigo;  //Segurança no numérico do Cliente
                        changeCliente(cliente.selectedObject);
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void searchCliente_Click(object sender, RoutedEventArgs e) //Pesquisar Cliente
        {
            try
            {
                // The search starts from whatever is typed in the customer box.
                callSearchCliente(txtCliente.Text);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void editCliente_Click(object sender, RoutedEventArgs e) => callEditCliente();

        /// <summary>
        /// Shows the operation, switches the IPI column headers for returns to a supplier and then
        /// refreshes the service-order tab. It also sets blnAlterado.
        /// </summary>
        private void fillOperacao()
        {
            txtOperacao.Text = selObject.Operacao.Codigo.ToString();
            lblOperacao__Nome.Label = selObject.Operacao.Nome;
                blnAlterado = true;

            if (selObject.isDevolucaoFornecedor()) //Condicional para inversão de Header de IPI
            {
                colBaseIPI.Header = "Base IPI Devol";
                colIPIPer.Header = "IPI Devol (%)";
                colValorIPI.Header = "IPI Devol";
            }
            else
            {
                colBaseIPI.Header = "Base IPI";
                colIPIPer.Header = "IPI (%)";
                colValorIPI.Header = "Valor IPI";
            }

            // Code 0 means no operation, so the box is blanked instead of showing 0. The product
            // grid is rebuilt only when there are items.
            if (selObject.Operacao.Codigo == 0)
                txtOperacao.Text = string.Empty;
            else if (selObject.Produtos.Count > 0)
                fillListProdutos();

            fillOS();
        }

        /// <summary>
        /// Shows and fills the service-order tab only when the movement is a service order;
        /// otherwise every service-order field is cleared. Both paths refresh the customer data and
        /// equipment, and the tab is locked once the movement is effectuated.
        /// </summary>
        private void fillOS()
        {
            if (selObject.isOrdemServico())
            {
                taiProdutos.IsTabStop = true;
                taiDetalhesOS.Visibility = Visibility.Visible;

                //Dados do movimento
                lblCodigoOS.Label = selObject.Movimento_OS.Codigo_OS;
                cbxTipoOS.SelectedItem = tiposOS.Find(i => i.Ide.Equals(selObject.Movimento_OS.OS_Tipo.Ide));
                cbxSituacaoOS.SelectedItem = situacaoOS.Find(i => i.Ide.Equals(selObject.Movimento_OS.OS_Situacao.Ide));
                cbxPrioridade.selectIndexFromStringValue(selObject.Movimento_OS.Prioridade.ToString());
                txtResponsavel.EditValue = selObject.Movimento_OS.Responsavel;
                txtCadastroOS.EditValue = selObject.Movimento_OS.Cadastro_Data.toDateTimeOrNull();
                txtPrevisao.EditValue = selObject.Movimento_OS.Data_Prevista_Conclusao.toDateTimeOrNull();
                txtConclusao.EditValue = selObject.Movimento_OS.Data_Conclusao.toDateTimeOrNull();

                txtProblemaRelatado.EditValue = selObject.Movimento_OS.Problema_Relatado;
                txtProblemaEncontrado.EditValue = selObject.Movimento_OS.Problema_Encontrado;

                // The pickup date is written only when it is not the default date, so an unset
                // date is not shown as a real one.
                if (!selObject.Movimento_OS.Data_Retirada.isDefaultDate())
                    txtDataRetirada.EditValue = selObject.Movimento_OS.Data_Retirada;

                txtRetiradoPor.EditValue = selObject.Movimento_OS.Retirado_Por;

                //Dados do cliente
                fillClienteOS();

                //Campo Personalizado
                fillCampoPersonalizadoOS();
            }
            else
            {
                taiProdutos.IsTabStop = false;
                taiDetalhesOS.Visibility = Visibility.Collapsed;

                //Dados do movimento
                lblCodigoOS.Label = string.Empty;
                cbxTipoOS.SelectedItem = null;
                cbxSituacaoOS.SelectedItem = null;
                cbxPrioridade.SelectedItem = null;
                txtResponsavel.EditValue = string.Empty;
                txtCadastroOS.EditValue = string.Empty;
                txtPrevisao.EditValue = string.Empty;
                txtConclusao.EditValue = string.Empty;

                txtProblemaRelatado.EditValue = string.Empty;
                txtProblemaEncontrado.EditValue = string.Empty;
                txtDataRetirada.EditValue = string.Empty;

                txtRetiradoPor.EditValue = string.Empty;

                //Dados do cliente
                fillClienteOS();
            }

            //Equipamentos
            fillEqpto();

            fillBorderOS();

            // The problems, data and equipment sections can be edited only while the movement is
            // not effectuated.
            layProblemasOS.IsEnabled = layDadosOS.IsEnabled = layEquipamentosOS.IsEnabled = !selObject.Efetivado;

            //Caso esteja fechada, pode alterar a situação mas não pode mais alterar a data de conclusão (para não alterar a data de período e movimento)
            if (selObject.Movimento_OS.Fechada)
                txtConclusao.IsEnabled = false;
        }

        private void callSearchOperacao(string start_filtro)
        {
            // The operation search is limited to operations of type "S".
            using (OperacaoSearchUI search = new OperacaoSearchUI(start_filtro, 'S'.ToString()))
            {
                bool? resultado = search.ShowDialog();
                // Code 0 means the search was closed without a choice.
                if (search.selectedObject.Codigo == 0)
                    return;
                try
                {
                    // The user must be allowed to use the operation. If not, the message goes to
                    // the status bar and the movement keeps its old operation.
                    FuncionarioBLL.validOperacao(Login.get.User, search.selectedObject.Codigo);
                }
                catch (System.Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                    return;
                }
                selObject.Operacao = search.selectedObject;
                fillOperacao();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e) //Pesquisar Operação
        {
            callSearchOperacao(txtOperacao.Text);
        }
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the operation search, starting from the typed text.
            if (e.Key == Key.Down)
                callSearchOperacao(txtOperacao.Text);
        }

        /// <summary>
        /// Loads the typed operation, type S, only when the code differs from the current one,
        /// after checking the user's permission. A zero code or any error leaves an empty
        /// operation, so a rejected code never stays on the movement.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtOperacao.getIntValue().isNotZero())
                {
                    if (!txtOperacao.getIntValue().Equals(selObject.Operacao__Codigo))
                    {
                        FuncionarioBLL.validOperacao(Login.get.User, txtOperacao.getIntValue());
                        selObject.Operacao = OperacaoBLL.get(txtOperacao.getIntValue(), OperacaoTipoEntradaSaidaEnumerator.S);
                        fillOperacao();
                    }
                }
                else
                {
                    selObject.Operacao = new Operacao();
                    fillOperacao();
                }
            }
            catch (ExceptionFP ex)
            {
                selObject.Operacao = new Operacao();
                fillOperacao();
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (System.Exception ex)
            {
                selObject.Operacao = new Operacao();
                fillOperacao();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Copies both salesperson fields into selObject and checks the main one against the
        /// customer with validAlterarFuncionario. An inactive salesperson is cleared and reported.
        /// Only then are commissions recalculated and the grid rebuilt. The catch clears the main
        /// salesperson on any error, including an inactive Vendedor2.
        /// </summary>
        private void verificaVendedor()
        {
            try
            {
                selObject.Vendedor = fieldVendedor.Funcionario;
                Cli_ForBLL.validAlterarFuncionario(selObject.Cli_For, selObject.Vendedor);
                
                if(selObject.Vendedor.Inativo)
                {
                    selObject.Vendedor = new Funcionario();
                    fillVendedor();
                    throw new ExceptionFP("Vendedor informado está inativo");
                }

                selObject.Vendedor2 = fieldVendedor2.toFuncionarioForComissao();
                if(selObject.Vendedor2.Inativo)
                {
                    selObject.Vendedor2 = new FuncionarioForComissaoViewModel();
                    fillVendedor2();
                    throw new ExceptionFP("Vendedor2 informado está inativo");
                }
                fillVendedor();
                MovimentoBLL.recalculaComissaoAoTrocarDeVendedor(selObject, configTela.TrocarVendedorAlteraMovProd);
                fillListProdutos();
            }
            catch (System.Exception ex)
            {
                fieldVendedor.clearContent();
                selObject.Vendedor = new Funcionario();
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Filling the main salesperson always refills the second one too.
        /// </summary>
        private void fillVendedor()
        {
            fieldVendedor.Funcionario = selObject.Vendedor;
                blnAlterado = true;

            fillVendedor2();
        }

        private void fillVendedor2()
        {
            fieldVendedor2.fromFuncionarioForComissao(selObject.Vendedor2);
                blnAlterado = true;
        }

        private void fieldVendedor_FuncionarioChanged()
        {
            try
            {
                // Blocks the change when the customer has a mandatory salesperson, meaning a
                // non-zero Codigo, and the user lacks write permission on
                // Altera_Vendedor_Obrigatorio_Cliente.
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente, ValPermissao.Gravar, Login.get.User) 
                    && !selObject.Cli_For.Vendedor_Obrigatorio.Codigo.Equals(0))
                    throw new ExceptionFP("Não é possível alterar vendedor para clientes com vendedor obrigatório. Verifique sua permissão");

                // The chosen salesperson's preferred second salesperson is loaded only when the
                // screen enables a second salesperson.
                if(fieldVendedor.Funcionario.Vendedor2Preferencial__Ide.isNotEmpty() 
                    && configTela.HabilitarVendedor2)
                   fieldVendedor2.Funcionario = FuncionarioBLL.get(fieldVendedor.Funcionario.Vendedor2Preferencial__Ide);
                
                verificaVendedor();
            }
            catch (System.Exception ex)
            {
                fieldVendedor.clearContent();
                selObject.Vendedor = new Funcionario();
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Validates and stores only the second salesperson, then recalculates commissions and the
        /// grid. An error clears only the second salesperson.
        /// </summary>
        private void fieldVendedor2_FuncionarioChanged()
        {
            try
            {
                FuncionarioBLL.verificaVendedorInativo(fieldVendedor2.Funcionario);
                selObject.Vendedor2 = fieldVendedor2.toFuncionarioForComissao();
                if (selObject.Vendedor2.Inativo)
                {
                    selObject.Vendedor2 = new FuncionarioForComissaoViewModel();
                    fillVendedor2();
                    throw new ExceptionFP("Vendedor2 informado está inativo");
                }
                fillVendedor2();
                
                MovimentoBLL.recalculaComissaoAoTrocarDeVendedor(selObject, configTela.TrocarVendedorAlteraMovProd);
                fillListProdutos();
            }
            catch (System.Exception ex)
            {
                fieldVendedor2.clearContent();
                selObject.Vendedor2 = new FuncionarioForComissaoViewModel();
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Clears only the two fields; selObject keeps its salespeople.
        /// </summary>
        private void clearVendedores()
        {
            fieldVendedor.clearContent();
            fieldVendedor2.clearContent();
        }

        /// <summary>
        /// Opens the product search limited to the price table selected in cbxTabela. It writes the
        /// product's branch default code into the box and loads the item.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            try
            {
                using (ProdutoSearchUI search = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.SAIDA, false, cbxTabela.toObj<TabelaPreco>().Ide))
                {
                    search.ShowDialog();
                    selProduto = search.selectedObject;
                    txtCodigo.Text = selProduto.getCodigo_PadraoFilial.ToString();
                    fillItem();
                }
            }
            catch (System.Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The Down arrow opens the search. The Up arrow looks the typed code up directly.
                if (e.Key.Equals(Key.Down))
                    callSearchProduto(txtCodigo.getStringValue());
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                    if (selProduto.Ide.isNotEmpty())
                    {
                        // A grid product opens the grid picker and a variant product loads
                        // directly; other kinds do nothing here. An unknown code is reported in
                        // the status bar.
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante())
                            fillItem();
                    }
                    else
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Replaces selProduto with the grid item chosen in the picker and shows that grid item's
        /// own code before loading it.
        /// </summary>
        private void callGradeProduto()
        {
            try
            {
                using (ProdutosUI_SearchGrade uiGrade = new ProdutosUI_SearchGrade(selProduto, false))
                {
                    bool? result = uiGrade.ShowDialog();
                    selProduto = uiGrade.selProduto;

                    txtCodigo.Text = selProduto.SelectedGrade.Codigo.ToString();
                    fillItem();
                }
            }
            catch (System.Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

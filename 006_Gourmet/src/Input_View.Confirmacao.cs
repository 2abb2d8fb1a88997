using BLL;
using BLL.LeitorBiometrico;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.ProdutoViewModel;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;

using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    /// <summary>
    /// The panel's confirmations: passwords and supervisor releases (typed or by fingerprint),
    /// quantities, the searches and their grids, discounts, customer credit, the withdrawal
    /// with a bill and the table reservation.
    /// </summary>
    public partial class Input_View : UserControl
    {
        /// <summary>The panel whose search the shared (static) grid sources page for.</summary>
        private static Input_View buscaAtual;

        #region Confirmar / voltar

        /// <summary>Confirms the input to the main window, then runs the caller's own confirmation.</summary>
        private void confirmar(bool isNotLogin = true, bool isPermissaoLiberadaPorDigital = false)
        {
            principal.confirmAndCloseInput(isNotLogin, isPermissaoLiberadaPorDigital);
            onConfirm?.Invoke();
        }

        /// <summary>F2 / Confirmar: a search takes its selected row, the reservation and the withdrawal their fields; the rest confirms.</summary>
        private void callConfirmar()
        {
            switch (Tipo)
            {
                case TIPO_INPUT.SEARCH_PRODUTO:
                case TIPO_INPUT.SEARCH_PRODUTO_COUVERT:
                case TIPO_INPUT.SEARCH_CLIENTE:
                case TIPO_INPUT.SEARCH_FORNECEDOR:
                case TIPO_INPUT.SEARCH_PLANO_CONTAS:
                case TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY:
                case TIPO_INPUT.SEARCH_CLIENTE_GERAR_CREDITO:
                    selectedRowDataGrid();
                    break;
                case TIPO_INPUT.RESERVA_MESA:
                    confirmObsReservaMesa();
                    break;
                case TIPO_INPUT.LIBERA_RESERVA_MESA:
                    callLiberaReservaMesa(true);
                    break;
                case TIPO_INPUT.INFORMA_VALOR_RETIRADA_COM_CONTA:
                    confirmValorRetiradaComConta();
                    break;
                case TIPO_INPUT.INFORMA_DESCRICAO_RETIRADA_COM_CONTA:
                    confirmDescricaoRetiradaComConta();
                    break;
                default:
                    confirmar();
                    break;
            }
        }

        /// <summary>Escape / Voltar: stops the fingerprint reader and gives the screen back.</summary>
        private void callVoltar()
        {
            if (worker.IsBusy)
            {
                worker.CancelAsync();
                LeitorBiometricoBLL.cancelCaptura();
            }
            principal.cancelAndCloseInput();
            onCancel?.Invoke();
        }

        #endregion

        #region Botões

        /// <summary>A touched button's work, caught as the keys' (UserControl_KeyUp).</summary>
        private void executaBotao(Action acao)
        {
            try
            {
                acao();
            }
            catch (ExceptionFP ex)
            {
                principal.setResult(ex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => executaBotao(callVoltar);

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => executaBotao(callConfirmar);

        /// <summary>The search's row, as Enter takes it.</summary>
        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => executaBotao(selectedRowDataGrid);

        /// <summary>Clears the customer's observation shown (VERIFICA_OBS_CLIENTE: clear and confirm).</summary>
        private void btnApagarObs_Click(object sender, RoutedEventArgs e) => txtObs.EditValue = string.Empty;

        /// <summary>The weight of the scale (INFORMA_PESO_BALANCA*), as the PDV reads it.</summary>
        private void btnLerPesoBalanca_Click(object sender, RoutedEventArgs e) => executaBotao(() =>
        {
            if (balanca == null) throw new ExceptionFP("Balança não configurada");
            TecladoLogin.spinEdit.EditValue = balanca.Read();
        });

        /// <summary>The product search's filters (the PDV's super search), then the search again with them.</summary>
        private void btnSuperBusca_Click(object sender, RoutedEventArgs e) => executaBotao(() =>
        {
            using (var superBusca = new MibeVio.Estoque.ProdutoUIs.ProdutoSearchUISuperBusca(superBuscaProdutoParameter))
                superBusca.ShowDialog();
            showSearchProduto();
        });

        /// <summary>The customer of the row, in the edit mode of the search's kind.</summary>
        private void btnEditar_Click(object sender, RoutedEventArgs e) => executaBotao(() =>
        {
            gridControl.validSelectedRow();
            var cliente = Cli_ForBLL.get(((Cli_For)gridControl.SelectedItem).Ide);
            if (Tipo.Equals(TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY)) principal.callInputEditCliente_To_Delivery(cliente);
            else if (Tipo.Equals(TIPO_INPUT.SEARCH_CLIENTE_GERAR_CREDITO)) principal.callInputEditCliente_Gerar_Credito(cliente);
            else principal.callInputEditCliente(cliente);
        });

        #endregion

        #region Senhas e liberações

        /// <summary>The employee of the code typed, refused when none has it or the password is wrong.</summary>
        private Funcionario getFuncionarioValidandoSenha(SpinEdit codigo, PasswordBoxEdit senha)
        {
            if (codigo.getIntValue().isZero()) throw new ExceptionFP("Informe o código de usuário");
            var funcionario = FuncionarioBLL.get(codigo.getIntValue());
            if (funcionario.Codigo.isZero()) throw new ExceptionFP("Usuário inexistente");
            if (!TecladoLogin.isSenhaValida(funcionario, senha)) throw new ExceptionFP("Usuário ou senha incorretos");
            return funcionario;
        }

        /// <summary>Whether the employee holds the permission asked for (the negative kind: is not barred by it).</summary>
        private bool temPermissao(Funcionario funcionario) => permissaoNegativa
            ? PermissionValidatorBLL.valPermissaoNegativaBoolean(permissaoTela, permissaoTipo, funcionario)
            : PermissionValidatorBLL.valPermissaoBool(permissaoTela, permissaoTipo, funcionario);

        /// <summary>
        /// A supervisor's release: the user and password typed, the permission of the screen
        /// checked and logged. Registering a delivery area goes on without it (Permitido false).
        /// </summary>
        private void checkPermissao(SpinEdit codigo, PasswordBoxEdit senha)
        {
            var funcionario = getFuncionarioValidandoSenha(codigo, senha);
            Permitido = temPermissao(funcionario);
            if (!Permitido && !Tipo.Equals(TIPO_INPUT.CADASTRAR_AREA_ENTREGA))
                throw new ExceptionFP("Usuário sem permissão: " + permissaoTela.Nome);
            if (Permitido) LogBLL.save(permissaoTipo, permissaoTela.logPermitiu("Liberou a permissão."), permissaoTela, funcionario);
            selFuncionario = selFuncionarioLiberou = funcionario;
            confirmar();
        }

        /// <summary>The password of the employee given (login, his own cancellations).</summary>
        private void validSenhaAndClose()
        {
            if (!TecladoLogin.isSenhaValida(selFuncionario, TecladoLogin.txtPassword)) throw new ExceptionFP("Senha inválida");
            Permitido = true;
            confirmar(!Tipo.Equals(TIPO_INPUT.LOGIN));
        }

        /// <summary>Login by code and password.</summary>
        private void getFuncionarioAndValidLogin(SpinEdit codigo, PasswordBoxEdit senha)
        {
            selFuncionario = getFuncionarioValidandoSenha(codigo, senha);
            Permitido = true;
            confirmar(false);
        }

        /// <summary>The waiter of the code typed serves from this terminal (as the waiter tiles choose him).</summary>
        private void selecionaGarcom(SpinEdit codigo)
        {
            var garcom = FuncionarioBLL.get(codigo.getIntValue());
            if (garcom.Codigo.isZero()) throw new ExceptionFP("Atendente não encontrado");
            Login.get.Garcom = garcom;
            Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(garcom.Vendedor2Preferencial__Ide);
            confirmar();
        }

        /// <summary>The sale goes out released by the supervisor who typed his password.</summary>
        private void aplicaLiberarVenda()
        {
            var funcionario = getFuncionarioValidandoSenha(TecladoLogin.spinEdit, TecladoLogin.txtPassword);
            if (!temPermissao(funcionario)) throw new ExceptionFP("Usuário sem permissão: " + permissaoTela.Nome);
            confirmar();
            principal.vendaRapidaView.setFuncionarioLiberacao(funcionario);
        }

        /// <summary>The TEF administrative menu, opened with a supervisor's release.</summary>
        private void callMenuAdministrativoTef()
        {
            var funcionario = getFuncionarioValidandoSenha(TecladoLogin.spinEdit, TecladoLogin.txtPassword);
            if (!temPermissao(funcionario)) throw new ExceptionFP("Usuário sem permissão: " + permissaoTela.Nome);
            LogBLL.save(permissaoTipo, permissaoTela.logPermitiu("Liberou o menu administrativo TEF."), permissaoTela, funcionario);
            confirmar();
            principal.mesaView.callMenuAdminitrativoTef();
        }

        /// <summary>Reads fingerprints until one is identified or the panel closes; the employee's code is the result.</summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            int codigo = 0;
            while (codigo.isZero() && !worker.CancellationPending)
                codigo = LeitorBiometricoBLL.identifyFuncionario();
            e.Result = codigo;
        }

        /// <summary>
        /// The fingerprint read: the login by code logs its employee in; a password of the
        /// employee's own must be his; a release needs the permission (logged).
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null) throw e.Error;
                if (e.Cancelled || e.Result == null || ((int)e.Result).isZero()) return;
                var funcionario = FuncionarioBLL.get((int)e.Result);
                switch (Tipo)
                {
                    case TIPO_INPUT.LoginWithCodigoAndNome:
                        selFuncionario = funcionario;
                        Permitido = true;
                        confirmar(false);
                        return;
                    case TIPO_INPUT.LOGIN:
                    case TIPO_INPUT.CANCELAMENTO_RECEBIMENTO:
                    case TIPO_INPUT.CANCELAMENTO_TODOS_RECEBIMENTOS:
                    case TIPO_INPUT.CANCELAMENTO_COMISSAO_MOVIMENTO:
                    case TIPO_INPUT.CANCELAMENTO_COMISSAO_ITEM:
                        Permitido = funcionario.Codigo.Equals(selFuncionario.Codigo);
                        if (!Permitido) throw new ExceptionFP("Digital de outro usuário");
                        break;
                    default:
                        Permitido = temPermissao(funcionario);
                        if (!Permitido) throw new ExceptionFP("Usuário sem permissão: " + permissaoTela.Nome);
                        LogBLL.save(permissaoTipo, permissaoTela.logPermitiu("Liberou a permissão por digital."), permissaoTela, funcionario);
                        break;
                }
                selFuncionarioLiberou = funcionario;
                confirmar(!Tipo.Equals(TIPO_INPUT.LOGIN), true);
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        #endregion

        #region Valores

        /// <summary>A quantity, weight or amount must be greater than zero.</summary>
        private void validQtde()
        {
            if (!TecladoLogin.spinEdit.getDecimalValue().isGreaterThanZero())
                throw new ExceptionFP("Informe um valor maior que zero");
        }

        /// <summary>At least one person at the table.</summary>
        private void validPessoasNaMesa()
        {
            if (TecladoLogin.spinEdit.getIntValue() <= 0) throw new ExceptionFP("Informe a quantidade de pessoas");
            confirmar();
        }

        /// <summary>The discount or surcharge panel of the item or of the whole sale.</summary>
        private void configDescAcresc(Movimento mov, Movimento_Produto movProd, bool alteraPreco, TipoDescontoAcrescimo comportamento)
        {
            hideAllLayouts();
            foreach (var antigo in layDescAcresc.Children.OfType<Desconto_PDV>().ToList()) layDescAcresc.Children.Remove(antigo);
            descontoUI = new Desconto_PDV(mov, movProd, alteraPreco, null, comportamento, Login.get.User);
            layDescAcresc.Children.Insert(0, descontoUI);
            showOnlyDescAcresc();
            btnConfirmar.Visibility = Visibility.Visible;
        }

        private void aplicaDescAcresc()
        {
            descontoUI.confirmForm();
            confirmar();
        }

        /// <summary>The payment with the customer's credit.</summary>
        private void configPagamentoCreditoCliente(Movimento mov)
        {
            hideAllLayouts();
            foreach (var antigo in layCreditoCliente.Children.OfType<Venda_RapidaUI_CreditoCliente>().ToList()) layCreditoCliente.Children.Remove(antigo);
            credClienteUI = new Venda_RapidaUI_CreditoCliente(mov, TecladoLogin.spinEdit.getDecimalValue());
            layCreditoCliente.Children.Insert(0, credClienteUI);
            showOnlyCreditoCliente();
            btnConfirmar.Visibility = Visibility.Visible;
        }

        /// <summary>The TEF charge ended: the payment is saved by the main window.</summary>
        private void saidaTEF_StatusUpdated(object sender, EventArgs e) => Dispatcher.Invoke(new Action(() => confirmar()));

        /// <summary>The TEF charge failed: its status is shown and the panel goes back.</summary>
        private void saidaTEF_ExceptionRaised(object sender, EventArgs e) => Dispatcher.Invoke(new Action(() =>
        {
            callVoltar();
            principal.setResult(saidaTEF.strStatus);
        }));

        #endregion

        #region Retirada com conta

        /// <summary>The withdrawal paying a bill: its amount, then its description, then the supplier and the account.</summary>
        private void showOnlyRetiradaComConta()
        {
            layRetiradaCaixaComConta.Visibility = btnConfirmar.Visibility = Visibility.Visible;
            txtValorTotal.EditValue = null;
            txtDescricao.EditValue = null;
            Tipo = TIPO_INPUT.INFORMA_VALOR_RETIRADA_COM_CONTA;
            txtValorTotal.Focus();
        }

        private void confirmValorRetiradaComConta()
        {
            if (!txtValorTotal.getDecimalValue().isGreaterThanZero()) throw new ExceptionFP("Informe o valor da retirada");
            Tipo = TIPO_INPUT.INFORMA_DESCRICAO_RETIRADA_COM_CONTA;
            txtDescricao.Focus();
        }

        private void confirmDescricaoRetiradaComConta()
        {
            if (txtDescricao.getStringValue().isEmpty()) throw new ExceptionFP("Informe a descrição da retirada");
            setTipoInput(TIPO_INPUT.SEARCH_FORNECEDOR, TIPO_SEARCH.FORNECEDORES);
        }

        #endregion

        #region Reserva de mesa

        /// <summary>The table's reservation (a new one when it has none): to be filled or edited, or shown to be finished.</summary>
        private void showOnlyReservaMesa(bool editavel, bool liberar)
        {
            layReservaMesa.Visibility = btnConfirmar.Visibility = Visibility.Visible;
            var mesa = principal.vendaRapidaView.selMesa;
            selMesaReserva = mesa.Reserva__Ide.isNotEmpty() ? MesaReservaBLL.get(mesa.Reserva__Ide) : new MesaReserva { Data = DateTime.Now.AddHours(1), QtdePessoa = 1 };
            txtDataReservaMesa.EditValue = selMesaReserva.Data.ToString("dd/MM/yyyy");
            txtHoraReservaMesa.EditValue = selMesaReserva.Data.ToString("HH:mm");
            txtQtdePessoasReservaMesa.EditValue = selMesaReserva.QtdePessoa;
            txtPreBloquearReservaMesa.EditValue = selMesaReserva.PreBloqueio;
            txtObsReservaMesa.EditValue = selMesaReserva.Obs;
            foreach (var campo in new[] { txtDataReservaMesa, txtHoraReservaMesa, txtQtdePessoasReservaMesa, txtPreBloquearReservaMesa, txtObsReservaMesa })
                campo.IsReadOnly = !editavel || liberar;
            KeyboardReserva.Visibility = (editavel && !liberar) ? Visibility.Visible : Visibility.Collapsed;
            txtDataReservaMesa.Focus();
        }

        /// <summary>Books the table (or changes its booking) with the fields typed.</summary>
        private void confirmObsReservaMesa()
        {
            if (!DateTime.TryParse(txtDataReservaMesa.getStringValue() + " " + txtHoraReservaMesa.getStringValue(), out DateTime data))
                throw new ExceptionFP("Informe a data e a hora da reserva");
            selMesaReserva.Ide = selMesaReserva.Ide.genGuidIfEmpty();
            selMesaReserva.Mesa__Ide = principal.vendaRapidaView.selMesa.Ide;
            selMesaReserva.Data = data;
            selMesaReserva.QtdePessoa = txtQtdePessoasReservaMesa.getIntValue();
            selMesaReserva.PreBloqueio = txtPreBloquearReservaMesa.getIntValue();
            selMesaReserva.Obs = txtObsReservaMesa.getStringValue();
            principal.vendaRapidaView.selMesa = MesaReservaBLL.addReservaMesa(principal.vendaRapidaView.selMesa, selMesaReserva);
            Tipo = TIPO_INPUT.RESERVA_MESA;
            confirmar();
        }

        /// <summary>
        /// Finishes the table's reservation; without the permission a supervisor is asked first
        /// (his release comes back here with validarPermissao false).
        /// </summary>
        public void callLiberaReservaMesa(bool validarPermissao)
        {
            if (validarPermissao && !PermissionValidatorBLL.valPermissaoBool(Tela.MesaReserva, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
            {
                principal.callInputUserAndPassword("Finalizar reserva", TIPO_INPUT.LIBERA_PERMISSAO_FINALIZAR_RESERVA_MESA, Tela.MesaReserva, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                return;
            }
            principal.vendaRapidaView.selMesa = MesaReservaBLL.liberarReservaMesa(principal.vendaRapidaView.selMesa);
            if (validarPermissao) confirmar();
            else principal.vendaRapidaView.checkReservaMesa();
        }

        #endregion

        #region Buscas

        /// <summary>The search fields of customers and the search typed, run after a pause in typing.</summary>
        private void setFieldsForSearchCliente()
        {
            cbTipoCliente.fillByEnum<Cli_For.TIPO>();
            cbFields.fillByEnum<Cli_For.FIELDS_FOR_SEARCH>();
            aTimer.Interval = TimeSpan.FromMilliseconds(500);
            aTimer.Tick += (s, e) => { aTimer.Stop(); if (buscaAtual == this) atualizaBusca(); };
            txtBuscar.EditValueChanged += (s, e) => { buscaAtual = this; aTimer.Stop(); aTimer.Start(); };
        }

        private void atualizaBusca()
        {
            searchCriteria = txtBuscar.getStringValue();
            switch (TipoSearch)
            {
                case TIPO_SEARCH.PRODUTOS:
                    showSearchProduto();
                    break;
                case TIPO_SEARCH.CLIENTES:
                    showSearchCliente(tipoCliente);
                    break;
                default:
                    showSearchFornecedorOuPlanoContas();
                    break;
            }
        }

        /// <summary>The product search with the text given (the barcode field's, for one).</summary>
        public void searchProduto(string texto)
        {
            txtBuscar.EditValue = texto;
            searchCriteria = texto ?? string.Empty;
            showSearchProduto();
        }

        private void showSearchProduto()
        {
            buscaAtual = this;
            lyiTabela.Visibility = btnSuperBusca.Visibility = Visibility.Visible;
            gridControl.ItemsSource = sourceProduto;
            sourceProduto.RefreshRows();
            gridCarregadaProduto = true;
        }

        private void showSearchCliente(Cli_For.TIPO tipo)
        {
            buscaAtual = this;
            tipoCliente = tipo;
            cbTipoCliente.Visibility = cbFields.Visibility = btnEditar.Visibility = Visibility.Visible;
            gridControl.ItemsSource = sourceCliente;
            sourceCliente.RefreshRows();
            gridCarregadaCliente = true;
        }

        /// <summary>Suppliers or (TipoSearch) accounts of expense, by the text typed.</summary>
        private void showSearchFornecedorOuPlanoContas()
        {
            buscaAtual = this;
            gridControl.ItemsSource = TipoSearch.Equals(TIPO_SEARCH.PLANO_CONTAS)
                ? (object)PlanoConta1BLL.listOnlyAtivo(PlanoConta3.TIPO.DESPESA, searchCriteria, string.Empty, 0, Login.get.User?.Linhas ?? 50).Result
                : Cli_ForBLL.list(searchCriteria, new List<Cli_For.TIPO> { Cli_For.TIPO.FORNECEDOR }, new List<Cli_For.FIELDS_FOR_SEARCH>(), string.Empty, 0, Login.get.User?.Linhas ?? 50, Cli_For.FILTRO_INATIVO.SOMENTE_ATIVOS);
        }

        /// <summary>A page of products (the price table's light rows on the default grid).</summary>
        private static void fetchRowsProduto(object sender, FetchRowsEventArgs e)
        {
            var busca = buscaAtual;
            if (busca == null) return;
            int take = e.Take ?? Login.get.User?.Linhas ?? 50;
            if (busca.gridPadrao && busca.superBuscaProdutoParameter.TabelaPrecoIde.isNotEmpty())
            {
                issuesProdutosPadrao = ProdutoBLL.listDefault(searchCriteria, string.Empty, e.Skip, take, configTelaProd?.Fields, new List<FieldsForSearch>(), busca.superBuscaProdutoParameter);
                e.Result = issuesProdutosPadrao.ToArray();
                e.HasMoreRows = issuesProdutosPadrao.Count == take;
            }
            else
            {
                issuesProdutos.Clear();
                issuesProdutos.AddRange(ProdutoBLL.list(searchCriteria, string.Empty, e.Skip, take, configTelaProd?.Fields, new List<FieldsForSearch>(), busca.superBuscaProdutoParameter));
                e.Result = issuesProdutos.ToArray();
                e.HasMoreRows = issuesProdutos.Count == take;
            }
        }

        /// <summary>A page of the active people of the kind searched.</summary>
        private static void fetchRowsCliente(object sender, FetchRowsEventArgs e)
        {
            int take = e.Take ?? Login.get.User?.Linhas ?? 50;
            issuesCliente.Clear();
            issuesCliente.AddRange(Cli_ForBLL.list(searchCriteria, new List<Cli_For.TIPO> { tipoCliente }, new List<Cli_For.FIELDS_FOR_SEARCH>(), string.Empty, e.Skip, take, Cli_For.FILTRO_INATIVO.SOMENTE_ATIVOS));
            e.Result = issuesCliente.ToArray();
            e.HasMoreRows = issuesCliente.Count == take;
        }

        /// <summary>
        /// The row chosen: a product or a customer confirms; a supplier goes on to the account of
        /// the withdrawal, whose choice confirms the withdrawal.
        /// </summary>
        private void selectedRowDataGrid()
        {
            gridControl.validSelectedRow();
            var row = gridControl.SelectedItem;
            switch (Tipo)
            {
                case TIPO_INPUT.SEARCH_PRODUTO:
                case TIPO_INPUT.SEARCH_PRODUTO_COUVERT:
                    selProduto = row as Produto ?? ProdutoBLL.get(((ProdutoPesquisaPadraoViewModel)row).Ide);
                    break;
                case TIPO_INPUT.SEARCH_FORNECEDOR:
                    selFornecedor = (Cli_For)row;
                    setTipoInput(TIPO_INPUT.SEARCH_PLANO_CONTAS, TIPO_SEARCH.PLANO_CONTAS);
                    return;
                case TIPO_INPUT.SEARCH_PLANO_CONTAS:
                    selPlanoConta = (PlanoConta1)row;
                    Tipo = TIPO_INPUT.RETIRADA_COM_CONTA;
                    break;
                default:
                    selCliente = Cli_ForBLL.get(((Cli_For)row).Ide);
                    break;
            }
            confirmar();
        }

        /// <summary>The customer's fields of the edit modes (document and kind of person).</summary>
        private void showFieldsCliente(bool visivel)
        {
            TecladoLogin.txtCpfCnpj.Visibility = TecladoLogin.llyTipoPessoa.Visibility = visivel ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>F9: the CEP typed becomes its street, which the customer search also matches.</summary>
        private void searchEnderecoByCep()
        {
            var endereco = BLL.BuscaCep.EnderecoBLL.getEnderecoByCep(txtBuscar.getStringValue());
            if (endereco.logradouro.isEmpty()) throw new ExceptionFP("CEP não encontrado");
            txtBuscar.EditValue = endereco.logradouro;
        }

        #endregion
    }
}

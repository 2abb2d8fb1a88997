/*
 * Chooses and fills the panel that this shared input control shows for a given TIPO_INPUT. Each
 * setTipoInput overload stores the request in fields (Tipo, and for the permission and TEF forms
 * also permissaoTela and permissaoTipo), calls hideAllLayouts and then makes one layout visible.
 * The credential layouts take one of two paths. When UsarSenhaBarras is on, a modal
 * Venda_RapidaUI_ExigeSenha dialog decides the outcome and the result goes back through principal.
 * Otherwise the numeric keypad is shown, and a BackgroundWorker for the fingerprint reader is
 * started when a reader model is configured. Search grids are built per TipoSearch, and
 * PreviewKeyDown moves focus through the table reservation fields.
 */
using BLL;
using BLL.Configs;
using BLL.GridConfig;
using DAL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;
using WpfKb.Controls;

using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    /// <summary>
    /// Interaction logic for Input_View.xaml
    /// </summary>
    public partial class Input_View : UserControl
    {
        /// <summary>
        /// Sets up a credential prompt for a supervisor-release request. The permission arguments
        /// are stored in fields and also passed on, so other code can read them after this call
        /// returns.
        /// </summary>
        public void setTipoInput(string titulo, TIPO_INPUT tipoInput, Tela permissao, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao, bool isPermissaoNegativa = false)
        {
            // Only the types listed here are accepted. Any other value throws ExceptionFP before a
            // field is assigned, so the control keeps its previous configuration.
            if (tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_RECEBIMENTO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_TODOS_RECEBIMENTOS)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_MOVIMENTO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_FECHAMENTO_MESA_NAO_EFETIVADA)
                   || tipoInput.Equals(TIPO_INPUT.LiberaFechamentoMesaNaoEfetivadaCancelaItem)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_ULTIMO_ITEM)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_QUALQUER_ITEM)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_HABILITAR_PRODUTO_COUVERT)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_DESABILITAR_PRODUTO_COUVERT)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_ITEM)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_JUNTAR_MESAS)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_MESA_EM_CONFERENCIA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_MESA_ASSOCIADA_EM_CONFERENCIA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA_ASSOCIADA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_MOVER_ITENS)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ALTERAR_QTDE_ITEM)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_REIMPRIMIR_ITEM)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_TAXA_DELIVERY)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ENTRADA_CAIXA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_RETIRADA_CAIXA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ABRIR_GAVETA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_RESUMO_CAIXA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_NFCE)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_CFE)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_GERAR_CREDITO_CLIENTE)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CONSULTAR_MOVIMENTOS)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY_TELA_GERENCIAR_DELIVERY)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_RETIRADA_CAIXA_COM_CONTA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_AO_BUSCAR_VENDA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_LANCAMENTO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_INICIO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_PEDIDOS_ESPERA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ACESSAR_PEDIDO_EM_ESPERA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ABRIR_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ABRIR_MESA_SEARCH_COMANDA)
                   || tipoInput.Equals(TIPO_INPUT.LiberaAbrirComandaVazia)
                   || tipoInput.Equals(TIPO_INPUT.LiberaLancaPrimeiroItem)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_ABRIR_PEDIDO)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CONSULTA_NOTAS_EM_CONTINGENCIA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_PERMISSAO_RESERVAR_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_PERMISSAO_FINALIZAR_RESERVA_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_PERMISSAO_EDITAR_RESERVA_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_MOVER_PEDIDO_BALCAO_PARA_MESA)
                   || tipoInput.Equals(TIPO_INPUT.LIBERA_CANCELAR_TRANSITO_DELIVERY)
                   || tipoInput.Equals(TIPO_INPUT.CADASTRAR_AREA_ENTREGA)
                   || tipoInput.Equals(TIPO_INPUT.BuscarMovimentoComEncomenda)
                   || tipoInput.Equals(TIPO_INPUT.LiberarVenda)
                   || tipoInput.Equals(TIPO_INPUT.LiberarMenuAdministrativoTef)
                   || tipoInput.Equals(TIPO_INPUT.BuscaProduto)
                   || tipoInput.Equals(TIPO_INPUT.LiberaFormaPagamentoCliente)
                   || tipoInput.Equals(TIPO_INPUT.LiberarReimprimirMesa)
                )
            {
                // The fields are stored before the layout call. The LoginWithCodigoAndNome path of
                // the next overload reads the same fields, so a value set here carries over to
                // that later call.
                Tipo = tipoInput;
                permissaoTela = permissao;
                permissaoTipo = tipoPermissao;
                permissaoNegativa = isPermissaoNegativa;

                hideAllLayouts();
                showUserAndPasswordLayout(titulo, permissaoTela, Tipo, permissaoTipo, permissaoNegativa);
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");

        }

        /// <summary>
        /// Sets up password entry for an employee who is already known. Unlike the first overload,
        /// an unlisted type does nothing at all: it does not throw, and Tipo and selFuncionario
        /// keep their old values.
        /// </summary>
        public void setTipoInput(string titulo, Funcionario user, TIPO_INPUT tipoInput)
        {
            if (tipoInput.Equals(TIPO_INPUT.CANCELAMENTO_RECEBIMENTO)
                   || tipoInput.Equals(TIPO_INPUT.CANCELAMENTO_TODOS_RECEBIMENTOS)
                   || tipoInput.Equals(TIPO_INPUT.CANCELAMENTO_COMISSAO_MOVIMENTO)
                   || tipoInput.Equals(TIPO_INPUT.LOGIN)
                   || tipoInput.Equals(TIPO_INPUT.CANCELAMENTO_COMISSAO_ITEM)
                   || tipoInput.Equals(TIPO_INPUT.LoginWithCodigoAndNome)
                )
            {
                Tipo = tipoInput;
                // selFuncionario is read by showOnlyPasswordLayout to show the code and nickname,
                // so it must not be null for the password paths.
                selFuncionario = user;
                hideAllLayouts();

                if (tipoInput.Equals(TIPO_INPUT.LoginWithCodigoAndNome))
                {
                    // This path passes the stored permissaoTela, permissaoTipo and
                    // permissaoNegativa fields, which hold whatever an earlier call of the first
                    // overload set, or their default values.
                    showUserAndPasswordLayout(titulo, permissaoTela, tipoInput, permissaoTipo, permissaoNegativa);
                }
                else if (tipoInput.Equals(TIPO_INPUT.LOGIN))
                {
                    // Passing false for isNotLogin skips the barcode password dialog, so a plain
                    // LOGIN always uses the keypad even when UsarSenhaBarras is on.
                    showOnlyPasswordLayout(titulo, false);
                    TecladoLogin.txtPassword.Visibility = Visibility.Visible;
                    // Dispatcher.Invoke at Background priority runs the focus call after pending
                    // layout and render work. The password box therefore receives focus only after
                    // the visibility change above has taken effect.
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { TecladoLogin.txtPassword.Focus(); }));
                }

                else
                {
                    showOnlyPasswordLayout(titulo);
                    TecladoLogin.txtPassword.Visibility = Visibility.Visible;
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { TecladoLogin.txtPassword.Focus(); }));
                }
            }
        }

        /// <summary>
        /// Shows the numeric keypad with a caption and an input mask for any TIPO_INPUT. There is
        /// no whitelist here, and the switch below only adds extras for particular types.
        /// </summary>
        public void setTipoInput(string titulo, string field1, TIPO_INPUT tipoInput, string mask)
        {
            Tipo = tipoInput;
            hideAllLayouts();
            layOnlyNumbers.Visibility = Visibility.Visible;
            TecladoLogin.showOnlyNumbers(titulo, field1, mask);

            switch (Tipo)
            {
                case TIPO_INPUT.INFORMA_PESO_BALANCA:
                case TIPO_INPUT.INFORMA_PESO_BALANCA_REPETIR_PRODUTO:
                    // For both scale-weight types, the button that reads the weight from the scale
                    // is shown next to the keypad.
                    btnLerPesoBalanca.Visibility = Visibility.Visible;
                    break;

                case TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA:
                    // Raises the spin editor limit to fifteen nines, so table or comanda numbers
                    // of up to 15 digits can be typed.
                    TecladoLogin.spinEdit.MaxValue = 999999999999999;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Hosts a TEF payment control instead of a keypad. Only GERAR_TEF is accepted, and any
        /// other type throws ExceptionFP.
        /// </summary>
        public void setTipoInput(string titulo, TIPO_INPUT tipoInput, Tela permissao, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao, Movimento mov, FormaPagamento fpg, decimal valorPag, bool trocoEmCredito, bool clienteAtraso, bool obrigaCxAberto, decimal trocoValor = 0)
        {
            if (tipoInput.Equals(TIPO_INPUT.GERAR_TEF))
            {
                Tipo = tipoInput;
                permissaoTela = permissao;
                permissaoTipo = tipoPermissao;

                hideAllLayouts();
                layTEF.Visibility = Visibility.Visible;
                layTEFCampos.Visibility = Visibility.Collapsed;
                layTEFKeyboard.Visibility = Visibility.Collapsed;
                // Zero-width columns collapse the label and keyboard areas, so the hosted TEF
                // control takes the whole width.
                GridLength g = new GridLength(0);
                colTEFLabels.Width = g;
                colTEFKeyboard.Width = g;
                lblTituloTEF.Content = titulo;
                txtField1TEF.Text = "Usuário";
                txtField2TEF.Text = "Senha";

                // Change given as credit is recorded as RECEBIMENTO; otherwise the movement is
                // PAGAMENTO. For example, trocoEmCredito true gives TIPO.RECEBIMENTO.
                Movimento_Financeiro.TIPO t = trocoEmCredito ? Movimento_Financeiro.TIPO.RECEBIMENTO : Movimento_Financeiro.TIPO.PAGAMENTO;
                saidaTEF = new SaidaUI_EnviarTEF(mov, fpg, valorPag, t, clienteAtraso, obrigaCxAberto, trocoValor, true,  gerarMovimentoFinanceiroNatela: true);
                // Completion and error results from the TEF control come back to this view through
                // these two handlers.
                saidaTEF.TerminouExecucao += new EventHandler(saidaTEF_StatusUpdated);
                saidaTEF.ExceptionRaised += new EventHandler(saidaTEF_ExceptionRaised);
                // The embedded control's own cancel button is hidden, so it cannot be cancelled
                // from inside the control.
                saidaTEF.btnCancelar.Visibility = Visibility.Collapsed;
                // The control is added to gridTEF here, after its handlers are attached.
                gridTEF.Children.Add(saidaTEF);
            }
            else
                throw new ExceptionFP("Não foi possível configurar o input view");
        }

        /// <summary>
        /// Fills the title and the two answer captions of the yes/no panel. It does not change
        /// visibility.
        /// </summary>
        private void configSimNao(string titulo, string strSim, string strNao)
        {
            lblTituloSimNaoTextArea.Content = titulo;
            lblSim.Content = strSim;
            lblNao.Content = strNao;
        }

        /// <summary>
        /// Builds the grid columns for the current TipoSearch. CLIENTES and FORNECEDORES share one
        /// configuration, and any other value leaves the grid untouched.
        /// </summary>
        private void configureGrid()
        {
            switch (TipoSearch)
            {
                case TIPO_SEARCH.PRODUTOS:
                    configureGridProdutos();
                    break;

                case TIPO_SEARCH.CLIENTES:
                case TIPO_SEARCH.FORNECEDORES:
                    configureGridCliente();
                    break;

                case TIPO_SEARCH.PLANO_CONTAS:
                    configureGridCodigoENome();
                    break;

                default:
                    break;
            }
        }

        private void configureGridCliente()
        {
            try
            {
                // The profile depends on Tipo, not on TipoSearch. Only SEARCH_CLIENTE gets
                // ONLY_DEFINE_CLIENT; every other input type, including supplier searches, gets
                // SEARCH_PESSOA_JURIDICA_BASICO.
                Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH windowsEnum = Tipo.Equals(TIPO_INPUT.SEARCH_CLIENTE) ? Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.ONLY_DEFINE_CLIENT : Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SEARCH_PESSOA_JURIDICA_BASICO;
                configTelaCliFor = Cli_For_Search_ConfigBLL.get(windowsEnum);

                // Existing columns are cleared first, so columns from an earlier search type do
                // not remain next to the new ones.
                gridControl.Columns.Clear();
                GridCliForConfigBLL.configureGrid(configTelaCliFor, gridControl);

                //configura o alpha de baixo para se adequar melhor ao grid de pessoas
                if (Login.get.Gourmet.TamanhoBotoesSistema.isNotZero())
                    layKeyboardAlpha.HorizontalAlignment = HorizontalAlignment.Left;
            }
            catch (ExceptionFP exFp)
            {
                // ExceptionFP is reported through principal, while any other exception is shown in
                // a message box. In both cases the grid stays as far as configuration had reached.
                principal.setResult(exFp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void configureGridProdutos()
        {
            try
            {
                // The two stock legends are shown or hidden from the buscaProdutosConfig flags
                // before the grid itself is built.
                legendaEstoqueIdeal.Visibility = buscaProdutosConfig.EstoqueIdealAbaixo.toVisibility(false);
                legendaEstoqueMinimo.Visibility = buscaProdutosConfig.EstoqueMinimoAbaixo.toVisibility(false);

                configTelaProd = Produto_Search_ConfigBLL.get(Produto_Search_Config.WINDOWS_PROD_SEARCH.PARAMETRIZADA);

                // estoqueComposicao and gridPadrao are passed by ref, so these calls can replace
                // the fields. configureGrid runs before configDefaultGrid, which uses the same
                // grid, view and config.
                GridProdutoConfigBLL.configureGrid(configTelaProd, ref estoqueComposicao, gridControl, buscaProdutosConfig);
                GridProdutoConfigBLL.configDefaultGrid(gridControl, tableView1, lyiTabela, cbxTabela, configTelaProd, superBuscaProdutoParameter, ref gridPadrao, tabelasPreco, tabelaPrecoIdeSelectedDefault, buscaProdutosConfig);
            }
            catch (ExceptionFP exFp)
            {
                principal.setResult(exFp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Builds a fixed three-column grid: a hidden Ide, a narrow left-aligned Código and Nome.
        /// Each FieldName must match a property of the bound rows, or the column stays empty.
        /// </summary>
        private void configureGridCodigoENome()
        {
            gridControl.Columns.Clear();

            //Ide
            GridColumn gridIdeCodigoENome = new GridColumn();
            gridIdeCodigoENome.Header = "Ide";
            gridIdeCodigoENome.FieldName = "Ide";
            gridIdeCodigoENome.Tag = "Ide";
            gridIdeCodigoENome.Width = double.Parse("25");
            // Ide stays in the grid but hidden, so the row identifier is available without being
            // displayed.
            gridIdeCodigoENome.Visible = false;

            gridControl.Columns.Add(gridIdeCodigoENome);

            //Codigo
            GridColumn gridCodigoCodigoENome = new GridColumn();
            gridCodigoCodigoENome.Header = "Código";
            gridCodigoCodigoENome.FieldName = "Codigo";
            gridCodigoCodigoENome.Tag = "Codigo";
            gridCodigoCodigoENome.Width = double.Parse("25");

            gridControl.Columns.Add(gridCodigoCodigoENome);

            //Codigo
            gridCodigoCodigoENome.ActualEditSettings.HorizontalContentAlignment = DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left;

            //NOME
            GridColumn gridNomeCodigoENome = new GridColumn();
            gridNomeCodigoENome.Header = "Nome";
            gridNomeCodigoENome.FieldName = "Nome";
            gridNomeCodigoENome.Tag = "Nome";

            gridControl.Columns.Add(gridNomeCodigoENome);
            
            // nameof(PlanoConta1.Nome) yields "Nome", which matches the FieldName of the name
            // column above.
            gridControl.DefaultSorting = nameof(PlanoConta1.Nome);
        }

        /// <summary>
        /// Sets the search box placeholder. Clients get a longer hint because the search also
        /// covers CPF, phone, address and e-mail, and other TipoSearch values keep the current
        /// text.
        /// </summary>
        private void setNullText()
        {
            switch (TipoSearch)
            {
                case TIPO_SEARCH.PRODUTOS:
                case TIPO_SEARCH.FORNECEDORES:
                case TIPO_SEARCH.PLANO_CONTAS:
                    txtBuscar.NullText = "Buscar por nome";
                    break;

                case TIPO_SEARCH.CLIENTES:
                    txtBuscar.NullText = "Buscar por nome, CPF, telefone, endereço ou e-mail ";
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Shows a customer's observations as read-only text with wrapping. Only the erase and
        /// confirm buttons are offered; the keyboard and back button are hidden.
        /// </summary>
        private void configObsCliente(string titulo)
        {
            txtObs.IsReadOnly = true;
            txtObs.TextWrapping = TextWrapping.Wrap;
            txtObs.VerticalAlignment = VerticalAlignment.Stretch; //sem isso, o campo fica sem o resize
            showOnlyAlphaObs(titulo);
            KeyboardAlpha.Visibility = Visibility.Collapsed;
            btnVoltar.Visibility = Visibility.Collapsed;
            btnApagarObs.Visibility = Visibility.Visible;
            btnConfirmar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The catch rethrows the exception unchanged, so errors from the layout calls reach the
        /// caller as they are.
        /// </summary>
        private void showSearchLayout(bool allowScrollButons)
        {
            try
            {
                hideAllLayouts();
                // The chained assignment makes both the search layout and the select button
                // visible in one statement.
                layAlphaSearch.Visibility = btnSelecionar.Visibility = Visibility.Visible;
                // allowScrollButons false collapses the scroll buttons, so the list can only be
                // moved by other means.
                layScroll.Visibility = allowScrollButons ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// isNotLogin defaults to true, so the barcode path is taken unless a caller passes false,
        /// as the LOGIN path does.
        /// </summary>
        private void showOnlyPasswordLayout(string titulo, bool isNotLogin = true)
        {
            if (Login.get.Gourmet.UsarSenhaBarras && isNotLogin)
            {
                try
                {
                    // showLayoutTelas runs before the modal dialog opens, and ShowDialog blocks
                    // until the dialog closes.
                    principal.showLayoutTelas();
                    Venda_RapidaUI_ExigeSenha venda = new Venda_RapidaUI_ExigeSenha();
                    venda.ShowDialog();

                    // If validated, the releasing user is recorded and Permitido is set before
                    // principal confirms and closes the input. Otherwise callVoltar runs as a
                    // cancel.
                    if (venda.blnValidado)
                    {
                        selFuncionarioLiberou = venda.userLiberou;
                        Permitido = true;
                        principal.confirmAndCloseInput(true, false);
                    }
                    else
                        callVoltar();
                }
                catch (ExceptionFP exFp)
                {
                    // When the dialog raises ExceptionFP, callVoltar runs first and then the
                    // message is passed to principal.
                    callVoltar();
                    principal.setResult(exFp.getExceptionMessage());
                }
                return;
            }

            // This runs only when the barcode dialog did not run, so the numeric password panel is
            // not built after the input was already confirmed or dismissed above.
            layOnlyNumbers.Visibility = Visibility.Visible;
            TecladoLogin.txtField1.Visibility = Visibility.Hidden;
            TecladoLogin.spinEdit.Visibility = Visibility.Hidden;

            TecladoLogin.lblTitulo.Content = titulo;
            TecladoLogin.txtField2.Text = "Informe sua senha";
            // The label reads "code - nickname"; for example, code 12 and nickname Ana show as "12
            // - Ana".
            TecladoLogin.lblFuncionario.Text = selFuncionario.Codigo + " - " + selFuncionario.Apelido;

            // The fingerprint reader starts only when Gourmet config exists, the configured model
            // is not SEM_LEITOR and fecharLeitorDigital is false.
            if ((Login.get.Gourmet != null &&
                !BLL.Configs.Gourmet_ConfigBLL.getModeloLeitorDigital().Equals(Entity.Enumerators.GourmetEnumerators.ModeloLeitorDigitalEnumerator.SEM_LEITOR.toInt()))
                && (!fecharLeitorDigital))
            {
                // The password-only layout shows fingerImage, while the user-and-password layout
                // shows fingerImage2.
                TecladoLogin.fingerImage.Visibility = Visibility.Visible;
                TecladoLogin.fingerImage2.Visibility = Visibility.Collapsed;

                // Handlers are attached before RunWorkerAsync. When it is started from the UI
                // thread, DoWork runs on a pool thread and RunWorkerCompleted runs back on the UI
                // thread. RunWorkerAsync throws InvalidOperationException if the worker is still
                // busy.
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.WorkerReportsProgress = true;
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only makes the yes/no panel visible; its texts come from configSimNao.
        /// </summary>
        private void showOnlySimNao()
        {
            layTipoAdicional.Visibility = Visibility.Visible;
        }

        private void showOnlyDescAcresc()
        {
            layDescAcresc.Visibility = Visibility.Visible;
        }

        private void showOnlyCreditoCliente()
        {
            layCreditoCliente.Visibility = Visibility.Visible;
        }

        private void showOnlyAlphaObs(string titulo)
        {
            layAlphaOBS.Visibility = Visibility.Visible;
            lblTituloTextArea.Content = titulo;
        }

        /// <summary>
        /// Same two paths as showOnlyPasswordLayout, but the barcode dialog receives the screen,
        /// the negative flag and the permission type, so it can check that specific permission.
        /// </summary>
        private void showUserAndPasswordLayout(string titulo, Tela permissao, TIPO_INPUT tipoInput, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao, bool isPermissaoNegativa)
        {
            if (Login.get.Gourmet.UsarSenhaBarras)
            {
                try
                {
                    principal.showLayoutTelas();
                    // Unlike the password-only dialog, this one is built with the permission
                    // arguments.
                    Venda_RapidaUI_ExigeSenha venda = new Venda_RapidaUI_ExigeSenha(permissao, isPermissaoNegativa, tipoPermissao);
                    venda.ShowDialog();

                    if (venda.blnValidado)
                    {
                        selFuncionarioLiberou = venda.userLiberou;
                        Permitido = true;
                        principal.confirmAndCloseInput(true, false);
                    }
                    else
                        callVoltar();
                }
                catch (ExceptionFP exFp)
                {
                    callVoltar();
                    principal.setResult(exFp.getExceptionMessage());
                }
            }
            else
            {
                // The keypad asks for both user and password. layFuncionario is collapsed because
                // no employee has been preselected, and the spin editor gets focus so the user
                // code is typed first.
                layOnlyNumbers.Visibility = Visibility.Visible;
                TecladoLogin.lblTitulo.Content = titulo;
                TecladoLogin.txtField1.Text = "Usuário";
                TecladoLogin.txtField2.Text = "Senha";

                TecladoLogin.layFuncionario.Visibility = Visibility.Collapsed;
                TecladoLogin.spinEdit.Focus();

                if ((Login.get.Gourmet != null &&
                    !BLL.Configs.Gourmet_ConfigBLL.getModeloLeitorDigital().Equals(Entity.Enumerators.GourmetEnumerators.ModeloLeitorDigitalEnumerator.SEM_LEITOR.toInt()))
                    && (!fecharLeitorDigital))
                {
                    TecladoLogin.fingerImage.Visibility = Visibility.Hidden;
                    TecladoLogin.fingerImage2.Visibility = Visibility.Visible;

                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                    worker.WorkerReportsProgress = true;
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Shows only the user code field. The password box, second caption and employee label are
        /// hidden, so just a numeric user code is collected.
        /// </summary>
        private void showOnlyUser(string titulo)
        {
            layOnlyNumbers.Visibility = Visibility.Visible;
            TecladoLogin.spinEdit.Visibility = Visibility.Visible;
            TecladoLogin.txtField2.Visibility = Visibility.Hidden;
            TecladoLogin.lblFuncionario.Visibility = Visibility.Hidden;

            TecladoLogin.layFuncionario.Visibility = Visibility.Collapsed;
            TecladoLogin.txtPassword.Visibility = Visibility.Collapsed;

            TecladoLogin.lblTitulo.Content = titulo;
            TecladoLogin.txtField1.Text = "Usuário";

            TecladoLogin.spinEdit.Focus();
        }

        /// <summary>
        /// Moves focus one step along a fixed order: date, time, number of people, pre-block,
        /// observations. When focus is in observations, or in none of these fields, nothing
        /// changes.
        /// </summary>
        private void setFocusOnReservaView()
        {
            if (txtDataReservaMesa.IsKeyboardFocusWithin)
                txtHoraReservaMesa.Focus();
            else if (txtHoraReservaMesa.IsKeyboardFocusWithin)
                txtQtdePessoasReservaMesa.Focus();
            else if (txtQtdePessoasReservaMesa.IsKeyboardFocusWithin)
                txtPreBloquearReservaMesa.Focus();
            else if (txtPreBloquearReservaMesa.IsKeyboardFocusWithin)
                txtObsReservaMesa.Focus();
        }

        /// <summary>
        /// PreviewKeyDown tunnels, so this runs before the focused child sees the key. e.Handled is
        /// never set, so the key still reaches the child afterwards.
        /// </summary>
        void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // While the spin editor has a validation error, every key is ignored here, which
                // also stops Return from moving focus.
                if (TecladoLogin.spinEdit.HasValidationError)
                    return;

                // Return and F13 are treated alike; only a table reservation reacts, by going to
                // its next field.
                if (e.Key.Equals(System.Windows.Input.Key.F13) || e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    switch (Tipo)
                    {
                        case TIPO_INPUT.RESERVA_MESA:
                            setFocusOnReservaView();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (ExceptionFP exFp)
            {
                // Errors follow the same rule as the grid setup: ExceptionFP goes to principal,
                // and anything else goes to a message box.
                principal.setResult(exFp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}

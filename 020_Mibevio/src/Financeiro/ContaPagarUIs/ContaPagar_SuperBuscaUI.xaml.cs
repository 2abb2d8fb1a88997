/*
 * Edits the filter set for an accounts-payable search in a modal window and returns it to the
 * caller only on confirmation. The constructor keeps the caller's parameter object and edits a
 * deep clone of it. Lookup fields (branch, client, account plan, CFOP, cash box, cost center) are
 * resolved into entities on the clone, either through a search dialog opened by the Down key or a
 * button, or by fetching the typed code on lost focus, and each change is redrawn by its fill
 * method. Confirm copies the entities and the editor values into the caller's object; cancel
 * leaves it unchanged.
 */
using BLL;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using System;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    public partial class ContaPagar_SuperBuscaUI : IDisposable
    {
        /// <summary>
        /// The caller's own object, kept by reference. It is written only in btnConfirmar_Click, so
        /// the caller sees the new filters through the instance it passed in.
        /// </summary>
        private ContasPagarSuperBuscaParameter contasPagarSuperBuscaParameterConfirmado = new ContasPagarSuperBuscaParameter();
        /// <summary>
        /// Working copy edited by the lookups and clearForm. It is replaced by a clone in the
        /// constructor, so edits never reach the caller's object before confirmation.
        /// </summary>
        private ContasPagarSuperBuscaParameter contasPagarSuperBuscaParameter = new ContasPagarSuperBuscaParameter();

        public ContaPagar_SuperBuscaUI(ContasPagarSuperBuscaParameter contasPagarSuperBuscaParameter)
        {
            // Stores the reference without copying, so the field assignments in btnConfirmar_Click
            // update the very instance the caller holds.
            this.contasPagarSuperBuscaParameterConfirmado = contasPagarSuperBuscaParameter;
            // The clone separates the two objects. Without it, picking a lookup would change the
            // caller's filters even if the window were then cancelled.
            this.contasPagarSuperBuscaParameter = Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(contasPagarSuperBuscaParameter);
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.MIBEVIO);
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the named editors, which exist
            // only once the XAML is loaded.
            fillForm();
            // The class handler is registered for every TextEdit in the application and cannot be
            // removed. The static flag makes the first window instance register it once, instead
            // of adding one more handler each time this window opens.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                // The handler listens to GotFocusEvent on the TextEdit type itself, so it also
                // fires for TextEdits in other windows, selecting their whole content when they
                // receive focus.
                System.Windows.EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), System.Windows.UIElement.GotFocusEvent, new System.Windows.RoutedEventHandler((sender, e) =>
                {
                    var _sender = (DevExpress.Xpf.Editors.TextEdit)sender;

                    // SelectAll is queued on the dispatcher rather than called directly, so it
                    // runs after the current focus event has finished being processed.
                    _sender.Dispatcher.BeginInvoke(new SimpleDelegate(_sender.SelectAll));
                }));
            }
        }

        /// <summary>
        /// Releases nothing. It exists to satisfy IDisposable so the window can be used in a using
        /// block, like the search dialogs below.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Only the working copy is reset. The caller's object changes only if the user then
        /// confirms, and it then receives the emptied lookups and editor values.
        /// </summary>
        private void clearForm()
        {
            contasPagarSuperBuscaParameter = new ContasPagarSuperBuscaParameter();
            fillForm();
        }

        /// <summary>
        /// Redraws every editor from the working copy. Lookup fields show the entity code plus its
        /// name in the label.
        /// </summary>
        private void fillForm()
        {
            fillCliente();
            fillFilial();
            fillPlano();
            fillCfop();
            fillCaixa();
            fillCentroCusto();

            txtNotaEntrada.EditValue = contasPagarSuperBuscaParameter.Nota;
            txtFatura.EditValue = contasPagarSuperBuscaParameter.Fatura;

            // A default date clears the editor instead of showing the default DateTime value, and
            // confirming then reads the cleared editor back.
            if (contasPagarSuperBuscaParameter.Emissao.isDefaultDate())
                txtEmissao.Clear();
            else
                txtEmissao.EditValue = contasPagarSuperBuscaParameter.Emissao;

            if (contasPagarSuperBuscaParameter.Entrada.isDefaultDate())
                txtEntrada.Clear();
            else
                txtEntrada.EditValue = contasPagarSuperBuscaParameter.Entrada;

            txtControle.EditValue = contasPagarSuperBuscaParameter.Controle;
            txtDescricao.EditValue = contasPagarSuperBuscaParameter.Descricao;
        }

        private void btnConfirmar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Lookup entities come from the working copy, where search dialogs and LostFocus
            // handlers have already resolved them into full objects.
            this.contasPagarSuperBuscaParameterConfirmado.Filial = this.contasPagarSuperBuscaParameter.Filial;
            this.contasPagarSuperBuscaParameterConfirmado.Cliente = this.contasPagarSuperBuscaParameter.Cliente;
            this.contasPagarSuperBuscaParameterConfirmado.PlanoConta = this.contasPagarSuperBuscaParameter.PlanoConta;
            this.contasPagarSuperBuscaParameterConfirmado.Cfop = this.contasPagarSuperBuscaParameter.Cfop;
            this.contasPagarSuperBuscaParameterConfirmado.Caixa = this.contasPagarSuperBuscaParameter.Caixa;
            this.contasPagarSuperBuscaParameterConfirmado.CentroCusto = this.contasPagarSuperBuscaParameter.CentroCusto;

            // Plain fields are read straight from the editors rather than from the working copy. A
            // value typed just before pressing Confirm therefore counts even if no LostFocus
            // handler has stored it.
            this.contasPagarSuperBuscaParameterConfirmado.Nota = this.txtNotaEntrada.getIntValue();
            this.contasPagarSuperBuscaParameterConfirmado.Fatura = this.txtFatura.getStringValue();
            this.contasPagarSuperBuscaParameterConfirmado.Emissao = this.txtEmissao.getDateTimeValue();
            this.contasPagarSuperBuscaParameterConfirmado.Entrada = this.txtEntrada.getDateTimeValue();
            this.contasPagarSuperBuscaParameterConfirmado.Controle = this.txtControle.getIntValue();
            this.contasPagarSuperBuscaParameterConfirmado.Descricao = this.txtDescricao.getStringValue();

            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }

        private void btnLimpar_Click(object sender, System.Windows.RoutedEventArgs e) => clearForm();
        private void btnCancelar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #region [ Filial ]

        /// <summary>
        /// Whatever filialSelected holds after the dialog closes replaces the current branch, and
        /// fillFilial redraws code and name.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (MibeVio.Configuracoes.FilialUI_Search filialUI = new MibeVio.Configuracoes.FilialUI_Search(start_filtro))
            {
                filialUI.ShowDialog();
            
                this.contasPagarSuperBuscaParameter.Filial = filialUI.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callFilialSearch(txtFilial.DisplayText);
        }

        private void txtFilial_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            // Empty text resets to a new Filial, so the name label is cleared. Otherwise the text
            // goes through int.Parse and FilialBLL.get, with no catch in this handler.
            this.contasPagarSuperBuscaParameter.Filial = txtFilial.Text.isNotEmpty() ? FilialBLL.get(int.Parse(txtFilial.Text), false) : new Filial();
            fillFilial();
        }

        private void searchFilial_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.Text);
        }

        private void fillFilial()
        {
            txtFilial.Text = this.contasPagarSuperBuscaParameter.Filial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = this.contasPagarSuperBuscaParameter.Filial.Nome;
        }

        #endregion

        #region [ Cliente ]

        private void fillCliente()
        {
            txtCliente.Text = this.contasPagarSuperBuscaParameter.Cliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = this.contasPagarSuperBuscaParameter.Cliente.Nome;
        }

        private void callSearchCliente(string start_filtro)
        {
            // The search is limited to the client type and opened with the CRM view configuration.
            using (CRM.Cliente_SearchUI clientSearch = new CRM.Cliente_SearchUI(start_filtro, Entity.Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW, null, true))
            {
                clientSearch.ShowDialog();

                this.contasPagarSuperBuscaParameter.Cliente = clientSearch.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchCliente(txtCliente.Text);
        }

        private void txtCliente_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The client code is read as a long, unlike the other lookups, and empty text resets
            // to a new Cli_For.
            this.contasPagarSuperBuscaParameter.Cliente = (txtCliente.Text.isNotEmpty()) ? Cli_ForBLL.get(txtCliente.getLongValue()) : new Cli_For();
            fillCliente();
        }

        private void newCliente_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Opens the client registration window and takes its selectedObject as the filter
                // client. An ExceptionFP goes to the status bar, and any other exception to a
                // message box.
                using (CRM.ClienteUI clienteUI = new CRM.ClienteUI(true))
                {
                    clienteUI.ShowDialog();

                    this.contasPagarSuperBuscaParameter.Cliente = clienteUI.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP ex)
            { bStatus.Content = ex.getExceptionMessage(); }
            catch (Exception ex)
            { System.Windows.MessageBox.Show(ex.getExceptionMessage()); }
        }

        private void searchCliente_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }

        #endregion

        #region [ Plano Conta ]

        private void fillPlano()
        {
            txtPlano.Text = this.contasPagarSuperBuscaParameter.PlanoConta.Codigo.emptyIfZero();
            lblPlano__Nome.Label = this.contasPagarSuperBuscaParameter.PlanoConta.Nome;
        }

        private void callSearchPlano(string start_filtro)
        {
            // The search is restricted to PLANO-type accounts of the SAIDA kind. The LostFocus
            // lookup below also asks for the PLANO type.
            using (PlanoConta1UISearch clientSearch = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.PLANO, Entity.Keys.TIPO.SAIDA))
            {
                clientSearch.ShowDialog();

                this.contasPagarSuperBuscaParameter.PlanoConta = clientSearch.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchPlano(txtPlano.Text);
        }

        private void txtPlano_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.contasPagarSuperBuscaParameter.PlanoConta = (txtPlano.Text.isNotEmpty())
                ? PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.PLANO)
                : new PlanoConta1();

            fillPlano();
        }

        private void searchPlano_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }

        #endregion

        #region [ CFOP ]

        private void fillCfop()
        {
            txtCFOP.EditValue = contasPagarSuperBuscaParameter.Cfop.Codigo.emptyIfZero();
            dxliCFOP__Nome.Label = contasPagarSuperBuscaParameter.Cfop.Nome;
        }

        private void txtCFOP_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // Tests DisplayText, not Text, for emptiness. Failures from the CFOP lookup are
                // shown in the status bar, and the previous Cfop stays in place.
                contasPagarSuperBuscaParameter.Cfop = txtCFOP.DisplayText.isNotEmpty()
                    ? CfopBLL.get(txtCFOP.getIntValue())
                    : new Cfop();
                fillCfop();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callCFOP_Search(string start_filtro)
        {
            using (MibeVio.Estoque.CfopSearchUI cfopUISearch = new MibeVio.Estoque.CfopSearchUI(start_filtro))
            {
                cfopUISearch.ShowDialog();
                contasPagarSuperBuscaParameter.Cfop = cfopUISearch.selectedObject;
                fillCfop();
            }
        }

        private void txtCFOP_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Down))
                    callCFOP_Search(txtCFOP.DisplayText);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCFOP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // Unlike the Down-key path, the button opens the search with an empty filter,
                // ignoring what is typed.
                callCFOP_Search(string.Empty);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region [ Caixa ]

        private void fillCaixa()
        {
            txtCaixa.EditValue = this.contasPagarSuperBuscaParameter.Caixa.Codigo.emptyIfZero();
            lblCaixa__Nome.Label = this.contasPagarSuperBuscaParameter.Caixa.Nome;
        }

        /// <summary>
        /// Any exception from opening the dialog or redrawing is caught here and shown in the
        /// status bar, so both the Down key and the button get the same handling.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            try
            {
                using (MibeVio.Financeiro.CaixaUIs.CaixaUI_Search caixaUISearch = new MibeVio.Financeiro.CaixaUIs.CaixaUI_Search(start_filtro))
                {
                    caixaUISearch.ShowDialog();

                    this.contasPagarSuperBuscaParameter.Caixa = caixaUISearch.selectedObject;
                    fillCaixa();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchCaixa(txtCaixa.DisplayText);
        }

        private void txtCaixa_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                // There is no empty-text branch here, unlike Filial, Cliente, Plano and CFOP. The
                // editor's int value is passed straight to CaixaBLL.get.
                this.contasPagarSuperBuscaParameter.Caixa = CaixaBLL.get(txtCaixa.getIntValue());
                fillCaixa();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCaixa_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            callSearchCaixa(this.txtCaixa.DisplayText);
        }

        #endregion

        #region [ CentroCusto ]
        private void fillCentroCusto()
        {
            txtCentroCusto.EditValue = contasPagarSuperBuscaParameter.CentroCusto.Codigo.emptyIfZero();
            lblCentroCusto__Nome.Label = contasPagarSuperBuscaParameter.CentroCusto.Nome;
        }

        private void callSearchCentroCusto()
        {
            // The search takes its starting filter from the editor itself rather than from a
            // parameter, so the Down key and the button start from the same text.
            using (MibeVio.Financeiro.CentroCustoUIs.CentroCustoUISearch centroCustoUISearch = new MibeVio.Financeiro.CentroCustoUIs.CentroCustoUISearch(txtCentroCusto.DisplayText, true))
            {
                centroCustoUISearch.ShowDialog();
                contasPagarSuperBuscaParameter.CentroCusto = centroCustoUISearch.selectedObject;
                fillCentroCusto();
            }
        }

        private void txtCentroCusto_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchCentroCusto();
        }

        private void txtCentroCusto_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Like Caixa, this has no empty-text branch, and the second argument matches the flag
            // passed to the search dialog.
            contasPagarSuperBuscaParameter.CentroCusto = CentroCustoBLL.get(txtCentroCusto.getIntValue(), true);
            fillCentroCusto();
        }

        private void searchCentroCusto_Click(object sender, System.Windows.RoutedEventArgs e) => callSearchCentroCusto();
        #endregion

        #region Desvirtuado
        /// <summary>
        /// Keeps the working copy in step with the editor. Confirmation reads the editor again
        /// anyway, so these handlers matter only to code that reads the working copy.
        /// </summary>
        private void txtNota_LostFocus(object sender, System.Windows.RoutedEventArgs e) => this.contasPagarSuperBuscaParameter.Nota = this.txtNotaEntrada.getIntValue();

        private void txtFatura_LostFocus(object sender, System.Windows.RoutedEventArgs e) => this.contasPagarSuperBuscaParameter.Fatura = this.txtFatura.getStringValue();

        private void txtControle_LostFocus(object sender, System.Windows.RoutedEventArgs e) => this.contasPagarSuperBuscaParameter.Controle = this.txtControle.getIntValue();
        #endregion
        /// <summary>
        /// Parameterless delegate type used to wrap TextEdit.SelectAll, because
        /// Dispatcher.BeginInvoke takes a Delegate.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it is shared by all instances of this window for the life of the process.
        /// </summary>
        private static bool selectAllRegistrado;
    }
}

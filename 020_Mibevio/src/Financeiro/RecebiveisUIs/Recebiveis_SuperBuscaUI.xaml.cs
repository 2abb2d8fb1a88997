/*
 * Shows a dialog that lets the user edit the filters of a receivables search and writes them back
 * into the caller's parameter object only when confirmed. The constructor keeps the caller's
 * object and a deep clone; lookups for branch, client, account plan, card administrator and cash
 * register update the clone through search dialogs, code typed and leaving the field, or the Down
 * key. Each fill method then shows the clone's code and name. On confirm, the lookup entities are
 * copied from the clone, and the free-text, sequence, SPC status and salesperson values are read
 * straight from the controls.
 */
using BLL;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes;
using MibeVio.CRM;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Parameter;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    public partial class Recebiveis_SuperBuscaUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// Matches TextEdit.SelectAll's signature, so the method can be queued on the dispatcher.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the global select-all handler is registered at most once for the whole
        /// process, however many times the dialog is opened.
        /// </summary>
        private static bool selectAllRegistrado;

        /// <summary>
        /// Releases nothing; it lets child dialogs and this window be used in using blocks.
        /// </summary>
        public void Dispose()
        {
            
        }

        /// <summary>
        /// The caller's object; it is written to only in btnConfirmar_Click, so cancelling leaves
        /// the caller's filters unchanged.
        /// </summary>
        RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameterConfirmado = new RecebiveisSuperBuscaParameter();
        /// <summary>
        /// Working copy that all lookup handlers edit and all fill methods display.
        /// </summary>
        RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameter = new RecebiveisSuperBuscaParameter();
        public Recebiveis_SuperBuscaUI(RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameter)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            // Runs before the caller's parameter is stored, so this first fill uses a fresh empty
            // parameter; the fillForm below then shows the caller's values.
            clearForm();

            this.recebiveisSuperBuscaParameterConfirmado = recebiveisSuperBuscaParameter;
            // A deep clone keeps edits to nested entities such as Filial or Cliente from reaching
            // the caller's object before confirmation.
            this.recebiveisSuperBuscaParameter = DeepCopyByExpressionTrees.deepCloneByExpressionTree(recebiveisSuperBuscaParameter);
            this.fillForm();

            // RegisterClassHandler attaches to every TextEdit in the application, not just this
            // window, and it is added only the first time this dialog is constructed.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler(delegate (object s, RoutedEventArgs e)
                {
                    var addNewTextAssist = s as TextEdit;
                    // Queued rather than called directly, so the selection runs after the focus
                    // change has been fully processed.
                    addNewTextAssist.Dispatcher.BeginInvoke((SimpleDelegate)addNewTextAssist.SelectAll);
                }));
            }
        }


        /// <summary>
        /// Replaces the working copy with an empty parameter and redraws every field; the confirmed
        /// object is not touched.
        /// </summary>
        private void clearForm()
        {
            recebiveisSuperBuscaParameter = new RecebiveisSuperBuscaParameter();
            fillForm();
        }

        /// <summary>
        /// Every lookup field and every text field is redrawn from the working copy, so this must
        /// follow any replacement of recebiveisSuperBuscaParameter.
        /// </summary>
        private void fillForm()
        {
            fillCliente();
            fillFilial();
            fillPlano();
            fillAdmin_cartao();
            fillCaixa();
            fillComboBoxSituacaoSpc();

            txtBoleto.Text = recebiveisSuperBuscaParameter.NumeroBoleto;
            txtDescricao.Text = recebiveisSuperBuscaParameter.Descricao;
            // emptyIfZero leaves the field blank instead of showing 0 when no sequence is set.
            txtSequencia.EditValue = recebiveisSuperBuscaParameter.Sequencia.emptyIfZero();

            // Loads the salesperson by id, so the component's Ide can be read back on confirm.
            funcionarioComponent.Funcionario = FuncionarioBLL.getLight(recebiveisSuperBuscaParameter.VendedorIde);
        }

        /// <summary>
        /// Description, boleto, SPC statuses, salesperson and sequence are not written to the
        /// working copy while editing, so they are read here from the controls themselves.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // Entity references are assigned from the working copy, so the caller ends up holding
            // the clone's entity instances.
            recebiveisSuperBuscaParameterConfirmado.Filial = recebiveisSuperBuscaParameter.Filial;
            recebiveisSuperBuscaParameterConfirmado.Cliente = recebiveisSuperBuscaParameter.Cliente;
            recebiveisSuperBuscaParameterConfirmado.PlanoConta = recebiveisSuperBuscaParameter.PlanoConta;
            recebiveisSuperBuscaParameterConfirmado.Administradora = recebiveisSuperBuscaParameter.Administradora;
            recebiveisSuperBuscaParameterConfirmado.Caixa = recebiveisSuperBuscaParameter.Caixa;
            recebiveisSuperBuscaParameterConfirmado.Descricao = txtDescricao.getStringValue();
            // The boleto number is parsed as an integer and passed through emptyIfZero, so a blank
            // or zero entry becomes empty, as the codes do when shown.
            recebiveisSuperBuscaParameterConfirmado.NumeroBoleto = txtBoleto.getIntValue().emptyIfZero();
            // Reads the codes of all checked SPC statuses as integers, the same form
            // fillComboBoxSituacaoSpc reads back.
            recebiveisSuperBuscaParameterConfirmado.listIntSitucaoSpc = cbSituacaoSpc.getIntValues(false, false);
            recebiveisSuperBuscaParameterConfirmado.VendedorIde = funcionarioComponent.Funcionario.Ide;
            recebiveisSuperBuscaParameterConfirmado.Sequencia = txtSequencia.getIntValue();
            // Setting DialogResult on a window opened with ShowDialog also closes it, and the
            // caller gets true.
            this.DialogResult = true;
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        /// <summary>
        /// Leaves the caller's object exactly as it was passed in.
        /// </summary>
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        //UC------------------------------------------------------------------------------
        //********************FILIAL**************************
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search filialUI_Search = new FilialUI_Search(start_filtro))
            {
                // ShowDialog returns a nullable bool; only a true result replaces the branch, so
                // closing the search keeps the current one.
                if (filialUI_Search.ShowDialog().Value)
                {
                    recebiveisSuperBuscaParameter.Filial = filialUI_Search.filialSelected;
                    fillFilial();
                }
            }
        }

        /// <summary>
        /// Filial opens its search on key up, while the other lookups use key down.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callFilialSearch(txtFilial.DisplayText);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // A zero or blank code resets to an empty Filial instead of querying, e.g. typing 0
            // clears the name label.
            recebiveisSuperBuscaParameter.Filial = txtFilial.getIntValue().isNotZero() ? FilialBLL.get(txtFilial.getIntValue()) : new Filial();
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.Text);
        }

        /// <summary>
        /// emptyIfZero shows an empty Filial as a blank box rather than 0.
        /// </summary>
        private void fillFilial()
        {
            txtFilial.Text = recebiveisSuperBuscaParameter.Filial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = recebiveisSuperBuscaParameter.Filial.Nome;
        }
        //UC------------------------------------------------------------------------------
        //********************CLIENTE**************************
        private void fillCliente()
        {
            txtCliente.EditValue = recebiveisSuperBuscaParameter.Cliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = recebiveisSuperBuscaParameter.Cliente.Nome;
        }

        private void callSearchCliente(string start_filtro)
        {
            using (Cliente_SearchUI cliente_SearchUI = new Cliente_SearchUI(start_filtro,
                                                                                    Entity.Cli_For.TIPO.CLIENTE,
                                                                                    Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO,
                                                                                    configSaidaOrOs: null))
            {
                // As with Filial, the client changes only when the search is confirmed.
                if (cliente_SearchUI.ShowDialog().Value)
                {
                    recebiveisSuperBuscaParameter.Cliente = cliente_SearchUI.selectedObject;
                    fillCliente();
                }
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchCliente(txtCliente.getStringValue());
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Client codes are read as long, unlike the int codes of the other lookups.
            recebiveisSuperBuscaParameter.Cliente = txtCliente.getLongValue().isNotZero() ? Cli_ForBLL.get(txtCliente.getLongValue()) : new Cli_For();
            fillCliente();
        }

        /// <summary>
        /// Opens the client registration form; a client saved there becomes the filter directly.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClienteUI clienteUI = new ClienteUI(true))
                {
                    if (clienteUI.ShowDialog().Value)
                    {
                        recebiveisSuperBuscaParameter.Cliente = clienteUI.selectedObject;
                        fillCliente();
                    }

                }
            }
            catch (ExceptionFP exceptionFP)
            {
                // ExceptionFP messages go to the status bar, while any other exception is shown in
                // a message box.
                bStatus.Content = exceptionFP.getExceptionMessage();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.getStringValue());
        }
        //********************PLANO**************************
        //UC------------------------------------------------------------------------------
        private void fillPlano()
        {
            txtPlano.Text = recebiveisSuperBuscaParameter.PlanoConta.Codigo.emptyIfZero();
            lblPlano__Nome.Label = recebiveisSuperBuscaParameter.PlanoConta.Nome;
        }
        private void callSearchPlano(string start_filtro)
        {
            using (PlanoConta1UISearch planoConta1UISearch = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.BAIXA, Entity.Keys.TIPO.SAIDA))
            {
                // The dialog result is ignored, and selObject is assigned after the search closes
                // however it was closed.
                planoConta1UISearch.ShowDialog();
                recebiveisSuperBuscaParameter.PlanoConta = planoConta1UISearch.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchPlano(txtPlano.Text);
        }

        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            // The code is looked up only among plans of type BAIXA, the same type the search
            // dialog is given.
            recebiveisSuperBuscaParameter.PlanoConta = txtPlano.getIntValue().isNotZero() ? PlanoConta1BLL.getTipo(txtPlano.getIntValue(), Entity.PlanoConta3.TIPO.BAIXA) : new PlanoConta1();
            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }
        //********************ADMIN CARTAO**************************
        //UC------------------------------------------------------------------------------
        private void fillAdmin_cartao()
        {
            txtAdminCartao.EditValue = recebiveisSuperBuscaParameter.Administradora.Codigo.emptyIfZero();
            lblAdminCartao__Nome.Label = recebiveisSuperBuscaParameter.Administradora.Nome;
        }
        private void callSearchAdminCartao(string start_filtro)
        {
            try
            {
                // Nao_Filtrar is passed so the search does not restrict administrators by their
                // PIX type.
                using (AdministradoraCartaoUI_Search administradoraCartaoUI_Search = new AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.Nao_Filtrar))
                {
                    administradoraCartaoUI_Search.ShowDialog();
                    // As with Plano, selectedObject is assigned whatever the dialog result was.
                    recebiveisSuperBuscaParameter.Administradora = administradoraCartaoUI_Search.selectedObject;
                    fillAdmin_cartao();

                }
            }
            catch (Exception exception)
            {
                bStatus.Content = exception.getExceptionMessage();
            }
        }
        private void txtAdminCartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchAdminCartao(txtAdminCartao.DisplayText);
        }
        private void txtAdminCartao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // Any lookup error is shown in the status bar, which is cleared first so an
                // earlier message does not linger.
                recebiveisSuperBuscaParameter.Administradora = txtAdminCartao.getIntValue().isNotZero() ? AdministradoraCartaoBLL.get(txtAdminCartao.getIntValue()) : new AdministradoraCartao();
                fillAdmin_cartao();
            }
            catch (Exception exception)
            {
                bStatus.Content = exception.getExceptionMessage();
            }
        }
        private void searchAdminCartao_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Passes EditText, while the key handler passes DisplayText.
            callSearchAdminCartao(txtAdminCartao.EditText);
        }
        //********************CAIXA**************************
        //UC------------------------------------------------------------------------------
        private void fillCaixa()
        {
            txtCaixa.EditValue = recebiveisSuperBuscaParameter.Caixa.Codigo.emptyIfZero();
            lblCaixa__Nome.Label = recebiveisSuperBuscaParameter.Caixa.Nome;
        }
        private void callSearchCaixa(string start_filtro)
        {
            try
            {
                bStatus.Content = string.Empty;
                using (CaixaUI_Search caixaUI_Search = new CaixaUI_Search(start_filtro))
                {
                    // As with Plano and Administradora, the result is ignored and selectedObject
                    // is assigned after the dialog closes.
                    caixaUI_Search.ShowDialog();
                    recebiveisSuperBuscaParameter.Caixa = caixaUI_Search.selectedObject;
                    fillCaixa();
                }
            }
            catch (Exception exception)
            {
                bStatus.Content = exception.getExceptionMessage();
            }


        }
        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchCaixa(txtCaixa.DisplayText);
        }

        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // A zero code resets to an empty Caixa; errors from CaixaBLL.get go to the status
                // bar.
                recebiveisSuperBuscaParameter.Caixa = txtCaixa.getIntValue().isNotZero() ? CaixaBLL.get(txtCaixa.getIntValue()) : new Caixa();
                fillCaixa();
            }
            catch (Exception exception)
            {
                bStatus.Content = exception.getExceptionMessage();
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.DisplayText);
        }
        //********************SPC**************************
        //UC------------------------------------------------------------------------------
        private void fillComboBoxSituacaoSpc()
        {
            // The options are loaded before selection, since selectIndexFromStringValues matches
            // against the items already present.
            cbSituacaoSpc.fillFrom_SituacaoSpc();
            // The saved integer codes become strings to match the combo values, e.g. [1, 3]
            // becomes "1" and "3".
            cbSituacaoSpc.selectIndexFromStringValues(recebiveisSuperBuscaParameter.listIntSitucaoSpc.ConvertAll(i => i.ToString()));
        }

        /// <summary>
        /// Called with no argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

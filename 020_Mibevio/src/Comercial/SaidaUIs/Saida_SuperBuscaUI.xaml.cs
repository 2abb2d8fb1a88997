/*
 * Edits the search filters held in a SaidasViewSuperBuscaParameter, shown in a modal DevExpress
 * ribbon window. The constructor builds the controls, blanks them and loads the combo lists, then
 * copies each stored filter into the form and reloads the client, operation and employees from
 * their stored keys. While the window is open, the current client, operation, city and employees
 * live in the sel* fields. Lost-focus handlers, Down-arrow key handlers and search or new-record
 * dialogs replace those fields, and the matching fill method redraws the code box and name label.
 * Only btnConfirmar writes the form back into the same parameter object, through saveForm; Limpar
 * and Cancelar leave the parameter as it was.
 */
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Parameter;
using MibeVio.CRM;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;
using FuncionarioEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using MibeVio.CRM.CidadesUIs;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Saida_SuperBuscaUI : DevExpress.Xpf.Ribbon.DXRibbonWindow, IDisposable
    {
        /// <summary>
        /// The caller's filter object. The constructor only reads it, and saveForm writes every
        /// filter back into it in place, so the caller sees the new values through its own
        /// reference after a confirmed dialog.
        /// </summary>
        public SaidasViewSuperBuscaParameter ordemServicoParameter;
        /// <summary>
        /// Each sel* field holds the record now chosen for its filter. A freshly constructed
        /// instance stands for no choice, and the fill methods show it as an empty code box because
        /// its Codigo or Id is zero.
        /// </summary>
        public Funcionario selVendedor = new Funcionario();
        public Cli_For selCliente = new Cli_For();
        public Operacao selOperacao = new Operacao();
        public Funcionario selTecnico = new Funcionario();
        public Funcionario selUsuarioAbertura = new Funcionario();
        public OS_Situacao selSituacaoOS = new OS_Situacao();
        public OS_Tipo selTipoOS = new OS_Tipo();
        public Cidades selCidade = new Cidades();
        /// <summary>
        /// Replaced on every fillCampoPersonalizado call, so it always holds the configuration the
        /// custom fields were last laid out from.
        /// </summary>
        public MovimentoOsConfig osConfig = new MovimentoOsConfig();
        public Movimento_OS movOS = new Movimento_OS();
        /// <summary>
        /// Backing list for cbxTipoOS. The constructor also searches it to turn the stored
        /// TipoOSIde back into a combo item, so it must be filled before that lookup.
        /// </summary>
        private List<OS_Tipo> tiposOS = new List<OS_Tipo>();
        /// <summary>
        /// Backing list for the multi-select cbSituacaoOS. The constructor searches it to rebuild
        /// the selection from the stored Ides.
        /// </summary>
        private List<OS_Situacao> situacaoOS = new List<OS_Situacao>();
        private static bool textEditFocusHandlerRegistered;

        public Saida_SuperBuscaUI(SaidasViewSuperBuscaParameter ordemServicoSuperBuscaParameter)
        {
            // This must run first: it creates the controls, blanks them and fills tiposOS and
            // situacaoOS, which the lookups below depend on.
            initializeComponent();
            this.ordemServicoParameter = ordemServicoSuperBuscaParameter;

            // Enum filters are restored by their int value into combos that the fillFrom_* helpers
            // in fillCombosOS have already populated. Prioridade is the only one matched by its
            // string form.
            this.cbTipoData.selectIndexFromIntValue(this.ordemServicoParameter.TipoData.toInt());
            this.cbEfetivacao.selectIndexFromIntValue(this.ordemServicoParameter.TipoBuscaMovimento.toInt());
            this.cbxPrioridade.selectIndexFromStringValue(this.ordemServicoParameter.Prioridade.toString());
            // Finds the OS type whose Ide equals the stored one. FirstOrDefault yields null when
            // nothing matches, and that null becomes the combo's selection.
            this.cbxTipoOS.SelectedItem = (object)this.tiposOS.Where<OS_Tipo>((Func<OS_Tipo, bool>)(i => i.Ide.Equals(this.ordemServicoParameter.TipoOSIde))).FirstOrDefault<OS_Tipo>();
            // The edit value becomes the list of situation objects whose Ide appears in the stored
            // list. A stored Ide with no match among the active situations loaded by
            // fillComboSituacaoOS is dropped, so confirming again saves only the Ides that
            // matched.
            this.cbSituacaoOS.EditValue = (object)this.situacaoOS.FindAll((Predicate<OS_Situacao>)(i => this.ordemServicoParameter.SituacaoOSIde.Contains(i.Ide)));
            this.cbSituacao.selectIndexFromIntValue(this.ordemServicoParameter.SituacaoMovimento.toInt());
            this.cbSituacaoNota.selectIndexFromIntValue(this.ordemServicoParameter.SituacaoNota.toInt());
            // Payment methods are a multi-select matched by Guid. saveForm reads them back with
            // getSelectedGuidValues.
            this.cbFormaPagamento.selectIndexFromGuidValues(this.ordemServicoParameter.ListFormaPagamentoIde);
            this.txtSearch_DataIN.EditValue = (object)this.ordemServicoParameter.DateRange.StartDate;
            this.txtSearch_DataFN.EditValue = (object)this.ordemServicoParameter.DateRange.EndDate;
            // Blank-or-zero keys and numbers go through the emptyStringIfEmpty and emptyIfZero
            // helpers before being shown, and saveForm reads these boxes back with getGuidValue
            // and getIntValue.
            this.txtIde.EditValue = (object)this.ordemServicoParameter.MovimentoIde.emptyStringIfEmpty();
            this.txtSequencia.EditValue = (object)this.ordemServicoParameter.Sequencia.emptyIfZero();
            this.txtSerie.EditValue = (object)this.ordemServicoParameter.Serie;
            this.txtNotaInicial.EditValue = (object)this.ordemServicoParameter.RangeNumeroNota.StartInt.emptyIfZero();
            this.txtNotaFinal.EditValue = (object)this.ordemServicoParameter.RangeNumeroNota.EndInt.emptyIfZero();
            this.txtNumOS.EditValue = (object)this.ordemServicoParameter.NumOS.emptyIfZero();
            this.txtCampo1.EditValue = (object)this.ordemServicoParameter.Campo1;
            this.txtCampo2.EditValue = (object)this.ordemServicoParameter.Campo2;
            this.txtCampo3.EditValue = (object)this.ordemServicoParameter.Campo3;
            this.txtCampo4.EditValue = (object)this.ordemServicoParameter.Campo4;
            this.txtCampo5.EditValue = (object)this.ordemServicoParameter.Campo5;
            this.txtCampo6.EditValue = (object)this.ordemServicoParameter.Campo6;
            this.txtCampo7.EditValue = (object)this.ordemServicoParameter.Campo7;
            this.txtCampo8.EditValue = (object)this.ordemServicoParameter.Campo8;
            this.txtCampo9.EditValue = (object)this.ordemServicoParameter.Campo9;
            this.txtCampo10.EditValue = (object)this.ordemServicoParameter.Campo10;
            this.txtComplemento.EditValue = (object)this.ordemServicoParameter.Complemento;
            this.txtPedido.EditValue = (object)this.ordemServicoParameter.Pedido;
            // The parameter's own Cidades object is kept as the selection, not fetched again.
            // saveForm later hands this same reference back to the parameter.
            this.selCidade = this.ordemServicoParameter.Cidades;
            // The client is reloaded by its stored Ide, while txtCliente_LostFocus loads by the
            // typed code instead. The operation and employees are reloaded by their stored keys,
            // and the result replaces the blank instances set by clearForm.
            this.selCliente = BLL.Cli_ForBLL.get(this.ordemServicoParameter.ClienteIde, false);
            this.selOperacao = BLL.OperacaoBLL.get(this.ordemServicoParameter.OperacaoCodigo);
            this.selTecnico = BLL.FuncionarioBLL.get(this.ordemServicoParameter.TecnicoOSIde);
            this.selUsuarioAbertura = BLL.FuncionarioBLL.get(this.ordemServicoParameter.UsuarioAberturaOSIde);
            this.selVendedor = BLL.FuncionarioBLL.get(this.ordemServicoParameter.VendedorIde);
            // clearForm already ran fillForm once with blank selections. This second run draws the
            // records just loaded and also reloads the custom-field configuration and the
            // payment-method permission.
            this.fillForm();
            this.txtSearch_DataIN.Focus();
            // This handler is registered on the TextEdit class, so it reaches every TextEdit in
            // the application and not only this window, so it is added only the first time the
            // dialog is built. SelectAll is queued through the Dispatcher so that it runs after the focus
            // change has finished; if it ran directly, the click that gave the focus would place
            // the caret and undo the selection.
            if (!Saida_SuperBuscaUI.textEditFocusHandlerRegistered)
            {
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, (Delegate)(RoutedEventHandler)((s, e) => ((DispatcherObject)s).Dispatcher.BeginInvoke((Delegate)(Saida_SuperBuscaUI.SimpleDelegate)((s as TextEdit).SelectAll))));
                Saida_SuperBuscaUI.textEditFocusHandlerRegistered = true;
            }
        }

        private void initializeComponent()
        {
            // App.valCurrentUserActive runs before any control exists, ahead of
            // InitializeComponent, clearForm and the combo loading.
            App.valCurrentUserActive();
            this.InitializeComponent();
            // clearForm runs before fillCombosOS here, so the blanking happens before the type and
            // situation lists are attached.
            this.clearForm();
            this.fillCombosOS();
        }

        /// <summary>
        /// Resets every filter control to its starting state without touching
        /// ordemServicoParameter, which is why Limpar followed by Cancelar changes nothing for the
        /// caller. The selections are replaced first so that the fillForm call redraws their boxes
        /// and labels empty.
        /// </summary>
        private void clearForm()
        {
            this.selVendedor = new Funcionario();
            this.selTecnico = new Funcionario();
            this.selUsuarioAbertura = new Funcionario();
            this.selCliente = new Cli_For();
            this.selOperacao = new Operacao();
            this.selCidade = new Cidades();
            this.fillForm();
            this.txtSequencia.EditValue = (object)string.Empty;
            this.txtSerie.EditValue = (object)string.Empty;
            this.txtNotaInicial.EditValue = (object)string.Empty;
            this.txtNotaFinal.EditValue = (object)string.Empty;
            // Both ends of the date range start at the current moment, time of day included.
            this.txtSearch_DataIN.EditValue = this.txtSearch_DataFN.EditValue = (object)DateTime.Now;
            this.txtIde.EditValue = (object)string.Empty;
            this.cbEfetivacao.SelectedIndex = 0;
            this.cbTipoData.SelectedIndex = 0;
            this.cbxTipoOS.SelectedIndex = 0;
            this.cbxPrioridade.SelectedIndex = 0;
            this.cbSituacaoNota.SelectedIndex = 0;
            // An empty list clears the multi-select situation combo. The next saveForm then reads
            // SelectedItems as empty and stores an empty Ide list.
            this.cbSituacaoOS.EditValue = (object)new List<Guid>();
            this.txtNumOS.EditValue = (object)string.Empty;
            this.txtSearch_DataIN.Focus();
            this.txtCampo1.EditValue = (object)string.Empty;
            this.txtCampo2.EditValue = (object)string.Empty;
            this.txtCampo3.EditValue = (object)string.Empty;
            this.txtCampo4.EditValue = (object)string.Empty;
            this.txtCampo5.EditValue = (object)string.Empty;
            this.txtCampo6.EditValue = (object)string.Empty;
            this.txtCampo7.EditValue = (object)string.Empty;
            this.txtCampo8.EditValue = (object)string.Empty;
            this.txtCampo9.EditValue = (object)string.Empty;
            this.txtCampo10.EditValue = (object)string.Empty;
            this.txtComplemento.EditValue = (object)string.Empty;
            this.txtPedido.EditValue = (object)string.Empty;
            // Clears the payment-method selection, so saveForm stores whatever
            // getSelectedGuidValues returns with RETURN_ALL when nothing is picked.
            this.cbFormaPagamento.UnselectAllItems();
            this.cbSituacao.SelectedIndex = 0;
        }

        /// <summary>
        /// Redraws every lookup-style filter from the sel* fields, re-lays out the custom fields
        /// from configuration, and sets whether the payment-method combo can be used. Both the
        /// constructor and clearForm call it.
        /// </summary>
        private void fillForm()
        {
            this.fillCliente();
            this.fillOperacao();
            this.fillFuncionario(FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR);
            this.fillFuncionario(FuncionarioEnumerators.TipoSearchFuncionario.TECNICO);
            this.fillFuncionario(FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA);
            this.fillCidade();
            this.fillCampoPersonalizado();
            // The payment-method filter is enabled or disabled according to the boolean that the
            // permission check returns for this screen with the Permitir type and a null
            // Funcionario.
            this.cbFormaPagamento.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoFiltrarFormaPagamentoBuscaMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, (Funcionario)null);
        }

        /// <summary>
        /// saveForm must run before Close so that the parameter is filled while the controls still
        /// hold their values. DialogResult true marks the dialog as confirmed.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            this.saveForm();
            this.DialogResult = new bool?(true);
            this.Close();
        }

        /// <summary>
        /// Copies each control and each sel* field into the existing parameter object.
        /// RangeNumeroNota and DateRange are updated through their properties instead of being
        /// replaced, so any other holder of those objects sees the change.
        /// </summary>
        private void saveForm()
        {
            this.ordemServicoParameter.ClienteIde = this.selCliente.Ide;
            this.ordemServicoParameter.Serie = this.txtSerie.getStringValue();
            this.ordemServicoParameter.RangeNumeroNota.StartInt = this.txtNotaInicial.getIntValue();
            this.ordemServicoParameter.RangeNumeroNota.EndInt = this.txtNotaFinal.getIntValue();
            this.ordemServicoParameter.Sequencia = this.txtSequencia.getIntValue();
            this.ordemServicoParameter.DateRange.StartDate = this.txtSearch_DataIN.getDateTimeValue();
            this.ordemServicoParameter.DateRange.EndDate = this.txtSearch_DataFN.getDateTimeValue();
            this.ordemServicoParameter.OperacaoCodigo = this.selOperacao.Codigo;
            // The combo values are cast straight to the enums: Efetivação's 0 to 2 are
            // TIPO_BUSCA_MOVIMENTO's, Situação's SITUACAO_MOVIMENTO's TODOS, NONE (Ativos, which
            // listAll reads as not cancelled) and CANCELADO.
            this.ordemServicoParameter.TipoBuscaMovimento = (Entity.Movimento.TIPO_BUSCA_MOVIMENTO)this.cbEfetivacao.getIntValue(false);
            this.ordemServicoParameter.MovimentoIde = this.txtIde.getGuidValue();
            // The situation combo holds OS_Situacao objects, so its selection is reduced to their
            // Ide values. No selection gives an empty list.
            this.ordemServicoParameter.SituacaoOSIde = this.cbSituacaoOS.SelectedItems.Cast<OS_Situacao>().Select<OS_Situacao, Guid>((Func<OS_Situacao, Guid>)(i => i.Ide)).ToList<Guid>();
            this.ordemServicoParameter.NumOS = this.txtNumOS.getIntValue();
            this.ordemServicoParameter.Prioridade = this.cbxPrioridade.getIntValue(false);
            this.ordemServicoParameter.TipoData = (Util.Enumerators.TipoData)this.cbTipoData.getIntValue(false);
            this.ordemServicoParameter.UsuarioAberturaOSIde = this.selUsuarioAbertura.Ide;
            this.ordemServicoParameter.VendedorIde = this.selVendedor.Ide;
            // The blank OS_Tipo at the head of tiposOS stores its own default Ide when no real
            // type is chosen.
            this.ordemServicoParameter.TipoOSIde = this.cbxTipoOS.toObj<OS_Tipo>().Ide;
            this.ordemServicoParameter.TecnicoOSIde = this.selTecnico.Ide;
            // Stores the selected Cidades object itself, not a copy or a key.
            this.ordemServicoParameter.Cidades = this.selCidade;
            this.ordemServicoParameter.SituacaoMovimento = (Entity.Movimento.SITUACAO_MOVIMENTO)this.cbSituacao.getIntValue(false);
            this.ordemServicoParameter.SituacaoNota = (Entity.Movimento_NFe.SITUACAO_BUSCA_VENDA)this.cbSituacaoNota.getIntValue(false);
            this.ordemServicoParameter.Campo1 = this.txtCampo1.getStringValue();
            this.ordemServicoParameter.Campo2 = this.txtCampo2.getStringValue();
            this.ordemServicoParameter.Campo3 = this.txtCampo3.getStringValue();
            this.ordemServicoParameter.Campo4 = this.txtCampo4.getStringValue();
            this.ordemServicoParameter.Campo5 = this.txtCampo5.getStringValue();
            this.ordemServicoParameter.Campo6 = this.txtCampo6.getStringValue();
            this.ordemServicoParameter.Campo7 = this.txtCampo7.getStringValue();
            this.ordemServicoParameter.Campo8 = this.txtCampo8.getStringValue();
            this.ordemServicoParameter.Campo9 = this.txtCampo9.getStringValue();
            this.ordemServicoParameter.Campo10 = this.txtCampo10.getStringValue();
            this.ordemServicoParameter.Complemento = this.txtComplemento.getStringValue();
            this.ordemServicoParameter.Pedido = this.txtPedido.getStringValue();
            this.ordemServicoParameter.ListFormaPagamentoIde = this.cbFormaPagamento.getSelectedGuidValues(CommonEnumerators.ReturnAllSelectEnumerator.RETURN_ALL);
        }

        /// <summary>
        /// Only the form is reset; the parameter keeps its values until Confirmar is pressed.
        /// </summary>
        private void btnLimpar_Click(object sender, RoutedEventArgs e) => this.clearForm();

        /// <summary>
        /// Closes without calling saveForm, so the parameter stays as it was when the window
        /// opened.
        /// </summary>
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();

        /// <summary>
        /// Empty, so disposing this window releases nothing beyond what WPF itself does.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Shows the client code in the box and its name in the label. A Codigo of zero means no
        /// client, so the box is blanked, while the label still takes the record's Nome.
        /// </summary>
        private void fillCliente()
        {
            this.txtCliente.Text = this.selCliente.Codigo.ToString();
            this.lblCliente__Nome.Label = (object)this.selCliente.Nome;
            if (this.selCliente.Codigo.isZero())
                this.txtCliente.Text = string.Empty;
        }

        /// <summary>
        /// Opens the client search dialog pre-filtered with the typed text. Whatever selectedObject
        /// holds after the dialog closes becomes the selection and is redrawn.
        /// </summary>
        private void callSearchCliente(string start_filtro)
        {
            using (Cliente_SearchUI clienteSearchUi = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, (Saida_Config)null, true))
            {
                clienteSearchUi.ShowDialog();
                this.selCliente = clienteSearchUi.selectedObject;
                this.fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the Down arrow opens the search; every other key is left to the text box.
            if (!e.Key.Equals((object)Key.Down))
                return;
            this.callSearchCliente(this.txtCliente.Text);
        }

        /// <summary>
        /// Resolves a typed client code when the box loses focus. For example, typing "123" loads
        /// the client with code 123, while "12a" fails long.TryParse and clears the selection. The
        /// box is then rewritten from the loaded record, not from the text as typed.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtCliente.DisplayText.isNotEmpty())
            {
                long result;
                if (long.TryParse(this.txtCliente.Text, out result))
                    this.selCliente = BLL.Cli_ForBLL.get(this.txtCliente.getLongValue());
                else
                    this.selCliente = new Cli_For();
            }
            else
                this.selCliente = new Cli_For();
            this.fillCliente();
        }

        /// <summary>
        /// Opens the client form with true and adopts the record it leaves in selectedObject as the
        /// selected client.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClienteUI clienteUi = new ClienteUI(true))
                {
                    clienteUi.ShowDialog();
                    this.selCliente = clienteUi.selectedObject;
                    this.fillCliente();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // ExceptionFP messages go to the status bar, while any other exception is shown in
                // a message box. The same split is used by the other handlers below.
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e) => this.callSearchCliente(this.txtCliente.Text);

        /// <summary>
        /// Resolves a typed operation code. FuncionarioBLL.validOperacao is checked for the
        /// logged-in user before the operation is loaded with the SAIDA entry/exit type.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.txtOperacao.DisplayText.isNotEmpty())
                {
                    int result;
                    if (int.TryParse(this.txtOperacao.Text, out result))
                    {
                        // If this check throws, the load below is skipped and the catch blocks
                        // clear the selection, so a refused code never stays selected.
                        BLL.FuncionarioBLL.validOperacao(Login.get.User, this.txtOperacao.getIntValue());
                        this.selOperacao = BLL.OperacaoBLL.get(this.txtOperacao.getIntValue(), OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA, "");
                    }
                    else
                        this.selOperacao = new Operacao();
                }
                else
                    this.selOperacao = new Operacao();
                this.fillOperacao();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // Both catch blocks reset the operation and redraw it before reporting, so the box
                // never shows a code that failed.
                this.selOperacao = new Operacao();
                this.fillOperacao();
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                this.selOperacao = new Operacao();
                this.fillOperacao();
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same display rule as fillCliente: a Codigo of zero leaves the code box empty, while the
        /// label shows the record's Nome.
        /// </summary>
        private void fillOperacao()
        {
            this.txtOperacao.Text = this.selOperacao.Codigo.ToString();
            this.lblOperacao__Nome.Label = (object)this.selOperacao.Nome;
            if (this.selOperacao.Codigo != 0)
                return;
            this.txtOperacao.Text = string.Empty;
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals((object)Key.Down))
                return;
            this.callSearchOperacao(this.txtOperacao.Text);
        }

        /// <summary>
        /// The operation search is limited to SAIDA, whose enum value is cast to char and passed as
        /// a one-character string. The record in selectedObject after the dialog closes becomes the
        /// selection.
        /// </summary>
        private void callSearchOperacao(string start_filtro)
        {
            using (OperacaoSearchUI operacaoSearchUi = new OperacaoSearchUI(start_filtro, ((char)OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA).ToString(), "", false, null, false))
            {
                operacaoSearchUi.ShowDialog();
                this.selOperacao = operacaoSearchUi.selectedObject;
                this.fillOperacao();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e) => this.callSearchOperacao(this.txtOperacao.Text);

        /// <summary>
        /// Shared lost-focus logic for the three employee filters. The text of the matching box is
        /// read; empty or non-numeric text clears the selection, and a number loads the employee by
        /// code.
        /// </summary>
        private void verificaFuncionario(FuncionarioEnumerators.TipoSearchFuncionario tipoFunc)
        {
            try
            {
                // A tipoFunc outside the three handled cases leaves this empty, and the reset and
                // fill below then do nothing for it.
                string str = string.Empty;
                switch (tipoFunc)
                {
                    case FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA:
                        str = this.txtUsuarioAbertura.Text;
                        break;
                    case FuncionarioEnumerators.TipoSearchFuncionario.TECNICO:
                        str = this.txtTecnico.Text;
                        break;
                    case FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR:
                        str = this.txtVendedor.Text;
                        break;
                }
                if (str.isNotEmpty())
                {
                    int result;
                    if (int.TryParse(str, out result))
                    {
                        switch (tipoFunc)
                        {
                            case FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA:
                                this.selUsuarioAbertura = BLL.FuncionarioBLL.get(this.txtUsuarioAbertura.getIntValue());
                                break;
                            case FuncionarioEnumerators.TipoSearchFuncionario.TECNICO:
                                this.selTecnico = BLL.FuncionarioBLL.get(this.txtTecnico.getIntValue());
                                break;
                            case FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR:
                                this.selVendedor = BLL.FuncionarioBLL.get(this.txtVendedor.getIntValue());
                                break;
                        }
                        // Picks the field just loaded; anything other than USUARIO_ABERTURA or
                        // TECNICO falls to selVendedor.
                        Funcionario informado = tipoFunc == FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA ? this.selUsuarioAbertura : (tipoFunc == FuncionarioEnumerators.TipoSearchFuncionario.TECNICO ? this.selTecnico : this.selVendedor);
                        // Inactive employees are refused. For example, typing the code of an
                        // inactive technician resets selTecnico, empties its box, and the local
                        // catch below puts the inactive-employee message in the status bar.
                        if (informado != null && informado.Inativo)
                        {
                            this.resetarFuncionario(tipoFunc);
                            this.fillFuncionario(tipoFunc);
                            throw new Util.Exceptions.ExceptionFP("Funcionário informado está inativo");
                        }
                    }
                    else
                        this.resetarFuncionario(tipoFunc);
                }
                else
                    this.resetarFuncionario(tipoFunc);
                this.fillFuncionario(tipoFunc);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // Redraws again after an ExceptionFP so the boxes match the selections. Other
                // exceptions only show a message box and do not redraw.
                this.fillFuncionario(tipoFunc);
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Replaces the selection for the given employee filter with a blank Funcionario, which
        /// fillFuncionario shows as an empty code box.
        /// </summary>
        private void resetarFuncionario(FuncionarioEnumerators.TipoSearchFuncionario tipoFunc)
        {
            switch (tipoFunc)
            {
                case FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA:
                    this.selUsuarioAbertura = new Funcionario();
                    break;
                case FuncionarioEnumerators.TipoSearchFuncionario.TECNICO:
                    this.selTecnico = new Funcionario();
                    break;
                case FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR:
                    this.selVendedor = new Funcionario();
                    break;
            }
        }

        /// <summary>
        /// Writes the code and name of the selected employee into that filter's box and label. As
        /// with the other lookups, Codigo zero blanks the code box.
        /// </summary>
        private void fillFuncionario(FuncionarioEnumerators.TipoSearchFuncionario tipoFunc)
        {
            switch (tipoFunc)
            {
                case FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA:
                    this.txtUsuarioAbertura.Text = this.selUsuarioAbertura.Codigo.ToString();
                    this.lblUsuarioAbertura.Label = (object)this.selUsuarioAbertura.Nome;
                    if (this.selUsuarioAbertura.Codigo != 0)
                        break;
                    this.txtUsuarioAbertura.Text = string.Empty;
                    break;
                case FuncionarioEnumerators.TipoSearchFuncionario.TECNICO:
                    this.txtTecnico.Text = this.selTecnico.Codigo.ToString();
                    this.lblTecnico__Nome.Label = (object)this.selTecnico.Nome;
                    if (this.selTecnico.Codigo != 0)
                        break;
                    this.txtTecnico.Text = string.Empty;
                    break;
                case FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR:
                    this.txtVendedor.Text = this.selVendedor.Codigo.ToString();
                    this.lblVendedor__Nome.Label = (object)this.selVendedor.Nome;
                    if (this.selVendedor.Codigo != 0)
                        break;
                    this.txtVendedor.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Opens the employee search window, pre-filtered with the typed text, and stores the
        /// returned record in the field that tipoFunc names. Any exception is rethrown unchanged,
        /// so each caller's own try blocks decide whether it goes to the status bar or a message
        /// box.
        /// </summary>
        private void callSearchFuncionario(string start_filtro, FuncionarioEnumerators.TipoSearchFuncionario tipoFunc)
        {
            try
            {
                using (FuncionarioUI_Search funcionarioUiSearch = new FuncionarioUI_Search(start_filtro, new bool?(true), FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO, false, false, false, false, false))
                {
                    funcionarioUiSearch.ShowDialog();
                    switch (tipoFunc)
                    {
                        case FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA:
                            this.selUsuarioAbertura = funcionarioUiSearch.selectedObject;
                            break;
                        case FuncionarioEnumerators.TipoSearchFuncionario.TECNICO:
                            this.selTecnico = funcionarioUiSearch.selectedObject;
                            break;
                        case FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR:
                            this.selVendedor = funcionarioUiSearch.selectedObject;
                            break;
                    }
                    this.fillFuncionario(tipoFunc);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Handlers for the Down key, and for the search buttons below, wrap callSearchFuncionario
        /// because it rethrows its errors.
        /// </summary>
        private void txtTecnico_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!e.Key.Equals((object)Key.Down))
                    return;
                this.callSearchFuncionario(this.txtTecnico.Text, FuncionarioEnumerators.TipoSearchFuncionario.TECNICO);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtUsuarioAbertura_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!e.Key.Equals((object)Key.Down))
                    return;
                this.callSearchFuncionario(this.txtUsuarioAbertura.Text, FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Lost focus on each employee box goes through verificaFuncionario, which also refuses
        /// inactive employees.
        /// </summary>
        private void txtTecnico_LostFocus(object sender, RoutedEventArgs e) => this.verificaFuncionario(FuncionarioEnumerators.TipoSearchFuncionario.TECNICO);

        private void txtUsuarioAbertura_LostFocus(object sender, RoutedEventArgs e) => this.verificaFuncionario(FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA);

        private void searchTecnico_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callSearchFuncionario(this.txtTecnico.Text, FuncionarioEnumerators.TipoSearchFuncionario.TECNICO);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchUsuarioAbertura_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callSearchFuncionario(this.txtUsuarioAbertura.Text, FuncionarioEnumerators.TipoSearchFuncionario.USUARIO_ABERTURA);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtCidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals((object)Key.Down))
                return;
            this.callSearchCidade(this.txtCidade.Text);
        }

        /// <summary>
        /// Opens the city search pre-filtered with the typed text and takes its selObj as the
        /// selected city.
        /// </summary>
        private void callSearchCidade(string start_filtro)
        {
            using (CidadesSearch cidadesSearch = new CidadesSearch(start_filtro))
            {
                cidadesSearch.ShowDialog();
                this.selCidade = cidadesSearch.selObj;
                this.fillCidade();
            }
        }

        /// <summary>
        /// Only a positive Id is shown as a code, so a blank Cidades gives an empty box. The city
        /// name and UF labels always come from the selected object.
        /// </summary>
        private void fillCidade()
        {
            this.txtCidade.Text = this.selCidade.Id > 0 ? this.selCidade.Id.ToString() : string.Empty;
            this.lblCidade__Nome.Label = (object)this.selCidade.Cidade;
            this.lblUF__Nome.Label = (object)this.selCidade.UF;
        }

        /// <summary>
        /// Any text that parses as int loads that city by Id; empty or non-numeric text resets to a
        /// blank Cidades. Both branches redraw the box and labels.
        /// </summary>
        private void txtCidade_LostFocus(object sender, RoutedEventArgs e)
        {
            int result;
            if (int.TryParse(this.txtCidade.Text, out result))
            {
                this.selCidade = BLL.CidadesBLL.get(int.Parse(this.txtCidade.Text));
                this.fillCidade();
            }
            else
            {
                this.selCidade = new Cidades();
                this.fillCidade();
            }
        }

        private void searchCidade_Click(object sender, RoutedEventArgs e) => this.callSearchCidade(this.txtCidade.Text);

        /// <summary>
        /// Fills every lookup list the form needs. tiposOS and situacaoOS are filled here and later
        /// used by the constructor to map stored Ides back to combo items.
        /// </summary>
        private void fillCombosOS()
        {
            this.fillComboTipoOS();
            this.fillComboSituacaoOS();
            this.cbxPrioridade.fillFrom_PRIORIDADE(true);
            this.cbTipoData.fillFrom_TIPO_DATA_COMPLETO();
            this.cbSituacaoNota.fillFrom_SITUACAO_BUSCA_VENDA();
            // Only active payment methods are offered, shown by Descricao and keyed by Ide, which
            // is the value getSelectedGuidValues returns in saveForm.
            this.cbFormaPagamento.listToComboBoxEditItem<Entity.FormaPagamento>(BLL.FormaPagamentoBLL.listAllOnlyAtivo(false), "Descricao", "Ide");
        }

        /// <summary>
        /// A new blank OS_Tipo is put at index 0 ahead of the listed types. That blank entry is the
        /// one that clearForm selects with SelectedIndex 0.
        /// </summary>
        private void fillComboTipoOS()
        {
            this.tiposOS = new List<OS_Tipo>();
            this.tiposOS.Add(new OS_Tipo());
            this.tiposOS.AddRange((IEnumerable<OS_Tipo>)BLL.OS_TipoBLL.list(""));
            this.cbxTipoOS.ItemsSource = (object)this.tiposOS;
        }

        /// <summary>
        /// Only active situations are listed and no blank entry is added, because this combo is
        /// multi-select and an empty selection already means no filter.
        /// </summary>
        private void fillComboSituacaoOS()
        {
            this.situacaoOS = new List<OS_Situacao>();
            this.situacaoOS.AddRange((IEnumerable<OS_Situacao>)BLL.OS_SituacaoBLL.listOnlyAtivos());
            this.cbSituacaoOS.ItemsSource = (object)this.situacaoOS;
        }

        /// <summary>
        /// Vendedor mirrors the technician handlers: Down opens the employee search, and errors are
        /// split between the status bar and a message box.
        /// </summary>
        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!e.Key.Equals((object)Key.Down))
                    return;
                this.callSearchFuncionario(this.txtVendedor.Text, FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callSearchFuncionario(this.txtVendedor.Text, FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = (object)ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                int num = (int)MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e) => this.verificaFuncionario(FuncionarioEnumerators.TipoSearchFuncionario.VENDEDOR);

        /// <summary>
        /// A custom field shows only when its configuration has a CampoNome. When it does, the
        /// layout item and the whole custom-field tab become visible and the text box takes the
        /// configured label, mask, mask type and placeholder. Mask and DisplayFormatString get the
        /// same string.
        /// </summary>
        private void customizeControlePersonalizadoOS(DevExpress.Xpf.LayoutControl.LayoutItem lly, TextEdit txt, Entity.CampoConfigOs configOs)
        {
            if (!configOs.CampoNome.isNotEmpty())
                return;
            lly.Visibility = this.tiPersonalizado.Visibility = Visibility.Visible;
            lly.Label = (object)configOs.CampoNome;
            txt.Mask = txt.DisplayFormatString = configOs.getMask();
            txt.MaskType = configOs.getMaskType();
            txt.MaskPlaceHolder = configOs.getPlaceHolder();
        }

        private void fillCampoPersonalizado()
        {
            // Everything is collapsed first, so a field whose name has since been cleared in
            // configuration stays hidden. The tab is shown again only if at least one field is
            // configured.
            this.tiPersonalizado.Visibility = this.llyCampo1.Visibility = this.llyCampo2.Visibility = this.llyCampo3.Visibility = this.llyCampo4.Visibility = this.llyCampo5.Visibility = this.llyCampo6.Visibility = this.llyCampo7.Visibility = this.llyCampo8.Visibility = this.llyCampo9.Visibility = this.llyCampo10.Visibility = Visibility.Collapsed;
            // The configuration is read again on every fillForm, so reopening or clearing the form
            // reflects the latest settings.
            this.osConfig = BLL.Configs.DadosOSConfigBLL.get();
            this.customizeControlePersonalizadoOS(this.llyCampo1, this.txtCampo1, this.osConfig.Campo1);
            this.customizeControlePersonalizadoOS(this.llyCampo2, this.txtCampo2, this.osConfig.Campo2);
            this.customizeControlePersonalizadoOS(this.llyCampo3, this.txtCampo3, this.osConfig.Campo3);
            this.customizeControlePersonalizadoOS(this.llyCampo4, this.txtCampo4, this.osConfig.Campo4);
            this.customizeControlePersonalizadoOS(this.llyCampo5, this.txtCampo5, this.osConfig.Campo5);
            this.customizeControlePersonalizadoOS(this.llyCampo6, this.txtCampo6, this.osConfig.Campo6);
            this.customizeControlePersonalizadoOS(this.llyCampo7, this.txtCampo7, this.osConfig.Campo7);
            this.customizeControlePersonalizadoOS(this.llyCampo8, this.txtCampo8, this.osConfig.Campo8);
            this.customizeControlePersonalizadoOS(this.llyCampo9, this.txtCampo9, this.osConfig.Campo9);
            this.customizeControlePersonalizadoOS(this.llyCampo10, this.txtCampo10, this.osConfig.Campo10);
        }

        /// <summary>
        /// Changing the date type re-masks both range boxes through the changeMaskDate helper,
        /// which receives the two date boxes and false.
        /// </summary>
        private void CbTipoData_SelectedIndexChanged(object sender, RoutedEventArgs e) => ((ComboBoxEdit)sender).changeMaskDate(this.txtSearch_DataIN, this.txtSearch_DataFN, false);

        /// <summary>
        /// A parameterless void delegate, so the SelectAll method group can be passed as a Delegate
        /// to Dispatcher.BeginInvoke in the focus handler.
        /// </summary>
        private delegate void SimpleDelegate();
    }
}

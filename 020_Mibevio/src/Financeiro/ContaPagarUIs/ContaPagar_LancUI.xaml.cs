/*
 * Runs a WPF window for entering and editing a single payable account (Financeiro_Conta) by hand,
 * including its fiscal document (DFE) data and GNRE details. selObj holds the account being
 * edited: the fill methods copy it into the editors, and saveConta copies the editors back into
 * it, stores it through Financeiro_ContaBLL and redisplays it. The lookup fields for branch,
 * supplier, account plan, cost centre and CFOP share one pattern. The Down arrow or a button opens
 * a search dialog, losing focus resolves the typed code, and a fill method shows the code and
 * name. Ribbon buttons and function keys drive save, clear, reversal, printing and maintenance,
 * and most handlers report errors in the status bar bStatus.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using DevExpress.XtraReports.UI;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.CRM;
using MibeVio.Estoque;
using MibeVio.Financeiro.CentroCustoUIs;
using Entity;
using Entity.Enumerators;
using Util;
using Util.Extensions;
using Util.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Financeiro.ContaPagarUIs {
    /// <summary>
    /// Interaction logic for ContaPagar_LancUI.xaml
    /// </summary>
    public partial class ContaPagar_LancUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable {
        /// <summary>
        /// The account being edited; every fill method reads it and saveConta writes into it.
        /// clearForm replaces it with a new empty Financeiro_Conta, and after a save reload or a
        /// reversal it is reassigned from the BLL result, so a reference taken earlier may not be
        /// the object the window now shows.
        /// </summary>
        public Financeiro_Conta selObj;
        /// <summary>
        /// CFOP shown in the DFE section, kept apart from selObj. It is taken from selObj.Cfop in
        /// the constructor, replaced by the CFOP lookups and drawn by fillCfop.
        /// </summary>
        private Cfop selCfop = new Cfop();
        /// <summary>
        /// Set only by the constructor. When true, Valor stays editable in any situation,
        /// Valor_Quitado mirrors Valor, the Novo button is hidden and a successful save sets
        /// DialogResult to true.
        /// </summary>
        private bool herdaCCMov = false;
        /// <summary>
        /// Raised by trocaFocoVendedorClienteLocalizadoEmBridge just before it moves focus away
        /// from txtCliente, so that the LostFocus which follows is ignored once;
        /// txtCliente_LostFocus lowers it again.
        /// </summary>
        private bool skipLostFocusCliente = false;

        public void Dispose() {
        }

        /// <summary>
        /// initializeWindow runs outside the try, so an exception from its user or permission
        /// checks leaves the constructor and no window is returned; later errors only appear in
        /// bStatus. The month combo is filled before fillForm because fillForm selects the GNRE
        /// month from it. A null finc fails at selObj.Cfop and is reported in the status bar.
        /// </summary>
        public ContaPagar_LancUI(Financeiro_Conta finc, bool herdaCCMov = false) {
            initializeWindow();
            try {
                selObj = finc;
                selCfop = selObj.Cfop;
                this.herdaCCMov = herdaCCMov;
                cbMesReferenciaGnre.fillByEnum<Util.Enumerators.MesEnumerator>(false, false);
                fillForm();
                bStatus.Content = string.Empty;

                // The handler is registered on the TextEdit class, so it applies to every TextEdit
                // in the process, not just this window. It is added only the first time this
                // constructor runs.
                if (!selectAllRegistrado) {
                    selectAllRegistrado = true;
                    EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) => {
                        var textBox = (TextEdit)s;
                        ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(textBox.SelectAll));
                    }));
                }
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Parameterless delegate used to hand TextEdit.SelectAll to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so one flag is shared by every instance of this window in the process.
        /// </summary>
        private static bool selectAllRegistrado;

        /// <summary>
        /// App.valCurrentUserActive is called before InitializeComponent, and the Conta_Pagar
        /// permission check and the access log come after it. If valPermissao throws, the log call
        /// is skipped and the exception leaves the constructor. clearForm must come last because it
        /// writes to the controls that InitializeComponent creates.
        /// </summary>
        private void initializeWindow() {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.MIBEVIO);
            InitializeComponent();
            cbModalidadeFrete.fillByEnum<Financeiro_Conta.MODALIDADE_FRETE>();
            PermissionValidatorBLL.valPermissao(Tela.Conta_Pagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Conta_Pagar.logAcessou(), Tela.Conta_Pagar, false);
            clearForm();
        }

        /// <summary>
        /// Resets the window to a blank new account. cbSituacao goes to index 0 before
        /// fillCalculeTotal and fillSituacao run, because both of them read its value. selObj is
        /// replaced with an empty account before the fill methods, so they show empty codes and
        /// names. The reversal, printing and operational groups are hidden, and fillForm shows them
        /// again according to the loaded account's state.
        /// </summary>
        private void clearForm() {
            bStatus.Content = string.Empty;
            selCfop = new Cfop();
            txtDescricao.EditValue = string.Empty;
            txtEmissao.EditValue = null;
            txtVencimento.EditValue = null;
            txtCompetencia.EditValue = string.Empty;
            txtFatura.EditValue = string.Empty;
            txtSequencia.EditValue = string.Empty;
            txtControle.EditValue = string.Empty;
            txtDesconto.EditValue = 0.00M;
            txtJuros.EditValue = 0.00M;
            txtMulta.EditValue = 0.00M;
            txtValor.EditValue = 0.00M;
            txtValor_Final.EditValue = 0.00M;
            txtValor_Quitado.EditValue = 0.00M;
            cbSituacao.SelectedIndex = 0;
            chkConfirmacaoEntregue.IsChecked = false;
            txtNotaEntrada.EditValue = string.Empty;
            // DFE
            txtModeloDfe.EditValue = string.Empty;
            txtSerieDfe.EditValue = string.Empty;
            txtSubserieDfe.EditValue = string.Empty;
            txtChaveDfe.EditValue = string.Empty;
            txtCFOPDfe.EditValue = string.Empty;
            dxliCFOP__Nome.Label = string.Empty;
            txtEmissaoDfe.EditValue = string.Empty;
            txtDataEntradaDfe.EditValue = string.Empty;
            cbModalidadeFrete.selectIndexFromIntValue(0);
            txtCstIcms.EditValue = string.Empty;
            txtBcIcmsStDfe.EditValue = 0.00m;
            txtValorIcmsStDfe.EditValue = 0.00m;
            txtBcIcmsDfe.EditValue = 0.00m;
            txtValorIcmsDfe.EditValue = 0.00m;
            txtIcmsPercDfe.EditValue = 0.00m;
            txtValorOutrosDfe.EditValue = 0.00m;
            txtValorDescontoDfe.EditValue = 0.00m;
            txtValorFreteDfe.EditValue = 0.00m;
            txtValorSeguroDfe.EditValue = 0.00m;
            txtValorTotalDfe.EditValue = 0.00m;
            txtValorIsencaoDfe.EditValue = 0.00m;

            // Chained assignment: each of the five GNRE text editors receives string.Empty.
            txtBancoGnre.EditValue = txtAgenciaGnre.EditValue = txtNumeroGnre.EditValue = txtNumeroConvenioGnre.EditValue = txtAnoReferenciaGnre.EditValue = string.Empty;
            txtArrecadacao.Clear();
            cbMesReferenciaGnre.Clear();

            selObj = new Financeiro_Conta();
            fillFilial();
            fillCliente();
            fillPlano();
            fillCentroCusto();
            fillCalculeTotal();
            fillSituacao();
            // true makes Valor editable for a new account; with herdaCCMov it is editable anyway.
            setEnableValoresFields(true);
            btnEstornar.IsVisible = false;
            btnImprimirEstorno.IsVisible = false;
            // The Estorno group is visible only if one of its two buttons is; both were just
            // hidden, so the group is hidden too.
            ribbonEstorno.IsVisible = btnEstornar.IsVisible || btnImprimirEstorno.IsVisible;
            ribbonImpressao.IsVisible = false;
            ribbonOperacional.IsVisible = false;
        }

        /// <summary>
        /// Shared by Salvar (close = true) and Salvar e Continuar (close = false). Any exception
        /// from saveConta leaves the window open with the message in bStatus, because Close comes
        /// after it. After a successful save of an account that is still open, selObj is reloaded
        /// through Financeiro_ContaBLL.get and the Operacional group is shown.
        /// </summary>
        private void saveForm(bool close){
            bStatus.Content = string.Empty;
            try {
                saveConta();
                //Simula a inicialização da tela enquanto ela está aberta, dessa forma, o debito ganha uma resposta na Consistencia.
                txtVencimento.EditValue = selObj.Vencimento;
                bStatus.Content = "Gravado com sucesso!";
                // The reload happens only when the account has an Ide and is still open; a settled
                // account keeps the object that saveConta left in selObj.
                if (selObj.Ide.isNotEmpty() && selObj.isAberta()) {
                    selObj = Financeiro_ContaBLL.get(selObj.Ide, true);
                    ribbonOperacional.IsVisible = true;
                }
                // In WPF, setting DialogResult closes a window opened with ShowDialog, so with
                // herdaCCMov the window closes after saving even when close is false.
                if (herdaCCMov) base.DialogResult = true;
                if (close) base.Close();
            }
            catch (Exception ex){
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Copies every editor into selObj, stores it through
        /// Financeiro_ContaBLL.saveContaPagarCheckAlteracaoTransaction and redraws it through
        /// fillForm. fillCalculeTotal runs first so that txtValor_Final reflects the current Valor,
        /// Desconto, Juros and Multa before it is copied. callManutencao also calls this method, so
        /// the maintenance screen receives the account as it is currently typed.
        /// </summary>
        private void saveConta() {
            fillCalculeTotal();
            selObj.Descricao = txtDescricao.DisplayText;
            selObj.Emissao = txtEmissao.getDateTimeValue();
            // A blank due date (the default DateTime) is stored unchanged. Any other date is
            // replaced by what FeriadoBLL.proximoDiaUtil returns for it, so the stored Vencimento
            // can differ from the typed one.
            selObj.Vencimento = txtVencimento.getDateTimeValue().isDefaultDate()? txtVencimento.getDateTimeValue() : FeriadoBLL.proximoDiaUtil(txtVencimento.getDateTimeValue());
            selObj.DataCompetencia = txtCompetencia.getDateTimeValue();
            selObj.Fatura = txtFatura.DisplayText;
            selObj.Sequencia = txtSequencia.getIntValue();
            selObj.NotaEntrada = txtNotaEntrada.getIntValue();
            selObj.Valor = txtValor.getDecimalValue();
            // Valor and ValorLiquido both come from txtValor; discount, interest and fine are kept
            // separately in Desconto, Juros and Multa.
            selObj.ValorLiquido = txtValor.getDecimalValue();
            selObj.Desconto = txtDesconto.getDecimalValue();
            selObj.Juros = txtJuros.getDecimalValue();
            selObj.Multa = txtMulta.getDecimalValue();
            selObj.Valor_Final = txtValor_Final.getDecimalValue();
            // Situacao is read from cbSituacao, which fillForm disables for stored accounts, so an
            // existing account keeps the situation it was loaded with.
            selObj.Situacao = cbSituacao.getStringValue();
            selObj.Controle = txtControle.getIntValue();
            selObj.Quitacao = txtPagamento.getDateTimeValue();
            selObj.ConfirmacaoEntregue = chkConfirmacaoEntregue.IsChecked.toBool();
            // DFE
            selObj.ModeloDfe = txtModeloDfe.getIntValue();
            selObj.SerieDfe = txtSerieDfe.DisplayText;
            selObj.SubserieDfe = txtSubserieDfe.DisplayText;
            selObj.ChaveDfe = txtChaveDfe.DisplayText;
            selObj.CfopDfe = txtCFOPDfe.getIntValue();
            // Only the date part of the DFE issue date is kept, while the entry date keeps its
            // time.
            selObj.EmissaoDfe = txtEmissaoDfe.getDateTimeValue().Date;
            selObj.DataHoraEntradaDfe = txtDataEntradaDfe.getDateTimeValue();
            selObj.ModalidadeFreteDfe = cbModalidadeFrete.getIntValue(false);
            selObj.CstIcmsDfe = txtCstIcms.getIntValue();
            selObj.BcIcmsStDfe = txtBcIcmsStDfe.getDecimalValue();
            selObj.ValorIcmsStDfe = txtValorIcmsStDfe.getDecimalValue();
            selObj.BcIcmsDfe = txtBcIcmsDfe.getDecimalValue();
            selObj.ValorIcmsDfe = txtValorIcmsDfe.getDecimalValue();
            selObj.IcmsPercDfe = txtIcmsPercDfe.getDecimalValue();
            selObj.ValorOutrosDfe = txtValorOutrosDfe.getDecimalValue();
            selObj.ValorDescontoDfe = txtValorDescontoDfe.getDecimalValue();
            selObj.ValorFreteDfe = txtValorFreteDfe.getDecimalValue();
            selObj.ValorSeguroDfe = txtValorSeguroDfe.getDecimalValue();
            selObj.ValorTotalDfe = txtValorTotalDfe.getDecimalValue();
            selObj.ValorIsencaoDfe = txtValorIsencaoDfe.getDecimalValue(); ;
            // FINAL DFE

            selObj.Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription();
            selObj.Tipo = Financeiro_Conta.TIPO.CORRENTE.toStringDescription();
            selObj.Tipo_Conta = Financeiro_Conta.TIPO_CONTA.MANUAL.toStringDescription();
            // The GNRE data is rebuilt from the editors on every save, replacing any previous Gnre
            // object on selObj.
            selObj.Gnre = new Entity.Models.View.FinanceiroContaViewModels.GnreViewModel {
                DataArrecadacao = txtArrecadacao.getDateTimeValue(),
                Banco = txtBancoGnre.getStringValue(),
                Agencia = txtAgenciaGnre.getStringValue(),
                NumeroGnre = txtNumeroGnre.getStringValue(),
                MesReferencia = cbMesReferenciaGnre.getIntValue(true),
                AnoReferencia = txtAnoReferenciaGnre.getIntValue(),
                NumeroConvenio = txtNumeroConvenioGnre.getStringValue()
            };

            // The save and the redraw share one line; fillForm runs only if the save call returns
            // without throwing.
            Financeiro_ContaBLL.saveContaPagarCheckAlteracaoTransaction(selObj); fillForm();
        }

        /// <summary>
        /// Copies selObj into the editors and decides which buttons and groups are visible. It does
        /// nothing when selObj has no Ide, so an unsaved account keeps what clearForm put on
        /// screen. Besides the values, it sets whether Pagamento, Situação and Valor are enabled,
        /// shows the reversal and printing buttons by the account's state, and fills the GNRE
        /// fields from the JSON in selObj.DadosGnre rather than from selObj.Gnre.
        /// </summary>
        private void fillForm() {
            if (selObj.Ide.isNotEmpty()) {
                fillFilial();
                fillCliente();
                fillPlano();
                fillCentroCusto();
                txtDescricao.EditValue = selObj.Descricao;
                txtEmissao.EditValue = selObj.Emissao;
                txtVencimento.EditValue = selObj.Vencimento;
                // A default DataCompetencia is not written, so the editor is left as it is rather
                // than showing DateTime's default value.
                if(!selObj.DataCompetencia.isDefaultDate())
                    txtCompetencia.EditValue = selObj.DataCompetencia;
                txtFatura.EditValue = selObj.Fatura;
                // Zero numbers show as empty text; for example, Sequencia 0 displays blank while
                // 12 displays "12".
                txtSequencia.EditValue = selObj.Sequencia.isZero() ? string.Empty : selObj.Sequencia.ToString();
                txtNotaEntrada.EditValue = selObj.NotaEntrada.isZero() ? string.Empty : selObj.NotaEntrada.ToString();
                txtValor.EditValue = selObj.Valor;
                txtDesconto.EditValue = selObj.Desconto;
                txtJuros.EditValue = selObj.Juros;
                txtMulta.EditValue = selObj.Multa;
                txtValor_Final.EditValue = selObj.Valor_Final;
                txtValor_Quitado.EditValue = selObj.Valor_Quitado;
                // DFE
                txtModeloDfe.EditValue = selObj.ModeloDfe;
                txtSerieDfe.EditValue = selObj.SerieDfe;
                txtSubserieDfe.EditValue = selObj.SubserieDfe;
                txtChaveDfe.EditValue = selObj.ChaveDfe;
                // fillCfop draws selCfop, not selObj.Cfop; selCfop is set by the constructor and
                // by the CFOP lookups.
                fillCfop();
                cbModalidadeFrete.selectIndexFromIntValue(selObj.ModalidadeFreteDfe);
                txtCstIcms.EditValue = selObj.CstIcmsDfe;                                                      
                // Both DFE date editors are cleared first and refilled only when the stored date
                // is not the default, so an account with no DFE dates shows them blank.
                txtEmissaoDfe.Clear();
                txtDataEntradaDfe.Clear();
                if(selObj.EmissaoDfe.isNotDefaultDate())
                    txtEmissaoDfe.EditValue = selObj.EmissaoDfe;
                if (selObj.DataHoraEntradaDfe.isNotDefaultDate())
                    txtDataEntradaDfe.EditValue = selObj.DataHoraEntradaDfe;
                txtBcIcmsStDfe.EditValue = selObj.BcIcmsStDfe;
                txtValorIcmsStDfe.EditValue = selObj.ValorIcmsStDfe;
                txtBcIcmsDfe.EditValue = selObj.BcIcmsDfe;
                txtValorIcmsDfe.EditValue = selObj.ValorIcmsDfe;
                txtIcmsPercDfe.EditValue = selObj.IcmsPercDfe;
                txtValorOutrosDfe.EditValue = selObj.ValorOutrosDfe;
                txtValorDescontoDfe.EditValue = selObj.ValorDescontoDfe;
                txtValorFreteDfe.EditValue = selObj.ValorFreteDfe;
                txtValorSeguroDfe.EditValue = selObj.ValorSeguroDfe;
                txtValorTotalDfe.EditValue = selObj.ValorTotalDfe;
                txtValorIsencaoDfe.EditValue = selObj.ValorIsencaoDfe;
                // FINAL DFE

                txtPagamento.EditValue = selObj.Quitacao;
                txtPagamento.IsEnabled = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarDataPagamentoContaPagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir); ;
                // The situation combo is set from the stored value and then locked; fillSituacao
                // runs afterwards so that the Quitado and Estorno groups match it.
                cbSituacao.selectIndexFromStringValue(selObj.Situacao); cbSituacao.IsEnabled = false;
                fillSituacao();
                txtControle.EditValue = selObj.Controle.isZero() ? string.Empty : selObj.Controle.ToString();
                chkConfirmacaoEntregue.IsChecked = selObj.ConfirmacaoEntregue;
                fillFuncionario();
                // Only an ABERTA account gets an editable Valor; any other situation locks it
                // unless herdaCCMov is set.
                if (selObj.Situacao.Equals(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription())) setEnableValoresFields(true);
                else setEnableValoresFields(false);
                if (herdaCCMov) biNovo.IsVisible = false;
                // Estornar appears only for a settled or renegotiated account that is not already
                // reversed, not deleted and for which Financeiro_ContaBLL.valExists returns true.
                // Imprimir Estorno appears only once the account is reversed.
                btnEstornar.IsVisible = selObj.isQuitadoOrRenegociado() && selObj.isNotEstornado() && selObj.Status.isNotApagado() && Financeiro_ContaBLL.valExists(selObj);
                btnImprimirEstorno.IsVisible = selObj.isEstornado();
                ribbonEstorno.IsVisible = btnEstornar.IsVisible || btnImprimirEstorno.IsVisible;
                ribbonImpressao.IsVisible = selObj.isQuitado();

                txtDataEstorno.EditValue = selObj.DataEstorno;
                // The Operacional group, which holds maintenance, is offered only for a stored
                // account that is still open.
                ribbonOperacional.IsVisible = selObj.Ide.isNotEmpty() && selObj.isAberta();

                // When present, DadosGnre is deserialised with Newtonsoft.Json into a
                // GnreViewModel and copied into the GNRE editors; otherwise those editors are left
                // unchanged.
                if (selObj.DadosGnre.isNotEmpty()) {
                    var atualModel = JsonConvert.DeserializeObject<Entity.Models.View.FinanceiroContaViewModels.GnreViewModel>(selObj.DadosGnre);
                    txtBancoGnre.EditValue = atualModel.Banco;
                    txtAgenciaGnre.EditValue = atualModel.Agencia;
                    txtNumeroGnre.EditValue = atualModel.NumeroGnre;
                    txtArrecadacao.EditValue = atualModel.DataArrecadacao;
                    cbMesReferenciaGnre.selectIndexFromIntValue(atualModel.MesReferencia);
                    txtAnoReferenciaGnre.EditValue = atualModel.AnoReferencia;
                    txtNumeroConvenioGnre.EditValue = atualModel.NumeroConvenio;
                }
            }
        }

        /// <summary>
        /// Only Valor is governed here. The expression herdaCCMov ? herdaCCMov : sit keeps it
        /// enabled whenever herdaCCMov is true, and makes it follow sit otherwise.
        /// </summary>
        private void setEnableValoresFields(bool sit){
            txtValor.IsEnabled = herdaCCMov ? herdaCCMov : sit;
        }

        /// <summary>
        /// Recomputes Valor Final as Valor − Desconto + Juros + Multa and writes it to
        /// txtValor_Final; for example, 100.00 − 10.00 + 5.00 + 2.00 gives 97.00. Valor Quitado is
        /// reset to 0 only when the situation is ABERTA. In herdaCCMov mode it then takes Valor's
        /// display text, so it ends up equal to Valor even for an open account.
        /// </summary>
        private void fillCalculeTotal() {
            decimal _valor = txtValor.getDecimalValue();
            decimal _desconto = txtDesconto.getDecimalValue();
            decimal _juros = txtJuros.getDecimalValue();
            decimal _multa = txtMulta.getDecimalValue();

            decimal _total = _valor - _desconto + _juros + _multa;
            txtValor_Final.EditValue = _total;
            if (cbSituacao.getStringValue().Equals(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()))
                txtValor_Quitado.EditValue = 0; //As vezes pagas um pouco da conta. Então só travo o valor quitado ao selecionar aberta. O quitado é atualizado pelo movimento.
            if (herdaCCMov)
                txtValor_Quitado.EditValue = txtValor.DisplayText;
        }

        /// <summary>
        /// Key-up handler that recalculates the total, so Valor Final follows the typing.
        /// </summary>
        private void txtValor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillCalculeTotal();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// ABERTA clears the payment date and hides both the Quitado and Estorno groups. Any other
        /// situation shows Quitado, and shows Estorno only for a reversed account. For an unsaved
        /// account (empty Ide) the payment date and both groups are disabled. For a stored account,
        /// Pagamento depends on the NaoPermiteAlterarDataPagamentoContaPagar permission and Quitado
        /// is enabled, while Estorno's enabled state is left unchanged.
        /// </summary>
        private void fillSituacao(){
            if (cbSituacao.getStringValue().Equals(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription())){
                txtPagamento.EditValue = string.Empty;
                lgQuitado.Visibility = lgEstorno.Visibility = Visibility.Collapsed; 
            }
            else{
                lgQuitado.Visibility = Visibility.Visible;
                lgEstorno.Visibility = selObj.isEstornado() ? Visibility.Visible : Visibility.Collapsed;
            }
            
            if (selObj.Ide.isEmpty()){
                txtPagamento.IsEnabled = false;
                lgQuitado.IsEnabled = false;
                lgEstorno.IsEnabled = false;
            }
            else{
                txtPagamento.IsEnabled = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarDataPagamentoContaPagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir); ;
                lgQuitado.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shows who settled and who reversed the account; emptyIfZero turns a code of zero into
        /// empty text, and the nickname goes in the label.
        /// </summary>
        private void fillFuncionario() {
            txtFuncionarioQuitacao.EditValue = selObj.FuncionarioQuitacao.Codigo.emptyIfZero();
            lblFuncionarioQuitado.Label = selObj.FuncionarioQuitacao.Apelido;

            txtFuncionarioEstorno.EditValue = selObj.FuncionarioEstorno.Codigo.emptyIfZero();
            lblFuncionarioEstorno.Label = selObj.FuncionarioEstorno.Apelido;
        }

        /// <summary>
        /// Re-evaluates the Quitado and Estorno groups whenever the situation selection changes.
        /// </summary>
        private void cbSituacao_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                fillSituacao();
            }
            catch (Exception ex){
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the branch search with the typed text as its starting filter. Once the dialog
        /// closes, whatever filialSelected holds is assigned to selObj.Filial and redrawn.
        /// </summary>
        private void callFilialSearch(string start_filtro){
            using (Configuracoes.FilialUI_Search x = new Configuracoes.FilialUI_Search(start_filtro)){x.ShowDialog();
                selObj.Filial = x.filialSelected;fillFilial();}
        }

        /// <summary>
        /// The Down arrow in a lookup box opens its search dialog; the supplier, plan, cost centre
        /// and CFOP boxes follow the same pattern.
        /// </summary>
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Down)
                    callFilialSearch(txtFilial.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resolves the typed branch code through FilialBLL.get, and an empty box sets an empty
        /// Filial. If the lookup throws, selObj.Filial keeps its previous value and fillFilial is
        /// skipped.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (txtFilial.DisplayText.isNotEmpty()) selObj.Filial = FilialBLL.get(txtFilial.getIntValue(), false);
                else selObj.Filial = new Filial();
                fillFilial();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) {
            try {
                callFilialSearch(txtFilial.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Writes the code and name, then blanks the code box when the code is zero, so an empty
        /// branch shows nothing rather than "0".
        /// </summary>
        private void fillFilial(){
            txtFilial.EditValue = selObj.Filial.Codigo.ToString();
            lblFilial__Nome.Label = selObj.Filial.Nome;
            if(selObj.Filial.Codigo.isZero()) txtFilial.EditValue = string.Empty;
        }

        /// <summary>
        /// When the chosen supplier has an Ide but code 0, fillCliente leaves "0" in txtCliente.
        /// Focus moves to txtPlano with skipLostFocusCliente raised, because txtCliente_LostFocus
        /// would otherwise look up code 0 and replace the supplier just chosen.
        /// </summary>
        private void trocaFocoVendedorClienteLocalizadoEmBridge() {
            if (selObj.Cliente.Codigo.isZero() && selObj.Cliente.Ide.isNotEmpty()){
                skipLostFocusCliente = true;
                txtPlano.selectAllAndFocus();
            }
        }

        /// <summary>
        /// Unlike the other fill methods, the code box is blanked by an empty Ide, not by a zero
        /// code, so a supplier with an Ide and code 0 shows "0".
        /// </summary>
        private void fillCliente(){
            txtCliente.EditValue = selObj.Cliente.Codigo.ToString();
            lblCliente__Nome.Label = selObj.Cliente.Nome;
            if (selObj.Cliente.Ide.isEmpty()) txtCliente.EditValue = string.Empty;
        }

        /// <summary>
        /// Searches FORNECEDOR records in the default search window, then redraws the supplier and
        /// handles the code-0 case.
        /// </summary>
        private void callSearchCliente(string start_filtro){
            using (var _searchForm = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true)) {
                _searchForm.ShowDialog();
                selObj.Cliente = _searchForm.selectedObject;
                fillCliente();
                trocaFocoVendedorClienteLocalizadoEmBridge();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Down)
                    callSearchCliente(txtCliente.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e) {
            // Skips exactly one LostFocus after trocaFocoVendedorClienteLocalizadoEmBridge, and
            // only while the supplier still has code 0 and an Ide. The flag is cleared so that the
            // next focus loss is processed normally.
            if (skipLostFocusCliente && selObj.Cliente.Codigo.isZero() && selObj.Cliente.Ide.isNotEmpty()) {
                skipLostFocusCliente = false;
                return;
            }
            bStatus.Content = string.Empty;
            try {
                if (txtCliente.DisplayText.isNotEmpty()) {
                    // Access to the supplier is checked before it is assigned. A refusal shows in
                    // the status bar and selObj.Cliente keeps the previous supplier.
                    Cli_For cliente = Cli_ForBLL.get(txtCliente.getLongValue());
                    Cli_ForBLL.isValidAcessarPessoa(cliente);
                    selObj.Cliente = cliente;
                }
                else selObj.Cliente = new Cli_For();
                fillCliente();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens CRM.ClienteUI and adopts its selectedObject as the supplier, with the same code-0
        /// focus handling as a search.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e) {
            try {
                using (var _form = new CRM.ClienteUI(true)) {
                    _form.ShowDialog();
                    selObj.Cliente = _form.selectedObject;
                    fillCliente();
                    trocaFocoVendedorClienteLocalizadoEmBridge();
                }
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callSearchCliente(txtCliente.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Besides the code and name, paints gbxPlanoContaCor with the plan's brush; a zero code
        /// blanks the box.
        /// </summary>
        private void fillPlano(){
            txtPlano.EditValue = selObj.Plano_Conta.Codigo.ToString();
            lblPlano__Nome.Label = selObj.Plano_Conta.Nome;
            gbxPlanoContaCor.Background = selObj.Plano_Conta.getBrush;
            if (selObj.Plano_Conta.Codigo.isZero()) txtPlano.EditValue = string.Empty;
        }

        /// <summary>
        /// The search is limited by PlanoConta3.TIPO.QUATRO, the same type that txtPlano_LostFocus
        /// passes to PlanoConta1BLL.getTipo, so typed and searched plans are resolved the same way.
        /// </summary>
        private void callSearchPlano(string start_filtro){
            using (PlanoConta1UISearch x = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.QUATRO, Entity.Keys.TIPO.BINARIO)) {
                x.ShowDialog();
                selObj.Plano_Conta = x.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Down)
                    callSearchPlano(txtPlano.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// An empty box sets a new PlanoConta1; a failed lookup leaves selObj.Plano_Conta
        /// unchanged.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e) {
            try {
                if (txtPlano.DisplayText.isNotEmpty()) selObj.Plano_Conta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), Entity.PlanoConta3.TIPO.QUATRO);
                else selObj.Plano_Conta = new PlanoConta1();
                fillPlano();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callSearchPlano(txtPlano.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Creates a plan in PlanoConta1UI and adopts its planoConta after the dialog closes.
        /// </summary>
        private void newPlanoConta_Click(object sender, RoutedEventArgs e) {
            try {
                using (PlanoConta1UI _form = new PlanoConta1UI()) {
                    _form.ShowDialog();
                    selObj.Plano_Conta = _form.planoConta;
                    fillPlano();
                }
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Writes through the Text property rather than EditValue; a zero code blanks the box.
        /// </summary>
        private void fillCentroCusto(){
            txtCentroCusto.Text = selObj.Centro_Custo.Codigo.ToString();
            lblCentroCusto__Nome.Label = selObj.Centro_Custo.Nome;
            if (selObj.Centro_Custo.Codigo.isZero()) txtCentroCusto.Text = string.Empty;
        }

        private void callSearchCentroCusto(string start_filtro){
            using (CentroCustoUISearch x = new CentroCustoUISearch(start_filtro, true)) {
                x.ShowDialog();
                selObj.Centro_Custo = x.selectedObject;
                fillCentroCusto();
            }
        }

        private void txtCentroCusto_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Down)
                    callSearchCentroCusto(txtCentroCusto.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Parses the typed text with toInt and loads the cost centre through CentroCustoBLL.get;
        /// empty text sets a new CentroCusto.
        /// </summary>
        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (txtCentroCusto.DisplayText.isNotEmpty()) selObj.Centro_Custo = CentroCustoBLL.get(txtCentroCusto.DisplayText.toInt(), true);
                else selObj.Centro_Custo = new CentroCusto();
                fillCentroCusto();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCentroCusto_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callSearchCentroCusto(txtCentroCusto.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void newCentroCusto_Click(object sender, RoutedEventArgs e) {
            try {
                using (var _form = new CentroCustoUI()) {
                    _form.ShowDialog();
                    selObj.Centro_Custo = _form.centroCusto;
                    fillCentroCusto();
                }
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fills txtControle with Financeiro_ContaBLL.nextCodigoControle only while the box is
        /// enabled; the number reaches selObj only on the next save.
        /// </summary>
        private void newControle_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (txtControle.IsEnabled) txtControle.EditValue = Financeiro_ContaBLL.nextCodigoControle();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Draws selCfop; a zero code clears both the code box and the name label.
        /// </summary>
        private void fillCfop() {
            txtCFOPDfe.EditValue = selCfop.Codigo.ToString();
            dxliCFOP__Nome.Label = selCfop.Nome;
            if (selCfop.Codigo.isZero()) {
                txtCFOPDfe.EditValue = string.Empty;
                dxliCFOP__Nome.Label = string.Empty;
            }
        }


        /// <summary>
        /// Resolves the typed CFOP through CfopBLL.get into selCfop, and an empty box resets it to
        /// a new Cfop.
        /// </summary>
        private void txtCFOPDfe_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                if (txtCFOPDfe.DisplayText.isNotEmpty())
                    selCfop = CfopBLL.get(txtCFOPDfe.getIntValue());
                else
                    selCfop = new Cfop();
                fillCfop();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callCFOP_Search(string start_filtro) {
            using (CfopSearchUI _form = new CfopSearchUI(start_filtro)) {
                _form.ShowDialog();
                selCfop = _form.selectedObject;
                fillCfop();
            }
        }

        private void txtCFOPDfe_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Down)
                    callCFOP_Search(txtCFOPDfe.DisplayText);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The search button always starts with an empty filter, unlike the Down arrow, which
        /// passes the typed text.
        /// </summary>
        private void searchCFOP_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callCFOP_Search(string.Empty);
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) {
            saveForm(true);
        }

        private void btnSalvarContinue_Click(object sender, ItemClickEventArgs e) {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                clearForm();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)     {
            try{base.Close();}
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Keyboard shortcuts for the whole window: F2 saves and closes, F3 saves and stays, F5
        /// clears and F12 closes.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e) {
            try{
                if (e.Key.Equals(Key.F2)) saveForm(true);
                else if (e.Key.Equals(Key.F3)) saveForm(false);
                else if (e.Key.Equals(Key.F5)) clearForm();
                else if (e.Key.Equals(Key.F12)) base.Close();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Keeps amounts between 0 and 999,999,999,999,999.99. An out-of-range value puts the old
        /// value back into the editor and throws, and the local catch turns that into the status
        /// message. For example, typing -5 restores the previous amount and shows "Preencha um
        /// valor válido.".
        /// </summary>
        private void popupCalcEdit_EditValueChanging(object sender, EditValueChangingEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                PopupCalcEdit _control = (PopupCalcEdit)sender;

                decimal _newValue = e.NewValue.ToString().toDecimal();
                if (_newValue > 999999999999999.99m || _newValue < 0) {
                    _control.EditValue = e.OldValue;
                    throw new ExceptionFP("Preencha um valor válido.");
                }
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens Financeiro_ContaUI_Link for selObj as a modal dialog and disposes it when the
        /// dialog closes.
        /// </summary>
        public void callHistorico(){
            try{
                using (Financeiro_ContaUI_Link _form = new Financeiro_ContaUI_Link(selObj, Entity.Keys.TIPO.BINARIO)) _form.ShowDialog();
            }
            catch (Exception ex){
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biHistorico_ItemClick(object sender, ItemClickEventArgs e) {
            callHistorico();
        }

        private void btnEstornar_ItemClick(object sender, ItemClickEventArgs e) {
            estornarConta();
        }

        /// <summary>
        /// Asks for confirmation first; only after Yes is the EstornarFinanceiroConta permission
        /// checked and the reversal run. selObj is replaced with the object Financeiro_ContaBLL
        /// returns and then redrawn, which switches the buttons to the reversed state. Errors are
        /// shown with getCompleteExceptionMessage, unlike most handlers here.
        /// </summary>
        private void estornarConta() {
            try
            {
                if (WinUIMessageBox.Show(Window.GetWindow(this), "Deseja estornar a conta com suas movimentações?", "Tem certeza que deseja prosseguir?", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                {
                    PermissionValidatorBLL.valPermissao(Tela.EstornarFinanceiroConta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    selObj = Financeiro_ContaBLL.estornarFinanceiroContaTransaction(selObj);
                    fillForm();
                    bStatus.Content = "Conta estornada com sucesso.";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void biImprimirContas_ItemClick(object sender, ItemClickEventArgs e) // Imprime ticket quando a conta estiver estornada
        {
            try
            {
                TicketBLL.printFinanceiroContaEstornado(selObj);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the online help page through Process.Start, which hands the address to the shell's
        /// default handler.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            System.Diagnostics.Process.Start("https://help.example/publico/post/contas-a-pagar/3b19d87f-81c9-4c11-b23d-4590676effa3");
        }

        private void biImprimirRecibo_ItemClick(object sender, ItemClickEventArgs e) {
            callImprimirRecibo();
        }

        /// <summary>
        /// Checks the ImprimirContaPagar permission, lets the user pick a TICKET_RECIBO layout, and
        /// prints one copy of the ticket for selObj with preview and zero change. The cashier data
        /// comes from selObj.Caixa__Codigo and the operation type of selObj.Movimento__Ide. Closing
        /// the layout dialog without confirming raises "Selecione um layout de ticket!".
        /// </summary>
        private void callImprimirRecibo() {
            try {
                PermissionValidatorBLL.valPermissao(Tela.ImprimirContaPagar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                using(LayoutImpressaoUISearch _form = new LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_RECIBO) { Owner = this }) {
                    _form.ShowDialog();
                    if (_form.DialogResult.Value) TicketBLL.printTicketRecebivel(
                        caixa: Financeiro_CaixaBLL.getDataFinanceiro_Caixa(selObj.Caixa__Codigo, MovimentoBLL.getTipoOperacaoFromMovimento(selObj.Movimento__Ide)),
                        listContas: new List<Financeiro_Conta>() { selObj },
                        cliente: selObj.Cliente,
                        troco: 0.00m,
                        vias: 1,
                        visualizarImpressao: true,
                        layoutImpressao: _form.selObj
                    ); else throw new ExceptionFP("Selecione um layout de ticket!");
                }
            }
            catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnManutencao_ItemClick(object sender, ItemClickEventArgs e) {
            callManutencao();
        }

        /// <summary>
        /// Saves the account first, so a failed save stops here and the maintenance screen never
        /// opens. The screen receives selObj as a one-item list, and fillForm afterwards redraws
        /// selObj.
        /// </summary>
        private void callManutencao() {
            try {
                saveConta();
                ContaPagar_ManutencaoUI _ui = new ContaPagar_ManutencaoUI(selObj.singleItemAsList(), null);
                _ui.ShowDialog();
                fillForm();
            }
            catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }
    }
}

/*
 * Provides the window for creating and editing one payment method record. initializeWindow checks
 * the user and permissions, loads the combo sources and resets the form. fillForm then copies a
 * saved record into the controls, with notSkipForFillForm cleared so that the change handlers keep
 * the record's linked entities and saved installments. Selection changes feed
 * alteraCamposVisiveis, which shows only the fields for the chosen type and regenerates
 * installments through createFormaPagamentoParcela. Each lookup (bank, wallet, card administrator,
 * bank account) ends in a fill method that writes both obj and the display. saveForm copies the
 * controls back into obj and persists it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using Entity;
using BLL;
using System.Linq;
using Util.Extensions;
using DAL;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs
{
    public partial class FormaPagamentoUI
    {
        #region Variaveis
        /// <summary>
        /// The record being edited. Every fill method and handler writes into it directly, and
        /// clearForm or the edit constructor replaces it.
        /// </summary>
        FormaPagamento obj { set; get; } = new FormaPagamento();
        /// <summary>
        /// Starts with one empty layout, so index 0 of the ticket combo is a blank choice; the PDV
        /// ticket layouts are appended after it.
        /// </summary>
        List<LayoutImpressao> listTickets { get; set; } = new List<LayoutImpressao>() { new LayoutImpressao() };
        /// <summary>
        /// Filled in initializeWindow with an empty table at index 0, which stands for "no price
        /// table".
        /// </summary>
        List<TabelaPreco> listTabelaPreco { get; set; } = new List<TabelaPreco>();
        /// <summary>
        /// O problema, é que ele executava chamadas de alteração enquanto a janela estava sendo preenchida (inicializada),
        /// pois por exemplo: o controle combobox faz check para mostrar os campos visíveis, e ele fazia chamadas desnecessárias.
        /// Agora ele não fará mais as chamdas até terminar de preencher os dados na janela e após isso ele ficará liberado para chamar os controles.
        /// </summary>
        public bool notSkipForFillForm = true;
        /// <summary>
        /// Wraps TextEdit.SelectAll so it can be queued on the dispatcher in TextBoxGotFocus.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it stays true for the rest of the process once the first window has
        /// registered the class handler.
        /// </summary>
        private static bool selectAllRegistrado;
        #endregion //Variaveis

        #region Construtores
        /// <summary>
        /// Opens a blank form. fillForm copies nothing here because the record created by clearForm
        /// has an empty Ide.
        /// </summary>
        public FormaPagamentoUI()
        {
            initializeWindow();
            fillForm();
        }
        /// <summary>
        /// initializeWindow runs clearForm, which replaces obj, so the given record must be
        /// assigned after it and before fillForm.
        /// </summary>
        public FormaPagamentoUI(FormaPagamento forma_Pagamento)
        {
            initializeWindow();
            obj = forma_Pagamento;
            fillForm();
            // notSkipForFillForm is true again at this point, so a record with no active
            // installments gets a generated set built from the values just loaded.
            if (!obj.ParcelaOnlyAtivo.Any())
                createFormaPagamentoParcela();
        }
        #endregion Construtores

        #region Metodos
        /// <summary>
        /// The order matters. InitializeComponent comes before any control is touched.
        /// adicionaItens fills cmbTipo before clearForm selects index 0. alteraCamposVisiveis runs
        /// after clearForm so the visible fields match the reset type.
        /// </summary>
        void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            CommonBLL.verifBlockedByModoBridge();
            adicionaItens();
            // Access is logged only after the permission check call returns.
            PermissionValidatorBLL.valPermissao(Tela.Forma_Pagamento);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Forma_Pagamento.logAcessou(), Tela.Forma_Pagamento, false);
            // Appended after the blank entry, so the blank entry stays at index 0.
            listTickets.AddRange(LayoutImpressaoBLL.listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET.PDV));
            cbTipoImpressaoTicket.ItemsSource = listTickets;
            cbTipoImpressaoTicket.RefreshData();
            cbJurosTipo.ItemsSource = FormaPagamentoParcela.createEnumTipoJuros();
            listTabelaPreco = TabelaPrecoBLL.listAll(false, false, true, true);
            // The empty entry is what clearForm selects with index 0 and what saveForm stores as a
            // null-like table.
            listTabelaPreco.Insert(0, new TabelaPreco());
            cbxTabela.ItemsSource = listTabelaPreco;
            cbxTabela.RefreshData();
            clearForm();
            // notSkipForFillForm is still true here, so this also resets obj's linked entities and
            // builds default installments for a blank form.
            alteraCamposVisiveis();
            // Registered per class, so every TextEdit in the process selects its text on focus,
            // not only this window's, and the handler is added only when the first window is opened.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler(TextBoxGotFocus));
            }
            // The branch list starts with TODAS selected. fillForm overrides this with the
            // record's own selection.
            createFiliasCydaros();
        }
        /// <summary>
        /// Resets the window to a new, empty record. It is used at startup, by F5 and by the New
        /// button.
        /// </summary>
        void clearForm()
        {
            bStatus.resetContent();
            obj = new FormaPagamento();
            txtAdministradoraCartao__Codigo.Text = txtBanco__Codigo.Text = txtContaBancariaCarteira__Codigo.Text = txtDescricao.Text = txtCodigo.Text = txtContaBancaria__Codigo.Text = string.Empty;
            chkEntrada.IsChecked = chkSolicitarCliente.IsChecked = chkSelfSendCfe.IsChecked = chkSelf_Send_NFCe.IsChecked = chkTicketAutomatico.IsChecked = chkInativo.IsChecked = chkSolicitarAutorizacao.IsChecked = chkUsarComoEntrada.IsChecked = chkTEF.IsChecked = chkUtilizarAutoAtendimento.IsChecked = chkPixTroco.IsChecked = chkFinanciamentoAdministradora.IsChecked = false;
            // For cbTipoImpressaoTicket and cbxTabela, index 0 is the blank entry added in
            // initializeWindow.
            cbTipoImpressaoTicket.SelectedIndex = cmbTipo.SelectedIndex = cmbTipoIntervalo.SelectedIndex = cbParc_Tipo.SelectedIndex = cmbUtilizarEm.SelectedIndex = cbxTabela.SelectedIndex = 0;
            txtValorMinimo.EditValue = txtEntradaPercMinimo.EditValue = 0.00M;
            txtDiaBase.EditValue = txtIntervalo.EditValue = txtDividirEm.EditValue = txtParcelaQtdeMax.EditValue = txtViasTef.EditValue = 1;
            txtDescricao.Focus();
            // These two may have been disabled by fillPix for a saved Pix record, so a new record
            // unlocks them again.
            cmbTipo.IsEnabled = true;
            txtAdministradoraCartao__Codigo.IsEnabled = true;
        }
        /// <summary>
        /// Copies obj into the controls only when it has an Ide, which means it is a saved record.
        /// Otherwise the cleared form is left as it is.
        /// </summary>
        void fillForm()
        {

            if (obj.Ide.isNotEmpty())
            {
                // While this is false, any alteraCamposVisiveis or createFormaPagamentoParcela
                // call made as fields are set keeps the card administrator, bank, account and
                // wallet, and keeps the saved installments instead of rebuilding them.
                notSkipForFillForm = false;
                txtAdministradoraCartao__Codigo.Text = obj.AdministradoraCartao.Codigo.ToString();
                lblAdminstradorCartao__Nome.Label = obj.AdministradoraCartao.Nome;
                txtBanco__Codigo.Text = obj.Banco__Codigo.ToString();
                lblBanco__Nome.Label = obj.Banco.Nome;
                txtContaBancariaCarteira__Codigo.Text = obj.ContaBancariaCarteira.Codigo.ToString();
                lblContaBancariaCarteira__Nome.Label = obj.ContaBancariaCarteira.Carteira;
                txtDescricao.Text = obj.Descricao;
                txtDiaBase.Text = obj.DiaBase.ToString();
                txtIntervalo.Text = obj.Intervalo.ToString();
                txtEntradaPercMinimo.EditValue = obj.EntradaPercMinimo;

                // UtilizarEm goes first, because its handler rebuilds the type items. Tipo must be set
                // before TipoParcelamento and the interval, because its handler rebuilds visibility
                // from the current selections.
                cmbUtilizarEm.selectIndexFromStringValue(obj.UtilizarEm.ToString());
                cmbTipo.selectIndexFromStringValue(obj.Tipo.ToString());
                cbParc_Tipo.selectIndexFromStringValue(obj.TipoParcelamento.ToString());
                cmbTipoIntervalo.selectIndexFromStringValue(obj.TipoIntervalo.ToString());

                txtDividirEm.Text = obj.DividirEm.ToString();

                chkEntrada.IsChecked = obj.ComEntradaObrigatoria;
                chkSolicitarCliente.IsChecked = obj.SolicitarCliente;
                chkSelf_Send_NFCe.IsChecked = obj.SelfSendNfce;
                chkSelfSendCfe.IsChecked = obj.SelfSendCfe;
                chkTicketAutomatico.IsChecked = obj.TicketAutomatico;
                chkInativo.IsChecked = obj.Inativo;
                chkTEF.IsChecked = obj.UtilizarTef;
                chkPixTroco.IsChecked = obj.PixTroco;
                chkUtilizarAutoAtendimento.IsChecked = obj.UtilizarAutoatendimento;
                txtViasTef.EditValue = obj.ViasTef;

                // Writes the same account back into obj and shows its code only when the account
                // has an Ide.
                fillContaCorrente(obj.ContaBancaria);

                // Matches the saved table by Ide. When no table matches, a fresh empty TabelaPreco
                // is selected.
                cbxTabela.SelectedItem = listTabelaPreco.FirstOrDefault(i => i.Ide.Equals(obj.TabelaPreco__Ide)) ?? new TabelaPreco();
                txtValorMinimo.EditValue = obj.ValorMinimoAceito;
                cbComportamento.selectIndexFromIntValue(obj.Comportamento);
                // Only updates visibility. Unlike fillComportamentoChanged, it does not reset
                // DividirEm or ParcelaQtdeMax to 1 and does not regenerate installments, so the
                // saved values survive.
                fillOnlyVisualComportamentoChanged();
                txtParcelaQtdeMax.EditValue = obj.ParcelaQtdeMax;
                chkUsarComoEntrada.IsChecked = obj.UsarComoEntrada;
                chkFinanciamentoAdministradora.IsChecked = obj.FinanciadoAdministradora;
                chkSolicitarAutorizacao.IsChecked = obj.SolicitarAutorizacao;

                txtCodigo.EditValue = obj.Codigo;
                // Turned back on before the grid is filled, so later user edits regenerate
                // installments again.
                notSkipForFillForm = true;
                fillFormaPagamentoParcela();
                // The saved layout is selected only if it is among the loaded PDV layouts.
                // Otherwise the blank entry from clearForm stays selected.
                if (listTickets.Any(i => i.Ide.Equals(obj.LayoutTicket.Ide)))
                    cbTipoImpressaoTicket.SelectedItem = listTickets.FirstOrDefault(i => i.Ide.Equals(obj.LayoutTicket.Ide));
                // Locks the type and the administrator when the record is Pix.
                fillPix();
                // Restores the branch selection stored on the record.
                cbListFilialCydaro.setSelectedFromListIntForFiltro(obj.FormaPagamentoForSyncIntVirgula);
            }
        }

        /// <summary>
        /// Copies every control into obj and persists it. With close true, the window closes only
        /// after a successful save. Any exception is shown in the status bar and the window stays
        /// open, with obj already holding the values copied before the failure.
        /// </summary>
        void saveForm(bool close)
        {
            try
            {
                // Moving focus to the Save button makes the current editor lose focus first, so
                // its LostFocus lookup and any pending edit are applied before the values are
                // read. If focus cannot move, the save stops with a message.
                if (!biSalvar.Focus())
                    throw new ExceptionFP("Registro inválido");

                obj.ComEntradaObrigatoria = (bool)chkEntrada.IsChecked;

                obj.SolicitarCliente = (bool)chkSolicitarCliente.IsChecked;
                obj.SelfSendNfce = (bool)chkSelf_Send_NFCe.IsChecked;
                obj.SelfSendCfe = (bool)chkSelfSendCfe.IsChecked;
                obj.TicketAutomatico = (bool)chkTicketAutomatico.IsChecked;
                obj.Inativo = (bool)chkInativo.IsChecked;
                obj.Descricao = txtDescricao.DisplayText;
                obj.DiaBase = txtDiaBase.getIntValue();
                obj.DividirEm = txtDividirEm.getIntValue();
                obj.Intervalo = txtIntervalo.getIntValue();
                obj.EntradaPercMinimo = txtEntradaPercMinimo.getDecimalValue();
                // Tipo is stored as the combo's int value, while the three combos below are stored
                // as their string values.
                obj.Tipo = cmbTipo.getIntValue(false);
                obj.TipoParcelamento = cbParc_Tipo.getStringValue();
                obj.TipoIntervalo = cmbTipoIntervalo.getStringValue();
                obj.UtilizarEm = cmbUtilizarEm.getStringValue();
                obj.UtilizarTef = (bool)chkTEF.IsChecked;
                obj.PixTroco = (bool)chkPixTroco.IsChecked;
                obj.UtilizarAutoatendimento = (bool)chkUtilizarAutoAtendimento.IsChecked;
                obj.ViasTef = txtViasTef.getIntValue();
                // With no ticket layout selected, an empty layout is stored.
                obj.LayoutTicket = (LayoutImpressao)cbTipoImpressaoTicket.SelectedItem ?? new LayoutImpressao();
                obj.Comportamento = cbComportamento.getIntValue(false);
                obj.ParcelaQtdeMax = txtParcelaQtdeMax.getIntValue();
                // With no price table selected, Guid.Empty is stored.
                obj.TabelaPreco__Ide = ((TabelaPreco)cbxTabela.SelectedItem)?.Ide ?? Guid.Empty;
                obj.ValorMinimoAceito = txtValorMinimo.getDecimalValue();
                obj.UsarComoEntrada = (bool)chkUsarComoEntrada.IsChecked;
                obj.FinanciadoAdministradora = (bool)chkFinanciamentoAdministradora.IsChecked;
                obj.SolicitarAutorizacao = (bool)chkSolicitarAutorizacao.IsChecked;
                obj.Codigo = txtCodigo.DisplayText;
                obj.FormaPagamentoForSyncIntVirgula = cbListFilialCydaro.getSelectedFromListInt(false);
                // Saving, the permission check and the log entry all happen in this single call.
                FormaPagamentoBLL.saveAndValidePermissaoLogTransaction(obj);
                bStatus.Content = "Gravado com sucesso!";
                // After a save, a Pix record gets its type and administrator locked, as it does on
                // load.
                fillPix();
                if (close)
                    this.Close();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion Metodos

        #region Eventos

        /// <summary>
        /// F2 saves and closes, F3 saves and stays open, and F5 clears. These mirror the ribbon
        /// buttons and act on key release.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        #region Carregar Evento Botões de Search (Lupa)
        private void searchBanco_Click(object sender, RoutedEventArgs e) => callSearchBanco(txtBanco__Codigo.Text);
        /// <summary>
        /// Opens the bank search seeded with the typed code and applies the chosen bank. The using
        /// block disposes the dialog afterwards.
        /// </summary>
        void callSearchBanco(string start_filtro)
        {
            using (BancoUIs.BancoUISearch win = new BancoUIs.BancoUISearch(txtBanco__Codigo.Text))
            {
                win.ShowDialog();
                RetornoBanco(win.bancoSelecionado);
            }
        }

        /// <summary>
        /// Stores the bank on obj and shows its code and name. Code 0 means no bank, so the code
        /// box is blanked while the label still takes the object's name. A null argument is not
        /// handled.
        /// </summary>
        void RetornoBanco(Banco selectedObject)
        {
            obj.Banco = selectedObject;
            txtBanco__Codigo.Text = obj.Banco.Codigo.ToString();
            lblBanco__Nome.Label = obj.Banco.Nome;
            if (selectedObject.Codigo == 0)
                txtBanco__Codigo.Text = string.Empty;
        }

        private void newBanco_Click(object sender, RoutedEventArgs e)
        {
            BancoUIs.BancoUI win = new BancoUIs.BancoUI();
            win.ShowDialog();
            RetornoBanco(win.banco);
        }

        /// <summary>
        /// Text that does not parse leaves outValue at 0, and that 0 is passed to the lookup.
        /// </summary>
        private void txtCodBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            if (int.TryParse(txtBanco__Codigo.Text, out int outValue))
                outValue = int.Parse(txtBanco__Codigo.Text);

            RetornoBanco(BancoBLL.get(outValue));
        }

        /// <summary>
        /// Spinning down opens the search instead of decrementing. Handled stops the default spin.
        /// Spinning up keeps the normal behaviour.
        /// </summary>
        private void txtCodBanco_Spin(object sender, SpinEventArgs e)
        {
            if (!e.IsSpinUp)
            {
                callSearchBanco(txtBanco__Codigo.Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter opens the search, the same as the magnifier button.
        /// </summary>
        private void searchBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                callSearchBanco(txtBanco__Codigo.Text);
        }

        /// <summary>
        /// Stores the wallet and shows "Carteira: X - Convênio: Y". An empty Ide means no wallet,
        /// so both the code and that label are cleared again.
        /// </summary>
        void fillContaBancariaCarteira(ContaBancariaCarteira selectedObject)
        {
            obj.ContaBancariaCarteira = selectedObject;
            txtContaBancariaCarteira__Codigo.Text = obj.ContaBancariaCarteira.Codigo.ToString();
            lblContaBancariaCarteira__Nome.Label = "Carteira: " + obj.ContaBancariaCarteira.Carteira + " - Convênio: " + obj.ContaBancariaCarteira.Convenio;
            if (obj.ContaBancariaCarteira.Ide.isEmpty())
            {
                txtContaBancariaCarteira__Codigo.Text = string.Empty;
                lblContaBancariaCarteira__Nome.Label = string.Empty;
            }
        }

        void callSearchCarteira(string start_filtro)
        {
            // The dialog is seeded with the current code text, and whatever it returns is applied
            // through fillContaBancariaCarteira.
            using (ContaBancariaCarteiraUI_Search win = new ContaBancariaCarteiraUI_Search(txtContaBancariaCarteira__Codigo.Text))
            {
                win.ShowDialog();
                fillContaBancariaCarteira(win.selectedObject);
            }
        }

        private void searchCarteira_Click(object sender, RoutedEventArgs e) => callSearchCarteira(txtContaBancariaCarteira__Codigo.Text);

        private void searchCarteira_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                callSearchCarteira(txtContaBancariaCarteira__Codigo.Text);
        }
        /// <summary>
        /// Looks up the wallet by the typed code whenever the field loses focus.
        /// </summary>
        private void txtCodCarteira_LostFocus(object sender, RoutedEventArgs e) => fillContaBancariaCarteira(ContaBancariaCarteiraBLL.get(txtContaBancariaCarteira__Codigo.getIntValue()));

        private void txtCodCarteira_Spin(object sender, SpinEventArgs e)
        {
            if (!e.IsSpinUp)
            {
                callSearchCarteira(txtContaBancariaCarteira__Codigo.Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Stores the administrator on obj and shows it. Codigo 0 blanks the code box but still
        /// sets the label.
        /// </summary>
        void fillAdministadoraCartao(AdministradoraCartao selectedObject)
        {
            obj.AdministradoraCartao = selectedObject;
            txtAdministradoraCartao__Codigo.Text = obj.AdministradoraCartao.Codigo.ToString();
            lblAdminstradorCartao__Nome.Label = obj.AdministradoraCartao.Nome;
            if (selectedObject.Codigo == 0)
                txtAdministradoraCartao__Codigo.Text = string.Empty;
        }

        /// <summary>
        /// When the type is Pix, the search lists only Pix administrators. For any other type it
        /// lists all of them.
        /// </summary>
        void callSearchAdmCartao(string start_filtro)
        {
            using (AdministradoraCartaoUI_Search win = new AdministradoraCartaoUI_Search(
                start_filtro,
                cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoPix)) ? Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.SomentePix : Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todas,
                false, false))
            {
                win.ShowDialog();
                fillAdministadoraCartao(win.selectedObject);
            }
        }

        private void searchAdmCartao_Click(object sender, RoutedEventArgs e) => callSearchAdmCartao(txtAdministradoraCartao__Codigo.Text);

        private void txtCodAdmCartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                callSearchAdmCartao(txtAdministradoraCartao__Codigo.Text);
        }

        /// <summary>
        /// Applies the same Pix filter as the search when a code is typed and the field loses
        /// focus.
        /// </summary>
        private void txtCodAdmCartao_LostFocus(object sender, RoutedEventArgs e) => fillAdministadoraCartao(AdministradoraCartaoBLL.get(txtAdministradoraCartao__Codigo.getIntValue(), cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoPix)) ? Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.SomentePix : Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todas));

        private void txtCodAdmCartao_Spin(object sender, SpinEventArgs e)
        {
            if (!e.IsSpinUp)
            {
                callSearchAdmCartao(txtAdministradoraCartao__Codigo.Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The administrator created in the dialog is fetched again by its code, with the Pix
        /// filter. This way a non-Pix administrator is not applied to a Pix method through this
        /// path.
        /// </summary>
        private void newAdmCartao_Click(object sender, RoutedEventArgs e)
        {
            AdministradoraCartaoUI win = new AdministradoraCartaoUI();
            win.ShowDialog();
            fillAdministadoraCartao(AdministradoraCartaoBLL.get(win.selectedObject.Codigo, cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoPix)) ? Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.SomentePix : Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todas));
        }

        void callSearchContaCorrente(string start_filtro)
        {
            // Seeded with the typed code, and the chosen account is applied through
            // fillContaCorrente.
            using (ContaBancariaUISearch win = new ContaBancariaUISearch(start_filtro))
            {
                win.ShowDialog();
                fillContaCorrente(win.selectedObject);
            }
        }

        /// <summary>
        /// Any key clears the status bar. The search opens on Down arrow here, not on Enter as in
        /// the other lookups.
        /// </summary>
        private void txtContaCorrente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(Key.Down))
                callSearchContaCorrente(txtContaBancaria__Codigo.Text);
        }

        /// <summary>
        /// The name label is always set, but the code is shown only when the account has an Ide.
        /// </summary>
        void fillContaCorrente(ContaBancaria contaBancaria)
        {
            obj.ContaBancaria = contaBancaria;
            txtContaBancaria__Codigo.EditValue = obj.ContaBancaria.Ide.isNotEmpty() ? obj.ContaBancaria.Codigo.ToString() : string.Empty;
            lblContaBancaria__Nome.Label = obj.ContaBancaria.Nome;
        }

        /// <summary>
        /// Looks up the account by the typed code on focus loss and refreshes obj and the display.
        /// </summary>
        private void txtContaCorrente_LostFocus(object sender, RoutedEventArgs e) => fillContaCorrente(ContaBancariaBLL.get(txtContaBancaria__Codigo.getIntValue(), true));

        private void searchContaCorrente_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrente(txtContaBancaria__Codigo.Text);
        }
        #endregion

        #region Events for SelectedIndexChanged
        /// <summary>
        /// Writes the new type into obj before rebuilding the fields. Any error is shown in full in
        /// the status bar.
        /// </summary>
        private void cmbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                obj.Tipo = cmbTipo.getIntValue(false);
                alteraCamposVisiveis();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// First collapses every type-specific field, then reveals the ones for the current type
        /// and resyncs their displays from obj. Outside fillForm, it also drops the linked
        /// entities, so changing the type discards the administrator, bank, account and wallet
        /// chosen earlier. It ends by regenerating installments, which is skipped during fillForm.
        /// </summary>
        private void alteraCamposVisiveis()
        {
            #region Controls config Visible and Collapsed default
            litTipoParcelamento.Visibility =
           litAdminCartao.Visibility =
           llyAdminCartao.Visibility =
           gpbAdminstradorCartao__Nome.Visibility =
           litBanco.Visibility =
           gpbBanco__Nome.Visibility =
           litCarteira.Visibility =
           gpbContaBancariaCarteira__Nome.Visibility =
           litTipointervalo.Visibility =
           litDiaBase.Visibility =
           litIntervalo.Visibility =
           litTEF.Visibility =
           litTefHelp.Visibility =
           litContaCorrente.Visibility =
           gpbContaBancaria__Nome.Visibility =
           lygTipoParcelamento.Visibility = Visibility.Collapsed;

            if (notSkipForFillForm)
            {
                obj.AdministradoraCartao = new AdministradoraCartao();
                obj.Banco = new Banco();
                obj.ContaBancaria = new ContaBancaria();
                obj.ContaBancariaCarteira = new ContaBancariaCarteira();
                obj.TipoParcelamento = Financeiro_Conta.TIPO_CONTA.C.toStringDescription(); //CARTÃO
            }

            // TEF applies only to the card type, so it is unchecked for every other type.
            if (!cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoCartao))) chkTEF.IsChecked = false;
            // Only the Parcelado type lets the installment kind be chosen. Every other type forces
            // it back to card.
            if (!cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoParcelado))) cbParc_Tipo.selectIndexFromStringValue(Financeiro_Conta.TIPO_CONTA.C.toStringDescription()); //CARTÃO
            #endregion Controls config Visible and Collapsed default

            switch (cmbTipo.getIntValue(false))
            {
                // Card and Pix share the administrator and TEF fields. Only card also shows the
                // installment group.
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoCartao):
                    litAdminCartao.Visibility =
                    llyAdminCartao.Visibility =
                    gpbAdminstradorCartao__Nome.Visibility =
                    lygTipoParcelamento.Visibility =
                    litTEF.Visibility =
                    litTefHelp.Visibility = Visibility.Visible;

                    // Refreshes the display from obj's administrator, which is an empty one unless
                    // fillForm is running, and then applies the behaviour rules.
                    fillAdministadoraCartao(obj.AdministradoraCartao);
                    fillComportamentoChanged();
                    break;
                // Cheque shows the bank and the installment interval fields.
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoChequ):
                    litBanco.Visibility =
                     gpbBanco__Nome.Visibility = Visibility.Visible;

                    RetornoBanco(obj.Banco);
                    visibilidadeParcelados();
                    break;
                // Credit and cash show none of the optional fields, but installments are still
                // regenerated below.
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoCreditoCliente):
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoDinheiro):
                    break;
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoParcelado):
                    litTipoParcelamento.Visibility = Visibility.Visible;

                    visibilidadeParcelados();

                    // When the installment kind is B, the wallet is shown, and both the account
                    // and wallet displays are resynced from obj.
                    if (cbParc_Tipo.getStringValue().Equals(Financeiro_Conta.TIPO_CONTA.B.toStringDescription()))
                    {
                        litCarteira.Visibility =
                        gpbContaBancariaCarteira__Nome.Visibility = Visibility.Visible;

                        fillContaCorrente(obj.ContaBancaria);
                        fillContaBancariaCarteira(obj.ContaBancariaCarteira);
                    }
                    break;
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoContaBancaria):
                    litContaCorrente.Visibility =
                    gpbContaBancaria__Nome.Visibility = Visibility.Visible;
                    fillContaCorrente(obj.ContaBancaria);
                    break;
                case ((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoPix):
                    litAdminCartao.Visibility =
                    llyAdminCartao.Visibility =
                    gpbAdminstradorCartao__Nome.Visibility =
                    litTEF.Visibility =
                    litTefHelp.Visibility = Visibility.Visible;

                    fillAdministadoraCartao(obj.AdministradoraCartao);
                    fillComportamentoChanged();
                    break;

            }
            // Every type change ends with a fresh installment list, except during fillForm.
            createFormaPagamentoParcela();
        }

        void fillFormaPagamentoParcela()
        {
            // The grid is bound only to the active installments of obj.
            gridParcela.ItemsSource = obj.ParcelaOnlyAtivo;
            gridParcela.RefreshData();
        }

        /// <summary>
        /// Replaces obj.Parcela with a list built from obj, the behaviour, DividirEm and
        /// ParcelaQtdeMax. It does nothing during fillForm so the saved installments are not
        /// overwritten.
        /// </summary>
        void createFormaPagamentoParcela()
        {
            if (notSkipForFillForm)
            {
                obj.Parcela = FormaPagamentoParcelaBLL.createParcelas(obj, cbComportamento.getIntValue(false),
                txtDividirEm.getIntValue(), txtParcelaQtdeMax.getIntValue()
                    );
                fillFormaPagamentoParcela();
            }
        }

        /// <summary>
        /// Shows the interval fields for installment types. A monthly interval (M) shows the base
        /// day; any other interval shows the day count. For example, M gives DiaBase visible and
        /// Intervalo collapsed.
        /// </summary>
        private void visibilidadeParcelados()
        {
            litDiaBase.Visibility = litIntervalo.Visibility = Visibility.Collapsed;
            litTipointervalo.Visibility = lygTipoParcelamento.Visibility = Visibility.Visible;
            // Also applies the behaviour rules, which can reset DividirEm or ParcelaQtdeMax and
            // regenerate installments.
            fillComportamentoChanged();

            if (cmbTipoIntervalo.getStringValue().Equals(FormaPagamento.TIPO_INTERVALO.M.toStringDescription())) litDiaBase.Visibility = Visibility.Visible;
            else litIntervalo.Visibility = Visibility.Visible;
        }

        private void cmbTipoIntervalo_SelectedIndexChanged(object sender, RoutedEventArgs e) => visibilidadeParcelados();

        /// <summary>
        /// Reruns the whole rebuild, so the linked-entity reset also happens here outside fillForm.
        /// </summary>
        private void cbParc_Tipo_SelectedIndexChanged(object sender, RoutedEventArgs e) => alteraCamposVisiveis();

        private void cmbUtilizarEm_SelectedIndexChanged(object sender, RoutedEventArgs e) => adicionaItens();

        /// <summary>
        /// Rebuilds the type choices. Dinheiro (1) and Parcelado (4) are always offered. Card,
        /// cheque, customer credit, bank account and Pix are added only when UtilizarEm is "E".
        /// Clearing the items also drops the current type selection.
        /// </summary>
        void adicionaItens()
        {
            cmbTipo.Items.Clear();
            cmbTipo.Items.Add(new ItemCombobox() { Text = "Dinheiro", Value = "1" });
            cmbTipo.Items.Add(new ItemCombobox() { Text = "Parcelado", Value = "4" });
            if (cmbUtilizarEm.getStringValue().Equals("E"))
            {
                cmbTipo.Items.Add(new ItemCombobox() { Text = "Cartão", Value = "2" });
                cmbTipo.Items.Add(new ItemCombobox() { Text = "Cheque", Value = "3" });
                cmbTipo.Items.Add(new ItemCombobox() { Text = "Crédito Cliente", Value = "5" });
                cmbTipo.Items.Add(new ItemCombobox() { Text = "Conta Bancária", Value = "7" });
                cmbTipo.Items.Add(new ItemCombobox() { Text = "Pix", Value = "8" });
            }
        }

        /// <summary>
        /// Shows the maximum-quantity field for GerarTodas_EscolherQuantidade and the split field
        /// for EscolherEmQuantasVezes_GerarTodas. Any other behaviour shows neither. No values are
        /// changed.
        /// </summary>
        void fillOnlyVisualComportamentoChanged()
        {
            litParcelaQtdeMax.Visibility = lyiDividirEm.Visibility = Visibility.Collapsed;
            if (cbComportamento.getIntValue(false).Equals(((int)FormaPagamento.COMPORTAMENTO.GerarTodas_EscolherQuantidade))) litParcelaQtdeMax.Visibility = Visibility.Visible;
            else if (cbComportamento.getIntValue(false).Equals(((int)FormaPagamento.COMPORTAMENTO.EscolherEmQuantasVezes_GerarTodas))) lyiDividirEm.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Applies the visibility rules, then resets values and regenerates installments. Types
        /// other than Parcelado and cheque get both fields set to 1. After that, the field hidden
        /// by the behaviour is set to 1. Example: Parcelado with GerarTodas_EscolherQuantidade sets
        /// DividirEm to 1 and keeps the typed ParcelaQtdeMax.
        /// </summary>
        void fillComportamentoChanged()
        {
            fillOnlyVisualComportamentoChanged();
            if (!cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoParcelado)) && !cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoChequ)))
                txtDividirEm.EditValue = txtParcelaQtdeMax.EditValue = 1;
            if (cbComportamento.getIntValue(false).Equals(((int)FormaPagamento.COMPORTAMENTO.GerarTodas_EscolherQuantidade))) txtDividirEm.EditValue = 1;
            else if (cbComportamento.getIntValue(false).Equals(((int)FormaPagamento.COMPORTAMENTO.EscolherEmQuantasVezes_GerarTodas))) txtParcelaQtdeMax.EditValue = 1;
            createFormaPagamentoParcela();
        }

        private void cbComportamento_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillComportamentoChanged();

        /// <summary>
        /// Checks only the interest columns, rejecting null, non-numeric or negative values. For
        /// example, "-2" is marked invalid with the message below, while other columns always pass.
        /// An unexpected error cancels the row edit and shows a message box.
        /// </summary>
        private void tableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                if ((e.Column.FieldName.Equals("JurosValor") || e.Column.FieldName.Equals("JurosPerc")) && (e.Value == null || !decimal.TryParse(e.Value.ToString(), out decimal result) || (decimal.Parse(e.Value.ToString()) < 0)))
                {
                    e.IsValid = false;
                    e.ErrorContent = "Este valor não pode ser negativo";
                }
            }
            catch (Exception ex)
            {
                tableView1.CancelRowEdit();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Runs for every TextEdit through the class handler. SelectAll is queued on the dispatcher
        /// so it runs after the current focus handling, which would otherwise move the caret and
        /// lose the selection.
        /// </summary>
        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            TextEdit te = sender as TextEdit;
            if (te != null)
            {
                TextEdit textBox = e.Source as TextEdit;
                textBox.Dispatcher.BeginInvoke(new SimpleDelegate(textBox.SelectAll));
            }
        }

        /// <summary>
        /// Minimum entry percentage is editable only while a mandatory entry is checked. Unchecking
        /// zeroes the percentage. Checking clears UsarComoEntrada, so the two flags never stay on
        /// together.
        /// </summary>
        private void chkEntrada_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtEntradaPercMinimo.IsEnabled = (sender as CheckEdit).IsChecked.Value;
            if (!(sender as CheckEdit).IsChecked.Value)
                txtEntradaPercMinimo.EditValue = 0.00M;
            else
                chkUsarComoEntrada.IsChecked = false;
        }

        /// <summary>
        /// Checking UsarComoEntrada turns off the mandatory entry, disables the percentage and
        /// zeroes it. Unchecking leaves the other fields as they are.
        /// </summary>
        private void chkUsarComoEntrada_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if ((sender as CheckEdit).IsChecked.Value)
            {
                chkEntrada.IsChecked = txtEntradaPercMinimo.IsEnabled = false;
                txtEntradaPercMinimo.EditValue = 0.00M;
            }
        }
        /// <summary>
        /// Each key release in either field regenerates the installments from the current values.
        /// </summary>
        private void txtDividirEm_KeyUp(object sender, KeyEventArgs e) => createFormaPagamentoParcela();
        private void txtParcelaQtdeMax_KeyUp(object sender, KeyEventArgs e) => createFormaPagamentoParcela();

        /// <summary>
        /// Checking TEF resets the copy count to 1 and shows it. Pix change is offered only when
        /// the type is Pix. Unchecking hides both.
        /// </summary>
        private void ChkTEF_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if ((sender as CheckEdit).IsChecked.Value)
            {
                txtViasTef.EditValue = 1;
                llyViasTef.Visibility = Visibility.Visible;
                llyPixTroco.Visibility = cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoPix)).toVisibility();
            }
            else
                llyViasTef.Visibility =
                llyPixTroco.Visibility = Visibility.Collapsed;

        }
        #endregion events for SelectedIndexChanged

        /// <summary>
        /// Fetches the next code only while the code field is editable, then moves focus to the
        /// description.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.EditValue = FormaPagamentoBLL.nextCodigo();
                txtDescricao.Focus();
            }
        }

        /// <summary>
        /// Loads the branch choices and preselects TODAS for a new record.
        /// </summary>
        void createFiliasCydaros()
        {
            cbListFilialCydaro.ItemsSource = BLL.FilialBLL.toComboBoxEditItem();
            cbListFilialCydaro.setSelectedFromListIntForFiltro(new List<int>() { Entity.Filial.TIPO_FILIAL.TODAS.toInt() });
        }

        /// <summary>
        /// Faz atribuição default de campo visivel ou invisível ao campo correto, em tipo PIX.
        /// </summary>
        void fillPix()
        {
            // Only ever locks these two controls and never unlocks them. clearForm is what enables
            // them again.
            if (cmbTipo.getIntValue(false).Equals(((int)FormaPagamento.TIPO_FORMA_PAGAMENTO.TipoPix)))
            {
                txtAdministradoraCartao__Codigo.IsEnabled = false;
                cmbTipo.IsEnabled = false;
            }
        }
        #region buttontopbar
        /// <summary>
        /// The ribbon buttons reuse the same actions as F2, F3 and F5.
        /// </summary>
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(true);

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(false);

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

        /// <summary>
        /// Opens the help page for payment methods in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://help.example/publico/post/forma-de-pagamento/78f5d069-345c-43b9-8ba6-a7cfb0ed0b19");
        #endregion
        #endregion Eventos
    }
}

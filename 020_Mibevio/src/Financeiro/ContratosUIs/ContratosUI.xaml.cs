/*
 * A WPF window for creating and editing a recurring receivable contract and for working with the
 * receivables generated from it. Each lookup (branch, client, seller, cash register, account plan,
 * cost center, card administrator, cheque bank, boleto wallet) follows one pattern. Leaving the
 * field resolves the typed code, while Down or the search button opens a search dialog. A fill
 * method then writes the chosen entity back to the textbox and label. The sel* fields hold these
 * choices; saveContrato copies them and the editor values into the contract and its
 * FinanceiroConta template, saves through FinanceiroContaContratoBLL, and reloads the form with
 * fillForm. The receivables tab pages the generated accounts from the database through a
 * DevExpress InfiniteSource keyed by the contract Ide, and the print, save and email boleto
 * actions work on the rows selected in that grid.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Extensions;
using Entity;
using System.ComponentModel;
using BLL;
using Util.Exceptions;
using Entity.Configs;
using Entity.ViewModel;
using WpfKb.Controls;
using System.Windows.Automation.Peers;
using Entity.Enumerators;
using MibeVio.Configuracoes.FuncionarioUIs;
using DevExpress.Xpf.Editors.Settings;
using Util.CustomClasses;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Docking;
using DAL;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Configuracoes;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using static Entity.Financeiro_Conta;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Printing;
using Application = System.Windows.Application;
using Entity.Enumerators.ContratoEnumerators;
using MibeVio.CRM;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace MibeVio.Financeiro.ContratosUIs
{
    public partial class ContratosUI : ThemedWindow
    {
        /// <summary>
        /// The contract being edited. A fresh instance has an empty Ide, which
        /// upgradeGridRecebiveisGerados uses to skip loading receivables for a contract that was
        /// never saved.
        /// </summary>
        FinanceiroContaContrato selFinanceiroContaContrato = new FinanceiroContaContrato();
        /// <summary>
        /// Every sel* field starts as an empty instance rather than null, so the fill methods can
        /// read Codigo and Nome before anything is chosen; clearForm resets them the same way and
        /// fillForm replaces them with the loaded contract's own objects.
        /// </summary>
        Filial selFilial = new Filial();
        Cli_For selCliente = new Cli_For();
        Funcionario selVendedor = new Funcionario();
        Caixa selCaixa = new Caixa();
        PlanoConta1 selPlanoConta = new PlanoConta1();
        CentroCusto selCentroCusto = new CentroCusto();
        AdministradoraCartao selAdministradoraCartao = new AdministradoraCartao();
        Banco selbanco = new Banco();
        ContaBancariaCarteira selContaBancariaCarteira = new ContaBancariaCarteira();
        /// <summary>
        /// Day of the last generation as loaded by fillForm; saveContrato compares the date editor
        /// against it to tell whether the user changed that date.
        /// </summary>
        DateTime ultimoGerado = Tool.getDefaultDateTime();
        /// <summary>
        /// The source currently bound to the receivables grid, kept so it can be disposed when a
        /// new one replaces it or when the window unloads.
        /// </summary>
        InfiniteSource infiniteSource;

        /// <summary>
        /// Opens an empty form for a new contract: no fillForm runs, so every selection keeps its
        /// empty initial instance.
        /// </summary>
        public ContratosUI()
        {
            InitializeComponent();
            // Null-conditional because the grid source is only created once a saved contract's
            // receivables are loaded, which may never happen in this window.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            initializeWindow();
        }

        /// <summary>
        /// The contract is stored before InitializeComponent so it is in place when the form is
        /// built. The permission check in initializeWindow runs before fillForm touches any
        /// control, and upgradeVisibilidade runs last so the day-base row follows the interval type
        /// just loaded.
        /// </summary>
        public ContratosUI(FinanceiroContaContrato contrato)
        {
            selFinanceiroContaContrato = contrato;
            InitializeComponent();
            Unloaded += (o, e) => infiniteSource?.Dispose();
            initializeWindow();
            fillForm(selFinanceiroContaContrato);
            upgradeVisibilidade();
        }


        public void initializeWindow()
        {
            // Neither check is wrapped in a try, so an exception from either propagates out of the
            // constructor and the window is never shown.
            verificarPermissao();
            fillTipo();
            // Starting the checkbox at false makes gerarBoletosComVencimentoOriginal read false
            // until the user ticks it.
            chkGerarBoletosComVencimentoOriginal.EditValue = false;
        }

        public void verificarPermissao()
        {
            PermissionValidatorBLL.valPermissao(Tela.AcessarTelaDeContratos);
            CommonBLL.verifBlockedByModoBridge();
        }

        /// <summary>
        /// Same effect as Salvar: save and close the window on success.
        /// </summary>
        private void biGerar_ItemClick(object sender, ItemClickEventArgs e)
        {
            save(true);
        }
        /// <summary>
        /// Moves every editor value and selection into the contract and its FinanceiroConta
        /// template, saves them in one BLL call, then repaints the form from the saved object.
        /// Exceptions are not caught here; save reports them in the status bar.
        /// </summary>
        public void saveContrato()
        {            
            selFinanceiroContaContrato.DataInicioContrato = txtInicioContrato.getDateTimeValue();
            // The end date is pushed to the next business day, and the template's Vencimento is
            // set from the same adjusted date, so both always agree.
            selFinanceiroContaContrato.DataFimContrato = FeriadoBLL.proximoDiaUtil(txtFimContrato.getDateTimeValue());
            selFinanceiroContaContrato.DiaBase = txtDiaBase.getIntValue();
            selFinanceiroContaContrato.Intervalo = txtParcIntervalo.getIntValue();
            selFinanceiroContaContrato.TipoIntervalo = cbParcIntervalo.getIntValue(false);
            selFinanceiroContaContrato.SituacaoContrato = cbSituacao.getIntValue(false);
            selFinanceiroContaContrato.TipoRecebivel = cbTipo.getStringEditValue();
            // Compared by day only. If the user typed a different day, that value is stored;
            // otherwise the value is re-read from the database by contract Ide, so a generation
            // recorded after the form was filled is not overwritten by the form's older date.
            if (!ultimoGerado.Date.Equals(txtUltimoGerado.getDateTimeValue().Date))
                selFinanceiroContaContrato.UltimaGeracao = txtUltimoGerado.getDateTimeValue();
            else
                selFinanceiroContaContrato.UltimaGeracao = FinanceiroContaContratoBLL.getOnlyUltimoGeradoByContratoIde(selFinanceiroContaContrato.Ide);
            // Original and final value both take the parcel amount, so the template carries no
            // discount or surcharge.
            selFinanceiroContaContrato.FinanceiroConta.Valor = txtParcValor.getDecimalValue();
            selFinanceiroContaContrato.FinanceiroConta.Valor_Final = txtParcValor.getDecimalValue();
            selFinanceiroContaContrato.FinanceiroConta.Descricao = txtDescricao.getStringValue();
            selFinanceiroContaContrato.FinanceiroConta.Plano_Conta__Codigo = txtPlano.getIntValue();
            // Type, direction and situation are fixed on every save: a contract here always yields
            // open receivables, whatever the template held before.
            selFinanceiroContaContrato.FinanceiroConta.Tipo = Financeiro_Conta.TIPO.CONTA_A_RECEBER.toStringDescription();
            selFinanceiroContaContrato.FinanceiroConta.Filial = selFilial;
            selFinanceiroContaContrato.FinanceiroConta.Cliente = selCliente;
            selFinanceiroContaContrato.FinanceiroConta.Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription();
            // The template's issue date is the contract start date.
            selFinanceiroContaContrato.FinanceiroConta.Emissao = selFinanceiroContaContrato.DataInicioContrato;
            selFinanceiroContaContrato.FinanceiroConta.Vencimento = FeriadoBLL.proximoDiaUtil(txtFimContrato.getDateTimeValue());
            selFinanceiroContaContrato.FinanceiroConta.Vendedor = selVendedor;
            selFinanceiroContaContrato.FinanceiroConta.Caixa = selCaixa;
            selFinanceiroContaContrato.FinanceiroConta.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
            selFinanceiroContaContrato.FinanceiroConta.Plano_Conta = selPlanoConta;
            selFinanceiroContaContrato.FinanceiroConta.Centro_Custo = selCentroCusto;

            // For a parcelado contract the account type comes from the parcelamento combo and the
            // boleto wallet is attached; any other contract is stored as FATURAS.
            if (selFinanceiroContaContrato.isParcelado())
            {
                selFinanceiroContaContrato.FinanceiroConta.Tipo_Conta = cbParcelamento.getStringEditValue();
                selFinanceiroContaContrato.FinanceiroConta.ContaCorrenteCarteira = selContaBancariaCarteira;
            }
            else
                selFinanceiroContaContrato.FinanceiroConta.Tipo_Conta = TIPO_CONTA.FATURAS.toStringDescription();

            // Cheque fields are copied only for cheque contracts and card fields only for card
            // contracts; the other group's editors are ignored on save.
            if (selFinanceiroContaContrato.isCheque())
            {
                selFinanceiroContaContrato.FinanceiroConta.Cheque_Banco = selbanco;
                selFinanceiroContaContrato.FinanceiroConta.Cheque_Agencia = txtCheque_Agencia.getStringValue();
                selFinanceiroContaContrato.FinanceiroConta.Cheque_Conta = txtCheque_Conta.getStringValue();
                selFinanceiroContaContrato.FinanceiroConta.Cheque_Numero = txtCheque_Numero.getStringValue();
                selFinanceiroContaContrato.FinanceiroConta.Cheque_Terceiro = txtCheque_Terceiro.getStringValue();
            }
            else if (selFinanceiroContaContrato.isCartao())
            {
                selFinanceiroContaContrato.FinanceiroConta.Cartao_Numero = txtCartao_Numero.getStringValue();
                selFinanceiroContaContrato.FinanceiroConta.AdministradoraCartao = selAdministradoraCartao;
            }

            // After a successful save fillForm reloads the form from the same object, which also
            // refreshes ultimoGerado and locks the branch field. The success message is only
            // reached when the save did not throw.
            FinanceiroContaContratoBLL.saveTransaction(selFinanceiroContaContrato);
            fillForm(selFinanceiroContaContrato);
            bStatus.Content = "Gravado com sucesso!";
            txtFilial.Focus();
        }
        /// <summary>
        /// Shared by the save buttons and F2/F3. On failure the message goes to the status bar and
        /// the window stays open whatever closeAfterSave says; on success it closes only when
        /// closeAfterSave is true.
        /// </summary>
        void save(bool closeAfterSave)
        {
            try
            {
                saveContrato();
                if(closeAfterSave)
                    this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Resets the window to a new, unsaved contract. Selections become empty instances, editors
        /// are cleared or set to defaults, and the fill methods repaint labels, colour and group
        /// visibility. The last upgradeGridRecebiveisGerados call loads nothing because the new
        /// contract's Ide is empty.
        /// </summary>
        public void clearForm()
        {
            txtFilial.IsEnabled = true;
            txtFilial.Focus();

            selFinanceiroContaContrato = new FinanceiroContaContrato();
            selPlanoConta = new PlanoConta1();
            selAdministradoraCartao = new AdministradoraCartao();
            selCentroCusto = new CentroCusto();
            selContaBancariaCarteira = new ContaBancariaCarteira();
            selbanco = new Banco();
            selFilial = new Filial();
            selCliente = new Cli_For();
            selVendedor = new Funcionario();
            selCaixa = new Caixa();
            lblFilial__Nome.Label = string.Empty;
            lblCentroCusto__Nome.Label = string.Empty;
            txtCentroCusto.EditValue = string.Empty;
            txtCliente.EditValue = string.Empty;
            lblCliente__Nome.Label = string.Empty;
            txtSequencia.EditValue = string.Empty;
            txtDescricao.EditValue = string.Empty;
            // Day base and parcel interval both restart at 1.
            txtDiaBase.EditValue = (int)1;
            txtFilial.EditValue = string.Empty;
            txtInicioContrato.EditValue = string.Empty;
            txtFimContrato.EditValue = string.Empty;
            txtUltimoGerado.EditValue = string.Empty;
            txtParcIntervalo.EditValue = (int)1;
            txtParcValor.EditValue = string.Empty;
            txtPlano.EditValue = string.Empty;
            
            // The defaults set here (Boleto, Mensal, Duplicata, Ativo) decide what fillTipo shows
            // when it runs further down.
            cbParcelamento.EditValue = TIPO_CONTA.BOLETO.toStringDescription();
            cbParcIntervalo.EditValue = "1";
            cbTipo.EditValue = TIPO.DUPLICATA.toStringDescription();
            cbSituacao.Text = SituacaoDoContrato.ATIVO.toStringDescription();
            txtVendedor.EditValue = string.Empty;
            lblVendedor_Nome.Label = string.Empty;
            txtCaixa.EditValue = string.Empty;
            lblCaixa_Nome.Label = string.Empty;
            txtCartao_Numero.EditValue = string.Empty;
            
            txtBanco.EditValue = string.Empty;
            txtCheque_Agencia.EditValue = string.Empty;
            txtCheque_Conta.EditValue = string.Empty;
            txtCheque_Numero.EditValue = string.Empty;
            txtCheque_Terceiro.EditValue = string.Empty;
            bStatus.Content = string.Empty;
            // Binding an empty list drops the previous contract's paged source from the grid, so
            // no old rows stay visible.
            gridRecebiveisGerados.ItemsSource = new List<Financeiro_Conta>();
            fillAdminCartao();
            fillCentroCusto();
            fillContaCorrenteBoleto();
            fillTipo();
            fillChequeBanco();
            fillPlano();
            upgradeGridRecebiveisGerados();
        }

        /// <summary>
        /// Called by the Novo toolbar button.
        /// </summary>
        public void novoContrato()
        {
            clearForm();
            txtFilial.Focus();
        }

        private void biSalvarContinuar_ItemClick(object sender, ItemClickEventArgs e)
        {
            save(false);
        }

        #region FILIAL
        /// <summary>
        /// emptyIfZero shows a zero code as a blank box instead of "0"; the other lookups paint
        /// their codes the same way.
        /// </summary>
        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = selFilial.Nome;
        }

        /// <summary>
        /// The modal dialog is disposed by the using block. After it closes, whatever it exposes in
        /// filialSelected replaces selFilial, so the value a cancelled search leaves there decides
        /// whether the previous branch survives.
        /// </summary>
        void callFilialSearch(string startFiltro)
        {
            using (FilialUI_Search filialUI_Search = new FilialUI_Search(startFiltro))
            {
                filialUI_Search.ShowDialog();
                selFilial = filialUI_Search.filialSelected;
                fillFilial();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.getStringValue());
        }

        /// <summary>
        /// Pressing Down opens the search with the current text as the starting filter. Client,
        /// seller and cash register use KeyUp the same way; plan, cost center, card administrator,
        /// bank and wallet use PreviewKeyDown.
        /// </summary>
        private void txtFilial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.getStringValue());
        }

        /// <summary>
        /// Resolves the typed code on leaving the field. fillFilial then rewrites the textbox and
        /// label from whatever the BLL returned, so the box ends up showing the resolved code
        /// rather than the raw text.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            selFilial = FilialBLL.getOnlyFilial(txtFilial.getIntValue());
            fillFilial();
        }
        #endregion

        #region CLIENTE
        void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = selCliente.Nome.ToString();
        }

        void callSearchCliente(string startFiltro)
        {
            using (CRM.Cliente_SearchUI clienteSearch = new CRM.Cliente_SearchUI(startFiltro, Cli_For.TIPO.CLIENTES, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO))
            {
                clienteSearch.ShowDialog();
                selCliente = clienteSearch.selectedObject;
                fillCliente();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.getStringValue());
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Client codes are read as long, unlike the int codes of the other lookups.
            selCliente = Cli_ForBLL.getLight(txtCliente.getLongValue());
            fillCliente();
        }

        /// <summary>
        /// Opens the client registration window and adopts its selectedObject as the chosen client
        /// once it closes; errors go to the status bar.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CRM.ClienteUI client = new CRM.ClienteUI(true))
                {
                    client.ShowDialog();
                    selCliente = client.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCliente_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.getStringValue());
        }

        private void editCliente_Click(object sender, RoutedEventArgs e)
        {
            callEditCliente();
        }

        /// <summary>
        /// Requires a selected client: an empty Ide raises "Selecione um cliente", which is shown
        /// in the status bar. The client is re-read by code before editing, and fillCliente
        /// afterwards repaints from selCliente, the same object handed to the dialog.
        /// </summary>
        private void callEditCliente()
        {
            try
            {
                if (selCliente.Ide.isEmpty())
                    throw new ExceptionFP("Selecione um cliente");

                selCliente = Cli_ForBLL.getLight(selCliente.Codigo);
                CRM.ClienteUI f = new CRM.ClienteUI(selCliente, false, true);
                f.ShowDialog();

                fillCliente();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region VENDEDO

        void fillVendedor()
        {
            txtVendedor.Text = selVendedor.Codigo.emptyIfZero();
            lblVendedor_Nome.Label = selVendedor.Nome;
        }

        void callSearchVendedor(string start_filtro)
        {
            // The search is limited to employees flagged as sellers.
            using (FuncionarioUI_Search funcionarioUI_Search = new FuncionarioUI_Search(start_filtro, onlyVendedores: true))
            {
                funcionarioUI_Search.ShowDialog();
                selVendedor = funcionarioUI_Search.selectedObject;
                fillVendedor();
            }
        }

        /// <summary>
        /// Resolves the typed seller code on leaving the field and repaints code and name.
        /// </summary>
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            selVendedor = FuncionarioBLL.getLight(txtVendedor.getIntValue());
            fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchVendedor(txtVendedor.EditText);
        }

        private void txtVendedor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchVendedor(txtVendedor.getStringValue());
        }
        #endregion

        #region CAIXA

        /// <summary>
        /// Resolves the typed cash register code on leaving the field.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            selCaixa = CaixaBLL.get(txtCaixa.getIntValue());
            fillCaixa();
        }

        void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search caixaSearch = new CaixaUI_Search(start_filtro))
            {
                caixaSearch.ShowDialog();
                selCaixa = caixaSearch.selectedObject;
                fillCaixa();
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.EditText);
        }

        private void txtCaixa_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCaixa(txtCaixa.getStringValue());
        }

        /// <summary>
        /// Writes the code as text and then blanks the box when it is 0, giving the same
        /// empty-for-zero display the other lookups get from emptyIfZero.
        /// </summary>
        void fillCaixa()
        {
            txtCaixa.EditValue = selCaixa.Codigo.ToString();
            lblCaixa_Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0)
                txtCaixa.Text = string.Empty;
        }
        #endregion

        #region PLANO DE CONTA

        void fillPlano()
        {
            txtPlano.EditValue = selPlanoConta.Codigo.emptyIfZero();
            lblPlano__Nome.Label = selPlanoConta.Nome;
            // The plan's brush colours the plan group box, so clearing the plan also resets the
            // colour.
            gbxPlanoContaCor.Background = selPlanoConta.getBrush;
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchPlano(txtPlano.getStringValue());
        }

        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // The status bar is cleared first so an earlier error does not linger; the lookup
            // accepts only plans of type n_2_DETALHES.
            selPlanoConta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.n_2_DETALHES);
            fillPlano();
        }

        #region CALL SEARCH

        void callSearchPlano(string startFiltro)
        {
            // The dialog is filtered to the same plan level the LostFocus lookup accepts, so both
            // routes yield plans of one level.
            using (PlanoConta1UISearch f = new PlanoConta1UISearch(startFiltro, PlanoConta3.TIPO.n_2_DETALHES, Keys.TIPO.PAGAR))
            {
                f.ShowDialog();
                selPlanoConta = f.selObject;
                fillPlano();
            }
        }
        #endregion

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.getStringValue());
        }

        #endregion

        #region CENTRO CUSTO

        void fillCentroCusto()
        {
            txtCentroCusto.EditValue = selCentroCusto.Codigo.emptyIfZero();
            lblCentroCusto__Nome.Label = selCentroCusto.Nome;
        }

        /// <summary>
        /// Unlike the other searches, this one is wrapped in a try, and its errors are shown
        /// through setExceptionMessage.
        /// </summary>
        private void callSearchCentroCusto(string startFiltro)
        {
            try
            {
                using (Financeiro.CentroCustoUIs.CentroCustoUISearch f = new Financeiro.CentroCustoUIs.CentroCustoUISearch(startFiltro, true))
                {
                    f.ShowDialog();
                    selCentroCusto = f.selectedObject;
                    fillCentroCusto();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtCentroCusto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCentroCusto(txtCentroCusto.getStringValue());
        }

        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selCentroCusto = CentroCustoBLL.get(txtCentroCusto.getIntValue(), true);
            fillCentroCusto();
        }

        private void searchCentroCusto_Click(object sender, RoutedEventArgs e)
        {
            callSearchCentroCusto(txtCentroCusto.getStringValue());
        }
        #endregion

        #region ADMINISTRADORA CARTÂO
        /// <summary>
        /// The administrator search and the LostFocus lookup both pass the CARTAO filter, so both
        /// routes return only card administrators.
        /// </summary>
        void callSearchAdmin_Cartao(string start_filtro)
        {
            using (RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search f = new RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search(start_filtro, FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.CARTAO))
            {
                f.ShowDialog();
                selAdministradoraCartao = f.selectedObject;
                fillAdminCartao();
            }
        }
        private void txtAdmin_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
        }

        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selAdministradoraCartao = AdministradoraCartaoBLL.get(txtAdmin_Cartao.getIntValue(), FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.CARTAO);
            fillAdminCartao();
        }

        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
        }
        private void fillAdminCartao()
        {
            txtAdmin_Cartao.Text = selAdministradoraCartao.Codigo.emptyIfZero();
            lblAdmin_Cartao__Nome.Label = selAdministradoraCartao.Nome;
        }
        #endregion

        #region CHEQUE BANCO
        void callSearchBanco(string start_filtro)
        {
            using (RecebiveisUIs.BancoUIs.BancoUISearch f = new RecebiveisUIs.BancoUIs.BancoUISearch(start_filtro))
            {
                f.ShowDialog();
                selbanco = f.bancoSelecionado;
                fillChequeBanco();
            }
        }

        private void txtBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(Key.Down))
                callSearchBanco(txtBanco.Text);
        }

        /// <summary>
        /// A blank or non-numeric entry becomes an empty Banco, which clears the label; only text
        /// that parses as an int is looked up. For example, "abc" clears the bank, while "001"
        /// parses to 1 and loads bank 1.
        /// </summary>
        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtBanco.getStringValue().isNotEmpty())
            {
                int result = 0;
                if (int.TryParse(txtBanco.Text, out result))
                    selbanco = BancoBLL.get(int.Parse(txtBanco.Text));
                else
                    selbanco = new Banco();
            }
            else
                selbanco = new Banco();
            fillChequeBanco();
        }

        private void searchBanco_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchBanco(txtBanco.Text);
        }

        private void fillChequeBanco()
        {
            txtBanco.Text = selbanco.Codigo.emptyIfZero();
            lblBanco__Nome.Label = selbanco.Nome;
        }
        #endregion

        #region CONTA BANCARIA CARTEIRA
        private void txtContaCorrenteBoleto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(Key.Down))
                callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.getStringValue());
        }

        /// <summary>
        /// A blank box becomes an empty wallet; otherwise the code is parsed and loaded.
        /// </summary>
        private void txtContaCorrenteBoleto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if ((txtContaCorrenteBoleto.getStringValue()).isNotEmpty())
                selContaBancariaCarteira = ContaBancariaCarteiraBLL.get(txtContaCorrenteBoleto.getIntValue());
            else
                selContaBancariaCarteira = new ContaBancariaCarteira();

            fillContaCorrenteBoleto();
        }

        private void searchContaCorrenteBoleto_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.getStringValue());
        }

        void callSearchContaCorrenteBoleto(string start_filtro)
        {
            using (ContaBancariaCarteiraUI_Search f = new ContaBancariaCarteiraUI_Search(start_filtro))
            {
                f.ShowDialog();
                selContaBancariaCarteira = f.selectedObject;
                fillContaCorrenteBoleto();
            }
        }

        /// <summary>
        /// The code is shown only when the wallet has an Ide. The label is filled only when
        /// Carteira is set, e.g. wallet "17" with agreement "123" shows "Carteira: 17 Convênio:
        /// 123".
        /// </summary>
        void fillContaCorrenteBoleto()
        {
            if (selContaBancariaCarteira.Ide.isEmpty())
                txtContaCorrenteBoleto.EditValue = string.Empty;
            else
                txtContaCorrenteBoleto.EditValue = selContaBancariaCarteira.Codigo.ToString();
            if (selContaBancariaCarteira.Carteira.isNotEmpty())
                lblContaCorrenteBoleto__Nome.Label = "Carteira: " + selContaBancariaCarteira.Carteira + " Convênio: " + selContaBancariaCarteira.Convenio;
            else
                lblContaCorrenteBoleto__Nome.Label = string.Empty;
        }
        #endregion

        #region EVENTOS BARRA STATUS
        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            save(true);
        }
        /// <summary>
        /// Loads a contract into the window. It adopts the contract's own related objects as the
        /// sel* selections, so a later save writes them back unchanged unless the user picks
        /// others. It also fills every editor, locks the branch field, enables the situation combo
        /// and the generator button, and records the last-generation day. The closing fill calls
        /// repaint the lookup labels and the type groups.
        /// </summary>
        public void fillForm(FinanceiroContaContrato contrato)
        {
            selCaixa = contrato.FinanceiroConta.Caixa;
            selFilial = contrato.FinanceiroConta.Filial;
            selVendedor = contrato.FinanceiroConta.Vendedor;
            selCliente = contrato.FinanceiroConta.Cliente;
            selPlanoConta = contrato.FinanceiroConta.Plano_Conta;
            selCentroCusto = contrato.FinanceiroConta.Centro_Custo;
            selContaBancariaCarteira = contrato.FinanceiroConta.ContaCorrenteCarteira;
            selAdministradoraCartao = contrato.FinanceiroConta.AdministradoraCartao;
            selbanco = contrato.FinanceiroConta.Cheque_Banco;

            // The cost center code is written raw here; fillCentroCusto further down rewrites it
            // with the empty-for-zero rule.
            txtCentroCusto.EditValue = contrato.FinanceiroConta.Centro_Custo.Codigo;
            txtCliente.EditValue = contrato.FinanceiroConta.Cliente__Codigo;
            txtDescricao.EditValue = contrato.FinanceiroConta.Descricao;
            txtDiaBase.EditValue = contrato.DiaBase;
            txtFilial.EditValue = contrato.FinanceiroConta.Filial__Codigo;
            txtInicioContrato.EditValue = contrato.DataInicioContrato.toDateTimeOrNull();
            txtFimContrato.EditValue = contrato.DataFimContrato.toDateTimeOrNull();
            txtUltimoGerado.EditValue = contrato.UltimaGeracao.toDateTimeOrNull();
            txtParcIntervalo.EditValue = contrato.Intervalo;
            txtParcValor.EditValue = contrato.FinanceiroConta.Valor;
            txtPlano.EditValue = contrato.FinanceiroConta.Plano_Conta__Codigo;
            txtSequencia.EditValue = contrato.Sequencia;
            lblCliente__Nome.Label = contrato.FinanceiroConta.Cliente__Nome;
            lblFilial__Nome.Label = contrato.FinanceiroConta.Filial.Nome;
            lblVendedor_Nome.Label = contrato.FinanceiroConta.Vendedor__Nome;
            lblCaixa_Nome.Label = contrato.FinanceiroConta.Caixa.Nome;
            txtCaixa.EditValue = contrato.FinanceiroConta.Caixa__Codigo;
            txtVendedor.EditValue = contrato.FinanceiroConta.Vendedor__Codigo;

            // The situation is set as its numeric text, which saveContrato reads back with
            // getIntValue.
            cbSituacao.EditValue = contrato.SituacaoContrato.ToString();
            txtCheque_Agencia.EditValue = contrato.FinanceiroConta.Cheque_Agencia;
            txtCheque_Conta.EditValue = contrato.FinanceiroConta.Cheque_Conta;
            txtCheque_Numero.EditValue = contrato.FinanceiroConta.Cheque_Numero;
            txtCheque_Terceiro.EditValue = contrato.FinanceiroConta.Cheque_Terceiro;

            txtCartao_Numero.EditValue = contrato.FinanceiroConta.Cartao_Numero;
            // Type and parcelamento are set before fillTipo runs below, so the visible groups
            // match the loaded contract.
            cbTipo.Text = contrato.getTipoRecebivel;
            cbParcIntervalo.Text = contrato.getTipoIntervalo;
            txtFilial.IsEnabled = false;
            cbSituacao.IsEnabled = true;
            biGerador.IsEnabled = true;
            cbParcelamento.selectIndexFromStringValue(contrato.FinanceiroConta.Tipo_Conta);
            // Only the date part is kept, matching the day-only comparison in saveContrato.
            ultimoGerado = contrato.UltimaGeracao.Date;
            fillPlano();
            fillTipo();
            fillCentroCusto();
            fillChequeBanco();
            fillAdminCartao();
            fillContaCorrenteBoleto();
        }
        #endregion

        /// <summary>
        /// Window shortcuts. F2 saves and closes, F3 saves and stays, and F5 clears the form. F6
        /// opens the generator and F7 reloads the receivables. F8 and F9 select and unselect all
        /// rows. F4, F11 and F12 print, save and email boletos.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                save(closeAfterSave: true);
            else if (e.Key.Equals(Key.F3))
                save(closeAfterSave: false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else if (e.Key.Equals(Key.F6))
                abrirGerador();
            else if (e.Key.Equals(Key.F7))
            {
                // Emptying FinanceirosGerados is what lets upgradeGridRecebiveisGerados build a
                // new source, because it only loads when that list is empty.
                selFinanceiroContaContrato.FinanceirosGerados = new List<Financeiro_Conta>();
                upgradeGridRecebiveisGerados();
                tabContratosRecebiveis.SelectTabItem(tabRecebiveis);
            }
            else if (e.Key.Equals(Key.F8))
                marcarTodosDaGridDeRecebiveis();
            else if (e.Key.Equals(Key.F9))
                desmarcarTodosDaGridDeRecebiveis();
            else if (e.Key.Equals(Key.F4))
                imprimirBoletos();
            else if (e.Key.Equals(Key.F11))
                salvarBoletos();
            else if (e.Key.Equals(Key.F12))
                enviarBoletosPorEmail();
        }

        private void biGerador_ItemClick(object sender, ItemClickEventArgs e)
        {
            abrirGerador();
        }

        /// <summary>
        /// Opens the receivable generator for the same contract object. Show returns at once, so
        /// this window stays usable while the generator is open; only errors raised while opening
        /// it reach the status bar.
        /// </summary>
        public void abrirGerador()
        {
            try
            {
                GeradorRecebiveisUI geradorUI = new GeradorRecebiveisUI(selFinanceiroContaContrato);
                geradorUI.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Loads only for a saved contract whose FinanceirosGerados is empty. Once a fetch fills
        /// that list, later calls (tab focus, print, save, email) do nothing until F7 or the
        /// refresh button empties it again.
        /// </summary>
        public void upgradeGridRecebiveisGerados()
        {
            if (selFinanceiroContaContrato.FinanceirosGerados.isEmpty() && selFinanceiroContaContrato.Ide.isNotEmpty())
            {
                try
                {
                    // ElementType lets the grid build its columns from Financeiro_Conta before any
                    // row arrives. The fetch handler touches no controls, only the captured
                    // contract and the BLL call.
                    InfiniteSource source = new InfiniteSource { AreSourceRowsThreadSafe = true, ElementType = typeof(Financeiro_Conta) };
                    // The contract is captured in a local so this source's fetches keep writing to
                    // the contract it was built for, even after clearForm or fillForm replaces the
                    // field.
                    var contrato = selFinanceiroContaContrato;
                    source.FetchRows += (o, e) =>
                    {
                        var result = FetchRows(e, contrato.Ide);
                        e.Result = result.Rows;
                        // HasMoreRows tells the grid whether to request another page when the user
                        // scrolls further.
                        e.HasMoreRows = result.HasMoreRows;
                        // This copies only the most recently fetched page.
                        contrato.FinanceirosGerados = result.Rows.OfType<Financeiro_Conta>().ToList();
                    };

                    // The new source is bound before the old one is disposed, and the field then
                    // tracks the new one for the next replacement or for Unloaded.
                    gridRecebiveisGerados.ItemsSource = source;
                    infiniteSource?.Dispose();
                    infiniteSource = source;
                    gridRecebiveisGerados.RefreshData();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
        }

        /// <summary>
        /// Loads one page: e.Skip rows are skipped, the page size is the user's Linhas setting, and
        /// the grid's sort becomes the ORDER BY text. More rows are assumed only when a full page
        /// came back. With Linhas = 50, a page of 50 leads to a request at Skip 50, while 37 stops
        /// paging. A total that is an exact multiple costs one extra, empty fetch.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e, Guid contratoIde)
        {

            var list = Financeiro_ContaBLL.listFinanceirosGeradosByContratoIde(contratoIde, customOrderBy(e), e.Skip, Login.get.User.Linhas);
            var result = list.ToArray();
            return new FetchRowsResult(result, list.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// Opens the receivable editor for the double-clicked row, loaded fresh by its Ide; any
        /// error from reading the row or loading it goes to the status bar.
        /// </summary>
        private void gridRecebiveisGerados_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var contratoExiste = new RecebiveisUIs.Recebiveis_LancUI(Financeiro_ContaBLL.get(gridRecebiveisGerados.getIdeFromSelectedItemAndValidateRow("Ide"), true), false);
                contratoExiste.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// For a MENSAL interval the day-base row is hidden and its value blanked; for DIAS it is
        /// shown. Any other interval leaves the row as it was.
        /// </summary>
        public void upgradeVisibilidade()
        {
            if (cbParcIntervalo.getIntValue(false).Equals(TIPO_INTERVALO.MENSAL.toInt()))
            {
                lyDiaBase.Visibility = Visibility.Collapsed;
                txtDiaBase.EditValue = string.Empty;
            }
            else if (cbParcIntervalo.getIntValue(false).Equals(TIPO_INTERVALO.DIAS.toInt()))
                lyDiaBase.Visibility = Visibility.Visible;
        }
        private void cbParcIntervalo_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            upgradeVisibilidade();
        }

        #region TIPO
        /// <summary>
        /// All four groups are collapsed first, and then at most one path reopens them. Cheque
        /// shows the cheque group and Cartão shows the card group. Duplicata shows the parcelamento
        /// combo, plus the boleto group only when parcelamento is Boleto. Any other type shows
        /// none.
        /// </summary>
        private void fillTipo() 
        {
            lgpCartao.Visibility = Visibility.Collapsed;
            lgpCheques.Visibility = Visibility.Collapsed;
            cbParcelamento.Visibility = Visibility.Collapsed;
            lgpBoleto.Visibility = Visibility.Collapsed;

            string tipo = cbTipo.getStringValue();
            string parcelamento = cbParcelamento.getStringValue();

            if (tipo.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription()))
            {
                lgpCheques.Visibility = Visibility.Visible;
            }
            else if (tipo.Equals(TIPO.CARTAO.toStringDescription()))
            {
                lgpCartao.Visibility = Visibility.Visible;
            }
            else if (tipo.Equals(TIPO.DUPLICATA.toStringDescription()))
            {
                cbParcelamento.Visibility = Visibility.Visible;
                if(parcelamento.Equals(TIPO_CONTA.BOLETO.toStringDescription()))
                    lgpBoleto.Visibility = Visibility.Visible;
            }
        }
        #endregion
        #region BOTÕES GRID RECEBIVEIS

        /// <summary>
        /// Makes sure the grid is loaded, then replaces FinanceirosGerados with the selected rows.
        /// This means the contract afterwards holds the selection rather than the fetched page.
        /// Printing needs at least one selected row and every row of type BOLETO. When the
        /// generated HTML is empty, only a status message appears.
        /// </summary>
        public void imprimirBoletos()
        {
            upgradeGridRecebiveisGerados();
            selFinanceiroContaContrato.FinanceirosGerados = gridRecebiveisGerados.getListSelectedItens<Financeiro_Conta>();
            try
            {
                if (!selFinanceiroContaContrato.FinanceirosGerados.Any()) throw new ExceptionFP("Boletos não encontrados");
                if (selFinanceiroContaContrato.FinanceirosGerados.Any(i => !i.Tipo_Conta.Equals(TIPO_CONTA.BOLETO.toStringDescription()))) throw new ExceptionFP("Foram detectado contas que não são do tipo boleto");
                string html = string.Empty;
                // The checkbox decides whether the boletos keep their original due dates.
                html = Financeiro_ContaBLL.genHTMLBoletosFromEditorDeContratos(selFinanceiroContaContrato.FinanceirosGerados, gerarBoletosComVencimentoOriginal());
                if (!html.isEmpty())
                {
                    Comercial.SaidaUI_Boletos sai = new Comercial.SaidaUI_Boletos(html);
                    sai.Show();
                }
                else
                    bStatus.Content = "Boletos não encontrados";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Uses the same selection and BLL checks as salvarBoletos, but the dialog is modal and
        /// errors appear in a message box instead of the status bar.
        /// </summary>
        public void enviarBoletosPorEmail()
        {
            upgradeGridRecebiveisGerados();
            selFinanceiroContaContrato.FinanceirosGerados = gridRecebiveisGerados.getListSelectedItens<Financeiro_Conta>();
            // The dialog takes a list of contracts, so the single contract is wrapped in a
            // one-item list.
            List<FinanceiroContaContrato> contratos = new List<FinanceiroContaContrato>() { selFinanceiroContaContrato };
            try
            {
                FinanceiroContaContratoBLL.verificarSeContratoPossuiFinanceirosGerados(selFinanceiroContaContrato);
                FinanceiroContaContratoBLL.validFinanceirosGeradosFromContratoForEnvioBoletos(selFinanceiroContaContrato);

                Comercial.SaidaUI_Enviar_EmailBoleto f = new Comercial.SaidaUI_Enviar_EmailBoleto(contratos, gerarBoletosComVencimentoOriginal());
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Selection and validation happen inside the try here, so any failure goes to the status
        /// bar; the save window opens non-modally.
        /// </summary>
        public void salvarBoletos()
        {
            try
            {
                upgradeGridRecebiveisGerados();
                selFinanceiroContaContrato.FinanceirosGerados = gridRecebiveisGerados.getListSelectedItens<Financeiro_Conta>();
                FinanceiroContaContratoBLL.verificarSeContratoPossuiFinanceirosGerados(selFinanceiroContaContrato);
                FinanceiroContaContratoBLL.validFinanceirosGeradosFromContratoForEnvioBoletos(selFinanceiroContaContrato);
                List<FinanceiroContaContrato> contratos = new List<FinanceiroContaContrato>() { selFinanceiroContaContrato };
                ContratosSaveBoletosUI geradorUI = new ContratosSaveBoletosUI(contratos, gerarBoletosComVencimentoOriginal());
                geradorUI.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same as F7: empties the cached receivables so the grid gets a new source, then brings
        /// the receivables tab forward.
        /// </summary>
        public void atualizaRecebiveisGerados()
        {
            selFinanceiroContaContrato.FinanceirosGerados = new List<Financeiro_Conta>();
            upgradeGridRecebiveisGerados();
            tabContratosRecebiveis.SelectTabItem(tabRecebiveis);
        }

        /// <summary>
        /// Turns the grid's sort columns into ORDER BY text, mapping each property name through
        /// MovimentoBLL and joining them with ", ". For example, an ascending sort on one column
        /// and then a descending one gives "a ASC, b DESC", using the mapped names. It returns an
        /// empty string when no column is sorted.
        /// </summary>
        private static string customOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length != 0)
            {
                var result = string.Empty;
                foreach (var sort in e.SortOrder)
                {
                    var propName = MovimentoBLL.getCustomOrderByName(sort.PropertyName);
                    var separador = (result.isEmpty()) ? string.Empty : ", ";
                    result += (sort.Direction == ListSortDirection.Ascending)
                        ? separador + propName + " ASC"
                        : separador + propName + " DESC";
                }
                return result;
            }
            return string.Empty;
        }

        /// <summary>
        /// Convert.ToBoolean turns a null EditValue into false, so an untouched checkbox means the
        /// original due dates are not used.
        /// </summary>
        public bool gerarBoletosComVencimentoOriginal()
        {
            return Convert.ToBoolean(chkGerarBoletosComVencimentoOriginal.EditValue);
        }

        /// <summary>
        /// The receivables are loaded lazily, the first time the tab gains focus.
        /// </summary>
        private void tabRecebiveis_GotFocus(object sender, RoutedEventArgs e)
        {
            upgradeGridRecebiveisGerados();
        }
        private void biAtualizarRecebiveis_ItemClick(object sender, ItemClickEventArgs e)
        {
            atualizaRecebiveisGerados();
        }

        public void marcarTodosDaGridDeRecebiveis()
        {
            gridRecebiveisGerados.SelectAll();
        }

        public void desmarcarTodosDaGridDeRecebiveis()
        {
            gridRecebiveisGerados.UnselectAll();
        }

        private void biSelecionarTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            marcarTodosDaGridDeRecebiveis();
        }

        private void biDesmarcarTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            desmarcarTodosDaGridDeRecebiveis();
        }
        #endregion

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            novoContrato();
        }

        /// <summary>
        /// A change of receivable type re-runs fillTipo so the matching detail group appears.
        /// </summary>
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipo();
        }

        private void biImprimirBoletos_ItemClick(object sender, ItemClickEventArgs e)
        {
            imprimirBoletos();
        }

        private void biSalvarBoletos_ItemClick(object sender, ItemClickEventArgs e)
        {
            salvarBoletos();
        }

        private void biEnviarEmail_ItemClick(object sender, ItemClickEventArgs e)
        {
            enviarBoletosPorEmail();
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/cadastro-de-contratos/4ac3c306-513e-4d86-8b05-75393cd9f5e3");
        }
    }
}

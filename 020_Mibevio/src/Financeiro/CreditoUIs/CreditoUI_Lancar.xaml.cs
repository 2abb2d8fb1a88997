/*
 * Lets the user enter a customer credit as a Financeiro_Conta, or view and edit the description
 * and competence date of one already saved. Building the window checks the user and access
 * permission, logs the access and clears the form; the caller's entity then replaces the empty one
 * and is shown if it has an Ide. The branch, customer and plan lookups each resolve a typed code
 * when the field loses focus, or open a search dialog on Down or a button, and write the result
 * into creditoCliente. Saving validates, copies the fields in, checks write permission, saves,
 * logs, then reloads the entity and locks the fields.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Financeiro.CreditoUIs
{
    public partial class CreditoUI_Lancar : ThemedWindow
    {
        /// <summary>
        /// The entity every lookup and save writes into; clearForm swaps in an empty one, and a
        /// successful save swaps in a fresh copy from the BLL.
        /// </summary>
        Financeiro_Conta creditoCliente;
        /// <summary>
        /// Static, so the flag is shared by every instance of this window in the process.
        /// </summary>
        private static bool selectAllRegistrado;

        //Construtor
        public CreditoUI_Lancar(Financeiro_Conta o)
        {
            initializeWindow();

            // The clearForm call in initializeWindow left an empty entity here. fillForm only
            // writes the fields when this entity has an Ide, so for a new entity the fields keep
            // what clearForm set.
            creditoCliente = o;

            fillForm();

            // Registering on the TextEdit class, not this window, adds a handler for every
            // TextEdit in the process. Only the first instance of this window adds it. The queued
            // SelectAll runs after focus handling ends, so the click that gave focus does not
            // clear the selection.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent,
                         new RoutedEventHandler((s, e) =>
                         {
                             var senderEdit = (TextEdit)s;
                             senderEdit.Dispatcher.BeginInvoke(new Action(senderEdit.SelectAll));
                         }));
            }


        }

        private void initializeWindow()
        {
            App.valCurrentUserActive();
            InitializeComponent();

            // Access permission and the access log run before the form is cleared, so no lookup is
            // filled until they have passed.
            PermissionValidatorBLL.valPermissao(Tela.Credito_Cliente, TipoPermissionEnumerator.Acessar);

            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Credito_Cliente.logAcessou(), Tela.Credito_Cliente, false);

            clearForm();

        }

        //Métodos
        private void clearForm()
        {
            // Fields are re-enabled below because fillForm locks them after a record is loaded or
            // saved. A new empty entity shows as blank lookups, since each fill method turns a
            // code of 0 into empty text.
            creditoCliente = new Financeiro_Conta();
            txtData.EditValue = null;
            txtDataCompetencia.EditValue = null;
            txtValor.EditValue = 0.00M;
            txtDescricao.Text = string.Empty;

            txtFilial.IsEnabled = true;
            txtCliente.IsEnabled = true;
            txtValor.IsEnabled = true;
            txtData.IsEnabled = true;
            txtPlano.IsEnabled = true;

            fillCliente();
            fillFilial();
            fillPlano();

            txtFilial.Focus();

            bStatus.resetContent();

        }

        private void validForm()
        {
            // Moving focus to the save button raises LostFocus on the field being edited, so a
            // typed branch, customer or plan code is resolved into creditoCliente before the
            // checks run. If focus cannot move, the save stops here.
            if (!biSalvar.Focus())
                throw new ExceptionFP("Registro inválido");

            if (txtDescricao.getStringValue().isEmpty())
                throw new ExceptionFP("Descrição é obrigatório");

            // The date is only enabled for records not yet saved, so a saved credit whose date has
            // passed can still be saved again.
            if (txtData.IsEnabled &&
                txtData.getDateTimeValue().Date < DateTime.Now.Date)
                throw new ExceptionFP(string.Format("A data de lançamento do crédito não deve ser anterior à data atual"));

            // Only a competence date that is set is checked. It must not be before today or before
            // the credit date. With today the 10th and a credit date of the 12th, a competence
            // date of the 11th passes the first check and fails the second.
            if (txtDataCompetencia.getDateTimeValue().isNotDefaultDate())
            {
                if (txtDataCompetencia.getDateTimeValue().Date < DateTime.Now.Date)
                    throw new ExceptionFP(string.Format("A data de competência do crédito deve ser igual ou superior à data atual"));

                if (txtDataCompetencia.getDateTimeValue().Date < txtData.getDateTimeValue().Date)
                    throw new ExceptionFP(string.Format("A data de competência do crédito deve ser igual ou superior à data de emissão"));

            }

        }

        /// <summary>
        /// Returns true only when validation, permission, save and reload all succeed. Any
        /// exception is caught and shown in the status bar, and the window stays open whether or
        /// not close is true.
        /// </summary>
        private bool saveFormTransaction(bool close = false)
        {

            try
            {

                validForm();

                // The fixed codes and the original due and settlement dates are set only on the
                // first save, from the date's display text.
                if (creditoCliente.Ide == Guid.Empty)
                {
                    creditoCliente.Pagar_Receber = "C";
                    creditoCliente.Tipo = "L";
                    creditoCliente.Tipo_Conta = "O";
                    creditoCliente.Situacao = "Q";
                    creditoCliente.Vencimento_Original = App.getDateTimeEdit(txtData.DisplayText);
                    creditoCliente.Quitacao_Original = App.getDateTimeEdit(txtData.DisplayText);
                }

                // One date fills issue, due and settlement, and one value fills Valor, Valor_Final
                // and Valor_Quitado, so the credit is stored as already settled in full on that
                // date.
                creditoCliente.Emissao = txtData.getDateTimeValue();
                creditoCliente.Vencimento = txtData.getDateTimeValue();
                creditoCliente.DataCompetencia = txtDataCompetencia.getDateTimeValue();
                creditoCliente.Quitacao = txtData.getDateTimeValue();

                creditoCliente.Valor = txtValor.getDecimalValue();
                creditoCliente.Valor_Final = creditoCliente.Valor_Quitado = txtValor.getDecimalValue();
                creditoCliente.Descricao = txtDescricao.Text;

                App.valCurrentUserActive();

                // Write permission is checked again just before saving, separately from the access
                // check made when the window opened.
                PermissionValidatorBLL.valPermissao(Tela.Credito_Cliente, TipoPermissionEnumerator.Gravar);

                Financeiro_ContaBLL.saveTransaction(creditoCliente);

                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Credito_Cliente.logGravou(string.Format("Cliente: {0} - Data: {1} - Valor: {2}", creditoCliente.Cliente.Codigo, creditoCliente.Vencimento.ToShortDateString(), creditoCliente.Valor.toIntOrDecimalString())), Tela.Credito_Cliente, creditoCliente.Ide);

                // The success text is set before the reload. If the reload then throws, the catch
                // overwrites it and false is returned even though the save went through.
                bStatus.Content = "Salvo com sucesso!";

                if (creditoCliente.Ide != Guid.Empty)
                {
                    // Reloading and refilling locks the branch, customer, plan, value and date
                    // fields, so later saves only change the description and competence date.
                    creditoCliente = Financeiro_ContaBLL.get(creditoCliente.Ide, true);
                    fillForm();
                }

                if (close)
                    Close();
                return true;
            }
            catch (Exception ex)
            {

                bStatus.Content = ex.getExceptionMessage();
                return false;
            }

        }

        private void fillForm()
        {

            if (creditoCliente.Ide != Guid.Empty)
            {

                fillFilial();
                fillCliente();
                fillPlano();

                txtData.EditValue = creditoCliente.Emissao;

                txtDataCompetencia.EditValue = creditoCliente.DataCompetencia.toDateTimeOrNull();

                txtValor.EditValue = creditoCliente.Valor;

                txtDescricao.EditValue = creditoCliente.Descricao;

                txtFilial.IsEnabled = false;
                txtCliente.IsEnabled = false;
                txtPlano.IsEnabled = false;
                txtValor.IsEnabled = false;
                txtData.IsEnabled = false;

            }

        }

        private void callHistorico()
        {
            try
            {
                // History needs a stored record. A fresh copy is fetched for the dialog instead of
                // passing the entity being edited.
                if (creditoCliente.Ide == Guid.Empty)
                    throw new ExceptionFP("Salve um registro antes");

                using (Financeiro_ContaUI_Link t =
                    new Financeiro_ContaUI_Link(Financeiro_ContaBLL.get(creditoCliente.Ide, true), Keys.TIPO.RECEBER))
                {
                    t.ShowDialog();
                }

            }
            catch (ExceptionFP exFP)
            {
                // Expected errors go to the status bar; any other exception is shown in a message
                // box.
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.getExceptionMessage());
            }

        }

        #region Filial

        //Carrega a tela de seleção das filiais
        private void callFilialSearch(string start_filtro)
        {

            using (MibeVio.Configuracoes.FilialUI_Search filialUI_Search = new MibeVio.Configuracoes.FilialUI_Search(start_filtro))
            {
                filialUI_Search.ShowDialog();
                // Whatever the dialog holds when it closes replaces the current branch, and the
                // display is refilled from it.
                creditoCliente.Filial = filialUI_Search.filialSelected;
                this.fillFilial();
            }
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                callFilialSearch(this.txtFilial.Text);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.resetContent();

            // The first else belongs to the TryParse check and the second to the empty check, so
            // both empty and non-numeric text reset the branch to an empty Filial, which shows as
            // a blank field.
            if (!string.IsNullOrEmpty(this.txtFilial.Text))
                if (int.TryParse(this.txtFilial.Text, out int x))
                    creditoCliente.Filial = FilialBLL.get(int.Parse(this.txtFilial.Text), false);
                else creditoCliente.Filial = new Filial();
            else creditoCliente.Filial = new Filial();

            this.fillFilial();

        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            this.callFilialSearch(this.txtFilial.Text);
        }

        private void fillFilial()
        {
            this.txtFilial.Text = creditoCliente.Filial.Codigo.ToString();
            this.lblFilial__Nome.Label = creditoCliente.Filial.Nome;
            // Code 0 marks no branch selected and is shown as an empty field instead of "0".
            if (creditoCliente.Filial.Codigo == 0)
                this.txtFilial.Text = string.Empty;
        }

        #endregion

        #region Cliente
        private void fillCliente()
        {
            txtCliente.Text = creditoCliente.Cliente.Codigo.ToString();
            lblCliente__Nome.Label = creditoCliente.Cliente.Nome;
            if (creditoCliente.Cliente.Codigo == 0)
                txtCliente.Text = string.Empty;
        }

        bool skipLostFocusCliente = false;
        private void trocaFocoVendedorClienteLocalizadoEmBridge()
        {
            // A customer that has an Ide but code 0 leaves the code field empty. The flag stops
            // the next LostFocus from reading that empty text and replacing the chosen customer
            // with an empty one, and focus then moves to the date.
            if (creditoCliente.Cliente.Codigo.isZero() && creditoCliente.Cliente.Ide.isNotEmpty())
            {
                skipLostFocusCliente = true;
                txtData.selectAllAndFocus();
            }

        }

        private void callSearchCliente(string start_filtro)
        {
            using (CRM.Cliente_SearchUI p = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                p.ShowDialog();
                creditoCliente.Cliente = p.selectedObject;
                fillCliente();

                trocaFocoVendedorClienteLocalizadoEmBridge();
            }

        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchCliente(txtCliente.Text);
            }
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // The flag is consumed only when the customer still matches that case; otherwise the
            // typed code is looked up, and empty or non-numeric text clears the customer.
            if (skipLostFocusCliente && creditoCliente.Cliente.Codigo.isZero() && creditoCliente.Cliente.Ide.isNotEmpty())
            {
                skipLostFocusCliente = false;
                return;
            }

            if (!string.IsNullOrEmpty(txtCliente.Text))
                if (long.TryParse(txtCliente.Text, out long x))
                    creditoCliente.Cliente = Cli_ForBLL.get(txtCliente.getLongValue());
                else creditoCliente.Cliente = new Cli_For();
            else creditoCliente.Cliente = new Cli_For();

            fillCliente();

        }


        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Creates a customer in a dialog and takes whatever it returns as the selected
                // customer, with the same focus handling as the search.
                using (CRM.ClienteUI c = new CRM.ClienteUI(true))
                {
                    c.ShowDialog();
                    creditoCliente.Cliente = c.selectedObject;
                    fillCliente();

                    trocaFocoVendedorClienteLocalizadoEmBridge();
                }
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.getExceptionMessage());
            }

        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }
        #endregion


        #region PlanoConta

        //Preenche o campo da interface de plano de conta
        private void fillPlano()
        {
            this.txtPlano.Text = creditoCliente.Plano_Conta.Codigo.ToString();
            this.lblPlano__Nome.Label = creditoCliente.Plano_Conta.Nome;
            // The group box background follows the brush of the selected plan.
            this.gbxPlanoContaCor.Background = creditoCliente.Plano_Conta.getBrush;
            if (creditoCliente.Plano_Conta.Codigo == 0)
                this.txtPlano.Text = string.Empty;
        }

        //Carrega a tela de seleção dos planos de conta
        private void callSearchPlano(string start_filtro)
        {
            // The search is limited to revenue plans, matching the RECEITA lookup used when a code
            // is typed.
            using (PlanoConta1UISearch p = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.RECEITA, Keys.TIPO.RECEBER))
            {
                p.ShowDialog();
                creditoCliente.Plano_Conta = p.selObject;
                this.fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                this.callSearchPlano(this.txtPlano.Text);
        }

        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same nesting as the branch lookup: empty or non-numeric text clears the plan. A
            // typed code is only looked up among revenue plans.
            if (!string.IsNullOrEmpty(this.txtPlano.Text))
                if (int.TryParse(this.txtPlano.Text, out int x))
                creditoCliente.Plano_Conta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.RECEITA);
            else creditoCliente.Plano_Conta = new PlanoConta1();
            else creditoCliente.Plano_Conta = new PlanoConta1();

            this.fillPlano();

        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchPlano(this.txtPlano.Text);
        }

        #endregion

        private void callImpressao()
        {
            try
            {
                // Printing always saves first without closing. If the save fails nothing is
                // printed and the error stays in the status bar. On success the status is reset,
                // which clears the success message, and the reloaded entity is printed.
                if (!this.saveFormTransaction())
                    return;
                Financeiro_ContaBLL.imprimirCreditoCliente(creditoCliente);
                bStatus.resetContent();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //BarButtons
        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => this.saveFormAndClose();
        /// <summary>
        /// The window closes only when the save succeeds, because Close runs inside the save's try
        /// block after the save.
        /// </summary>
        private void saveFormAndClose() => this.saveFormTransaction(true);
        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => this.saveFormTransaction();
        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => this.clearForm();
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/credito-cliente-e-forneceodr/a8b88bcb-11fa-4b94-8e49-63396609349b");
        private void biHistorico_ItemClick(object sender, ItemClickEventArgs e) => this.callHistorico();
        private void biImpressao_ItemClick(object sender, ItemClickEventArgs e) => this.callImpressao();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, F5 starts a new entry. They
            // match the save, save-and-continue and new buttons.
            if (e.Key.Equals(Key.F2))
                this.saveFormAndClose();
            else if (e.Key.Equals(Key.F3))
                this.saveFormTransaction();
            else if (e.Key.Equals(Key.F5))
                this.clearForm();
        }

    }
}

/*
 * Backs the accounting tabs of the Bridge configuration window: per-branch XML bot settings with
 * the Domínio, Questor and SIEG integrations, the CalvaTro connection block and the Cresce Vendas
 * switch. Selecting a row in gridBotXml runs changeRegistro, which shows the detail panel and
 * loads that branch's values by Filial__Codigo. applyBotXmlChanges writes them back for the
 * selected row. CalvaTro values move between the controls and selObject.BridgeConfigCalvaTro
 * through fillCalvaTroProperties and saveCalvaTroProperties, with the two chosen chart-of-accounts
 * records kept in selPlanoContaPagamentoCalvaTro and selPlanoContaRecebimentoCalvaTro. Most
 * handlers catch exceptions and show them in bStatus instead of letting them escape.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using MibeVio;
using MibeVio.Components;
using MibeVio.Configuracoes.Components;
using MibeVio.Financeiro;
using Entity;
using Entity.Configs;
using static Entity.Keys;

using System;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;
using Entity.Models.View.BotXmlViewModels;
using System.Windows.Controls;

namespace Bridge
{
    /// <summary>
    /// Interação lógica para Bridge_ConfigUI.xam
    /// </summary>
    public partial class Bridge_ConfigUI : DXWindow
    {
        #region Bot Xml

        /// <summary>
        /// Switches the document field between CPF and CNPJ according to the person-type combo:
        /// index 1 gives the CPF label and mask, and every other index gives CNPJ.
        /// </summary>
        private void cbeAutorizadoTipoFisicaOuJuridica_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Clears the field before the mask changes, so digits typed under one format are not
            // carried over into the other.
            txtAutorizadoCnpj.EditValue = string.Empty;

            if (cbeAutorizadoTipoFisicaOuJuridica.getIntValue().Equals(1))
            {
                lblAutorizadoCnpj.Label = "CPF";
                txtAutorizadoCnpj.Mask = "###.###.###-##";
            }
            else
            {
                lblAutorizadoCnpj.Label = "CNPJ";
                // In this DevExpress mask, '>' uppercases what follows, 'A' accepts a letter or
                // digit and '0' a digit. The first twelve CNPJ positions may therefore hold
                // letters, and the last two must be digits.
                txtAutorizadoCnpj.Mask = ">AA.AAA.AAA/AAAA-00";
            }

            // Puts the cursor back in the emptied field so the user can type the new document
            // right away.
            txtAutorizadoCnpj.focusAndSelectAll();
        }

        /// <summary>
        /// Runs on each grid selection change. Validation and the status reset come before the
        /// panel is made visible, so a failure leaves the panel as it was and only the message in
        /// bStatus changes.
        /// </summary>
        private void changeRegistro(BridgeConfigBotXmlFilial registro)
        {
            try
            {
                bStatus.resetContent();
                gridBotXml.validRegistroSelecionado();

                llgDetailBotXml.Visibility = Visibility.Visible;

                // Loads the detail controls by the branch code, not from the row object, so what
                // is shown comes from fillValuesBotXml's own lookup.
                fillValuesBotXml(registro.Filial__Codigo);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void gridBotXml_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            // The 'as' cast yields null when the new item is not a BridgeConfigBotXmlFilial. Any
            // exception that results is caught inside changeRegistro.
            changeRegistro(e.NewItem as BridgeConfigBotXmlFilial);
        }

        private void btnSolicitarAcessoQuestor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = "Enviando solicitação de acesso ao contador";
                // Sends the selected branch and the typed Questor CNPJ. An empty return string
                // means success, and any other string is shown in bStatus as returned.
                var ret = BLL.BotXml.BotXmlQuestorBLL.solicitaAcessoFilial(
                    gridBotXml.getSelectedItem<BridgeConfigBotXmlFilial>(),
                    txtBotXmlCnpjQuestor.getStringValue());

                bStatus.Content = ret.isEmpty() ? "Solicitação a contabilidade enviada" : ret;
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Domínio activation in two stages: look up the accountant and client that the accountant
        /// key belongs to, then activate the client key only after the user confirms.
        /// </summary>
        private void btnDominioValidarChaveContador_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gridBotXml.validRegistroSelecionado();
                var registroSelecionado = gridBotXml.getSelectedItem<BridgeConfigBotXmlFilial>();

                // The typed key is written onto the row before it is checked, so it stays on the
                // row even when it is empty, the lookup fails or the user answers No.
                registroSelecionado.ConfigIntegracaoDominio.ContadorApiKey = txtDominioChaveApiContador.getStringValue();

                if (registroSelecionado.ConfigIntegracaoDominio.ContadorApiKey.isEmpty())
                    throw new ExceptionFP("Chave api do contador inválida");

                var resposta = BLL.BotXml.BotXmlDominioBLL.getDadosContadorCliente(registroSelecionado);

                // Only a Yes answer activates the key. No leaves both key fields editable and the
                // client key unchanged.
                if (MessageBox.Show("Contador: " + resposta.accountantOfficeName
                                + " \nCNPJ: " + resposta.accountantOfficeNationalIdentity
                                + " \nCliente: " + resposta.clientName + " "
                                + " \nCPF/CNPJ: " + resposta.clientNationalIdentity
                                + " \n \nConfirma ativação da chave?", string.Empty, MessageBoxButton.YesNo)
                        .Equals(MessageBoxResult.Yes))
                {
                    registroSelecionado.ConfigIntegracaoDominio.ApiKey = BLL.BotXml.BotXmlDominioBLL.ativarChaveCliente(registroSelecionado);
                    txtDominioChaveApiCliente.EditValue = registroSelecionado.ConfigIntegracaoDominio.ApiKey;
                    // Locks the accountant key once a client key has been issued for it.
                    txtDominioChaveApiContador.IsReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Saves through the selected row's branch code, then refreshes the grid so the rows
        /// reflect the saved values. The success message is set only if both calls return without
        /// throwing, because nothing here catches.
        /// </summary>
        private void applyBotXmlChanges()
        {
            saveValuesBotXml(gridBotXml.getSelectedItem<BridgeConfigBotXmlFilial>().Filial__Codigo);
            gridBotXml.RefreshData();
            bStatus.Content = "Salvo com sucesso!";
         }

        #endregion

        #region CalvaTro

        /// <summary>
        /// Enables or disables the whole CalvaTro field group to match the checkbox.
        /// </summary>
        private void chkAtivarCalvaTro_EditValueChanged(object sender, EditValueChangedEventArgs e) => llcCamposCalvaTro.IsEnabled = chkAtivarCalvaTro.IsChecked.Value;

        private void btnValidarConexaoCalvaTro_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // Copies the on-screen values into the config first, so the connection test uses
                // what is typed now rather than what was last loaded.
                saveCalvaTroProperties();

                BLL.CalvaTro.CalvaTroBLL.verificaConexao(selObject.BridgeConfigCalvaTro);

                bStatus.Content = "Conexão válida";
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Fills the CalvaTro controls from selObject and resolves each stored id into its record
        /// through the BLL lookups. The two chart-of-accounts records are assigned before the fill
        /// helpers run, because those helpers read the fields.
        /// </summary>
        private void fillCalvaTroProperties()
        {
            txtIntervaloMinutosCalvaTro.EditValue = selObject.BridgeConfigCalvaTro.IntervaloAtualizacao;
            txtDataSyncCalvaTro.EditValue = selObject.CalvaTroLastSync;
            txtCalvaTroHost.EditValue = selObject.BridgeConfigCalvaTro.Host;
            txtCalvaTroDatabase.EditValue = selObject.BridgeConfigCalvaTro.Database;
            txtCalvaTroUser.EditValue = selObject.BridgeConfigCalvaTro.User;
            txtCalvaTroPassword.EditValue = selObject.BridgeConfigCalvaTro.Password;
            compCaixaCalvaTro.Caixa = BLL.CaixaBLL.get(selObject.BridgeConfigCalvaTro.CaixaPadrao__Ide);
            compCliForCalvaTro.Pessoa = BLL.Cli_ForBLL.getLight(selObject.BridgeConfigCalvaTro.ClientePadrao__Ide, false);
            compFuncionarioCalvaTro.Funcionario = BLL.FuncionarioBLL.getLight(selObject.BridgeConfigCalvaTro.Funcionario__Ide);
            selPlanoContaPagamentoCalvaTro = BLL.PlanoConta1BLL.get(selObject.BridgeConfigCalvaTro.PlanoContaPagarPadrao__Ide);
            selPlanoContaRecebimentoCalvaTro = BLL.PlanoConta1BLL.get(selObject.BridgeConfigCalvaTro.PlanoContaReceberPadrao__Ide);

            fillPlanoContaPagamentoCalvaTro();
            fillPlanoContaRecebimentoCalvaTro();
        }

        /// <summary>
        /// Reverse of fillCalvaTroProperties: it reads the Ide of each picked component and
        /// chart-of-accounts record, so all five must hold an object when this runs.
        /// </summary>
        private void saveCalvaTroProperties()
        {
            selObject.BridgeConfigCalvaTro.IntervaloAtualizacao = txtIntervaloMinutosCalvaTro.getIntValue();
            selObject.CalvaTroLastSync = txtDataSyncCalvaTro.getDateTimeValue();
            selObject.BridgeConfigCalvaTro.Host = txtCalvaTroHost.getStringValue();
            selObject.BridgeConfigCalvaTro.Database = txtCalvaTroDatabase.getStringValue();
            selObject.BridgeConfigCalvaTro.User = txtCalvaTroUser.getStringValue();
            selObject.BridgeConfigCalvaTro.Password = txtCalvaTroPassword.getStringValue();
            selObject.BridgeConfigCalvaTro.CaixaPadrao__Ide = compCaixaCalvaTro.Caixa.Ide;
            selObject.BridgeConfigCalvaTro.ClientePadrao__Ide = compCliForCalvaTro.Pessoa.Ide;
            selObject.BridgeConfigCalvaTro.Funcionario__Ide = compFuncionarioCalvaTro.Funcionario.Ide;
            selObject.BridgeConfigCalvaTro.PlanoContaPagarPadrao__Ide = selPlanoContaPagamentoCalvaTro.Ide;
            selObject.BridgeConfigCalvaTro.PlanoContaReceberPadrao__Ide = selPlanoContaRecebimentoCalvaTro.Ide;
        }

        /// <summary>
        /// When the code box loses focus, the record is fetched again by the typed number, and the
        /// fill helper rewrites both the code and the name label from the result.
        /// </summary>
        private void txtPlanoContaRecebimentoCalvaTro_LostFocus(object sender, RoutedEventArgs e) { selPlanoContaRecebimentoCalvaTro = BLL.PlanoConta1BLL.get(txtPlanoContaRecebimentoCalvaTro.getIntValue()); fillPlanoContaRecebimentoCalvaTro(); }
        private void txtPlanoContaPagamentoCalvaTro_LostFocus(object sender, RoutedEventArgs e) { selPlanoContaPagamentoCalvaTro = BLL.PlanoConta1BLL.get(txtPlanoContaPagamentoCalvaTro.getIntValue()); fillPlanoContaPagamentoCalvaTro(); }

        private void searchPlanoContaPagamentoCalvaTro_Click(object sender, RoutedEventArgs e)
        {
            // Opens the payment-account search seeded with the current text. After the dialog
            // closes, whatever it holds in selObject becomes the selection and is shown.
            using (var roUiSearch = new PlanoConta1UISearch(txtPlanoContaPagamentoCalvaTro.getStringValue(), PlanoConta3.TIPO.PAGAMENTO, TIPO.VENDA))
            { roUiSearch.ShowDialog(); selPlanoContaPagamentoCalvaTro = roUiSearch.selObject; fillPlanoContaPagamentoCalvaTro(); }
        }

        private void searchPlanoContaRecebimentoCalvaTro_Click(object sender, RoutedEventArgs e)
        {
            using (var roUiSearch = new PlanoConta1UISearch(txtPlanoContaRecebimentoCalvaTro.getStringValue(), PlanoConta3.TIPO.RECEBIMENTO, TIPO.VENDA))
            { roUiSearch.ShowDialog(); selPlanoContaRecebimentoCalvaTro = roUiSearch.selObject; fillPlanoContaRecebimentoCalvaTro(); }
        }

        /// <summary>
        /// emptyIfZero shows a blank box instead of "0" when the selected account has code 0.
        /// </summary>
        private void fillPlanoContaRecebimentoCalvaTro()
        {
            txtPlanoContaRecebimentoCalvaTro.EditValue = selPlanoContaRecebimentoCalvaTro.Codigo.emptyIfZero();
            lblPlanoContaRecebimentoCalvaTro__Nome.Label = selPlanoContaRecebimentoCalvaTro.Nome;
        }

        private void fillPlanoContaPagamentoCalvaTro()
        {
            txtPlanoContaPagamentoCalvaTro.EditValue = selPlanoContaPagamentoCalvaTro.Codigo.emptyIfZero();
            lblPlanoContaPagamentoCalvaTro__Nome.Label = selPlanoContaPagamentoCalvaTro.Nome;
        }

        /// <summary>
        /// The Down arrow opens the same receiving-account search as the search button.
        /// </summary>
        private void txtPlanoContaRecebimentoCalvaTro_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                using (var roUiSearch = new PlanoConta1UISearch(txtPlanoContaRecebimentoCalvaTro.getStringValue(), PlanoConta3.TIPO.RECEBIMENTO, TIPO.VENDA))
                { roUiSearch.ShowDialog(); selPlanoContaRecebimentoCalvaTro = roUiSearch.selObject; fillPlanoContaRecebimentoCalvaTro(); }
        }
        /// <summary>
        /// Same as the receiving handler, but for the payment account and the PAGAMENTO type.
        /// </summary>
        private void txtPlanoContaPagamentoCalvaTro_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                using (var roUiSearch = new PlanoConta1UISearch(txtPlanoContaPagamentoCalvaTro.getStringValue(), PlanoConta3.TIPO.PAGAMENTO, TIPO.VENDA))
                { roUiSearch.ShowDialog(); selPlanoContaPagamentoCalvaTro = roUiSearch.selObject; fillPlanoContaPagamentoCalvaTro(); }
        }

        #endregion

        #region Cresce Vendas
        /// <summary>
        /// Enables or disables the Cresce Vendas field group to match its checkbox.
        /// </summary>
        private void chkAtivarCresceVendas_EditValueChanged(object sender, EditValueChangedEventArgs e) => llcCamposCresceVendas.IsEnabled = chkAtivarCresceVendas.IsChecked.Value;

        #endregion

        /// <summary>
        /// One button serves both SIEG login and logout, chosen by the row's IsOauth: when it is
        /// true, access is revoked; otherwise the OAuth flow runs. The method is async void, so the
        /// try/catch here is what keeps failures from escaping.
        /// </summary>
        private async void btnLoginSieg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var configFilial = gridBotXml.getSelectedItem<BridgeConfigBotXmlFilial>();

                if (configFilial.ConfigIntegracaoSieg.IsOauth)
                {
                    this.btnLoginSieg.Content = "Aguarde confirmação";

                    await BLL.BotXml.BotXmlSiegBLL
                        .revokeAccess(configFilial);

                    this.btnLoginSieg.Content = "Login";
                    // IsOauth is read again after the await, so the API key panel follows whatever
                    // state the BLL call left on configFilial.
                    switchStatesSieg(configFilial);
                    this.bStatus.Content = "Logout concluído.";
                }
                else
                {
                    this.btnLoginSieg.Content = "Aguarde confirmação";
                    // Only the login branch disables the button while the OAuth flow waits for
                    // confirmation.
                    this.btnLoginSieg.IsEnabled = false;
                    this.bStatus.Content = "Aguarde confirmação";

                    await BLL.BotXml.BotXmlSiegBLL
                        .oAuth(configFilial);

                    this.btnLoginSieg.Content = "Logout";
                    switchStatesSieg(configFilial);
                    this.bStatus.Content = "Autenticação da SIEG concluída.";
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                // Re-enables the button after either branch, whether it succeeded or threw.
                this.btnLoginSieg.IsEnabled = true;
            }

        }

        /// <summary>
        /// The manual API key panel is visible only while the branch is not authenticated through
        /// OAuth.
        /// </summary>
        private void switchStatesSieg(BridgeConfigBotXmlFilial config)
        {
            llyBotXmlApiKeySieg.Visibility = config.ConfigIntegracaoSieg.IsOauth.toVisibilityInverse();
        }
    }
}

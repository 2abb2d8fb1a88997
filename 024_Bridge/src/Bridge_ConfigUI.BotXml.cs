/*
 * Event handlers and helpers for the configuration window's integration tabs. Store credentials
 * are authorized in steps: generate a code, then create a token, then fetch merchants, then save
 * into selObject. selBridgeConfigIFood carries the data between these steps and is reset after
 * each attempt. The BotXml part keeps per-branch settings in bridgeConfigBotXmls.Filiais.
 * fillBotXmlProperties lines that list up with filiais, fillValuesBotXml copies one branch's entry
 * into the form, and saveValuesBotXml copies the form back. cpfCnpjAutorizado is shared by the
 * load, save, insert and delete paths for the authorized-download list.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Windows.Controls;
using Util;
using DevExpress.Xpf.Grid;
using BLL;
using Entity;
using System.Windows;
using Util.CustomClasses;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using Entity.Enumerators;
using Entity.Enumerators.BridgeEnumerators;
using System.Windows.Input;
using DevExpress.Xpf.LayoutControl;
using Entity.Enumerators.ConfiguracaoEnumerators;
using BLL.Ifood;
using BLL.Configs;
using DevExpress.Xpf.Core;
using Util.Enumerators;

namespace Bridge
{
    /// <summary>
    /// Interaction logic for Bridge_ConfigUI.xaml
    /// </summary>
    public partial class Bridge_ConfigUI : DXWindow
    {
        /// <summary>
        /// Decodes a day-of-week bitmask into the seven checkboxes, each checked only when its
        /// DiasSemana bit is present; a mask holding just the Domingo and Sexta bits checks only
        /// those two boxes.
        /// </summary>
        private void intToDiasDaSemanaImentes(int diasDaSemana)
        {
            chkIMendesDomingo.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Domingo.toInt());
            chkIMendesSegunda.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Segunda.toInt());
            chkIMendesTerca.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Terca.toInt());
            chkIMendesQuarta.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Quarta.toInt());
            chkIMendesQuinta.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Quinta.toInt());
            chkIMendesSexta.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Sexta.toInt());
            chkIMendesSabado.IsChecked = diasDaSemana.containsBitwise(DiasSemana.Sabado.toInt());
        }

        /// <summary>
        /// generateAuthCode fills VerificationUrlComplete on selBridgeConfigIFood, which is copied
        /// into the link field. The user must do this before btnAutorizarIFood_Click can use the
        /// code. Failures put the complete exception message in bStatus.
        /// </summary>
        public void btnObterAuthorizationCodeIFood_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TokenIfoodBLL.generateAuthCode(selBridgeConfigIFood);

                txtLinkAuthorizationCodeIFood.EditValue = selBridgeConfigIFood.VerificationUrlComplete;
                habilitaComponentesIFood(selBridgeConfigIFood);
            }
            catch (Exception o)
            {
                bStatus.Content = o.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Runs the second step: store the typed code, create a token, load merchants for the typed
        /// store Guid, handle a duplicate store id, then save into selObject and refresh the grid.
        /// A failure at any step skips the remaining ones.
        /// </summary>
        private void btnAutorizarIFood_Click(object sender, RoutedEventArgs e)
        {

            try
            {

                selBridgeConfigIFood.AuthorizationCodeIFood = txtAuthorizationCodeIFood.getStringEditValue();
                TokenIfoodBLL.createToken(selBridgeConfigIFood);
                MerchantIfoodBLL.getMerchants(selBridgeConfigIFood, txtIdLojaIFood.getGuidValue());

                // Runs before the save so removerLojaIFoodDuplicada sees the active list as it was
                // before the new store is added.
                verificarDuplicadadeCredencialLoja(selBridgeConfigIFood.IdLojaIFood);
                salvarConfiguracaoIFoodGrid();
            }
            catch (Exception o)
            {
                bStatus.Content = o.Message;
            }
            finally
            {
                // Runs on success and on failure, so every attempt ends with a fresh
                // selBridgeConfigIFood and empty fields; a failed authorization must restart from
                // generating a new code.
                limparCredenciaisIFood();
                habilitaComponentesIFood(selBridgeConfigIFood);
            }
        }

        /// <summary>
        /// Marks the navigation handled and points it at the text field's URL, so the hyperlink
        /// opens the current verification URL.
        /// </summary>
        private void linkIFood_RequestNavigation(object sender, DevExpress.Xpf.Editors.HyperlinkEditRequestNavigationEventArgs e)
        {
            e.NavigationUrl = txtLinkAuthorizationCodeIFood.getStringValue();
            e.Handled = true;
        }


        /// <summary>
        /// Adds the current store config to selObject and rebinds the grid to a new active-only
        /// list, so inactive entries never appear in it.
        /// </summary>
        private void salvarConfiguracaoIFoodGrid()
        {
            Bridge_ConfigBLL.addNovaLojaNoIfoodConfig(selObject, selBridgeConfigIFood);
            gridListLojasIFood.ItemsSource = selObject.listBridgeConfigIFoodsOnlyAtivo();
        }

        private void btnRemoverConfiguracaoIFood_Click(object sender, RoutedEventArgs e) => removerConfiguracaoIFood();

        /// <summary>
        /// Clears the status first so only this attempt's error shows. The order is delete, rebind
        /// the grid, then createInterruptions on the removed store. Any exception, including from
        /// validSelectedRow, ends the sequence and is shown in bStatus.
        /// </summary>
        private void removerConfiguracaoIFood()
        {
            try
            {
                bStatus.Content = string.Empty;
                gridListLojasIFood.validSelectedRow();

                BridgeConfigIFood loja = gridListLojasIFood.getSelectedItem<BridgeConfigIFood>();
                BridgeConfigIFoodBLL.delConfigsIfoodCredencialLoja(loja);
                gridListLojasIFood.ItemsSource = selObject.listBridgeConfigIFoodsOnlyAtivo();
                MerchantIfoodBLL.createInterruptions(loja);

                // Resets DateExpireInIFood on every entry of ListaBridgeConfigIFood, inactive ones
                // included, not just on the removed store.
                selObject.ListaBridgeConfigIFood.ForEach(i => i.DateExpireInIFood = Tool.getDefaultDateTime());
            }
            catch (Exception o)
            {
                bStatus.Content = o.getExceptionMessage();
            }
        }

        /// <summary>
        /// Replaces selBridgeConfigIFood with a new instance rather than clearing fields, so
        /// nothing from a previous code or token carries into the next authorization.
        /// </summary>
        private void limparCredenciaisIFood()
        {
            selBridgeConfigIFood = new Entity.Configs.BridgeConfigIFood();
            txtLinkAuthorizationCodeIFood.EditValue = string.Empty;
            txtAuthorizationCodeIFood.EditValue = string.Empty;
            txtLinkAuthorizationCodeIFood.IsEnabled = true;
            txtAuthorizationCodeIFood.IsEnabled = true;
            txtIdLojaIFood.EditValue = string.Empty;
        }

        private void verificarDuplicadadeCredencialLoja(Guid idLojaNova)
        {
            Bridge_ConfigBLL.removerLojaIFoodDuplicada(selObject.listBridgeConfigIFoodsOnlyAtivo(), idLojaNova);
            gridListLojasIFood.ItemsSource = selObject.listBridgeConfigIFoodsOnlyAtivo();
        }

        /// <summary>
        /// Looks up the employee by the typed code; fillFuncionarioNuvemShop then writes the code
        /// back (blank when zero) and shows the name in the label.
        /// </summary>
        private void txtFuncionarioNuvemShop_LostFocus(object sender, RoutedEventArgs e)
        {
            funcionarioNuvemShop = BLL.FuncionarioBLL.get(txtFuncionarioNuvemShop.getIntValue());
            fillFuncionarioNuvemShop();
        }

        /// <summary>
        /// The Down arrow opens the employee search seeded with the typed text.
        /// </summary>
        private void txtFuncionarioNuvemShop_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchFuncionario(txtFuncionarioNuvemShop.getStringValue());
        }

        private void searchFuncionarioNuvemShop_Click(object sender, RoutedEventArgs e) => callSearchFuncionarioNuvemShop(txtFuncionarioNuvemShop.getStringValue());

        /// <summary>
        /// Shows funcionarioNuvemShop's code, blank when it is zero, and its name in the label.
        /// </summary>
        public void fillFuncionarioNuvemShop()
        {
            txtFuncionarioNuvemShop.EditValue = funcionarioNuvemShop.Codigo.emptyIfZero();
            lblFuncionarioNuvemShop__Nome.Label = funcionarioNuvemShop.Nome;
        }

        private void searchOperacaoNuvemShop_Click(object sender, RoutedEventArgs e) => callSearchOperacaoNuvemShop(txtOperacaoNuvemShop.getStringValue());

        private void txtOperacaoNuvemShop_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only exit-type (Saida) operations are looked up, with an empty third argument; the
            // result is shown by fillOperacaoNuvemShop.
            operacaoPadraoNuvemShop = OperacaoBLL.get(txtOperacaoNuvemShop.getIntValue(), OperacaoTipoEntradaSaidaEnumerator.Saida, "");
            fillOperacaoNuvemShop();
        }

        private void txtOperacaoNuvemShop_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the operation search seeded with the field's edit value.
            if (e.Key.Equals(Key.Down)) callSearchOperacao(txtOperacaoNuvemShop.getStringEditValue());
        }

        private void fillFormasPagamentoNuvemShop()
        {
            // A single list instance is assigned to all six payment combos, so they offer the same
            // active payment methods.
            List<FormaPagamento> formas = FormaPagamentoBLL.listAllOnlyAtivo(false);
            cbxNuvemShopDinheiro.ItemsSource = cbxNuvemShopDebito.ItemsSource = cbxNuvemShopCredito.ItemsSource = cbxNuvemOutros.ItemsSource = cbxNuvemBoleto.ItemsSource = cbxNuvemContaBancaria.ItemsSource = formas;
        }

        /// <summary>
        /// Upper-cases the typed answer and accepts either of two fixed phrases, with or without
        /// the space. A match shows and enables lycIntegracoes and hides lycLiberacao. Any other
        /// text restores the locked state.
        /// </summary>
        private void btnLiberar_Click(object sender, RoutedEventArgs e)
        {
            if (txtQuestion.Text.ToUpper().Equals("UNLOCK PLACEHOLDER") || txtQuestion.Text.ToUpper().Equals("UNLOCKPLACEHOLDER"))
            {
                lycIntegracoes.Visibility = Visibility.Visible;
                lycLiberacao.Visibility = Visibility.Collapsed;
                lycIntegracoes.IsEnabled = true;
            }
            else
            {
                lycIntegracoes.Visibility = Visibility.Collapsed;
                lycLiberacao.Visibility = Visibility.Visible;
                lycIntegracoes.IsEnabled = false;
            }
        }

        /// <summary>
        /// Fills the integration URLs and the interval, then populates the three combos. It then
        /// reconciles the saved branch list with the current filiais and binds it to gridBotXml.
        /// The detail group starts collapsed until a branch is opened.
        /// </summary>
        private void fillBotXmlProperties()
        {
            txtUrlIntegracaoSieg.EditValue = selObject.getUrlBaseIntegracaoSieg();
            txtUrlIntegracaoQuestor.EditValue = selObject.getUrlBaseIntegracaoQuestor();
            txtIntervaloMinutosBotXml.EditValue = selObject.BridgeConfigBotXml.IntervaloAtualizacao;
            llgDetailBotXml.Visibility = Visibility.Collapsed;

            cbTipoBotXml.fillByEnumAsComboBoxEditItem<TipoBotXmlEnumerator>(usesItemsSourceInstead: true);
            updateVisibilityBotPeriodo();
            cbBot_Periodo.fillByEnum<TipoPeriodoBotXmlEnumerator>();
            cbBot_Comportamento.fillByEnum<ComportamentoBotXmlEnumerator>();

            // bridgeConfigBotXmls comes from the logged-in Bridge; its Filiais list is then edited
            // in place below.
            bridgeConfigBotXmls = Login.get.Bridge.BridgeConfigBotXml;

            // With no saved entries, one new entry is created per branch. Otherwise entries for
            // missing branches are dropped, survivors are relinked to the current Filial objects,
            // and new branches are appended. With saved codes 1, 2, 5 and branches 1, 2, 3, entry
            // 5 is removed, 1 and 2 are relinked, and 3 is added.
            if (bridgeConfigBotXmls.Filiais.isEmpty()) bridgeConfigBotXmls.Filiais = filiais.Select(i => new BridgeConfigBotXmlFilial { Filial__Codigo = i.Codigo, Filial = i }).ToList();
            else
            {
                bridgeConfigBotXmls.Filiais.RemoveAll(i => !filiais.Select(j => j.Codigo).Contains(i.Filial__Codigo));
                bridgeConfigBotXmls.Filiais.ForEach(i => { if (filiais.Exists(j => j.Codigo.Equals(i.Filial__Codigo))) i.Filial = filiais.First(j => j.Codigo.Equals(i.Filial__Codigo)); });
                bridgeConfigBotXmls.Filiais.AddRange(filiais.Where(i => !bridgeConfigBotXmls.Filiais.Select(j => j.Filial__Codigo).Contains(i.Codigo)).Select(i => new BridgeConfigBotXmlFilial { Filial__Codigo = i.Codigo, Filial = i }).ToList());
            }

            gridBotXml.ItemsSource = bridgeConfigBotXmls.Filiais;
        }

        private void SearchPathBackup_Click(object sender, RoutedEventArgs e)
        {
            // The folder is taken only when the dialog returns OK with a non-empty path;
            // cancelling leaves the current backup path.
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK) && dialog.SelectedPath.isNotEmpty()) txtXmlPathBackup.EditValue = dialog.SelectedPath;
            }

        }

        /// <summary>
        /// Each change of period type also resets the period value to 30, overwriting whatever was
        /// loaded or typed.
        /// </summary>
        private void cbBot_Periodo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            updateVisibilityBotPeriodo();
            txtBot_Periodo.EditValue = 30;
        }

        private void updateVisibilityBotPeriodo()
        {
            // The periodic group is visible only when a period type is selected (index 0 or more)
            // and it is not NuncaLimpar. The unit label reads "dias." only for Dias and "horas."
            // otherwise, including when nothing is selected.
            llgPeriodico.Visibility = (cbBot_Periodo.getIntValue().isGreaterThanEqualToZero() && cbBot_Periodo.getIntValue().isNotEquals(TipoPeriodoBotXmlEnumerator.NuncaLimpar.toInt())).toVisibility();
            txtBotXmlDiasHoras.Content = cbBot_Periodo.getIntValue().Equals(TipoPeriodoBotXmlEnumerator.Dias.toInt()) ? "dias." : "horas.";
        }

        /// <summary>
        /// Finds the branch's entry or uses a blank one; the blank one is not added here, so
        /// opening an unsaved branch shows defaults. TipoBotXml is split into its bit values to
        /// preselect the combo. Visibility is refreshed after the period type is chosen and before
        /// the period value is set.
        /// </summary>
        private void fillValuesBotXml(int filial)
        {
            BridgeConfigBotXmlFilial configBot = bridgeConfigBotXmls.Filiais.FirstOrDefault(i => i.Filial__Codigo.Equals(filial)) ?? new BridgeConfigBotXmlFilial();
            txtDataSyncBotXml.EditValue = configBot.LastSync;
            List<int> tipos = configBot.TipoBotXml.decomposeBitwise();
            cbTipoBotXml.setSelectedFromListIntForFiltro(tipos);
            cbBot_Periodo.selectIndexFromIntValue(configBot.TipoPeriodo);
            updateVisibilityBotPeriodo();
            txtBot_Periodo.EditValue = configBot.Periodo;
            txtVerificaPendenciasACada.EditValue = configBot.VerificaPendencias;
            // Comportamento is stored as an int but is selected by its string form.
            cbBot_Comportamento.selectIndexFromStringValue(configBot.Comportamento.ToString());
            #region Legado
            txtContador_Nome.EditValue = configBot.ConfigEnvioLegado.ContadorNome;
            txtContador_Email.EditValue = configBot.ConfigEnvioLegado.ContadorEmail;
            txtContador_Email2.EditValue = configBot.ConfigEnvioLegado.ContadorEmail2;
            txtContador_Email3.EditValue = configBot.ConfigEnvioLegado.ContadorEmail3;
            txtContador_Email4.EditValue = configBot.ConfigEnvioLegado.ContadorEmail4;
            txtEmail.EditValue = configBot.ConfigEnvioLegado.Email;
            txtEmail_CC.EditValue = configBot.ConfigEnvioLegado.EmailCc;
            txtXmlBackupUrl.EditValue = configBot.ConfigEnvioLegado.XmlBackupUrl;
            // An empty backup path defaults to the absolute path of an XmlBackup folder under the
            // application's base directory.
            txtXmlPathBackup.EditValue = configBot.ConfigEnvioLegado.XmlPathBackup.isEmpty() ? Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "\\XmlBackup\\") : configBot.ConfigEnvioLegado.XmlPathBackup;
            chkForcarEnvioLink.IsChecked = configBot.ConfigEnvioLegado.ForcarEnvioLink;
            #endregion
            #region Sieg
            // The button offers Logout when the Sieg config is already OAuth-authenticated and
            // Login otherwise.
            btnLoginSieg.Content = configBot.ConfigIntegracaoSieg.IsOauth ? "Logout" : "Login";
            switchStatesSieg(configBot);
            txtBotXmlApiKeySieg.EditValue = configBot.ConfigIntegracaoSieg.ApiKey;
            #endregion
            #region Questor
            txtBotXmlCnpjQuestor.EditValue = configBot.ConfigIntegracaoQuestor.Cnpj;
            #endregion
            #region Dominio
            txtDominioChaveApiContador.EditValue = configBot.ConfigIntegracaoDominio.ContadorApiKey;
            txtDominioChaveApiCliente.EditValue = configBot.ConfigIntegracaoDominio.ApiKey;
            chkDominoBoxE.IsChecked = configBot.ConfigIntegracaoDominio.ArmazenaArquivoNuvem;
            #endregion
            #region Mellevia
            txtMelleviaChaveApi.EditValue = configBot.ConfigIntegracaoMellevia.ApiKey;
            #endregion

            // The insert and delete handlers work on cpfCnpjAutorizado, which is written back to
            // the entry in saveValuesBotXml.
            cpfCnpjAutorizado = configBot.CnpjAutorizado;

            chkEnviarSomenteRelatorioArquivo.IsChecked = configBot.ConfigEnvioLegado.EnviarSomenteRelatorio;
            chkEnviarSomenteRelatorioPortalContador.IsChecked = configBot.ConfigIntegracaoPortalContador.EnviarSomenteRelatorio;
            fillAutorizadosDownload();
            cbTipoData.selectIndexFromIntValue(configBot.TipoDataRelatorio);
        }

        /// <summary>
        /// Mirrors fillValuesBotXml field by field. Any field added to one method needs the same
        /// change in the other, or its value will not round-trip.
        /// </summary>
        private void saveValuesBotXml(int filial)
        {
            BridgeConfigBotXmlFilial configBot = bridgeConfigBotXmls.Filiais.FirstOrDefault(i => i.Filial__Codigo.Equals(filial)) ?? new BridgeConfigBotXmlFilial();
            configBot.Filial__Codigo = filial;
            // LastSync and LastPendencia both receive the same date from the form.
            configBot.LastSync = configBot.LastPendencia = txtDataSyncBotXml.getDateTimeValue();
            configBot.TipoBotXml = 0;
            // Resets the mask and then adds up the selected enum values. For distinct bit values
            // the sum equals the combined mask, so values 1 and 4 store 5, which decomposeBitwise
            // splits back into 1 and 4 on the next load.
            configBot.TipoBotXml += cbTipoBotXml.getEnumIntValues().Sum();
            configBot.Periodo = txtBot_Periodo.getIntValue();
            configBot.TipoPeriodo = cbBot_Periodo.getIntValue();
            configBot.Comportamento = cbBot_Comportamento.getIntValue();
            configBot.TipoDataRelatorio = cbTipoData.getIntValue();
            configBot.VerificaPendencias = txtVerificaPendenciasACada.getIntValue();
            #region Legado
            configBot.ConfigEnvioLegado.ContadorNome = txtContador_Nome.getStringValue();
            configBot.ConfigEnvioLegado.ContadorEmail = txtContador_Email.getStringValue();
            configBot.ConfigEnvioLegado.ContadorEmail2 = txtContador_Email2.getStringValue();
            configBot.ConfigEnvioLegado.ContadorEmail3 = txtContador_Email3.getStringValue();
            configBot.ConfigEnvioLegado.ContadorEmail4 = txtContador_Email4.getStringValue();
            configBot.ConfigEnvioLegado.Email = txtEmail.getStringValue();
            configBot.ConfigEnvioLegado.EmailCc = txtEmail_CC.getStringValue();
            configBot.ConfigEnvioLegado.XmlBackupUrl = txtXmlBackupUrl.getStringValue();
            configBot.ConfigEnvioLegado.XmlPathBackup = txtXmlPathBackup.getStringValue();
            configBot.ConfigEnvioLegado.ForcarEnvioLink = chkForcarEnvioLink.IsChecked.Value;
            #endregion
            #region Sieg
            configBot.ConfigIntegracaoSieg.ApiKey = txtBotXmlApiKeySieg.getStringValue();
            #endregion
            #region Questor
            configBot.ConfigIntegracaoQuestor.Cnpj = txtBotXmlCnpjQuestor.getStringValue();
            #endregion
            #region Dominio
            configBot.ConfigIntegracaoDominio.ContadorApiKey = txtDominioChaveApiContador.getStringValue();
            configBot.ConfigIntegracaoDominio.ApiKey = txtDominioChaveApiCliente.getStringValue();
            configBot.ConfigIntegracaoDominio.ArmazenaArquivoNuvem = chkDominoBoxE.IsChecked.Value;
            #endregion 
            #region Mellevia
            configBot.ConfigIntegracaoMellevia.ApiKey = txtMelleviaChaveApi.getStringValue();
            #endregion
            configBot.CnpjAutorizado = cpfCnpjAutorizado;

            configBot.ConfigEnvioLegado.EnviarSomenteRelatorio = chkEnviarSomenteRelatorioArquivo.IsChecked.Value;
            configBot.ConfigIntegracaoPortalContador.EnviarSomenteRelatorio = chkEnviarSomenteRelatorioPortalContador.IsChecked.Value;

            // Existing entries were edited in place above; only a branch that had no entry gets
            // the new object appended, so no duplicates are created.
            if (bridgeConfigBotXmls.Filiais.FirstOrDefault(i => i.Filial__Codigo.Equals(filial)) == null) bridgeConfigBotXmls.Filiais.Add(configBot);
        }

        #region botoes

        /// <summary>
        /// Errors from applying the BotXml changes are shown in bStatus rather than propagated.
        /// </summary>
        private void btnAplicarBotXml_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                applyBotXmlChanges();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion

        /// <summary>
        /// Opens the double-clicked branch for editing, or a blank entry when no row is selected.
        /// </summary>
        private void gridBotXml_MouseDoubleClick(object sender, MouseButtonEventArgs e) => changeRegistro(gridBotXml.getSelectedItem<BridgeConfigBotXmlFilial>() ?? new BridgeConfigBotXmlFilial());

        /// <summary>
        /// Enables the BotXml field group only while the activation checkbox is checked.
        /// </summary>
        private void chkAtivarBotXml_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) => llcCamposBotXml.IsEnabled = chkAtivarBotXml.IsChecked.Value;

        /// <summary>
        /// Rebuilds the period options on every type change. When the Pendencia flag is among the
        /// selected types, only NuncaLimpar and Dias are offered. If nothing ends up selected, Dias
        /// is selected. Without Pendencia, the full enum is loaded.
        /// </summary>
        private void cbTipoBotXml_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            cbBot_Periodo.Items.Clear();

            if (cbTipoBotXml.getSelectedFromListInt(false).containsBitWise(TipoBotXmlEnumerator.Pendencia.toInt()))
            {
                // Obriga a só ter a opção de Dias e nunca limpar a fila enquanto por pendencia ativo
                cbBot_Periodo.Items.AddRange(new ItemCombobox[] { TipoPeriodoBotXmlEnumerator.NuncaLimpar.getItemFromEnum(), TipoPeriodoBotXmlEnumerator.Dias.getItemFromEnum() });
                if (cbBot_Periodo.getIntValue().isLessThanZero()) cbBot_Periodo.selectIndexFromIntValue(TipoPeriodoBotXmlEnumerator.Dias.toInt());

            }
            else cbBot_Periodo.fillByEnum<TipoPeriodoBotXmlEnumerator>();
        }

        private void btnAutorizadoInserir_Click(object sender, RoutedEventArgs e) => insertAutorizadoDownload();

        /// <summary>
        /// The CPF/CNPJ is stripped of special characters so it matches the stored format. The
        /// input is cleared before validation, so a rejected value is also cleared. On success it
        /// is appended and the grid is refreshed.
        /// </summary>
        private void insertAutorizadoDownload()
        {
            try
            {
                string cnpjCpf = Util.Extensions.StringExtension.removeCaracteresEspeciais(txtAutorizadoCnpj.getStringValue());
                txtAutorizadoCnpj.EditValue = string.Empty;
                FilialBLL.validAutorizadoDefaultDownloadXml(cnpjCpf, cpfCnpjAutorizado);
                cpfCnpjAutorizado.Add(cnpjCpf);
                fillAutorizadosDownload();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                txtAutorizadoCnpj.focusAndSelectAll();
            }
        }

        /// <summary>
        /// Rebinding and calling RefreshData make the grid show the list after items are added or
        /// removed in place.
        /// </summary>
        private void fillAutorizadosDownload()
        {
            try
            {
                gridAutorizados.ItemsSource = cpfCnpjAutorizado;
                gridAutorizados.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the selected row's "cnpj" value and strips it the same way as on insert, so Remove
        /// compares like with like. Then it refocuses the input and refreshes the grid.
        /// </summary>
        private void deleteAutorizado()
        {
            try
            {
                string cnpjCpf = Util.Extensions.StringExtension.removeCaracteresEspeciais(gridAutorizados.getStringValueFromSelectedItem("cnpj"));
                cpfCnpjAutorizado.Remove(cnpjCpf);
                txtAutorizadoCnpj.focusAndSelectAll();
                fillAutorizadosDownload();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The Delete key removes the selected authorized CPF/CNPJ; errors go to bStatus.
        /// </summary>
        private void gridAutorizados_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete)) deleteAutorizado();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
    }
}

/*
 * Partial-class handlers for the customer form that drive address entry (postal-code lookup, city
 * resolution, an editable list of extra addresses), credit-limit display, delivery areas, WhatsApp
 * links, vehicle-plate import, the tab permission check and printing. Event handlers mostly
 * delegate to private call/fill methods, which ask a BLL class for data and write the result back
 * into controls. Errors are caught and shown as text in bStatus. The methods share form state:
 * selectedObject, selEnderecos, selCidade, listAreaEntrega, osConfig and
 * recebiveisSuperBuscaParameter.
 */
using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs;
using BLL;
using ConstantManager;
using BLL.BuscaCep;
using Entity;
using Entity.Enumerators;
using Entity.Models.View;
using Entity.Parameter;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Util;
using Util.Extensions;
using Util.CustomClasses;
using MibeVio.CRM.RelatoriosUIs;
using MibeVio.CRM.RelatoriosUIs.FichaUIs;
using MibeVio.Configuracoes;
using Util.Enumerators;
using Entity.BuscaCep;
using System.Windows.Controls;
using DevExpress.XtraReports.Parameters;
using MibeVio.GeneralUIs;

using Entity.Models.View.ApiPlacasViewModels;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using BLL.ApiPlacas;
using ApiPlacasEnumerators = Entity.Enumerators.ApiPlacasEnumerators;
using MibeVio.CRM.CidadesUIs;
using MibeVio.CRM.PessoaUIs.EnderoPessoaUIs;
using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs;

namespace MibeVio.CRM
{
    public partial class ClienteUI
    {
        /// <summary>
        /// Opens the function search modally with the typed text as its starting filter, then
        /// copies the dialog's selection into selectedObject.Funcao and redraws it with fillFuncao.
        /// </summary>
        void callSearchFuncao(string startFiltro)
        {
            try
            {
                using (FuncionarioFuncaoUISearch us = new FuncionarioFuncaoUISearch(startFiltro))
                {
                    us.ShowDialog();
                    // DialogResult is not checked, so whatever FuncionarioFuncaoSelecionado holds
                    // when the dialog closes replaces the current function.
                    selectedObject.Funcao = us.FuncionarioFuncaoSelecionado;
                    this.fillFuncao();
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void txtFuncao__Codigo_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Down arrow opens the search, seeded with the code typed so far.
            if (e.Key.Equals(Key.Down)) callSearchFuncao(txtFuncaoCodigo.getStringValue());
        }

        /// <summary>
        /// Takes the limit total already shown in lblLimiteTotal and the client's total debit from
        /// the server. It shows used = debit and available = total − debit, both in "n2" format.
        /// Example: total 1000 and debit 250.5 display "250.50" and "749.50", with separators set
        /// by the current culture.
        /// </summary>
        private void fillLimiteUtilizado()
        {
            try
            {
                bStatus.Content = string.Empty;
                decimal totalLimite = 0;
                decimal debitoTotal = 0;
                totalLimite = lblLimiteTotal.getDecimalValue();
                // The splash is shown only in bridge mode, and the finally block hides it under
                // the same condition.
                if (Login.get.ModoBridge) App.initializeSplashScreen("Buscando as informações de crédito no servidor...");
                debitoTotal = BLL.Financeiro_ContaBLL.getTotalDebitoServer(selectedObject);
                lblLimiteUsado.Content = debitoTotal.ToString("n2");
                lblLimiteDisponivel.Content = (totalLimite - debitoTotal).ToString("n2");
            }
            catch (Exception e)
            {
                if (Login.get.ModoBridge) Entity.CommonVr.hideSplashScreen();
                // The message comparison is exact, so only this wording becomes the friendlier
                // text and any other error is shown as is.
                if (e.getExceptionMessage().Equals("O computador remoto recusou a conexão de rede"))
                    bStatus.Content = "Não foi possível se comunicar com o servidor";
                else bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                if (Login.get.ModoBridge) Entity.CommonVr.hideSplashScreen();
            }
        }

        private void btnLoadLimiteCredito_Click(object sender, RoutedEventArgs e)
        {
            fillLimiteUtilizado();
        }

        private void SearchCep_Click(object sender, RoutedEventArgs e)
        {
            searchEnderecoByCep();
        }

        private void searchEnderecoByCep()
        {
            try
            {
                // The CEP is reduced to digits only to test for emptiness. If no digits remain,
                // the field gets focus and nothing is queried. The raw DisplayText, mask included,
                // is what gets sent to the lookup.
                if (this.txtCep.DisplayText.removeCaracteresExcetoOnlyNumero().isEmpty()) this.txtCep.focusAndSelectAll();
                else
                {
                    App.initializeSplashScreen("Buscando endereço. Aguarde...");
                    fillEnderecoByApi(EnderecoBLL.getEnderecoByCep(this.txtCep.DisplayText));
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
            finally
            {
                // Runs on every path, including the empty-CEP path where no splash was started.
                Entity.CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// selEnderecos keeps addresses marked Apagado. The grid gets a new filtered list each
        /// time, so deleted entries are hidden but stay in the collection.
        /// </summary>
        private void refreshListEnderecos()
        {
            this.gridEnderecos.ItemsSource = selEnderecos.Where(i => !i.Status.isApagado()).ToList();
            this.gridEnderecos.RefreshData();
        }

        private void delEndereco()
        {
            try
            {
                // Matches the selected row's Ide against selEnderecos. With no match, an empty
                // EnderecoPessoa is used, its empty Ide fails the check below, and nothing is
                // changed. isValidDelete runs first, and if it throws, the status bar shows the
                // message and the address stays.
                EnderecoPessoa endereco = selEnderecos.FirstOrDefault(x => x.Ide.Equals(gridEnderecos.getIdeFromSelectedItemAndValidateRow("Ide"))) ?? new EnderecoPessoa();
                BLL.EnderecoPessoaBLL.isValidDelete(endereco.Ide);
                if (endereco.Ide.isNotEmpty())
                {
                    // Soft delete: only the status changes, and the entry stays in selEnderecos.
                    endereco.Status = Registro.Status.Apagado.toInt();
                    refreshListEnderecos();
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Copies street, complement and neighbourhood from the lookup result and resolves the city
        /// through loadCidade with the returned UF and locality. Focus moves to the number field
        /// only when the result carries a CEP.
        /// </summary>
        private void fillEnderecoByApi(Endereco endereco)
        {
            this.txtEndereco.EditValue = endereco.logradouro;
            this.txtComplemento.EditValue = endereco.complemento;
            this.cbBairro.EditValue = endereco.bairro;
            this.loadCidade(endereco.uf, endereco.localidade);
            if (endereco.cep.isNotEmpty()) this.txtNum.Focus();
        }

        /// <summary>
        /// Upsert by Ide. An unseen Ide is appended. A known Ide has its address fields copied onto
        /// the instance already in the list, which keeps that instance and its Ide and Status. The
        /// grid is refreshed either way.
        /// </summary>
        private void callEditOrAddEnderecoAdicional(EnderecoPessoa endereco)
        {
            if (!selEnderecos.Any(i => i.Ide.Equals(endereco.Ide)))
                selEnderecos.Add(endereco);
            else
            {
                EnderecoPessoa end = selEnderecos.FirstOrDefault(x => x.Ide.Equals(endereco.Ide));
                if (end != null)
                {
                    end.Descricao = endereco.Descricao;
                    end.Logradouro = endereco.Logradouro;
                    end.Numero = endereco.Numero;
                    end.Complemento = endereco.Complemento;
                    end.Bairro = endereco.Bairro;
                    end.PontoReferencia = endereco.PontoReferencia;
                    end.Cidade = endereco.Cidade;
                    end.Uf = endereco.Uf;
                    end.Cep = endereco.Cep;
                }
            }
            this.refreshListEnderecos();
        }

        private void callAddEnderecoAdicional()
        {
            try
            {
                EnderecoPessoaUI endPessoa = new EnderecoPessoaUI() { Owner = this };
                // ShowDialog returns a nullable bool. Only an explicit true adds the address.
                // Owner keeps the dialog tied to this form.
                if (endPessoa.ShowDialog().Value) this.callEditOrAddEnderecoAdicional(endPessoa.SelObject);
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void callEditEnderecoAdicional()
        {
            try
            {
                // The dialog gets the instance from selEnderecos that matches the selected row, or
                // a new empty address when none matches. A confirmed result then goes through the
                // same upsert as an insert.
                EnderecoPessoaUI endPessoa = new EnderecoPessoaUI(selEnderecos.Where(i => i.Ide.Equals(gridEnderecos.getIdeFromSelectedItemAndValidateRow("Ide"))).FirstOrDefault() ?? new EnderecoPessoa()) { Owner = this };
                if (endPessoa.ShowDialog().Value) this.callEditOrAddEnderecoAdicional(endPessoa.SelObject);
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void BtnInserirEndereco_Click(object sender, RoutedEventArgs e)
        {
            this.callAddEnderecoAdicional();
        }

        private void TableEnderecos_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.callEditEnderecoAdicional();
        }

        private void GridEnderecos_KeyUp(object sender, KeyEventArgs e)
        {
            // The Delete key on the address grid triggers the soft delete of the selected row.
            if (e.Key.Equals(Key.Delete)) delEndereco();
        }

        /// <summary>
        /// Public entry point that switches to the installment-history tab. It sets the end date to
        /// today and picks the first situation before calling callSearchParcelamento, so the search
        /// runs with these filters.
        /// </summary>
        public void selectAndShowAbaParcelamentos()
        {
            tabMovimentar.SelectedItem = tabItemHistory;
            tabHistoricoParcelamento.IsSelected = true;
            this.txtDataFNParcelamento.EditValue = DateTime.Now.Date;
            cbSituacao.SelectedIndex = 0;
            callSearchParcelamento();
        }

        /// <summary>
        /// The dialog's selObj replaces selCidade outright, then fillCidade writes its name and UF
        /// into the fields. This method has no try/catch, so exceptions reach the calling handler.
        /// </summary>
        private void callCidadeClienteSearch(string start_filtro)
        {
            using (CidadesSearch fs = new CidadesSearch(start_filtro))
            {
                fs.ShowDialog();
                selCidade = fs.selObj;
                fillCidade();
            }
        }

        private void txtCidadeCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Down arrow opens the city search seeded with the typed city name.
            if (e.Key.Equals(Key.Down)) this.callCidadeClienteSearch(this.txtCidade.DisplayText);
        }

        private void txtCidadeCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the city field re-resolves the city from the UF and name currently typed.
            this.loadCidade(this.txtUF.DisplayText, this.txtCidade.DisplayText);
        }

        /// <summary>
        /// Looks the city up by UF and name first. If that result has an empty Ide, it retries by
        /// name alone. Then it fills both fields and calls getCodigoIbge. With a wrong UF the
        /// name-only lookup can still find the city, and fillCidade then overwrites txtUF with that
        /// city's UF.
        /// </summary>
        private void loadCidade(string uf, string cidade)
        {
            try
            {
                bStatus.Content = string.Empty;
                selCidade = CidadesBLL.get(uf, cidade);
                if (selCidade.Ide.isEmpty()) selCidade = CidadesBLL.get(cidade);
                this.fillCidade();
                this.getCodigoIbge();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void searchCidadeCliente_Click(object sender, RoutedEventArgs e)
        {
            this.callCidadeClienteSearch(this.txtCidade.DisplayText);
        }

        private void fillCidade()
        {
            this.txtCidade.EditValue = selCidade.Cidade;
            this.txtUF.EditValue = selCidade.UF;
        }

        /// <summary>
        /// Validates a new photo before it is accepted. Values that are not a BitmapImage,
        /// including a cleared value, pass without checks. A validation exception cancels the
        /// change, so the previous image stays.
        /// </summary>
        private void imgProduto_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            try
            {
                BitmapImage image = e.NewValue as BitmapImage;
                if (image == null) return;
                FotoBLL.validImage(image);
            }
            catch (Exception ex)
            {
                e.IsCancel = true;
                e.Handled = true;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFone1OpenWhatsappChat(object sender, RoutedEventArgs e)
        {
            this.callWhatsapp(txtFone1.getStringValue());
        }

        private void txtFone2OpenWhatsappChat(object sender, RoutedEventArgs e)
        {
            this.callWhatsapp(txtFone2.getStringValue());
        }

        private void txtFaxOpenWhatsappChat(object sender, RoutedEventArgs e)
        {
            this.callWhatsapp(txtFax.getStringValue());
        }

        /// <summary>
        /// Passes the field text unchanged to the BLL, which builds the WhatsApp Web call from it.
        /// </summary>
        public void callWhatsapp(string campoCelular)
        {
            BLL.Cli_ForBLL.callWhatsappWebFromCelular(campoCelular);
        }

        private void btnInsertAreaEntrega_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Requires Gravar permission on the AreaEntrega screen. When the check returns
                // false, the method just returns without writing anything to bStatus.
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.AreaEntrega, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Login.get.User))
                    this.callAddAreaEntrega();
                else return;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Requires a neighbourhood; the exception thrown for an empty one is shown by the caller's
        /// catch. The fee dialog opens with the Valor of an existing area matching neighbourhood,
        /// city and UF. Example: a match with Valor 5.00 opens at 5.00, and no match opens at 0.
        /// </summary>
        private void callAddAreaEntrega()
        {
            string bairro = this.cbBairro.EditText;
            string cidade = this.txtCidade.getStringValue();
            string uf = this.txtUF.getStringValue();
            if (bairro.isEmpty()) throw new Exception("Selecione o bairro");
            // Matching uses exact, case-sensitive string equality on all three fields against the
            // cached listAreaEntrega.
            decimal valorTaxaEntrega = listAreaEntrega.FirstOrDefault(i => i.Bairro.Equals(bairro) && i.Cidade.Equals(cidade) && i.UF.Equals(uf))?.Valor ?? 0;
            using (InformarTaxaEntregaUI informarTaxaEntregaUI = new InformarTaxaEntregaUI(valorTaxaEntrega))
            {
                informarTaxaEntregaUI.ShowDialog();
                // Only an explicit true result creates the area; closing or cancelling leaves
                // everything as it was.
                if (informarTaxaEntregaUI.DialogResult.HasValue && informarTaxaEntregaUI.DialogResult.Value)
                {
                    decimal valor = informarTaxaEntregaUI?.valorTaxaEntrega ?? 0;
                    // The combo list is reloaded before the fields are filled, so the new
                    // neighbourhood is already among cbBairro's items when its EditValue is set.
                    AreaEntrega area = AreaEntregaBLL.createNewAreaEntregaIfNotExists(uf, cidade, bairro, valor);
                    fillCbAreaEntrega();
                    fillEnderecoByAreaEntrega(area);
                }
            }
        }

        private void fillEnderecoByAreaEntrega(AreaEntrega areaEntrega)
        {
            this.txtUF.EditValue = areaEntrega.UF;
            this.txtCidade.EditValue = areaEntrega.Cidade;
            this.cbBairro.EditValue = areaEntrega.Bairro;
        }

        private void fillCbAreaEntrega()
        {
            // listAreaEntrega keeps the full records for the fee lookup in callAddAreaEntrega. The
            // combo gets only neighbourhood names without Distinct, so a name used in several
            // cities appears more than once.
            listAreaEntrega = AreaEntregaBLL.list();
            this.cbBairro.ItemsSource = listAreaEntrega.Select(i => i.Bairro).ToList();
            this.cbBairro.RefreshData();
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the help page for this form in the default browser.
            AbrirNavegador.padrao("https://help.example/publico/post/cadastro-de-clientes-e-fornecedores/46622eac-d419-45ce-9293-96502c2a8dc5");
        }

        private void biImprimir_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            printFicha();
        }

        private void btnVisualizarCredito_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchCreditoCliente();
        }

        /// <summary>
        /// Throws if no client is loaded, then clears the status. It writes the date range and
        /// client Ide into the shared parameter object, changing it in place on every call, and
        /// binds the credit list returned for those values.
        /// </summary>
        private void callSearchCreditoCliente()
        {
            try
            {
                this.validClienteCarregado();
                Entity.Extensions.resetContent(this.bStatus);
                this.recebiveisSuperBuscaParameter.DataVencimento.StartDate = this.txtDataIN.getDateTimeValue();
                this.recebiveisSuperBuscaParameter.DataVencimento.EndDate = this.txtDataFN.getDateTimeValue();
                this.recebiveisSuperBuscaParameter.Cliente.Ide = this.selectedObject.Ide;
                this.gcCredito.ItemsSource = BLL.Financeiro_ContaBLL.listByCredito(recebiveisSuperBuscaParameter);
            }
            catch (Exception e)
            {
                // Uses the complete exception message here, not the short one used by the other
                // handlers.
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        private void tabMovimentar_SelectionChanging(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {
            try
            {
                Entity.Extensions.resetContent(this.bStatus);
                // Only a switch to the prescription tab is checked, against Acessar permission. A
                // failed check makes the catch cancel the selection, so the current tab stays
                // open.
                if (e.NewSelectedItem != null && (e.NewSelectedItem as DevExpress.Xpf.Core.DXTabItem).Name.Equals(tabReceituario.Name))
                    PermissionValidatorBLL.valPermissao(Entity.Tela.PessoaReceituario, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                bStatus.setExceptionMessage(ex);
            }
        }
        private void biImportarPlaca_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            importarPlaca();
        }

        /// <summary>
        /// Finds the identifier field configured as a plate and queries the plate API with the
        /// branch's token. When data comes back, each of the ten identifier fields is passed with
        /// its own config to setValorCampoApiPlacas, which decides what to write into it.
        /// </summary>
        private void importarPlaca()
        {
            try
            {
                string numeroPlaca = String.Empty;
                // The first field in order 1 to 10 configured as PLACA wins. If none is,
                // numeroPlaca stays empty and the query is still sent.
                if (osConfig.Campo1.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador1.getStringValue();
                else if (osConfig.Campo2.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador2.getStringValue();
                else if (osConfig.Campo3.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador3.getStringValue();
                else if (osConfig.Campo4.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador4.getStringValue();
                else if (osConfig.Campo5.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador5.getStringValue();
                else if (osConfig.Campo6.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador6.getStringValue();
                else if (osConfig.Campo7.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador7.getStringValue();
                else if (osConfig.Campo8.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador8.getStringValue();
                else if (osConfig.Campo9.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador9.getStringValue();
                else if (osConfig.Campo10.ApiPlacasTipo.Equals((Int32)ApiPlacasEnumerators.ApiPlacasEnumerator.PLACA))
                    numeroPlaca = txtOsIdentificador10.getStringValue();

                App.initializeSplashScreen("Buscando informações do veículo pela placa, aguarde...");
                var dadosPlaca = ApiPlacasBLL.GetDadosPlaca(numeroPlaca, Login.get.Filial.TokenApiPlacas);
                if (dadosPlaca != null)
                {
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador1, osConfig.Campo1, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador2, osConfig.Campo2, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador3, osConfig.Campo3, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador4, osConfig.Campo4, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador5, osConfig.Campo5, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador6, osConfig.Campo6, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador7, osConfig.Campo7, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador8, osConfig.Campo8, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador9, osConfig.Campo9, dadosPlaca);
                    ApiPlacasBLL.setValorCampoApiPlacas(txtOsIdentificador10, osConfig.Campo10, dadosPlaca);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // The splash is hidden on success, on failure and when the API returns null.
                CommonVr.hideSplashScreen();
            }
        }
        private void printFicha()
        {
            try
            {
                // Validation can throw, which skips the report and shows the message.
                BLL.Cli_ForBLL.isValidPrintFicha(selectedObject);

                // The report parameter lists only the current client's Ide, so the sheet covers
                // this one client.
                FichaParameter fichaParameter = new FichaParameter() { ListIdesPessoas = new List<Guid>() { selectedObject.Ide } };

                FichaUIResult fichaUIResult = new FichaUIResult(fichaParameter);
                fichaUIResult.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fills the branch combo from the BLL's item list and preselects the value 0 through the
        /// filter-selection helper.
        /// </summary>
        private void createFiliasCydaros()
        {
            this.cbListFilialCydaro.ItemsSource = BLL.FilialBLL.toComboBoxEditItem();
            this.cbListFilialCydaro.setSelectedFromListIntForFiltro(new List<int>() { 0 });
        }
    }
}

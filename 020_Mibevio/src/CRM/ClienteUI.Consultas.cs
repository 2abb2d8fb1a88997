/*
 * Query tabs and helper actions for the client window. Movement history pages rows from the
 * business layer through an infinite source, and product movements use a LINQ instant-feedback
 * source. Cheque, card, Pix and installment receivables are loaded straight into their grids, with
 * zero or placeholder values shown as blanks. Lookup handlers keep country, mandatory seller, IBGE
 * codes, freight and credit limit fields in step with the loaded client in selectedObject. Most
 * query actions call validClienteCarregado first and report failures in the bStatus bar, so a
 * failed query leaves the grid as it was.
 */
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Data;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.CRM.ClienteUIs;
using MibeVio.CRM.PaisesUIs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using Util.Extensions;
using Util.Collections;
using ConstantManager;
using System.Diagnostics;
using BLL.ReceitaWs;
using System.Net.Http;
using DevExpress.XtraPrinting;
using MibeVio.Configuracoes.FuncionarioUIs;

namespace MibeVio.CRM
{
    /// <summary>
    /// Interaction logic for ClienteUI.xaml
    /// </summary>
    public partial class ClienteUI : ThemedWindow, IDisposable
    {

        /// <summary>
        /// Shows an invoice-number cell as blank when it holds zero, so a movement with no NF-e or
        /// NFC-e has no visible "0".
        /// </summary>
        private void gridControlMovimento_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The value goes through toInt before the zero test, so any value that converts to 0
            // is hidden in both invoice columns.
            if (e.Column.FieldName.Equals("NFe__Numero_Nota") && e.Value.toInt().isZero())
                e.DisplayText = string.Empty;
            else if (e.Column.FieldName.Equals("NFCe__Numero_Nota") && e.Value.toInt().isZero())
                e.DisplayText = string.Empty;
        }

        /// <summary>
        /// Serves one page for the infinite source: e.Skip is the offset, and the user's Linhas
        /// setting is the page size.
        /// </summary>
        private DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // The query is rebuilt from the shared fields dateRange, tipoMovimento and
            // selectedObject on every page request. Changing those fields affects the next pages
            // fetched, not rows already in the grid.
            List<Entity.Movimento> source = BLL.MovimentoBLL.listHistoricoCliente(dateRange,
                                  selectedObject.Ide,
                                  tipoMovimento,
                                  customOrderBy(e),
                                  e.Skip,
                                  Entity.Login.get.User.Linhas);

            object[] rows = source.ToArray();
            // A page counts as full when it holds exactly Linhas rows. With Linhas = 50, a 50-row
            // page asks the grid to fetch again, while a 37-row page ends scrolling. If exactly 50
            // rows remain, one more request returns 0 rows and stops.
            return new DevExpress.Xpf.Data.FetchRowsResult(rows, source.Count.Equals(Entity.Login.get.User.Linhas));
        }

        /// <summary>
        /// Turns the grid's sort definitions into an ORDER BY fragment with no keyword. Each
        /// property name is mapped through getCustomOrderByName, so a Nome-ascending plus
        /// Data-descending sort becomes "&lt;mapped Nome&gt; ASC, &lt;mapped Data&gt; DESC".
        /// </summary>
        private static string customOrderBy(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string orderByColumns = string.Empty;
                foreach (SortDefinition columns in e.SortOrder)
                {
                    string fieldName = BLL.MovimentoBLL.getCustomOrderByName(columns.PropertyName);
                    // The separator is empty only before the first column, so the result never
                    // starts with a comma.
                    string and = orderByColumns.isEmpty() ? string.Empty : ", ";
                    orderByColumns += columns.Direction.Equals(ListSortDirection.Ascending) ? and + fieldName + " ASC" : and + fieldName + " DESC";
                }
                return orderByColumns;
            }
            else
            {
                // With no sort columns, an empty string is passed to the query, which leaves
                // ordering to the business layer.
                return string.Empty;
            }
        }
        /// <summary>
        /// Creates a new infinite source for the movement grid and wires its page and summary
        /// callbacks. It can be called again to restart paging with new filters.
        /// </summary>
        private void setGrid()
        {
            var oldSource = source;
            // AreSourceRowsThreadSafe lets the grid read the fetched Movimento rows off the UI
            // thread. FetchRows therefore only builds new lists and does not touch controls.
            source = new DevExpress.Xpf.Data.InfiniteSource()
            {
                ElementType = typeof(Entity.Movimento),
                AreSourceRowsThreadSafe = true
            };

            // The Unloaded handler is attached only on the first call, so repeated refreshes do
            // not stack handlers. It reads the source field when it runs, so it disposes whichever
            // source is current at unload.
            if (oldSource == null)
                this.Unloaded += (o, e) =>
                {
                    gcMovimento.ShowLoadingPanel = true;
                    source.Dispose();
                };

            // The page request is delegated to FetchRows, and its rows and more-rows flag are
            // copied onto the event arguments.
            source.FetchRows += (o, e) =>
            {
                //Assim, será possível efetuar uma pesquisa assíncrona na fonte de dados externa.
                DevExpress.Xpf.Data.FetchRowsResult fetchResult = FetchRows(e);
                e.Result = fetchResult.Rows;
                e.HasMoreRows = fetchResult.HasMoreRows;
            };

            source.GetTotalSummaries += (o, e) =>
            {
                e.Result = GetTotalSummaries(e);
            };

            // The grid is switched to the new source before the old one is disposed, so it never
            // holds a disposed source.
            gcMovimento.ItemsSource = source;
            oldSource?.Dispose();
        }

        /// <summary>
        /// Ignores which summaries e asks for and always returns a one-element array holding the
        /// filtered final total. Only the first total-summary slot gets a value.
        /// </summary>
        public object[] GetTotalSummaries(DevExpress.Xpf.Data.GetSummariesEventArgs e)
        {
            var fTotal = BLL.MovimentoBLL.sumTotalFinalMovimento(dateRange, selectedObject.Ide, tipoMovimento);
            return new object[] { fTotal };
        }

        private void btnVisualizarMovimentoProduto_Click(object sender, RoutedEventArgs e)
        {
            visualizarMovimentoProduto();
        }

        /// <summary>
        /// Reloads the product-movement grid. The filter values are copied into fields first,
        /// because the GetQueryable handler reads those fields later when the source asks for its
        /// query.
        /// </summary>
        private void visualizarMovimentoProduto()
        {
            try
            {
                validClienteCarregado();
                
                dataINMovimentoProduto = App.getDateTimeEdit(txtDataINMovimentoProduto.DisplayText);
                dataFNMovimentoProduto = App.getDateTimeEdit(txtDataFNMovimentoProduto.DisplayText);
                tipoMovimentoProduto = cbTipoMovimentoProduto.getStringValue();

                gcMovimentoProduto.ShowLoadingPanel = true;
                LinqInstantFeedbackSource ds = new LinqInstantFeedbackSource();
                // Ide is the row key that the instant-feedback source uses to identify rows across
                // its background loads.
                ds.KeyExpression = "Ide";
                ds.GetQueryable += linqMovimentoProduto_GetQueryable;
                ds.DismissQueryable += linqMovimentoProduto_DismissQueryable;

                LinqInstantFeedbackSource oldDs = gcMovimentoProduto.ItemsSource as LinqInstantFeedbackSource;
                // As in setGrid, the new source is attached before the previous one is disposed.
                gcMovimentoProduto.ItemsSource = ds;
                oldDs?.Dispose();
            }
            catch (Exception ex)
            {
                // A failed client check or date parse leaves the previous grid source in place and
                // only shows the message.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Supplies the query for the instant-feedback source. The data context created here is
        /// stored in e.Tag so DismissQueryable can dispose it when the source releases the query.
        /// </summary>
        void linqMovimentoProduto_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            Entity.ormDataContext _myDataContext = new Entity.ormDataContext();
            e.QueryableSource = BLL.Movimento_ProdutoBLL.listByCliente(dataINMovimentoProduto, dataFNMovimentoProduto, tipoMovimentoProduto,
                selectedObject.Ide);
            e.Tag = _myDataContext;
        }

        void linqMovimentoProduto_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            ((Entity.ormDataContext)e.Tag).Dispose();
        }

        /// <summary>
        /// Hides the loading panel when the background load ends and reports an empty result in the
        /// status bar. A non-empty result clears any earlier message.
        /// </summary>
        private void gridControlMovimentoProduto_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gcMovimentoProduto.ShowLoadingPanel = false;
            if (gcMovimentoProduto.VisibleRowCount == 0)
                bStatus.Content = "Nenhum registro localizado";
            else
                bStatus.Content = string.Empty;
        }

        private void gridControlMovimentoProduto_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gcMovimentoProduto.ShowLoadingPanel = true;
        }
        /// <summary>
        /// Shows the selected country: a code of 0 means no country, so the code box is blanked
        /// while the name label still takes selPais.Nome.
        /// </summary>
        private void fillPais()
        {
            txtPais.EditValue = selPais.Codigo.Equals(0) ? string.Empty: selPais.Codigo.ToString();
            lblPais__Nome.Label = selPais.Nome;
        }

        private void callSearchPais(string start_filtro)
        {
            // The dialog result is not checked; selPais is taken from the dialog's selectedObject
            // whatever button closed it.
            using (PaisesUIs.Pais_SearchUI sgform = new PaisesUIs.Pais_SearchUI(start_filtro))
            {
                bool? result = sgform.ShowDialog();
                selPais = sgform.selectedObject;
                fillPais();
            }
        }

        /// <summary>
        /// Opens the country form in insert mode and takes the country it exposes. The code is
        /// written directly, without the zero-blanking that fillPais applies.
        /// </summary>
        private void newPais_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (PaisUI iform = new PaisUI(true))
                {
                    bool? result = iform.ShowDialog();
                    selPais = iform.selectedObject;
                    txtPais.EditValue = selPais.Codigo.ToString();
                    lblPais__Nome.Label = selPais.Nome;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtPais_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The Down arrow opens the country search, pre-filtered with whatever is typed in the
            // box.
            if (e.Key == Key.Down)
                callSearchPais(txtPais.getStringValue());
        }

        private void txtPais_LostFocus(object sender, RoutedEventArgs e)
        {
            // Resolves the typed numeric code to a country on focus loss. fillPais then shows
            // either its data or blanks.
            selPais = BLL.PaisBLL.get(txtPais.getIntValue());
            fillPais();
        }

        private void searchPais_Click(object sender, RoutedEventArgs e)
        {
            callSearchPais(txtPais.getStringValue());
        }

        /// <summary>
        /// Lists cheque receivables for the loaded client. The date-type combo chooses which date
        /// the range from the two date boxes applies to.
        /// </summary>
        private void btnVisualizarCheque_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validClienteCarregado();

                bStatus.resetContent();
                // Only the CHEQUE type description is passed in the type list, so other receivable
                // types are excluded.
                gcCheque.ItemsSource = BLL.Financeiro_ContaBLL.listRecebiveisByTipo(cbTipoDataCheque.getIntValue(false), new DateRangeVr(txtDataINCheque.getDateTimeValue(), txtDataFNCheque.getDateTimeValue()), new List<string>() { Entity.Financeiro_Conta.TIPO.CHEQUE.toStringDescription() }, selectedObject.Ide);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Hides placeholder values: a settlement date of 1900-01-01 and a settled amount of 0 both
        /// display as empty cells.
        /// </summary>
        private void gridControlCheque_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName.Equals("Quitacao"))
            {
                if (e.Value != null)
                {
                    if ((DateTime)e.Value == new DateTime(1900, 1, 1))
                        e.DisplayText = string.Empty;
                }
            }
            else if (e.Column.FieldName.Equals("Valor_Quitado"))
            {
                if (e.Value != null)
                {
                    if ((decimal)e.Value == 0)
                        e.DisplayText = string.Empty;
                }
            }
        }

        private void btnVisualizarCartao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validClienteCarregado();

                // Card and Pix history share listHistoricoClienteCartao; the last argument is
                // false here and true in visualizarPix.
                gcCartao.ItemsSource = BLL.Financeiro_ContaBLL.listHistoricoClienteCartao(cbTipoDataCartao.getIntValue(false), new DateRangeVr(txtDataINCartao.getDateTimeValue(), txtDataFNCartao.getDateTimeValue()), selectedObject.Ide, false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same blanking rules as the cheque grid, applied to the card grid.
        /// </summary>
        private void gridControlCartao_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName.Equals("Quitacao"))
            {
                if (e.Value != null)
                {
                    if ((DateTime)e.Value == new DateTime(1900, 1, 1))
                        e.DisplayText = string.Empty;
                }
            }
            else if (e.Column.FieldName.Equals("Valor_Quitado"))
            {
                if (e.Value != null)
                {
                    if ((decimal)e.Value == 0)
                        e.DisplayText = string.Empty;
                }
            }
        }
        private void btnVisualizarPix_Click(object sender, RoutedEventArgs e)
        {
            visualizarPix();
        }

        private void visualizarPix()
        {
            try
            {
                validClienteCarregado();

                // Same query as the card tab with the final flag set to true, using the Pix tab's
                // own date type and range.
                gcPix.ItemsSource = BLL.Financeiro_ContaBLL.listHistoricoClienteCartao(cbTipoDataPix.getIntValue(false), new DateRangeVr(txtDataINPix.getDateTimeValue(), txtDataFNPix.getDateTimeValue()), selectedObject.Ide, true);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Writes the client's mandatory seller into the form. The code is written first and then
        /// blanked when it is 0, so an unset seller shows an empty box.
        /// </summary>
        private void fillVendedorObrigatorio()
        {
            txtVendedor.EditValue = selectedObject.Vendedor_Obrigatorio.Codigo.ToString();
            lblVendedor__Nome.Label = selectedObject.Vendedor_Obrigatorio.Nome;

            if (selectedObject.Vendedor_Obrigatorio.Codigo == 0)
                txtVendedor.EditValue = string.Empty;
        }

        private void callSearchFuncionario(string start_filtro)
        {
            using (FuncionarioUI_Search sgform = new FuncionarioUI_Search(start_filtro, true, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                bool? result = sgform.ShowDialog();
                // The client's mandatory seller is replaced by whatever the search dialog exposes,
                // whatever its result.
                selectedObject.Vendedor_Obrigatorio = sgform.selectedObject;
                fillVendedorObrigatorio();
            }
        }

        /// <summary>
        /// Validates the typed seller code on focus loss. An inactive seller is replaced by an
        /// empty Funcionario, and the form is refreshed before the exception is raised, so the
        /// fields are already cleared when the message appears.
        /// </summary>
        private void verificaVendedor()
        {
            try
            {
                selectedObject.Vendedor_Obrigatorio = BLL.FuncionarioBLL.get(txtVendedor.getIntValue());
                if (selectedObject.Vendedor_Obrigatorio.Inativo)
                {
                    selectedObject.Vendedor_Obrigatorio = new Entity.Funcionario();
                    fillVendedorObrigatorio();

                    // ExceptionFP is caught just below and shown in the status bar. Any other
                    // exception goes to a message box instead.
                    throw new Util.Exceptions.ExceptionFP("Vendedor informado está inativo");
                }
                fillVendedorObrigatorio();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Down arrow opens the seller search with the typed text as the starting filter.
        /// </summary>
        private void txtVendedor_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                    callSearchFuncionario(txtVendedor.getStringValue());
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            verificaVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchFuncionario(txtVendedor.getStringValue());
        }
        private void callConfig()
        {
            try
            {
                ClienteUI_Config form = new ClienteUI_Config();
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Recalculates the limit display on every key release, using the value the editor holds at
        /// that moment.
        /// </summary>
        private void txtLimiteCredito_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            fillLimite(txtLimiteCredito.getDecimalValue());
        }

        private void biConfig_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callConfig();
        }

        private void txtUF_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                getCodigoIbge();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fills the IBGE city and state codes from the city and UF boxes, and clears both codes
        /// unless both boxes have text.
        /// </summary>
        private void getCodigoIbge()
        {
            if (Util.Extensions.StringExtension.isNotEmpty(txtCidade.getStringValue()) && Util.Extensions.StringExtension.isNotEmpty(txtUF.getStringValue()))
            {
                var cidade = BLL.CidadesBLL.get(txtUF.getStringValue(), txtCidade.getStringValue());
                // Both codes depend on Cod_Cidade > 0, so an unknown city also blanks the state
                // code even when Cod_UF is known.
                txtCodCidadeIbge.EditValue = (cidade.Cod_Cidade > 0 ? cidade.Cod_Cidade.ToString() : string.Empty);
                txtCodUfIbge.EditValue = (cidade.Cod_Cidade > 0 ? cidade.Cod_UF.ToString() : string.Empty);
            }
            else
            {
                txtCodCidadeIbge.EditValue = string.Empty;
                txtCodUfIbge.EditValue = string.Empty;
            }

        }
        /// <summary>
        /// The freight value and percentage panel is hidden by default. It is shown only when
        /// freight is not of the PorConta type, and for PorConta both amounts are reset to 0.
        /// </summary>
        private void fillFreteConta()
        {
            llyFreteValorPercentual.Visibility = Visibility.Collapsed;

            if (cbPorConta.getIntValue(false).Equals((int)Entity.Enumerators.MovimentoEnumerators.TipoFreteEnumerator.PorConta))
            {
                txtFretePercentual.EditValue = 0m;
                txtFreteValor.EditValue = 0m;
            }
            else
                llyFreteValorPercentual.Visibility = Visibility.Visible;
        }

        private void CbPorConta_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillFreteConta();
        }

        private void btnVisualizarParcelamento_Click(object sender, RoutedEventArgs e)
        {
            callSearchParcelamento();
        }

        /// <summary>
        /// Lists installment receivables of the PARCELA type for the loaded client. The situation
        /// list holds only the single value selected in cbSituacao.
        /// </summary>
        private void callSearchParcelamento()
        {
            try
            {
                validClienteCarregado();

                bStatus.resetContent();
                var listSituacao = new List<string>() { cbSituacao.getStringValue() };
                gcParcelamento.ItemsSource = BLL.Financeiro_ContaBLL.listRecebiveisByTipo(cbTipoDataParcelado.getIntValue(false), new DateRangeVr(txtDataINParcelamento.getDateTimeValue(), txtDataFNParcelamento.getDateTimeValue()), new List<string>() { Entity.Financeiro_Conta.TIPO.PARCELA.toStringDescription() }, selectedObject.Ide, 0, listSituacao);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Sets the credit-bureau check expiry to the check date plus
        /// configTela.ValidadeConsultaSpc days. For example, day 10 with a 15-day validity gives
        /// day 25. An empty date is left alone, so no expiry is computed from the default date.
        /// </summary>
        private void txtDataConsultaSpc_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime value = txtDataConsultaSpc.getDateTimeValue().Date;
                if (!value.isDefaultDate())
                    txtDataValidadeConsultaSpc.EditValue = value.AddDays(configTela.ValidadeConsultaSpc);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Suggests a credit limit as a percentage of salary, rounded to 2 decimals. A salary of
        /// 3500 at 30% gives 1050.00, and 2333.33 at 15% gives 349.9995, rounded to 350.00. Nothing
        /// happens when the salary or the configured percentage is 0.
        /// </summary>
        private void btnCalcLimiteCredito_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                decimal fSalario = txtSalario.DisplayText.toDecimal();
                if (fSalario > 0 && configTela.PercentualSalario > 0)
                {
                    // The permission check runs only when a non-zero limit already exists. An
                    // exception raised there goes to the catch block before the limit field is
                    // changed.
                    if (txtLimiteCredito.getDecimalValue().isNotZero())
                        BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPodeAlterarLimite, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    decimal fLimite = Math.Round(fSalario * (decimal)configTela.PercentualSalario / 100, 2);
                    txtLimiteCredito.EditValue = fLimite;
                    fillLimite(fLimite);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Copies data returned by the registry lookup into the form. Only non-empty values
        /// overwrite, so fields the lookup leaves blank keep what the user typed.
        /// </summary>
        private void fillFormDadosReceita(Entity.Cli_For obj)
        {
            if (obj.Nome.isNotEmpty())
                txtNome.EditValue = obj.Nome;
            if (obj.Fantasia.isNotEmpty())
                txtFantasia.EditValue = obj.Fantasia;
            if (obj.Endereco.isNotEmpty())
                txtEndereco.EditValue = obj.Endereco;
            if (obj.Numero.isNotEmpty())
                txtNum.EditValue = obj.Numero;
            if (obj.Complemento.isNotEmpty())
                txtComplemento.EditValue = obj.Complemento;
            if (obj.Bairro.isNotEmpty())
                cbBairro.EditValue = obj.Bairro;
            if (obj.Cidade.isNotEmpty())
                txtCidade.EditValue = obj.Cidade;
            if (obj.UF.isNotEmpty())
                txtUF.EditValue = obj.UF;
            if (obj.Email.isNotEmpty())
                txtEmail.EditValue = obj.Email;
            if (obj.Fone1.isNotEmpty())
                txtFone1.EditValue = obj.Fone1;
            if (obj.Contato.isNotEmpty())
                txtContato.EditValue = obj.Contato;
            if (obj.CEP.isNotEmpty())
                txtCep.EditValue = obj.CEP;
            // Runs after city and UF are set, so the IBGE codes match the address just filled in.
            getCodigoIbge();

            if (obj.Inscricao.isNotEmpty())
                txtInscricao.EditValue = obj.Inscricao;

            // A new record with no code yet gets the next code from Cli_ForBLL; an existing code
            // is kept.
            if (Util.Extensions.StringExtension.isEmpty(txtCodigo.DisplayText))
                txtCodigo.EditValue = BLL.Cli_ForBLL.nextCodigo();
        }

        private void searchInformacaoClienteCnpjReceita()
        {
            try
            {
                // The empty check strips formatting characters, so a mask with no digits counts as
                // empty and just moves focus to the document field.
                if (txtCNPJ.DisplayText.removeCaracteresEspeciais().isEmpty())
                    txtCNPJ.Focus();
                else
                {
                    // For an individual, the digits are copied to the clipboard and the public CPF
                    // status page is opened in the browser for a manual check. Only companies are
                    // fetched automatically.
                    if (cbeFisicaJuridica.getStringValue().Equals(Entity.Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()))
                    {
                        BLL.CommonBLL.enviarClipboard(txtCNPJ.DisplayText.removeCaracteresEspeciais());
                        Process.Start("https://servicos.receita.fazenda.gov.br/Servicos/CPF/ConsultaSituacao/ConsultaPublica.asp");
                    }
                    else
                    {
                        // The splash screen covers the web call. It is closed on success and again
                        // in the catch block, so an error does not leave it open.
                        DXSplashScreen.Show<SplashScreen_View>();
                        fillFormDadosReceita(BLL.ReceitaWs.ReceitaWsBLL.getDadosCliente(txtCNPJ.DisplayText));
                        if (DXSplashScreen.IsActive)
                            DXSplashScreen.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void BtnSearchInfoReceita_Click(object sender, RoutedEventArgs e)
        {
            searchInformacaoClienteCnpjReceita();
        }

        private void searchInformacaoClienteIeSefaz()
        {
            try
            {
                // Validates the document and UF first; the lookup page opens only if this call
                // does not throw.
                BLL.ReceitaWs.ReceitaWsBLL.isValidInformacaoIeSintegra(txtCNPJ.DisplayText, txtUF.DisplayText);
                BLL.CommonBLL.enviarClipboard(txtCNPJ.DisplayText.removeCaracteresEspeciais());
                // The UF text must match a SintegraUrl member name, and that member's description
                // is opened as the state's lookup page. An unmatched UF makes Enum.Parse throw,
                // and the catch block shows the message.
                Process.Start(((Entity.Enumerators.SintegraUrl)Enum.Parse(typeof(Entity.Enumerators.SintegraUrl), txtUF.DisplayText)).toStringDescription());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void BtnSearchInfoSefaz_Click(object sender, RoutedEventArgs e)
        {
            searchInformacaoClienteIeSefaz();
        }

        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A missing or unsaved client is replaced with an empty Cli_For, so code that reads
            // selectedObject after the window closes gets an object, not null.
            if (selectedObject?.Ide.isEmpty() ?? true)
                selectedObject = new Entity.Cli_For();

            // When the window was opened for an external insert and closing is confirmed,
            // DialogResult true tells the caller a record is ready.
            if (addExterno && confirmOnClose)
                DialogResult = true;
        }

        /// <summary>
        /// Same blanking of the 1900-01-01 settlement date and the zero settled amount, for the
        /// installment grid.
        /// </summary>
        private void gridControlParcelamento_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName.Equals("Quitacao"))
            {
                if (e.Value != null)
                {
                    if ((DateTime)e.Value == new DateTime(1900, 1, 1))
                        e.DisplayText = string.Empty;
                }
            }
            else if (e.Column.FieldName.Equals("Valor_Quitado"))
            {
                if (e.Value != null)
                {
                    if ((decimal)e.Value == 0)
                        e.DisplayText = string.Empty;
                }
            }
        }

        private void btnDataConsultaSpc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sets only the check date to today; the expiry is recalculated when
                // txtDataConsultaSpc loses focus.
                txtDataConsultaSpc.EditValue = DateTime.Now.Date;
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}

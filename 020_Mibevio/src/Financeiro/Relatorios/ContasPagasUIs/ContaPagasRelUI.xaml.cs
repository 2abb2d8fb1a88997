/*
 * Collects filters for the paid accounts-payable reports and opens a result window for the chosen
 * report type. The value selected in cbAgrupamento drives the whole window: it picks which
 * parameter object btnImprimir_Click builds, which favorite button is shown, and whether the
 * ordering group is visible. Each lookup (filial, cliente, centro de custo, plano de conta, CFOP)
 * keeps its entity in a sel* field. The user can set it by typing a code and leaving the box, or
 * by pressing Down or the search button to open a modal search window. A matching fill method then
 * writes the entity's code and name back to the box and label.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Printing;
using Entity;
using Util;
using Util.CustomClasses;
using Util.Extensions;
using Extensions = Util.Extensions;

namespace MibeVio.Financeiro.Relatorios.ContasPagasUIs
{
    public partial class ContaPagasRelUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Every print method reassigns this before building its filter. callPrintPorRenegociacao
        /// sets RENEGOCIADA and the others reset it to Nenhum, so a value from an earlier print is
        /// never carried over.
        /// </summary>
        String situacao = Entity.Financeiro_Conta.SITUACAO.Nenhum.toStringDescription();
        /// <summary>
        /// callPorDataCompetencia sets this to DATA_RENEGOCIADO right before passing it as
        /// TipoFiltroData.
        /// </summary>
        Entity.Parameters.Reports.Financeiro.RelContaParameter.FILTRO_DATA filtroData = Entity.Parameters.Reports.Financeiro.RelContaParameter.FILTRO_DATA.DATA_VENCIMENTO;

        /// <summary>
        /// The selected lookup entities are replaced with empty instances in initializeWindow. The
        /// fill methods show an empty box when an entity's Codigo is zero.
        /// </summary>
        private Entity.Filial selFilial;
        private Entity.Cli_For selCliente;
        private Entity.Funcionario selVendedor;
        private Entity.CentroCusto selCentroCusto;
        private Entity.PlanoConta1 selPlanoConta;
        /// <summary>
        /// removeFavorito overwrites this with the record it looks up before deleting it.
        /// </summary>
        private Entity.FuncionarioRelatorioFavorito relFavorito = new Entity.FuncionarioRelatorioFavorito();

        private Entity.Cfop selCfop = new Entity.Cfop();

        /// <summary>
        /// Report-type items built from the menu items in initializeWindow. The second constructor
        /// searches this list by its Value strings.
        /// </summary>
        List<Util.CustomClasses.ItemCombobox> loTipo = new List<ItemCombobox>();

        /// <summary>
        /// Runs only the shared setup, so no report type is selected from code.
        /// </summary>
        public ContaPagasRelUI()
        {
            this.initializeWindow();
        }

        /// <summary>
        /// Selects the item whose Value equals the number as text; for example, 12 matches Value
        /// "12". If nothing matches, FirstOrDefault returns null and the selection is cleared.
        /// </summary>
        public ContaPagasRelUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            cbAgrupamento.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            // Runs again because the call inside initializeWindow happened before this selection
            // existed.
            fillTipoRel();
        }

        /// <summary>
        /// Shared setup for both constructors. InitializeComponent must run before any named
        /// control is used, because it creates cbAgrupamento, txtFilial and the rest. The
        /// permission check and access log run before any item or entity is loaded.
        /// </summary>
        public void initializeWindow()
        {
            App.valCurrentUserActive();
            this.InitializeComponent();

            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Conta_Pagar_Rel);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Tela.Conta_Pagar_Rel.logAcessou(), Entity.Tela.Conta_Pagar_Rel, false);

            // Loads the report types offered for the accounts-payable report menu and binds them
            // to the combo. fillTipoRel then sets the favorite buttons for whatever is selected.
            loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(Entity.Reports.Enums.MenuModuloSub.Conta_Pagar_Relatorio);
            cbAgrupamento.ItemsSource = loTipo;
            fillTipoRel();

            // Starts every lookup from an empty entity, so the parameter constructors and fill
            // methods get an object and not null.
            this.selFilial = new Entity.Filial();
            this.selCliente = new Entity.Cli_For();
            this.selVendedor = new Entity.Funcionario();
            this.selCentroCusto = new Entity.CentroCusto();
            this.selPlanoConta = new Entity.PlanoConta1();
            this.selCfop = new Entity.Cfop();

            fillCbOrdem();

            Entity.Extensions.fillShortcutData(cbShortcutData);

            // Replaces the empty filial with the login's filial, so the report starts filtered by
            // it; fillFilial shows it in the box.
            this.selFilial = Entity.Login.get.copyFilial;
            this.fillFilial();
            cbAgrupamento.Focus();
        }

        /// <summary>
        /// Fills cbOrdem from the ORDEM enum, skipping any member whose integer value is zero. Each
        /// item's Value is that integer as text, so callPorDataCompetencia can cast
        /// cbOrdem.getIntValue() straight back to ORDEM.
        /// </summary>
        void fillCbOrdem()
        {
            try
            {
                foreach (Entity.Parameters.Reports.Financeiro.RelContaParameter.ORDEM e in Enum.GetValues(typeof(Entity.Parameters.Reports.Financeiro.RelContaParameter.ORDEM)))
                {
                    if (e.toInt().isNotZero())
                    {
                        var i = new ItemCombobox
                        {
                            Text = e.toStringDescription(),
                            Value = e.toInt().ToString()
                        };

                        cbOrdem.Items.Add(i);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Picking a date shortcut writes its start and end dates into txtDataIN and txtDataFN.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }

        #region BOTOES INFERIORES

        /// <summary>
        /// Compares the selected report code with each MenuReportItem code and calls the matching
        /// print method. If no code matches, nothing happens. Any exception thrown while building,
        /// validating or showing a report is shown in bStatus instead of escaping the handler.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorQuitacao.Codigo))
                    callPrintPorQuitacao();

                else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorRenegociacao.Codigo))
                    callPrintPorRenegociacao();

                else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorFornecedor.Codigo))
                    callPrintPorFornecedor();

                else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorPlanoConta.Codigo))
                    callPrintPorPlanoConta();

                else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorDataCompetencia.Codigo))
                    callPorDataCompetencia();

                else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorEmissao.Codigo))
                    callPrintPorEmissao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds the settlement report filter from the filial, the date range of the two date
        /// boxes, the cliente, plano and centro de custo, then adds Situacao Nenhum, the DFe model
        /// number and the CFOP.
        /// </summary>
        private void callPrintPorQuitacao()
        {
            situacao = Entity.Financeiro_Conta.SITUACAO.Nenhum.toStringDescription();
            var filtro = new Entity.Parameters.Reports.Financeiro.RelContaPagaQuitacaoParameter(selFilial, new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selCliente, selPlanoConta, selCentroCusto)
            {
                Situacao = situacao,
                ModeloDfe = txtModeloDfe.getIntValue(),
                Cfop = selCfop
            };

            // Runs before the result window is created; btnImprimir_Click shows any exception
            // raised here.
            filtro.isValid();

            var rel = new ContaPagaRelResult(filtro);
            // Show is not modal, so several result windows can stay open next to this one.
            rel.Show();
        }

        /// <summary>
        /// The only print method that sets Situacao to RENEGOCIADA; the rest of the filter matches
        /// the other reports.
        /// </summary>
        private void callPrintPorRenegociacao()
        {
            situacao = Entity.Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription();
            var filtro = new Entity.Parameters.Reports.Financeiro.RelContaPagaRenegociacaoParameter(selFilial, new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selCliente, selPlanoConta, selCentroCusto)
            {
                Situacao = situacao,
                ModeloDfe = txtModeloDfe.getIntValue(),
                Cfop = selCfop
            };

            filtro.isValid();

            var rel = new ContaPagaRelResult(filtro);
            rel.Show();
        }

        private void callPrintPorFornecedor()
        {
            situacao = Entity.Financeiro_Conta.SITUACAO.Nenhum.toStringDescription();
            var filtro = new Entity.Parameters.Reports.Financeiro.RelContaPagaFornecedorParameter(selFilial, new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selCliente, selPlanoConta, selCentroCusto)
            {
                Situacao = situacao,
                ModeloDfe = txtModeloDfe.getIntValue(),
                Cfop = selCfop
            };

            filtro.isValid();

            var rel = new ContaPagaRelResult(filtro);
            rel.Show();
        }

        /// <summary>
        /// Besides the constructor arguments, also sets PlanoConta and CentroCusto in the
        /// initializer from the same selected entities.
        /// </summary>
        private void callPrintPorPlanoConta()
        {
            situacao = Entity.Financeiro_Conta.SITUACAO.Nenhum.toStringDescription();
            var filtro = new Entity.Parameters.Reports.Financeiro.RelContaPagaPlanoContaParameter(selFilial, new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selCliente, selPlanoConta, selCentroCusto)
            {
                Situacao = situacao,
                PlanoConta = selPlanoConta,
                CentroCusto = selCentroCusto,

                ModeloDfe = txtModeloDfe.getIntValue(),
                Cfop = selCfop,
            };

            filtro.isValid();

            var rel = new ContaPagaRelResult(filtro);

            rel.Show();
        }

        /// <summary>
        /// Differs from the other print methods in three ways. It reads the dates from the boxes'
        /// DisplayText through toDateTime and not getDateTimeValue. It passes Ordem from cbOrdem,
        /// which is only visible for this report type. It passes TipoFiltroData as
        /// DATA_RENEGOCIADO.
        /// </summary>
        private void callPorDataCompetencia()
        {
            filtroData = Entity.Parameters.Reports.Financeiro.RelContaParameter.FILTRO_DATA.DATA_RENEGOCIADO;

            situacao = Entity.Financeiro_Conta.SITUACAO.Nenhum.toStringDescription();
            var filtro = new Entity.Parameters.Reports.Financeiro.RelContaPagaDataCompetenciaParameter(selFilial, new Util.Collections.DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()), selCliente, selPlanoConta, selCentroCusto)
            {
                Ordem = (Entity.Parameters.Reports.Financeiro.RelContaParameter.ORDEM)cbOrdem.getIntValue(),
                Situacao = situacao,
                TipoFiltroData = filtroData,

                ModeloDfe = txtModeloDfe.getIntValue(),
                Cfop = selCfop
            };

            filtro.isValid();

            var rel = new ContaPagaRelResult(filtro);
            rel.Show();
        }

        /// <summary>
        /// Fixes TipoFiltroData to VENCIMENTO for the issue-date report.
        /// </summary>
        private void callPrintPorEmissao()
        {
            situacao = Entity.Financeiro_Conta.SITUACAO.Nenhum.toStringDescription();
            var filtro = new Entity.Parameters.Reports.Financeiro.RelContaPagaEmissaoParameter(selFilial, new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selCliente, selPlanoConta, selCentroCusto)
            {
                Situacao = situacao,
                TipoFiltroData = Entity.Parameters.Reports.Financeiro.RelContaParameter.FILTRO_DATA.VENCIMENTO,

                ModeloDfe = txtModeloDfe.getIntValue(),
                Cfop = selCfop
            };

            filtro.isValid();

            var rel = new ContaPagaRelResult(filtro);
            rel.Show();
        }

        /// <summary>
        /// Looks up the current user's favorite record for the selected report code, and
        /// fillFavorito shows the add or remove button from it. If no code matches, the buttons
        /// keep their state.
        /// </summary>
        void fillTipoRel()
        {
            if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorQuitacao.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ContaPagasPorQuitacao.Codigo));

            else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorRenegociacao.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ContaPagasPorRenegociacao.Codigo));

            else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorFornecedor.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ContaPagasPorFornecedor.Codigo));

            else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorPlanoConta.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ContaPagasPorPlanoConta.Codigo));

            else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorDataCompetencia.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ContaPagasPorDataCompetencia.Codigo));

            else if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorEmissao.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, Entity.Reports.MenuReportItem.ContaPagasPorEmissao.Codigo));
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region FILIAL

        /// <summary>
        /// Metodo ativador da tela de pesquisa
        /// </summary>
        /// <param name="start_filtro">passar o texto que usuario digitou na caixa de busca para a tela de pesquisa</param>
        void callFilialSearch(String start_filtro)
        {
            // ShowDialog blocks until the search closes. Its filialSelected then replaces
            // selFilial, and fillFilial shows it.
            using (Configuracoes.FilialUI_Search wFilialUI_Search = new Configuracoes.FilialUI_Search(start_filtro))
            {
                wFilialUI_Search.ShowDialog();
                this.selFilial = wFilialUI_Search.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Down opens the search with the typed text as its starting filter.
            if (e.Key.Equals(Key.Down)) callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// Clears the status, then looks up the filial by the typed code, or resets it to empty
        /// when the box is blank. fillFilial then rewrites the box from selFilial, so it ends up
        /// showing the entity's code, or nothing when Codigo is zero.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtFilial.DisplayText.isNotEmpty())
                this.selFilial = BLL.FilialBLL.get(txtFilial.getIntValue(), false);
            else
                this.selFilial = new Entity.Filial();

            this.fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// Shows the code only when it is not zero, so an empty filial leaves the box blank; the
        /// label gets the name.
        /// </summary>
        void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : String.Empty;

            lblFilial__Nome.Label = selFilial.Nome;
        }
        #endregion FILIAL

        #region CLIENTE
        void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.isNotZero() ? selCliente.Codigo.ToString() : String.Empty;

            lblCliente__Nome.Label = selCliente.Nome;
        }

        /// <summary>
        /// The customer search is opened with TIPO.CodigoTransportadora and the PADRAO window
        /// config. Its selectedObject replaces selCliente after the dialog closes.
        /// </summary>
        void callSearchCliente(string start_filtro)
        {
            using (CRM.Cliente_SearchUI wCliente_SearchUI = new CRM.Cliente_SearchUI(start_filtro, Entity.Cli_For.TIPO.CodigoTransportadora, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO))
            {
                wCliente_SearchUI.ShowDialog();
                selCliente = wCliente_SearchUI.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchCliente(txtCliente.DisplayText);
        }

        /// <summary>
        /// Unlike the other lookups, this reads the code as a long and does not clear bStatus
        /// first.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCliente.DisplayText.isNotEmpty())
                this.selCliente = BLL.Cli_ForBLL.get(txtCliente.getLongValue());
            else
                this.selCliente = new Entity.Cli_For();

            this.fillCliente();
        }

        /// <summary>
        /// Opens ClienteUI modally and takes its selectedObject as the cliente; an exception is
        /// shown in bStatus.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CRM.ClienteUI wCliente = new CRM.ClienteUI(true))
                {
                    wCliente.ShowDialog();
                    selCliente = wCliente.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            // Passes txtCliente.Text, where the other search buttons pass DisplayText.
            callSearchCliente(txtCliente.Text);
        }
        #endregion CLIENTE

        #region CENTRO CUSTO
        private void searchCentroCusto_Click(object sender, RoutedEventArgs e)
        {
            callSearchCentroCusto(txtCentroCusto.DisplayText);
        }

        private void txtCentroCusto_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchCentroCusto(txtCentroCusto.DisplayText);
        }

        /// <summary>
        /// Opens the cost-center search modally with true as its second argument and takes its
        /// selectedObject.
        /// </summary>
        void callSearchCentroCusto(String start_filtro)
        {
            using (var gSearch = new Financeiro.CentroCustoUIs.CentroCustoUISearch(start_filtro, true))
            {
                gSearch.ShowDialog();
                selCentroCusto = gSearch.selectedObject;
                this.fillCentroCusto();
            }
        }

        void fillCentroCusto()
        {
            txtCentroCusto.EditValue = selCentroCusto.Codigo.isNotZero() ? selCentroCusto.Codigo.ToString() : String.Empty;

            lblCentroCusto__Nome.Label = selCentroCusto.Nome;
        }

        /// <summary>
        /// Looks up the cost center by the typed code, passing true, or resets it to empty when the
        /// box is blank; then refreshes the box and label.
        /// </summary>
        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtCentroCusto.DisplayText.isNotEmpty())
                this.selCentroCusto = BLL.CentroCustoBLL.get(txtCentroCusto.getIntValue(), true);
            else
                this.selCentroCusto = new Entity.CentroCusto();
            this.fillCentroCusto();
        }
        #endregion CENTRO CUSTO

        #region PLANO CONTA
        void fillPlano()
        {
            txtPlano.EditValue = selPlanoConta.Codigo.isNotZero() ? selPlanoConta.Codigo.ToString() : String.Empty;
            lblPlano__Nome.Label = selPlanoConta.Nome;
        }

        /// <summary>
        /// The search is limited to plans of type SAIDA with Keys.TIPO.Credito, and its selObject
        /// replaces selPlanoConta.
        /// </summary>
        void callSearchPlano(String start_filtro)
        {
            using (PlanoConta1UISearch gSearch = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.SAIDA, Entity.Keys.TIPO.Credito))
            {
                gSearch.ShowDialog();
                selPlanoConta = gSearch.selObject;
                this.fillPlano();
            }
        }

        private void txtPlano_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchPlano(txtPlano.DisplayText);
        }

        /// <summary>
        /// Looks up the plan by code and type SAIDA, the same type the search window uses, or
        /// resets it to empty when blank.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtPlano.DisplayText.isNotEmpty())
                this.selPlanoConta = BLL.PlanoConta1BLL.getTipo(txtPlano.getIntValue(), Entity.PlanoConta3.TIPO.SAIDA);
            else
                this.selPlanoConta = new Entity.PlanoConta1();
            this.fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.DisplayText);
        }
        #endregion PLANO CONTA

        #region CFOP
        /// <summary>
        /// Writes the code first and then blanks it when it is zero, with the same result as the
        /// other fill methods: an empty CFOP shows an empty box.
        /// </summary>
        void fillCfop()
        {
            txtCFOPDfe.EditValue = this.selCfop.Codigo.ToString();
            dxliCFOP__Nome.Label = this.selCfop.Nome;

            if (this.selCfop.Codigo.isZero())
                txtCFOPDfe.EditValue = string.Empty;
        }

        /// <summary>
        /// Lookup errors are shown in bStatus, and selCfop then keeps its previous value.
        /// </summary>
        private void txtCFOPDfe_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                if (txtCFOPDfe.DisplayText.isNotEmpty())
                    this.selCfop = BLL.CfopBLL.get(txtCFOPDfe.getIntValue());
                else
                    this.selCfop = new Entity.Cfop();

                this.fillCfop();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void callCFOP_Search(String start_filtro)
        {
            using (Estoque.CfopSearchUI cfop_Search = new Estoque.CfopSearchUI(start_filtro))
            {
                cfop_Search.ShowDialog();
                this.selCfop = cfop_Search.selectedObject;
                this.fillCfop();
            }
        }

        /// <summary>
        /// Reacts on PreviewKeyDown, while the other lookups use PreviewKeyUp.
        /// </summary>
        private void txtCFOPDfe_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                    this.callCFOP_Search(txtCFOPDfe.DisplayText);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCFOP_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // The button always starts the search with an empty filter and ignores the typed
                // text.
                callCFOP_Search(string.Empty);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion CFOP

        #region FAVORITO
        /// <summary>
        /// An empty Ide means the report is not a favorite, so only the add button shows; otherwise
        /// only the remove button shows. Exactly one of the two is visible after each call.
        /// </summary>
        void fillFavorito(Entity.FuncionarioRelatorioFavorito relatorioFavorito)
        {
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
        {
            this.salvaFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
        {
            this.removeFavorito();
        }

        /// <summary>
        /// Saves a new favorite with the current user's Ide and the selected report code.
        /// fillFavorito reads lFavorito.Ide after save, so the buttons switch to remove only if
        /// that object has an Ide by then.
        /// </summary>
        void salvaFavorito()
        {
            try
            {
                var lFavorito = new Entity.FuncionarioRelatorioFavorito();
                lFavorito.Funcionario__Ide = Entity.Login.get.copyUser.Ide;
                lFavorito.RelatorioId = cbAgrupamento.getIntValue();

                BLL.FuncionarioRelatorioFavoritoBLL.save(lFavorito);
                this.fillFavorito(lFavorito);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the favorite again from storage for the current user and report code, deletes it
        /// by its Ide, and then shows the add button by passing an empty record.
        /// </summary>
        void removeFavorito()
        {
            try
            {
                relFavorito = BLL.FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, cbAgrupamento.getIntValue());
                BLL.FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                this.fillFavorito(new Entity.FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }


        #endregion FAVORITO

        /// <summary>
        /// Refreshes the favorite buttons for the new report type. The ordering group is hidden
        /// first and shown again only for the competence-date report, the only one whose filter
        /// uses cbOrdem.
        /// </summary>
        private void CbAgrupamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.fillTipoRel();

            llgOrdem.Visibility = System.Windows.Visibility.Collapsed;
            if (cbAgrupamento.getIntValue().Equals(Entity.Reports.MenuReportItem.ContaPagasPorDataCompetencia.Codigo))
                llgOrdem.Visibility = System.Windows.Visibility.Visible;
        }
    }
}

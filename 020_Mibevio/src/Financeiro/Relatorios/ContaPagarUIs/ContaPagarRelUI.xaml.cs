/*
 * Window that gathers filters for the ContaPagar reports and opens a ContaPagarRelResult window
 * for the chosen report type. The report-type combo cbAgrupamento drives three things: which extra
 * panels are shown, which favorite button appears, and which parameter class btnImprimir_Click
 * builds. Branch, supplier, cost center and plan account are held in the sel* fields. Each is set
 * either by a modal search dialog (opened with Down or a button) or by typing a code and leaving
 * the box, and each has a fill* method that copies the selection back into its text box and label.
 * Validation and lookup errors are caught and written to the status bar bStatus instead of being
 * raised.
 */
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using Entity.Reports.Enums;
using MibeVio.Configuracoes;
using MibeVio.CRM;
using MibeVio.Financeiro.CentroCustoUIs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Extensions;


namespace MibeVio.Financeiro.Relatorios.ContaPagarUIs
{
    public partial class ContaPagarRelUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Starts as an empty Filial, then initializeWindow replaces it with the logged-in branch.
        /// A Codigo of zero means no branch is selected, which validForm rejects.
        /// </summary>
        private Filial selFilial;
        private Cli_For selCliente;
        private Funcionario selVendedor;
        private CentroCusto selCentroCusto;
        private PlanoConta1 selPlanoConta;
        /// <summary>
        /// Static, so it is computed once from the description of SITUACAO.ABERTA. Every parameter
        /// built in this window passes it as Situacao.
        /// </summary>
        static string situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
        /// <summary>
        /// Only assigned in removeFavorito, where it holds the favorite just looked up before it is
        /// deleted.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Mail groups shown in cbGrupo. Index 0 is a blank entry with Codigo 0 and an empty name,
        /// so the user can pick no group.
        /// </summary>
        private List<Grupo_Mala_Direta> selGrupoMalaDireta = new List<Grupo_Mala_Direta>();
        /// <summary>
        /// Report types from the menu. Value holds the report code as a string, which is why the
        /// constructor compares it against selectedTipoRelatorio.ToString().
        /// </summary>
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();

        public ContaPagarRelUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// Preselects a report type by code, for example 7 is matched against Value "7". If no item
        /// matches, FirstOrDefault gives null and nothing is selected. fillTipoRel then reapplies
        /// panel visibility and favorite buttons for the preselected type.
        /// </summary>
        public ContaPagarRelUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            this.cbAgrupamento.SelectedItem = this.loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// Shared setup for both constructors. The active user is checked before the XAML is
        /// loaded, and the screen permission is checked and the access logged before any combo is
        /// filled.
        /// </summary>
        public void initializeWindow()
        {
            App.valCurrentUserActive(Keys.TIPO_SERIAL.NORMAL);
            this.InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Conta_Pagar_Rel, TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Conta_Pagar_Rel.logAcessou(), Tela.Conta_Pagar_Rel, false);
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.Financeiro_ContaPagar);
            // ItemsSource is bound only after loTipo has been built, so the combo never shows a
            // stale list.
            this.cbAgrupamento.ItemsSource = this.loTipo;
            // Every selection is reset to an empty object rather than null, so the fill* methods
            // and the parameter constructors can read Codigo and Nome without null checks.
            this.selFilial = new Filial();
            this.selCliente = new Cli_For();
            this.selVendedor = new Funcionario();
            this.selVendedor = new Funcionario();
            this.selCentroCusto = new CentroCusto();
            this.selPlanoConta = new PlanoConta1();
            // At this point normally nothing is selected yet, so this mainly collapses the
            // supplier, order and group panels.
            fillTipoRel();
            fillCbOrdem();
            this.cbeEntregue.fillByEnum<RelContaParameter.EntregueNaoEntregue>();
            // Selecting index 0 ensures a value exists when callPrint* casts cbeEntregue to
            // EntregueNaoEntregue.
            this.cbeEntregue.SelectedIndex = 0;
            selGrupoMalaDireta = Grupo_Mala_DiretaBLL.listAll();
            // Inserted after listAll so the blank "no group" option is always first.
            selGrupoMalaDireta.Insert(0, new Grupo_Mala_Direta() { Codigo = 0, Nome = string.Empty });
            this.cbGrupo.ItemsSource = this.selGrupoMalaDireta;
            this.cbGrupo.RefreshData();
            this.cbShortcutData.fillShortcutData();
            // Overwrites the empty Filial from above with the logged-in branch, and fillFilial
            // then shows its code and name.
            selFilial = Login.get.copyFilial;
            fillFilial();
            this.cbAgrupamento.Focus();
        }

        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Writes the dates of the chosen shortcut into the start and end date edits.
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }
        /// <summary>
        /// Checks, in order, branch, start date, end date, then range. The first failure throws
        /// ExceptionFP, which btnImprimir_Click turns into a bStatus message. Example: start 10/03
        /// and end 01/03 passes the first three checks and fails the range check.
        /// </summary>
        private void validForm()
        {
            if (selFilial.Codigo.isZero()) throw new Util.Exceptions.ExceptionFP("Não foi possível identificar a filial selecionada");
            if (txtDataIN.getDateTimeValue().isDefaultDate()) throw new Util.Exceptions.ExceptionFP("Data inicial é obrigatória.");
            if (txtDataFN.getDateTimeValue().isDefaultDate()) throw new Util.Exceptions.ExceptionFP("Data final é obrigatória.");
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue()) throw new Util.Exceptions.ExceptionFP("A data inicial não pode ser maior que a data final.");

        }

        #region - Buttons - Visualizar / Cancelar
        /// <summary>
        /// Validates, then dispatches on the selected report code to one of five builders. If the
        /// code matches none of them, nothing opens and no message is shown.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                if (cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorVencimento.Codigo)) callPrintPorVencimento();
                else if (cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorEmissao.Codigo)) callPrintPorEmissao();
                else if (cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorFornecedor.Codigo)) callPrintPorFornecedor();
                else if (cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorPlanoConta.Codigo)) callPrintPorPlanoConta();
                else if (cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorDataCompetencia.Codigo)) callPorDataCompetencia();
            }
            catch (Exception ex)
            {
                // Any exception from validation, parameter checks or the result window ends up
                // here as text in the status bar.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds the by-due-date parameter from the date range, supplier, plan account and cost
        /// center. It filters by DTVENCIMENTO and by the delivery state chosen in cbeEntregue, then
        /// opens the result window without waiting for it to close.
        /// </summary>
        private void callPrintPorVencimento()
        {
            var loParameter = new RelContaPagarPorVencimentoParameter(
                filial: selFilial,
                dtPeriodo: new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                cliente: this.selCliente,
                plano: this.selPlanoConta, 
                centroCusto: this.selCentroCusto)
            {
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DTVENCIMENTO,
                Situacao = situacao,
                SituacaoEntrega = (RelContaParameter.EntregueNaoEntregue)this.cbeEntregue.getIntValue(false)
            };

            // Runs before Show, so if the parameter rejects itself by throwing, no result window
            // opens and the message reaches bStatus through btnImprimir_Click.
            loParameter.isValid();
            new ContaPagarRelResult(loParameter).Show();
        }

        /// <summary>
        /// Same filters as the due-date report, except that the period is applied to the emission
        /// date (DTEMISSAO).
        /// </summary>
        private void callPrintPorEmissao()
        {
            var loParameter = new RelContaPagarPorEmissaoParameter(filial: selFilial,
                                                                       dtPeriodo: new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                                                                       cliente: this.selCliente,
                                                                       plano: this.selPlanoConta, centroCusto: this.selCentroCusto)
            {
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DTEMISSAO,
                Situacao = situacao,
                SituacaoEntrega = (RelContaParameter.EntregueNaoEntregue)this.cbeEntregue.getIntValue(false)
            };

            loParameter.isValid();
            new ContaPagarRelResult(loParameter).Show();
        }

        /// <summary>
        /// Due-date filter plus the mail group from cbGrupo. This group panel is only made visible
        /// for this report type. Picking the blank first entry sends a group with Codigo 0.
        /// </summary>
        private void callPrintPorFornecedor()
        {
            var loParameter = new RelContaPagarPorFornecedorParameter(filial: selFilial,
                                                                          dtPeriodo: new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                                                                          cliente: this.selCliente,
                                                                          plano: this.selPlanoConta, centroCusto: this.selCentroCusto)
            {
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DTVENCIMENTO,
                Situacao = situacao,
                SituacaoEntrega = (RelContaParameter.EntregueNaoEntregue)this.cbeEntregue.getIntValue(false),
                GrupoCliente = (Grupo_Mala_Direta)this.cbGrupo.SelectedItem
            };

            loParameter.isValid();
            new ContaPagarRelResult(loParameter).Show();
        }

        /// <summary>
        /// Plan-account grouping, with the period applied to the due date like the due-date report.
        /// </summary>
        private void callPrintPorPlanoConta()
        {
            var loParameter = new RelContaPagarPorPlanoContaParameter(filial: selFilial,
                                                                          dtPeriodo: new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                                                                          cliente: this.selCliente,
                                                                          plano: this.selPlanoConta, centroCusto: this.selCentroCusto)
            {
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DTVENCIMENTO,
                Situacao = situacao,
                SituacaoEntrega = (RelContaParameter.EntregueNaoEntregue)this.cbeEntregue.getIntValue(false)
            };

            loParameter.isValid();
            new ContaPagarRelResult(loParameter).Show();
        }

        /// <summary>
        /// Unlike the other builders, the period is parsed from the date edits' DisplayText with
        /// toDateTime. It also adds Ordem from cbOrdem, whose panel is visible only for this report
        /// type.
        /// </summary>
        private void callPorDataCompetencia()
        {
            var loParameter = new RelContaPagaDataCompetenciaParameter(filial: selFilial,
                                                                           dtPeriodo: new Util.Collections.DateRangeVr(this.txtDataIN.DisplayText.toDateTime(), this.txtDataFN.DisplayText.toDateTime()),
                                                                           cliente: this.selCliente,
                                                                           plano: this.selPlanoConta, 
                                                                           centroCusto: this.selCentroCusto)
            {
                Ordem = (RelContaParameter.ORDEM)this.cbOrdem.getIntValue(false),
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DT_COMPETENCIA,
                Situacao = situacao,
                SituacaoEntrega = (RelContaParameter.EntregueNaoEntregue)this.cbeEntregue.getIntValue(false)
            };

            loParameter.isValid();
            new ContaPagarRelResult(loParameter).Show();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region - Eventos ComboBox
        /// <summary>
        /// Called on every change of report type, so panels and favorite buttons follow the
        /// selection.
        /// </summary>
        void cbAgrupamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoRel();
        }

        /// <summary>
        /// Collapses all three optional panels first, so switching types never leaves another
        /// type's panel visible. It then shows the panels for the selected type and looks up the
        /// current user's favorite for that report code to set the favorite buttons. If no type
        /// matches, the buttons keep their previous state.
        /// </summary>
        private void fillTipoRel()
        {
            this.llgFornecedor.Visibility = System.Windows.Visibility.Collapsed;
            this.llgOrdem.Visibility = System.Windows.Visibility.Collapsed;
            this.llyGrupo.Visibility = System.Windows.Visibility.Collapsed;
            
            if (this.cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorFornecedor.Codigo))
            {               
                this.llyGrupo.Visibility = System.Windows.Visibility.Visible;
                this.llgFornecedor.Visibility = System.Windows.Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ContaPagarPorFornecedor.Codigo));
            }
            else if (this.cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorDataCompetencia.Codigo))
            {           
                this.llgOrdem.Visibility = System.Windows.Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ContaPagarPorDataCompetencia.Codigo));
            }
            else if(this.cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorVencimento.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ContaPagarPorVencimento.Codigo));
            else if (this.cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorEmissao.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ContaPagarPorEmissao.Codigo));
            else if (this.cbAgrupamento.getIntValue(false).Equals(MenuReportItem.ContaPagarPorPlanoConta.Codigo))
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ContaPagarPorPlanoConta.Codigo));
        }

        /// <summary>
        /// Adds one item per ORDEM value except the zero value and MOVIMENTO, storing the numeric
        /// value as a string. This lets callPorDataCompetencia cast getIntValue straight back to
        /// ORDEM.
        /// </summary>
        private void fillCbOrdem()
        {
            try
            {
                foreach (var item in (RelContaParameter.ORDEM[])Enum.GetValues(typeof(RelContaParameter.ORDEM)))
                {
                    if (item.toInt().isNotZero() && !item.Equals(RelContaParameter.ORDEM.MOVIMENTO))
                    {
                        ItemCombobox oItem = new ItemCombobox();
                        oItem.Text = item.toStringDescription();
                        oItem.Value = item.toInt().ToString();
                        this.cbOrdem.Items.Add(oItem);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region - TB Filial/CentroCusto/PlanoConta


        /// <summary>
        /// Opens the branch search modally with the typed text as its starting filter. After it
        /// closes, its filialSelected replaces the current branch and is redisplayed.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (var getUI = new FilialUI_Search(start_filtro))
            {
                getUI.ShowDialog();
                selFilial = getUI.filialSelected;
                fillFilial();
            }
        }

        /// <summary>
        /// The Down key opens the search instead of moving focus.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(this.txtFilial.DisplayText);
        }

        /// <summary>
        /// Clears the status bar, then loads the branch by the typed code. An empty box resets to a
        /// blank Filial, which validForm will then reject.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            if (txtFilial.DisplayText.isNotEmpty()) selFilial = FilialBLL.get(this.txtFilial.getIntValue(), false);
            else
                this.selFilial = new Filial();
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(this.txtFilial.DisplayText);
        }

        /// <summary>
        /// A zero code is shown as an empty box, so an unset branch never displays "0".
        /// </summary>
        private void fillFilial()
        {
            this.txtFilial.EditValue = selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = selFilial.Nome;
        }
        #endregion

        #region - TB Cliente

        /// <summary>
        /// Same display rule as fillFilial: code 0 gives an empty box, and the label shows the
        /// name.
        /// </summary>
        private void fillCliente()
        {
            this.txtCliente.EditValue = this.selCliente.Codigo.isNotZero() ? this.selCliente.Codigo.ToString() : string.Empty;
            this.lblCliente__Nome.Label = this.selCliente.Nome;
        }

        /// <summary>
        /// The search is opened for the FORNECEDOR type, so the dialog lists suppliers. Its
        /// selectedObject becomes the filter passed as cliente to every report parameter.
        /// </summary>
        private void callSearchCliente(string start_filtro)
        {
            using (Cliente_SearchUI getUI = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                getUI.ShowDialog();
                this.selCliente = getUI.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(this.txtCliente.DisplayText);
        }

        /// <summary>
        /// Loads by a long code, unlike the int codes used for branch, cost center and plan. An
        /// empty box clears the supplier filter.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtCliente.DisplayText.isNotEmpty())
                this.selCliente = Cli_ForBLL.get(this.txtCliente.getLongValue());
            else
                this.selCliente = new Cli_For();
            fillCliente();
        }

        /// <summary>
        /// Opens the registration window modally and adopts whatever it exposes as selectedObject.
        /// Errors go to the status bar.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var loUI = new ClienteUI(true))
                {
                    loUI.ShowDialog();
                    this.selCliente = loUI.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(this.txtCliente.DisplayText);
        }
        #endregion

        #region - TB CentroCusto
        private void searchCentroCusto_Click(object sender, RoutedEventArgs e)
        {
            callSearchCentroCusto(this.txtCentroCusto.DisplayText);
        }
        private void txtCentroCusto_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCentroCusto(this.txtCentroCusto.DisplayText);
        }

        /// <summary>
        /// Modal cost-center search. Its selectedObject replaces selCentroCusto and is redisplayed.
        /// </summary>
        private void callSearchCentroCusto(string start_filtro)
        {
            using (var getUI = new CentroCustoUISearch(start_filtro, true))
            {
                getUI.ShowDialog();
                this.selCentroCusto = getUI.selectedObject;
                fillCentroCusto();
            }
        }

        private void fillCentroCusto()
        {
            this.txtCentroCusto.EditValue = this.selCentroCusto.Codigo.isNotZero() ? this.selCentroCusto.Codigo.ToString() : string.Empty;
            this.lblCentroCusto__Nome.Label = this.selCentroCusto.Nome;
        }

        /// <summary>
        /// Clears the status bar, then loads the cost center by code. An empty box resets the
        /// filter to a blank CentroCusto.
        /// </summary>
        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            if (this.txtCentroCusto.DisplayText.isNotEmpty())
                this.selCentroCusto = CentroCustoBLL.get(this.txtCentroCusto.getIntValue(), true);
            else
                this.selCentroCusto = new CentroCusto();
            fillCentroCusto();
        }
        #endregion

        #region - TB PlanoConta
        /// <summary>
        /// Code 0 is shown as an empty box, and the label shows the plan name.
        /// </summary>
        private void fillPlano()
        {
            this.txtPlano.EditValue = this.selPlanoConta.Codigo.isNotZero() ? this.selPlanoConta.Codigo.ToString() : string.Empty;
            this.lblPlano__Nome.Label = this.selPlanoConta.Nome;
        }

        /// <summary>
        /// The search is limited to ANALISE plan accounts of the COMERCIAL kind. Its selObject
        /// becomes the plano filter.
        /// </summary>
        private void callSearchPlano(string start_filtro)
        {
            using (var getUI = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.ANALISE, Keys.TIPO.COMERCIAL))
            {
                getUI.ShowDialog();
                this.selPlanoConta = getUI.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchPlano(this.txtPlano.DisplayText);
        }

        /// <summary>
        /// Typed codes are resolved with getTipo for the ANALISE type, matching the restriction
        /// used by the search dialog. Lookup failures are shown in bStatus instead of being raised.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                if (this.txtPlano.DisplayText.isNotEmpty())
                  selPlanoConta = PlanoConta1BLL.getTipo(this.txtPlano.getIntValue(), PlanoConta3.TIPO.ANALISE);
                else
                    selPlanoConta = new PlanoConta1();
                fillPlano();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(this.txtPlano.DisplayText);
        }
        #endregion


        #region - FAV Methods

        /// <summary>
        /// An empty Ide means the report is not a favorite, so exactly one of the two buttons is
        /// visible: add when Ide is empty, remove otherwise.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
        {
            salvaFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
        {
            removeFavorito();
        }

        /// <summary>
        /// Saves a favorite for the current user and the selected report code. The buttons are then
        /// set from the Ide held by this object after save.
        /// </summary>
        private void salvaFavorito()
        {
            try
            {
                var getFavorito = new FuncionarioRelatorioFavorito();
                getFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                getFavorito.RelatorioId = this.cbAgrupamento.getIntValue(false);
                FuncionarioRelatorioFavoritoBLL.save(getFavorito);
                fillFavorito(getFavorito);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Looks the favorite up again for the current user and selected report, deletes it by Ide,
        /// and passes an empty favorite to fillFavorito so the add button returns.
        /// </summary>
        private void removeFavorito()
        {
            try
            {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, this.cbAgrupamento.getIntValue(false));
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion
    }
}

/*
 * Collects filters for the financial analysis reports and opens each report in a separate result
 * window. Construction checks the active user and screen permission, logs the access, fills the
 * report-type combo and the cost table, date-type and receivables-status pickers, and starts with
 * the logged-in branch. Changing the report type runs fillFiltros, which shows only the filter
 * groups that report reads and switches the favourite buttons. Printing validates dates and
 * branch, then sends the report code to one builder that packs the selection fields into a
 * parameter object. Branch, account plan, seller and cost center each keep a selected entity, set
 * by a search dialog or a typed code and copied back to the editor, and any errors go to bStatus.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using Entity.Reports.Enums;
using MibeVio.Financeiro.CentroCustoUIs;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.Components;
using MibeVio.Configuracoes.FuncionarioUIs;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.RelatorioEnumerators.DemonstrativoResultadoEnumarators;

namespace MibeVio.Financeiro.Relatorios.AnaliseFinanceiraUIs
{
    /// <summary>
    /// Lógica interna para RelAnaliseFinanceiraUI.xaml
    /// </summary> 
    public partial class RelAnaliseFinanceiraUI : ThemedWindow
    {
        /// <summary>
        /// Cost tables loaded once in initializeWindow; used as the combo source and searched again
        /// when the default cost table is preselected.
        /// </summary>
        private List<TabelaPreco> tabelasCusto = new List<TabelaPreco>();
        /// <summary>
        /// Start as empty entities rather than null, so the fill methods and report builders can
        /// read Codigo and Nome before the user picks anything; each is replaced by its search
        /// dialog or LostFocus handler.
        /// </summary>
        private Filial selFilial;
        private PlanoConta1 selPlanoConta;
        private Funcionario selVendedor;
        private CentroCusto selCentroCusto;
        /// <summary>
        /// Only written by removeFavorito, which reloads it from the store just before deleting.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report-type items for cbTipo; their Value is a string, so the int constructor matches
        /// against the number's text.
        /// </summary>
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();

        /// <summary>
        /// Opens with no preselected report type.
        /// </summary>
        public RelAnaliseFinanceiraUI() => this.initializeWindow();

        public RelAnaliseFinanceiraUI(int selectedTipoRelatorio)
        {
            this.initializeWindow();
            // Matches by text, e.g. 5 becomes "5"; with no match FirstOrDefault yields null and no
            // type is selected.
            this.cbTipo.SelectedItem = this.loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            // initializeWindow already ran fillFiltros before this selection, so it runs again to
            // apply the chosen report's filters and favourite state.
            this.fillFiltros();
        }

        /// <summary>
        /// The user and permission checks come before any data loading.
        /// </summary>
        public void initializeWindow()
        {
            App.valCurrentUserActive();
            this.InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Relatorio_Analise_Financ, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Relatorio_Analise_Financ.logAcessou(), Tela.Relatorio_Analise_Financ, false);

            // The combo items come from the analysis submenu's report items, so each Value is a
            // MenuReportItem code that the dispatch in btnImprimir_Click compares against.
            this.loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.AnaliseFinanceira);
            this.cbTipo.ItemsSource = this.loTipo;
            this.selFilial = new Filial();
            this.selPlanoConta = new PlanoConta1();
            this.selVendedor = new Funcionario();
            this.selCentroCusto = new CentroCusto();
            // Loaded here and kept in tabelasCusto for the default lookup in
            // ChkCustoVenda_EditValueChanged.
            this.tabelasCusto=TabelaPrecoBLL.listCustos(false);
            this.cbTabelaCusto.ItemsSource = this.tabelasCusto;
            this.cbTabelaCusto.RefreshData();
            // Checked by default, so the demonstrative report uses an empty TabelaPreco until the
            // user unchecks it and picks a table.
            this.chkCustoVenda.IsChecked= true;
            Entity.Extensions.fillShortcutData(this.cbShortcutData);
            cbTipoData.fillByEnum<TipoDataDemonstrativoResultadoEnumerator>(true, false, false);
            cbSituacaoRecebiveis.fillByEnum<TipoSituacaoRecebiveis>(false, true, false);
            // Replaces the empty Filial from a few lines above with the login's branch, which
            // fillFilial then shows as its code.
            this.selFilial = Login.get.copyFilial;
            this.fillFilial();
            this.cbTipo.Focus();
            // Runs while cbTipo may still have no selection, so no report branch matches and only
            // the default layout applies.
            this.fillFiltros();
        }

        /// <summary>
        /// The chosen shortcut sets both the start and end date editors.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIN, txtDataFN);

        /// <summary>
        /// Throws ExceptionFP on the first failed rule; btnImprimir_Click catches it and shows its
        /// message in bStatus.
        /// </summary>
        private void validForm()
        {
            if (this.txtDataIN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data inicial é obrigatória.");
            if (this.txtDataFN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data final é obrigatória.");
            // Equal dates pass; only an end date earlier than the start is rejected.
            if (this.txtDataFN.getDateTimeValue() < this.txtDataIN.getDateTimeValue()) throw new ExceptionFP("A data inicial não pode ser maior que a data final.");
            // Checks the selected branch against the user's branch access with the Restricted
            // level; selFilial may be an empty Filial if the field was cleared.
            Login.get.User.checkFilial(ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Restrito, this.selFilial);
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.validForm();
                // The selected code is compared with each report code in turn; a code matching
                // none of them does nothing and shows no message.
                if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraDemonstrativoDeResultado.Codigo)) this.callDemonstrativoResultado();
                else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaDetalhado.Codigo)) this.callFluxoCaixaEfetivadoDetalhado();
                else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaResumido.Codigo)) this.callFluxoCaixaEfetivadoResumido();
                else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoDetalhado.Codigo)) this.callFluxoCaixaAbertoDetalhado();
                else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoResumido.Codigo)) this.callFluxoCaixaAbertoResumido();
                else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraComissoesPorRecebiveisEfetivados.Codigo)) this.callComissoesRecebiveisEfetivado();
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        /// <summary>
        /// Builds the result parameter from the date range, branch, cost table, seller, plan, cost
        /// center, date type and receivables status, then opens the result window.
        /// </summary>
        private void callDemonstrativoResultado()
        {
            var parameter = new DreRelatorioParameter(MenuReportItem.AnaliseFinanceiraDemonstrativoDeResultado.Codigo, this.selFilial, new Util.Collections.DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue()))
            {
                // Checked means an empty TabelaPreco is sent; unchecked sends the combo's selected
                // table, which is null if none is selected.
                tabelaCusto = (bool)this.chkCustoVenda.IsChecked? new TabelaPreco(): ((TabelaPreco)cbTabelaCusto.SelectedItem),
                Vendedor = 		 this.selVendedor,
				PlanoConta =	 this.selPlanoConta,
				CentroCusto =	 this.selCentroCusto,
				TipoData = 		 this.cbTipoData.getIntValue(),
                SituacaoRecebiveis = this.cbSituacaoRecebiveis.getIntValue()
            };
            // Show is modeless, so each print opens a new result window and earlier ones stay
            // open.
            var relResult = new RelAnaliseFinanceiraUIResult(parameter);
            relResult.Show();
        }

        /// <summary>
        /// The realised cash-flow reports fix the status to the QUITADA description and take the
        /// counterpart from txtCliente.
        /// </summary>
        private void callFluxoCaixaEfetivadoDetalhado()
        {
            var parameter = new RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter(MenuReportItem.AnaliseFinanceiraFluxoCaixaDetalhado.Codigo, this.selFilial, new Util.Collections.DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue()))
            {
                Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
                CentroCusto =	this.selCentroCusto,
                CliFor =		this.txtCliente.Pessoa,
                PlanoConta =	this.selPlanoConta
            };
            var relResult = new RelAnaliseFinanceiraUIResult(parameter);
            relResult.Show();
        }

        private void callFluxoCaixaEfetivadoResumido()
        {
            var param = new RelAnaliseFinanceiraFluxoCaixaEfetivadoResumidoParameter(MenuReportItem.AnaliseFinanceiraFluxoCaixaResumido.Codigo, this.selFilial, new Util.Collections.DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue()))
            {
                Situacao =      Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
                CentroCusto =	this.selCentroCusto,
                CliFor =		this.txtCliente.Pessoa,
                PlanoConta =	this.selPlanoConta
            };
            var relResult = new RelAnaliseFinanceiraUIResult(param);
            relResult.Show();
        }

        /// <summary>
        /// The open cash-flow reports use the same filters as the realised ones but fix the status
        /// to ABERTA.
        /// </summary>
        private void callFluxoCaixaAbertoDetalhado()
        {
            var parameter = new RelAnaliseFinanceiraCaixaAbertoDetalhadoParameter(MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoDetalhado.Codigo, this.selFilial, new Util.Collections.DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue()))
            {
                Situacao = 		Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                CentroCusto =	this.selCentroCusto,
                CliFor =		this.txtCliente.Pessoa,
                PlanoConta =	this.selPlanoConta
            };
            var relResult = new RelAnaliseFinanceiraUIResult(parameter);
            relResult.Show();
        }

        private void callFluxoCaixaAbertoResumido()
        {
            var param = new RelAnaliseFinanceiraFluxoCaixaAbertoResumidoParameter(MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoResumido.Codigo, this.selFilial, new Util.Collections.DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue()))
            {
                Situacao =      Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                CentroCusto =	this.selCentroCusto,
                CliFor =		this.txtCliente.Pessoa,
                PlanoConta =	this.selPlanoConta
            };
            var relResult = new RelAnaliseFinanceiraUIResult(param);
            relResult.Show();
        }

        /// <summary>
        /// Reads only the seller and fixes the status to QUITADA; plan, cost center and counterpart
        /// are not passed even if they are filled in.
        /// </summary>
        private void callComissoesRecebiveisEfetivado()
        {
            var param = new RelAnaliseFinanceiraComissoesEfetivadosParameter(MenuReportItem.AnaliseFinanceiraComissoesPorRecebiveisEfetivados.Codigo, this.selFilial, new Util.Collections.DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue()))
            {
                Vendedor =      this.selVendedor,
                Situacao =      Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()
            };
            var relResult = new RelAnaliseFinanceiraUIResult(param);
            relResult.Show();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();

        public void cbTipoIndexChange(object sender, RoutedEventArgs e) => this.fillFiltros();

        /// <summary>
        /// Resets every group to the default layout first, so switching from one report type to
        /// another clears the visibility the previous type set.
        /// </summary>
        public void fillFiltros() 
        {
            this.lgoPlanoContas.Visibility = Visibility.Visible;
            this.lgoVendedor.Visibility = Visibility.Collapsed;
            this.lgoCliFor.Visibility = Visibility.Visible;
            this.lgoCentroCusto.Visibility = Visibility.Visible;
            this.lgoTabelaCusto.Visibility = Visibility.Collapsed;
            // The date-type group stays hidden except for the demonstrative report.
            this.llyData.Visibility = Visibility.Collapsed;

            if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraDemonstrativoDeResultado.Codigo))
            {
                this.lgoTabelaCusto.Visibility = Visibility.Visible;
                this.lgoCliFor.Visibility = Visibility.Collapsed;
                this.llyData.Visibility = Visibility.Visible;
                // Looks up this user's favourite for this report code so fillFavorito shows either
                // the add or the remove button.
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AnaliseFinanceiraDemonstrativoDeResultado.Codigo));
            }
            else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraComissoesPorRecebiveisEfetivados.Codigo))
            {
                this.lgoVendedor.Visibility = Visibility.Visible;
                this.lgoCentroCusto.Visibility = Visibility.Collapsed;
                this.lgoPlanoContas.Visibility = Visibility.Collapsed;
                this.lgoCliFor.Visibility = Visibility.Collapsed;
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AnaliseFinanceiraComissoesPorRecebiveisEfetivados.Codigo));
            }
            else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaDetalhado.Codigo)) 
            {
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AnaliseFinanceiraFluxoCaixaDetalhado.Codigo));
            }
            else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaResumido.Codigo)) 
            {
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AnaliseFinanceiraFluxoCaixaResumido.Codigo));
            }
            else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoDetalhado.Codigo)) 
            {
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoDetalhado.Codigo));
            }
            else if (Convert.ToInt32(this.cbTipo.getIntValue()).Equals(MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoResumido.Codigo)) 
            {
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AnaliseFinanceiraFluxoCaixaEmAbertoResumido.Codigo));
            }
        }

        #region FILIAL
        /// <summary>
        /// The dialog's chosen branch replaces selFilial, and fillFilial redraws the code and name
        /// from it.
        /// </summary>
        private void callFilialSearch(String start_filtro)
        {
            using (var search = new FilialUI_Search(start_filtro))
            {
                search.ShowDialog();
                this.selFilial = search.filialSelected;
                this.fillFilial();
            }
        }

        /// <summary>
        /// The Down arrow opens the search, starting from what is typed.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) this.callFilialSearch(this.txtFilial.Text); }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            // A typed code is looked up directly; clearing the field resets to an empty Filial,
            // which fillFilial shows as blank.
            if (this.txtFilial.DisplayText.isNotEmpty()) this.selFilial = FilialBLL.get(this.txtFilial.getIntValue());
            else this.selFilial = new Filial();
            this.fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) => this.callFilialSearch(this.txtFilial.DisplayText);

        private void fillFilial()
        {
            // Code zero, as in a new empty entity, shows an empty editor rather than "0"; the
            // plan, seller and cost center fill methods follow the same rule.
            this.txtFilial.EditValue = this.selFilial.Codigo.isNotZero() ? this.selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }
        #endregion FILIAL

        #region PLANO DE CONTA
        private void fillPlano()
        {
            this.txtPlano.EditValue = this.selPlanoConta.Codigo.isNotZero() ? this.selPlanoConta.Codigo.ToString() : string.Empty;
            this.lblPlano__Nome.Label = this.selPlanoConta.Nome;
        }

        private void callSearchPlano(String start_filtro)
        {
            // The search lists only accounts of type Despesa with the Analitico key type.
            using (var search = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.Despesa, Keys.TIPO.Analitico))
            {
                search.ShowDialog();
                this.selPlanoConta = search.selObject;
                this.fillPlano();
            }
        }

        private void txtPlano_PreviewKeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) this.callSearchPlano(this.txtPlano.DisplayText); }

        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = "";
            // A typed code is resolved only within the Despesa type, matching the search dialog's
            // filter.
            if (this.txtPlano.DisplayText.isNotEmpty()) this.selPlanoConta = PlanoConta1BLL.getTipo(this.txtPlano.getIntValue(), PlanoConta3.TIPO.Despesa);
            else this.selPlanoConta = new PlanoConta1();
            this.fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e) => this.callSearchPlano(this.txtPlano.DisplayText);
        #endregion PLANO DE CONTA

        #region VENDEDOR
        private void callVendedorSearch(String start_filtro)
        {
            // The seller search is limited to the MIBEVIO seller type.
            using (var search = new FuncionarioUI_Search(start_filtro, null, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                search.ShowDialog();
                // The seller from the dialog replaces selVendedor; only the commissions report
                // reads it.
                this.selVendedor = search.selectedObject;
                this.fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) this.callVendedorSearch(this.txtVendedor.DisplayText); }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            // A typed code is looked up directly; clearing the field resets to an empty
            // Funcionario.
            if (this.txtVendedor.DisplayText.isNotEmpty()) this.selVendedor = FuncionarioBLL.get(this.txtVendedor.getIntValue());
            else this.selVendedor = new Funcionario();
            this.fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e) => this.callVendedorSearch(this.txtVendedor.DisplayText);

        private void fillVendedor()
        {
            this.txtVendedor.EditValue = this.selVendedor.Codigo.isNotZero() ? this.selVendedor.Codigo.ToString() : string.Empty;
            this.lblVendedor_Nome.Label = this.selVendedor.Nome;
        }
        #endregion VENDEDOR

        #region CENTRO CUSTO        
        private void searchCentroCusto_Click(object sender, RoutedEventArgs e) => this.callSearchCentroCusto(this.txtCentroCusto.DisplayText);

        private void txtCentroCusto_PreviewKeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) this.callSearchCentroCusto(this.txtCentroCusto.DisplayText); }

        private void callSearchCentroCusto(String start_filtro)
        {
            // The dialog's choice replaces selCentroCusto, and fillCentroCusto redraws it.
            using (CentroCustoUISearch search = new CentroCustoUISearch(start_filtro, true)) 
            {
                search.ShowDialog();
                this.selCentroCusto = search.selectedObject;
                this.fillCentroCusto();
            }
        }

        private void fillCentroCusto()
        {
            this.txtCentroCusto.EditValue = this.selCentroCusto.Codigo.isNotZero() ? this.selCentroCusto.Codigo.ToString() : string.Empty;
            this.lblCentroCusto__Nome.Label = this.selCentroCusto.Nome;
        }

        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            // A typed code is looked up directly; clearing the field resets to an empty
            // CentroCusto.
            if (this.txtCentroCusto.DisplayText.isNotEmpty()) this.selCentroCusto = CentroCustoBLL.get(this.txtCentroCusto.getIntValue());
            else this.selCentroCusto = new CentroCusto();
            this.fillCentroCusto();
        }
        #endregion CENTRO CUSTO           

        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            // An empty Ide means no favourite exists, so only the add button shows; otherwise only
            // the remove button shows.
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => this.salvaFavorito();

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => this.removeFavorito();

        private void salvaFavorito()
        {
            try
            {
                // Builds the favourite from the current user and the selected report code.
                var favorito = new FuncionarioRelatorioFavorito
                {
                    Funcionario__Ide = Login.get.copyUser.Ide,
                    RelatorioId = this.cbTipo.getIntValue()
                };
                FuncionarioRelatorioFavoritoBLL.save(favorito);
                // The buttons follow the Ide that favorito has after save.
                this.fillFavorito(favorito);
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }

        private void removeFavorito()
        {
            try
            {
                // Reloads the stored favourite for the current user and report so the delete uses
                // its stored Ide.
                this.relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, this.cbTipo.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(this.relFavorito.Ide);
                // A new empty favourite has an empty Ide, so fillFavorito shows the add button
                // again.
                this.fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex) { this.bStatus.Content = ex.getExceptionMessage(); }
            
        }

        private void ChkCustoVenda_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Checked hides the table picker, since the demonstrative builder then ignores the
            // combo.
            if ((bool)this.chkCustoVenda.IsChecked) this.lliTabela.Visibility = Visibility.Collapsed;
            else 
            {
                this.lliTabela.Visibility = Visibility.Visible;
                // Preselects the login's default cost table; if it is not in tabelasCusto,
                // FirstOrDefault leaves the selection null.
                this.cbTabelaCusto.SelectedItem = this.tabelasCusto.FirstOrDefault(i => i.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide));
            }
        }

        /// <summary>
        /// The receivables-status filter is shown only when the date type is Vendas.
        /// </summary>
        private void cbTipoData_SelectedIndexChanged(object sender, RoutedEventArgs e) => this.llySituacaoRecebiveis.Visibility = this.cbTipoData.getIntValue().Equals(TipoDataDemonstrativoResultadoEnumerator.Vendas.toInt()) ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Lets other windows write to this window's status bar; with no argument it clears the
        /// status.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

/*
 * Drives the filter window for open-receivables reports: the user picks a report kind in
 * cbAgrupamento and a receivable type in cbTipo, fills the filial, cliente, vendedor, plano,
 * administradora, bandeira and cidade lookups plus a date or base-day range, and Print opens a
 * result window. fillTipoRel is the hub: every change of kind, type, card filter or administradora
 * re-runs it to reset panel visibility, narrow the order list and refresh the favourite buttons.
 * Each lookup keeps its chosen entity in a field, set either by a modal search (Down key or
 * button) or by code on focus loss, and shown again by a fill method. On print, validForm runs
 * first, the ticked installment types are gathered, and a per-kind call method builds the matching
 * parameter object from the shared fields, validates it and shows RecebivelAbertoRelatorioResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.CRM;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.RecebiveisUIs.BandeiraCartaoUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Reports;
using Entity.Reports.Enums;
using Util.Collections;
using Entity.Parameters.Reports.Financeiro;
using Util.Extensions;
using Util.CustomClasses;
using Util.Exceptions;
using MibeVio.CRM.CidadesUIs;

namespace MibeVio.Financeiro.Relatorios.RecebiveisUIs{
    public partial class RecebivelAbertoRelatorioUI{
        /// <summary>
        /// Empty instances stand for no selection: the fill methods show a blank code when Codigo
        /// is zero, and these objects go straight into the report parameters.
        /// </summary>
        private PlanoConta1 selPlanoConta = new PlanoConta1();
        /// <summary>
        /// Only assigned in removeFavorito, from a fresh lookup by user and report kind.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Mail groups for cbGrupo, with a blank entry inserted at index 0 by initializeWindow.
        /// </summary>
        private List<Entity.Grupo_Mala_Direta> selGrupoMalaDireta = new List<Entity.Grupo_Mala_Direta>();
        /// <summary>
        /// Report kinds for cbAgrupamento; the int constructor searches it by each item's Value
        /// string.
        /// </summary>
        private List<ItemCombobox> loAgrupamento = new List<ItemCombobox>();
        /// <summary>
        /// selFilial, selCliente, selFuncionario and selAdministradora get empty instances in
        /// initializeWindow before any handler reads them; selFilial then takes the login's filial.
        /// </summary>
        private Filial selFilial;
        private Cli_For selCliente;
        private Funcionario selFuncionario;
        private AdministradoraCartao selAdministradora;
        /// <summary>
        /// Replaced by each city search or focus loss and passed to every report parameter.
        /// </summary>
        private Cidades selCidade = new Cidades();

        /// <summary>
        /// Rebuilt from cbParcelamento on every print and read by all call methods.
        /// </summary>
        private List<string> listTiposParcelamento = new List<string>();
        /// <summary>
        /// Passed to every report; only the visibility of its panel depends on the receivable type
        /// being T.
        /// </summary>
        private BandeiraCartao bandeiraCartaoSelecionada = new BandeiraCartao();

        /// <summary>
        /// Leaves cbAgrupamento without an explicit selection beyond what initializeWindow sets.
        /// </summary>
        public RecebivelAbertoRelatorioUI(){
            initializeWindow();
        }

        /// <summary>
        /// Preselects a report kind by code: 5 becomes the string "5" and is matched against each
        /// item's Value, and no match leaves SelectedItem null. fillTipoRel runs again afterwards
        /// so panels and order list follow the new kind, since initializeWindow ran it with the
        /// earlier selection.
        /// </summary>
        public RecebivelAbertoRelatorioUI(int selectedTipoRelatorio){
            initializeWindow();

            cbAgrupamento.SelectedItem = loAgrupamento.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));

            fillTipoRel();
        }

        /// <summary>
        /// Order matters: the active-user check and InitializeComponent come first, the screen
        /// permission is validated and the access logged before any data loads, and cbAgrupamento
        /// and cbTipo get items and a selection before fillTipoRel reads them.
        /// </summary>
        public void initializeWindow(){
            App.valCurrentUserActive();
            InitializeComponent();

            PermissionValidatorBLL.valPermissao(Tela.Recebiveis_Rel);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Recebiveis_Rel.logAcessou(), Tela.Recebiveis_Rel);

            // Report kinds come from the menu items of the open-receivables submenu.
            loAgrupamento = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.RecebiveisAbertos);
            cbAgrupamento.ItemsSource = loAgrupamento;
            // The orders offered; fillTipoRel narrows them to the kind's and picks its default.
            cbOrdem.fillByEnum<RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO>(orderByDescription: false);
            // The receivable's type (Recebiveis_LancUI's list); installments first.
            cbTipo.SelectedIndex = 0;

            fillTipoRel();

            // Every lookup is reset to an empty entity so the fill and call methods start from
            // empty objects rather than null.
            selFilial = new Filial();
            selCliente = new Cli_For();
            selFuncionario = new Funcionario();
            selAdministradora = new AdministradoraCartao();
            selPlanoConta = new PlanoConta1();
            cbCartao.fillFrom_filtroCartao();

            // Installment types come from the char enum; all are selected so a print without
            // changes covers every type.
            cbParcelamento.fillByCharEnum<TipoContaEnumerator>(true);
            cbParcelamento.SelectAllItems();

            selGrupoMalaDireta = Grupo_Mala_DiretaBLL.listAll();
            // Codigo 0 with an empty Nome gives the grid a blank first row meaning no group.
            selGrupoMalaDireta.Insert(0, new Entity.Grupo_Mala_Direta() { Codigo = 0, Nome = string.Empty });
            cbGrupo.ItemsSource = selGrupoMalaDireta;
            cbGrupo.RefreshData();

            // Date shortcuts; choosing one writes txtDataIN and txtDataFN through
            // CbShortcutData_SelectedIndexChanged.
            cbShortcutData.fillShortcutData();

            // Starts from the logged-in user's filial, shown by fillFilial.
            selFilial = Login.get.copyFilial;
            fillFilial();

            cbTipo.Focus();
        }

        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e){ cbShortcutData.setDataEdits(txtDataIN, txtDataFN); }

        /// <summary>
        /// Throws ExceptionFP with a user message on the first rule that fails; btnImprimir_Click
        /// catches it and shows it in bStatus.
        /// </summary>
        private void validForm(){
            // A code of zero means no filial, which includes the empty instance set by
            // txtFilial_LostFocus on blank text.
            if(selFilial.Codigo.isZero()) throw new ExceptionFP("Filial é obrigatório.");
            // Only the Dia Base report is checked against the base-day spin edits; every other
            // report type requires both dates instead. A null selection takes the date branch.
            if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorDiaBase.Codigo){
                // Both ends must be non-zero and ordered: 10 to 5 fails, while 5 to 10 and 7 to 7
                // pass.
                if(txtDiaBaseIN.getIntValue().isZero()) throw new ExceptionFP("Dia Base inicial é obrigatório");
                if(txtDiaBaseFN.getIntValue().isZero()) throw new ExceptionFP("Dia Base final é obrigatório");
                if(txtDiaBaseIN.getIntValue() > txtDiaBaseFN.getIntValue()) throw new ExceptionFP("Dia Base inicial maior que o final");
            }else{
                // isDefaultDate catches an edit left unfilled.
                if(txtDataIN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data inicial é obrigatória.");
                if(txtDataFN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data final é obrigatória.");
            }

            // Checks the user's access to the chosen filial under the Filtro mode; it runs last,
            // so missing-field messages come first.
            Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Filtro, selFilial);
        }

        #region Envento dos botoes

        /// <summary>
        /// Any exception, whether from validation, a parameter's isValid or the result window, ends
        /// the print and its message goes to bStatus. A kind matching none of the branches opens
        /// nothing and shows no message.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e){
            try{
                InitializeComponent();

                this.validForm();

                // Cleared first so a second print does not append to the previous list.
                listTiposParcelamento.Clear();

                // A null EditValue means no installment type is ticked; this check runs for every
                // receivable type, even when cbParcelamento is hidden.
                if(cbParcelamento.EditValue is null) throw new Exception("Tipo de parcelamento é obrigatório");

                List<object> listTipos = cbParcelamento.EditValue as List<object>;

                // Each ticked value is stored in its string form for the parameter objects.
                foreach(var item in listTipos){ listTiposParcelamento.Add(item.ToString()); }

                // Dispatch by the kind's integer code, compared against each MenuReportItem code
                // in turn.
                if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorVencimento.Codigo){
                    this.callPorVencimento();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorEmissao.Codigo){
                    this.callPorEmissao();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorCliente.Codigo){
                    this.callPorCliente();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorClienteResumido.Codigo){
                    this.callPorClienteResumido();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorDiaBase.Codigo){
                    this.callPorDiaBase();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorVendedor.Codigo){
                    this.callPorVendedor();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorPlanoConta.Codigo){
                    this.callPorPlanoContas();
                }else if(this.cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorAdminCartao.Codigo){
                    this.callPorAdminCartao();
                }
            }catch(Exception ex){
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The call methods share one argument order: filial, date range, vendedor, administradora,
        /// the ABERTA situation description, kind code, cbTipo string, installment types, card
        /// filter, include-inactive flag, plano, order (cbOrdem's int cast to the enum), cidade,
        /// cliente and bandeira. Each runs the parameter's isValid before opening a new result
        /// window, so an invalid parameter throws back to btnImprimir_Click.
        /// </summary>
        private void callPorVencimento(){
            var param = new RecebivelAbertoPorVencimentoRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorVencimento.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada);
            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        /// <summary>
        /// Same as callPorVencimento with the emission parameter type and code.
        /// </summary>
        private void callPorEmissao(){
            var param = new RecebivelAbertoPorEmissaoRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorEmissao.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada);
            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        private void callPorCliente(){
            // Besides the shared arguments, sets Cliente again and GrupoCliente from the selected
            // cbGrupo row, where the blank row inserted in initializeWindow has Codigo 0.
            var param = new RecebivelAbertoPorClienteRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorCliente.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada){
                Cliente = this.selCliente,
                GrupoCliente = (Grupo_Mala_Direta)cbGrupo.SelectedItem,
            };

            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        private void callPorClienteResumido(){
            var param = new RecebivelAbertoPorClienteResumidoRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorClienteResumido.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada);
            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        /// <summary>
        /// Both ends of the date range are now, since validForm skips the date edits for this kind;
        /// the range that applies is DiaBase from the two spin edits, already checked as non-zero
        /// and ordered.
        /// </summary>
        private void callPorDiaBase(){
            var param = new RecebivelAbertoPorDiaBaseRelatorioParameter(selFilial, new DateRangeVr(System.DateTime.Now, System.DateTime.Now), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), (int)RecebivelAbertoRelatorioParameter.REL_AGRUPAMENTO.DiaBase, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada){
                DiaBase = new IntRangeVr(txtDiaBaseIN.getIntValue(), txtDiaBaseFN.getIntValue()),
            };

            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        private void callPorVendedor(){
            var param = new RecebivelAbertoPorVendedorRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorVendedor.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada);
            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        private void callPorPlanoContas(){
            var param = new RecebivelAbertoPorPlanoContasRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorPlanoConta.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada);
            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        /// <summary>
        /// Card-administrator report; fillTipoRel narrows its order list only when cbTipo is T.
        /// </summary>
        private void callPorAdminCartao(){
            var param = new RecebivelAbertoPorAdminCartaoRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, selAdministradora, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), MenuReportItem.RecebiveisAbertoPorAdminCartao.Codigo, cbTipo.getStringValue(), listTiposParcelamento, cbCartao.getIntValue(false), chkIncluiInativo.IsChecked.Value, selPlanoConta, (RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO)cbOrdem.getIntValue(false), selCidade, selCliente, bandeiraCartaoSelecionada);
            param.isValid();
            new RecebivelAbertoRelatorioResult(param).Show();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e){ this.Close(); }

        /// <summary>
        /// Modal search seeded with the typed text; whatever filialSelected holds afterwards
        /// replaces selFilial and is shown.
        /// </summary>
        private void callFilialSearch(string start_filtro){
            using(FilialUI_Search win = new FilialUI_Search(filtro: start_filtro)){
                win.ShowDialog();

                this.selFilial = win.filialSelected;
                this.fillFilial();
            }
        }

        /// <summary>
        /// The Down arrow in the code edit opens the search with the current text as filter.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e){ if(e.Key.Equals(Key.Down)) this.callFilialSearch(txtFilial.DisplayText); }

        /// <summary>
        /// Clears the status, then loads the filial by typed code, or resets to an empty one when
        /// the text is empty.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e){
            this.bStatus.Content = string.Empty;

            if(this.txtFilial.DisplayText.isNotEmpty()){
                this.selFilial = FilialBLL.get(this.txtFilial.getIntValue());
            }else{
                this.selFilial = new Filial();
            }

            this.fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e){ this.callFilialSearch(this.txtFilial.DisplayText); }

        /// <summary>
        /// Shows the code only when it is non-zero, so the empty entity leaves the edit blank.
        /// </summary>
        private void fillFilial(){
            this.txtFilial.EditValue = this.selFilial.Codigo.isNotZero() ? this.selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }

        private void fillCliente(){
            this.txtCliente.Text = selCliente.Codigo.isNotZero() ? this.selCliente.Codigo.ToString() : string.Empty;
            this.lblCliente__Nome.Label = this.selCliente.Nome;
        }

        /// <summary>
        /// Searches clients only, in the CRM_VIEW window type, with validaBloqueado set to true.
        /// </summary>
        private void callSearchCliente(string start_filtro){
            using(Cliente_SearchUI win = new Cliente_SearchUI(filtro: start_filtro, tipo: Cli_For.TIPO.Cliente, winType: Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW, configSaidaOrOs: null, validaBloqueado: true)){
                win.ShowDialog();

                this.selCliente = win.selectedObject;
                this.fillCliente();
            }
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e){ if(e.Key.Equals(Key.Down)) this.callSearchCliente(txtCliente.DisplayText); }

        /// <summary>
        /// Same pattern as txtFilial_LostFocus but with a long code and without clearing bStatus.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e){
            if(this.txtCliente.DisplayText.isNotEmpty()){
                selCliente = Cli_ForBLL.get(this.txtCliente.getLongValue());
            }else{
                selCliente = new Cli_For();
            }

            this.fillCliente();
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e){ this.callSearchCliente(this.txtCliente.DisplayText); }

        private void fillVendedor(){
            this.txtVendedor.Text = selFuncionario.Codigo.isNotZero() ? this.selFuncionario.Codigo.ToString() : string.Empty;
            this.lblVendedor__Nome.Label = this.selFuncionario.Nome;
        }

        private void callSearchFuncionario(string start_filtro){
            // Salesperson search in the MIBEVIO mode; its selectedObject replaces selFuncionario.
            using(FuncionarioUI_Search win = new FuncionarioUI_Search(filtro: start_filtro, tipo_busca: FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO)){
                win.ShowDialog();

                selFuncionario = win.selectedObject;
                this.fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e){ if(e.Key.Equals(Key.Down)) this.callSearchFuncionario(txtVendedor.DisplayText); }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e){
            if(this.txtVendedor.DisplayText.isNotEmpty()){
                selFuncionario = FuncionarioBLL.get(this.txtVendedor.getIntValue());
            }else{
                selFuncionario = new Funcionario();
            }

            this.fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e){ callSearchFuncionario(this.txtVendedor.DisplayText); }

        private void fillPlano(){
            // emptyIfZero gives a blank edit for code 0.
            this.txtPlano.EditValue = this.selPlanoConta.Codigo.emptyIfZero();
            this.lblPlano__Nome.Label = this.selPlanoConta.Nome;
        }

        private void callSearchPlano(string start_filtro){
            // The search is restricted to ContabilAnalitico accounts of TIPO.Saida.
            using(PlanoConta1UISearch planoContaSearch = new PlanoConta1UISearch(filtro: start_filtro, tipoPlanoSearch: PlanoConta3.TIPO.ContabilAnalitico, Tipo: Entity.Keys.TIPO.Saida)){
                planoContaSearch.ShowDialog();

                selPlanoConta = planoContaSearch.selObject;
                this.fillPlano();
            }
        }

        private void txtPlano_PreviewKeyUp(object sender, KeyEventArgs e){ if(e.Key.Equals(Key.Down)) this.callSearchPlano(txtPlano.DisplayText); }

        /// <summary>
        /// Unlike the other lookups there is no empty-text branch: the code always goes through
        /// getTipo with ContabilAnalitico, and any exception it raises is shown in bStatus instead
        /// of leaving the focus handler.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e){
            try{
                this.bStatus.Content = string.Empty;
                this.selPlanoConta = PlanoConta1BLL.getTipo(this.txtPlano.getIntValue(), PlanoConta3.TIPO.ContabilAnalitico);
                this.fillPlano();
            }catch(Exception ex){
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e){ this.callSearchPlano(this.txtPlano.DisplayText); }

        /// <summary>
        /// The administradora picked here is passed to every report, though its panel is shown only
        /// for type T with the COM_ADMINISTRADORA card filter.
        /// </summary>
        private void callSearchAdmin_Cartao(string start_filtro){
            using(AdministradoraCartaoUI_Search admin_Cartao = new AdministradoraCartaoUI_Search(filtro: start_filtro)){
                admin_Cartao.ShowDialog();

                this.selAdministradora = admin_Cartao.selectedObject;
                this.fillAdminCartao();
            }
        }

        private void txtAdmin_Cartao_PreviewKeyUp(object sender, KeyEventArgs e){ if(e.Key.Equals(Key.Down)) this.callSearchAdmin_Cartao(txtAdmin_Cartao.DisplayText); }

        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e){
            this.bStatus.Content = string.Empty;

            if(this.txtAdmin_Cartao.DisplayText.isNotEmpty()){
                this.selAdministradora = AdministradoraCartaoBLL.get(this.txtAdmin_Cartao.getIntValue());
            }else{
                this.selAdministradora = new AdministradoraCartao();
            }

            this.fillAdminCartao();
        }

        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e){
            this.bStatus.Content = string.Empty;

            this.callSearchAdmin_Cartao(this.txtAdmin_Cartao.Text);
        }

        /// <summary>
        /// Also re-runs fillTipoRel, so each change of administradora refreshes panels, order list
        /// and favourite buttons.
        /// </summary>
        private void fillAdminCartao(){
            this.txtAdmin_Cartao.Text = selAdministradora.Codigo.isNotZero() ? this.selAdministradora.Codigo.ToString() : string.Empty;
            this.lblAdmin_Cartao__Nome.Label = this.selAdministradora.Nome;

            fillTipoRel();
        }

        #endregion

        /// <summary>
        /// Changing kind or type re-runs the whole layout.
        /// </summary>
        private void cbAgrupamento_SelectedIndexChanged(object sender, RoutedEventArgs e){ fillTipoRel(); }

        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e){ fillTipoRel(); }

        /// <summary>
        /// A new card filter drops the chosen administradora; fillAdminCartao already re-runs
        /// fillTipoRel, and it runs once more here.
        /// </summary>
        private void cbCartao_SelectedIndexChanged(object sender, RoutedEventArgs e){
            this.selAdministradora = new AdministradoraCartao();
            this.fillAdminCartao();

            fillTipoRel();
        }

        /// <summary>
        /// Starts by collapsing every optional panel and showing the date panels, then applies the
        /// kind's order rules and the type's panels. The type block runs second, so it can replace
        /// the order filter set for the kind. Ends by refreshing the favourite buttons for the
        /// current kind.
        /// </summary>
        private void fillTipoRel(){
            llyCartao.Visibility = System.Windows.Visibility.Collapsed;
            llgAdministradora.Visibility = System.Windows.Visibility.Collapsed;
            cbParcelamento.Visibility = System.Windows.Visibility.Collapsed;
            llgDiaBase.Visibility = System.Windows.Visibility.Collapsed;
            llgData.Visibility = System.Windows.Visibility.Visible;
            lliAtalho.Visibility = System.Windows.Visibility.Visible;
            llyGrupo.Visibility = System.Windows.Visibility.Collapsed;
            llgBandeira.Visibility = System.Windows.Visibility.Collapsed;

            if(cbAgrupamento.SelectedIndex.isLessThanZero()) cbAgrupamento.SelectedIndex.Equals(MenuReportItem.RecebiveisAbertoPorVencimento.Codigo);

            if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorCliente.Codigo){
                llgFornecedor.Visibility = System.Windows.Visibility.Visible;
                llyGrupo.Visibility = System.Windows.Visibility.Visible;

                // Filters on cbOrdem hide orders by Value: each kind hides the orders named in
                // Not(...), and most then force a default order, replacing the user's choice.
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorDiasProrrogacaoAcumulados}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}')");
                cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente);
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorDiaBase.Codigo){
                llgData.Visibility = System.Windows.Visibility.Collapsed;
                lliAtalho.Visibility = System.Windows.Visibility.Collapsed;
                llgDiaBase.Visibility = System.Windows.Visibility.Visible;

                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}')");
                cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente);
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorVencimento.Codigo){
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorDiasCorridos}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}')");
                cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente);
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorEmissao.Codigo){
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorVencimento}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}')");
                cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente);
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorClienteResumido.Codigo){
                // The summarised kind hides the per-row orders and keeps the user's order if one
                // is still selected; only when none is does it fall back to
                // AgrupadoPorMultaJurosModoAcumulados.
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorVencimento}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorDiasCorridos}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente}')");
                if(cbOrdem.SelectedIndex.isLessThanZero()) cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados);
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorVendedor.Codigo){
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorDiasProrrogacaoAcumulados}')");
                cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente);
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorPlanoConta.Codigo){
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente}')");
                cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorVencimento);
            }else{
                // Not(Value='') keeps every item whose value is non-empty, so all orders show.
                cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Not(Value='')");
            }

            // Type T shows the card filter and bandeira panels; its card filter can add the
            // administradora panel.
            if(cbTipo.getStringValue().Equals("T")){
                cbAgrupamento.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Not(Value='')");
                this.llyCartao.Visibility = System.Windows.Visibility.Visible;
                llgBandeira.Visibility = System.Windows.Visibility.Visible;

                if(cbAgrupamento.SelectedIndex.isLessThanZero()) cbAgrupamento.SelectedIndex.Equals(MenuReportItem.RecebiveisAbertoPorVencimento.Codigo);

                // The card-administrator kind gets its order rules here, since the kind block
                // above has no branch for it.
                if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorAdminCartao.Codigo){
                    cbOrdem.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorMultaJurosModoAcumulados}') AND Not(Value='{(int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorCliente}')");
                    cbOrdem.selectIndexFromIntValue((int)RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.AgrupadoPorVencimento);
                }

                // The administradora lookup appears only when the card filter is
                // COM_ADMINISTRADORA.
                if(cbCartao.getIntValue(false) == Financeiro_Conta.FILTRO_CARTAO.COM_ADMINISTRADORA.toInt()){
                    this.llgAdministradora.Visibility = System.Windows.Visibility.Visible;
                    cbAgrupamento.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Not(Value='')");
                }
            }else if(cbTipo.getStringValue().Equals("P")){
                // P and C hide the kind whose Value is '111'; P also shows the installment-type
                // picker.
                cbAgrupamento.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Not(Value='111')");
                this.cbParcelamento.Visibility = System.Windows.Visibility.Visible;

                if(cbAgrupamento.SelectedIndex.isLessThanZero()) cbAgrupamento.SelectedIndex.Equals(MenuReportItem.RecebiveisAbertoPorVencimento.Codigo);
            }else if(cbTipo.getStringValue().Equals("C")){
                cbAgrupamento.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Not(Value='111')");

                if(cbAgrupamento.SelectedIndex.isLessThanZero()) cbAgrupamento.SelectedIndex.Equals(MenuReportItem.RecebiveisAbertoPorVencimento.Codigo);
            }else{
                // Any other type runs selectIndexFromIntValue(-1) on cbParcelamento, hides the
                // administradora panel and hides the kinds whose Value is 'RA' or '111'.
                cbParcelamento.selectIndexFromIntValue(-1);
                this.llgAdministradora.Visibility = System.Windows.Visibility.Collapsed;

                cbAgrupamento.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("Not(Value='RA') AND Not(Value='111')");

                if(cbAgrupamento.SelectedIndex.isLessThanZero()) cbAgrupamento.SelectedIndex.Equals(MenuReportItem.RecebiveisAbertoPorVencimento.Codigo);
            }

            this.fillRelatorioFavorito();
        }

        /// <summary>
        /// Looks up the user's favourite for the current kind; each branch passes the same code it
        /// compared, so a kind outside these eight leaves the buttons as they were.
        /// </summary>
        private void fillRelatorioFavorito(){
            if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorVencimento.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorVencimento.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorEmissao.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorEmissao.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorCliente.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorCliente.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorClienteResumido.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorClienteResumido.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorDiaBase.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorDiaBase.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorVendedor.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorVendedor.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorPlanoConta.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorPlanoConta.Codigo));
            }else if(cbAgrupamento.getIntValue(false) == MenuReportItem.RecebiveisAbertoPorAdminCartao.Codigo){
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisAbertoPorAdminCartao.Codigo));
            }
        }

        /// <summary>
        /// Exactly one of the two buttons is visible: add when the favourite has no Ide, remove
        /// when it has one.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito){
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e){ salvaFavorito(); }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e){ removeFavorito(); }

        /// <summary>
        /// Saves the current kind as a favourite for the logged-in user, then toggles the buttons
        /// from the saved entity's Ide; failures go to bStatus.
        /// </summary>
        private void salvaFavorito(){
            try{
                FuncionarioRelatorioFavorito entFav = new FuncionarioRelatorioFavorito();

                entFav.Funcionario__Ide = Login.get.copyUser.Ide;
                entFav.RelatorioId = cbAgrupamento.getIntValue(false);

                FuncionarioRelatorioFavoritoBLL.save(entFav);
                fillFavorito(entFav);
            }catch(Exception ex){
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the favourite again by user and kind instead of relying on earlier state, deletes
        /// it by Ide, then passes an empty entity so the add button returns.
        /// </summary>
        private void removeFavorito(){
            try{
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbAgrupamento.getIntValue(false));

                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            }catch(Exception ex){
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The Down arrow opens the city search with the typed text as filter.
        /// </summary>
        private void txtCidade_PreviewKeyDown(object sender, KeyEventArgs e){
            if(e.Key.Equals(Key.Down))
                callCidadeClienteSearch(txtCidade.DisplayText);
        }

        private void searchCidadeCliente_Click(object sender, RoutedEventArgs e){
            callCidadeClienteSearch(txtCidade.DisplayText);
        }

        /// <summary>
        /// Whatever selObj holds after the modal search replaces selCidade and is shown.
        /// </summary>
        private void callCidadeClienteSearch(string start_filtro){
            using(CidadesSearch cidadeClienteSearch = new CidadesSearch(filtro: start_filtro)){
                cidadeClienteSearch.ShowDialog();

                selCidade = cidadeClienteSearch.selObj;
                fillCidade();
            }
        }

        /// <summary>
        /// An Id of zero leaves the edit blank; the city and UF labels come from the same entity.
        /// </summary>
        private void fillCidade(){
            txtCidade.EditValue = selCidade.Id.isZero() ? string.Empty : selCidade.Id.ToString();
            lblCidadeNome.Label = selCidade.Cidade;
            lblUFNome.Label = selCidade.UF;
        }

        /// <summary>
        /// No empty-text branch: the typed value goes straight to CidadesBLL.get.
        /// </summary>
        private void txtCidade_LostFocus(object sender, RoutedEventArgs e){
            selCidade = CidadesBLL.get(txtCidade.getIntValue());
            fillCidade();
        }

        /// <summary>
        /// Whatever bandeiraCartaoSelected holds after the modal search replaces the chosen
        /// bandeira.
        /// </summary>
        private void callSearchBandeira(string start_filtro){
            using(var bandeiraCartaoSearch = new BandeiraCartaoUISearch(filtro: start_filtro)){
                bandeiraCartaoSearch.ShowDialog();

                this.bandeiraCartaoSelecionada = bandeiraCartaoSearch.bandeiraCartaoSelected;
                this.fillBandeira();
            }
        }

        private void txtBandeira_Cartao_PreviewKeyDown(object sender, KeyEventArgs e){
            if(e.Key.Equals(Key.Down))
                this.callSearchBandeira(txtBandeira_Cartao.getStringValue());
        }

        /// <summary>
        /// Lookup errors go to bStatus as the raw exception Message.
        /// </summary>
        private void txtBandeira_Cartao_LostFocus(object sender, RoutedEventArgs e){
            try{
                this.bandeiraCartaoSelecionada = BandeiraCartaoBLL.get(txtBandeira_Cartao.getIntValue());
                this.fillBandeira();
            }catch(Exception ex){
                this.bStatus.Content = ex.Message;
            }
        }

        private void searchBandeira_Cartao_Click(object sender, RoutedEventArgs e){
            this.callSearchBandeira(this.txtBandeira_Cartao.DisplayText);
        }

        /// <summary>
        /// emptyIfZero then ToString, so code 0 gives an empty text.
        /// </summary>
        private void fillBandeira(){
            this.txtBandeira_Cartao.EditValue = this.bandeiraCartaoSelecionada.Codigo.emptyIfZero().ToString();
            this.lblBandeira_Cartao__Nome.Label = this.bandeiraCartaoSelecionada.Nome;
        }
    }
}

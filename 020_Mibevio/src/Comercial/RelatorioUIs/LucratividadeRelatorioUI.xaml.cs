/*
 * Collects branch, date range, report type and filter choices for the profitability reports, then
 * opens a separate result window with a validated parameter object. Construction loads the report
 * types of the financial submenu and the price tables, and selects the logged-in branch. Each time
 * the type changes, fillTipoRel resets the layout, shows only that type's options and sets the
 * favorite buttons. Printing reads the selected type and calls one builder method, which reads the
 * controls and the sel* fields. The search dialogs and LostFocus lookups keep those fields in step
 * with the visible code and name fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using BLL;
using Util;
using Util.Extensions;
using Entity;
using Entity.Enumerators;
using Util.CustomClasses;
using MibeVio.Configuracoes;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Estoque.GrupoUIs;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using ProdutoEnumerators = Entity.Enumerators.ProdutoEnumerators;
using MibeVio.Estoque.FamiliaUIs;

namespace MibeVio.Comercial.RelatorioUIs {
    /// <summary>
    /// Interaction logic for LucratividadeRelatorioUI.xaml
    /// </summary>
    public partial class LucratividadeRelatorioUI:ThemedWindow {

        #region Variavel Global
        /// <summary>
        /// Branch passed to every report parameter and checked against the user's access before
        /// printing; replaced by the search dialog or the LostFocus lookup.
        /// </summary>
        private Filial selFilial;
        /// <summary>
        /// The classification selections in these five fields are read only by callPorRanking; each
        /// starts as a new empty entity until a search or lookup replaces it.
        /// </summary>
        private Classe selClasse = new Classe();
        private Subclasse selSubclasse = new Subclasse();
        private Grupo selGrupo = new Grupo();
        private Familia selFamilia = new Familia();
        private Marca selMarca = new Marca();
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        /// <summary>
        /// Assigned only in removeFavorito, where it is reloaded for the current user and type just
        /// before its Ide is deleted.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report type items shown in cbTipo; the second constructor looks up a preselected type
        /// here by its string Value.
        /// </summary>
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();
        #endregion

        #region Construtores
        public LucratividadeRelatorioUI() => initializeWindow();
        /// <summary>
        /// initializeWindow must run first so that loTipo is filled. The match compares Value with
        /// the integer's string form, so 42 matches "42". With no match, FirstOrDefault yields null
        /// and nothing is selected. fillTipoRel then runs again so the layout and favorite buttons
        /// follow the preselected type.
        /// </summary>
        public LucratividadeRelatorioUI(Int32 selectedTipoRelatorio) {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// InitializeComponent has to come first because every later step touches named controls;
        /// the user and permission checks and the access log run before any list is loaded.
        /// </summary>
        private void initializeWindow() {
            InitializeComponent();
            App.valCurrentUserActive();
            PermissionValidatorBLL.valPermissao(Tela.Saida_Rel_Lucratividade);
            LogBLL.save(default(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator),Entity.Tela.Saida_Rel_Lucratividade.logAcessou(),Entity.Tela.Saida_Rel_Lucratividade,false);

            // Only the report items of the financial submenu are offered. If none ends up
            // selected, fillTipoRel leaves every optional group collapsed and does not touch the
            // favorite buttons.
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(Entity.Reports.Enums.MenuModuloSub.Financeiro);
            cbTipo.ItemsSource = loTipo;
            fillTipoRel();
            cbTipo.Focus();
            // The cost-table combo lists only cost and average-cost tables, while the sale-table
            // combo below lists every price table.
            cbxTabela.ItemsSource = TabelaPrecoBLL.listCustosAndCustoMedio();
            cbxTabela.RefreshData();

            cbxTabelaVenda.ItemsSource = TabelaPrecoBLL.listAll();
            cbxTabelaVenda.RefreshData();
            // Both combos are filled from enums and start at their first entry, which is what the
            // reports receive if the user never changes them.
            cbOrdem.fillByEnum<FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.OrderByPesquisaLucratividadeEnumaretor>();
            cbOrdem.SelectedIndex = 0;
            cbAgrupar.fillByEnum<ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator>();
            cbAgrupar.SelectedIndex = 0;
            // Hidden because chkCustoVenda starts checked, meaning no specific cost table is
            // chosen.
            llyTabela.Visibility = Visibility.Collapsed;
            selFilial = new Filial();
            cbShortcutData.fillShortcutData();
            // The empty Filial created above is replaced at once by a copy of the logged-in
            // branch, which fillFilial then shows.
            selFilial = Login.get.copyFilial;
            fillFilial();
            cbTipo.Focus();

        }
        #endregion

        #region Data
        /// <summary>
        /// Choosing a date shortcut writes the matching start and end dates into the two date
        /// fields that every report reads.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender,RoutedEventArgs e) =>cbShortcutData.setDataEdits(txtDataIN,txtDataFN);       
       #endregion

        #region Botao
        /// <summary>
        /// Disables the button and pumps pending UI work so the status text appears before the
        /// report is built. The branch access check runs before dispatch, so a refused branch stops
        /// every report type. Any exception ends up in the status bar, and finally re-enables the
        /// button on every path.
        /// </summary>
        private void btnImprimir_Click(object sender,RoutedEventArgs e) {
            try {
                btnImprimir.IsEnabled = false;
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();
                Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Padrao,selFilial);

                // The selected type's integer is compared with each report code in turn. A type
                // matching none of them builds nothing, and the status is still cleared.
                if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadeAgrupada.Codigo)) this.callAgrupada();
                else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorProdutoDetalhado.Codigo)) this.callPorProduto();
                else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorProdutoAgrupado.Codigo)) this.callPorProdutoAgrupado();
                else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.RankingDeLucratividade.Codigo)) this.callPorRanking();
                else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorVendaDetalhado.Codigo)) this.callPorVendaDetalhado();
                else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorVendaResumido.Codigo)) this.callPorVendaResumido();
                // Cleared only when the report opened without an exception; otherwise the catch
                // replaces it with the error message.
                bStatus.Content = String.Empty;
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            } finally {
                btnImprimir.IsEnabled = true;
            }
        }
        /// <summary>
        /// While chkCustoVenda is checked, an empty TabelaPreco is sent instead of the combo's
        /// choice. When it is unchecked but nothing is selected, the null falls back to an empty
        /// one, so callers never receive null here.
        /// </summary>
        TabelaPreco getTabela() {
            if(chkCustoVenda.IsChecked.Value) return new TabelaPreco();
            return (TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco();
        }
        /// <summary>
        /// Sends order, grouping and cost table along with branch and dates. isValid runs before
        /// the result window is created, and Show opens that window non-modally, so several results
        /// can stay open.
        /// </summary>
        void callAgrupada() {          
            
            var param = new Entity.Parameters.Reports.Financeiro.RelLucratividadeAgrupadaParameter(selFilial,new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(),txtDataFN.getDateTimeValue())) {
                orderBy = (FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.OrderByPesquisaLucratividadeEnumaretor)cbOrdem.getIntValue(),
                agrupamento = (ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator)cbAgrupar.getIntValue(),
                TabelaPrecoCusto = this.getTabela()
            };
            param.isValid();
            var win = new LucratividadeRelatorioUIResult(param);
            win.Show();
        }
        /// <summary>
        /// Needs only branch, date range and cost table; the order and grouping combos are ignored
        /// for this type.
        /// </summary>
        void callPorProduto() {

            var param = new Entity.Parameters.Reports.Financeiro.RelLucratividadePorProdutoParameter(selFilial,new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(),txtDataFN.getDateTimeValue())) {
                TabelaPrecoCusto = this.getTabela()
            };
            param.isValid();
            var win = new LucratividadeRelatorioUIResult(param);
            win.Show();
        }

        void callPorProdutoAgrupado() {
            var param = new Entity.Parameters.Reports.Financeiro.RelLucratividadePorProdutoAgrupadoParameter(selFilial,new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(),txtDataFN.getDateTimeValue())) {
                TabelaPrecoCusto = this.getTabela()
            };
            param.isValid();
            var win = new LucratividadeRelatorioUIResult(param);
            win.Show();
        }
        /// <summary>
        /// Unlike the other builders, this one reads both table combos directly instead of calling
        /// getTabela. A combo with nothing selected therefore passes null, and chkCustoVenda, which
        /// fillTipoRel hides for this type, has no effect. The five classification selections go in
        /// as one collection.
        /// </summary>
        void callPorRanking() {
            var param = new Entity.Parameters.Reports.Financeiro.RelRankingLucratividadeParameter(selFilial,new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(),txtDataFN.getDateTimeValue())) {
                orderBy = (FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.OrderByPesquisaLucratividadeEnumaretor)cbOrdem.getIntValue(),
                TabelaPrecoCusto = (TabelaPreco)cbxTabela.SelectedItem,
                TabelaPrecoVenda = (TabelaPreco)cbxTabelaVenda.SelectedItem,
                Classificacao = new Entity.Collections.ClassificacaoCollection() {
                    Classe = this.selClasse,
                    Subclasse = this.selSubclasse,
                    Grupo = this.selGrupo,
                    Familia = this.selFamilia,
                    Marca = this.selMarca,
                },
            };
            param.isValid();
            var win = new LucratividadeRelatorioUIResult(param);
            win.Show();
        }

        /// <summary>
        /// Reads cbOrdem and cbAgrupar although fillTipoRel keeps their groups collapsed for this
        /// type, so it sends whatever those combos hold; at start that is the first entry of each.
        /// </summary>
        void callPorVendaDetalhado() {

            var param = new Entity.Parameters.Reports.Financeiro.RelLucratividadePorVendaDetalhadoParameter(selFilial,new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(),txtDataFN.getDateTimeValue())) {
                orderBy = (FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.OrderByPesquisaLucratividadeEnumaretor)cbOrdem.getIntValue(),
                agrupamento = (ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator)cbAgrupar.getIntValue(),
                TabelaPrecoCusto = this.getTabela()
            };
            param.isValid();
            var win = new LucratividadeRelatorioUIResult(param);
            win.Show();
        }

        /// <summary>
        /// Same inputs as the detailed sale report but with the summary parameter type, so the same
        /// hidden order and grouping values apply.
        /// </summary>
        void callPorVendaResumido() {
            var param = new Entity.Parameters.Reports.Financeiro.RelLucratividadePorVendaResumidoParameter(selFilial,new Util.Collections.DateRangeVr(txtDataIN.getDateTimeValue(),txtDataFN.getDateTimeValue())) {
                orderBy = (FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators.OrderByPesquisaLucratividadeEnumaretor)cbOrdem.getIntValue(),
                agrupamento = (ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator)cbAgrupar.getIntValue(),
                TabelaPrecoCusto = this.getTabela()
            };

            param.isValid();

            var win = new LucratividadeRelatorioUIResult(param);
            win.Show();
        }
        #endregion

        #region Tipo de Relatório
        private void cbTipo_SelectedIndexChanged(object sender,RoutedEventArgs e) => fillTipoRel();
        /// <summary>
        /// Every call first collapses all optional groups and makes chkCustoVenda visible and
        /// checked. Switching types therefore never keeps the previous layout, and any custom
        /// cost-table choice falls back to the default. Each branch then reveals only its own
        /// groups and asks for the current user's favorite for that report code.
        /// </summary>
        private void fillTipoRel() {
            llyOrdem.Visibility = Visibility.Collapsed;
            llyAgrupar.Visibility = Visibility.Collapsed;
            llyTabela.Visibility = Visibility.Collapsed;
            tabSelecao.Visibility = Visibility.Collapsed;
            llyTabelaVenda.Visibility = Visibility.Collapsed;
            chkCustoVenda.Visibility = Visibility.Visible;
            chkCustoVenda.IsChecked = true;

            // The grouped report is the only type that shows the order and grouping combos
            // together.
            if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadeAgrupada.Codigo)) {
                llyOrdem.Visibility = Visibility.Visible;
                llyAgrupar.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,(Int32)Entity.Reports.MenuReportItem.LucratividadeAgrupada.Codigo));
            } else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.RankingDeLucratividade.Codigo)) {
                // The cost table is made visible here on purpose: the checkbox above was just set
                // to checked, which hides this group, and ranking bypasses the checkbox and hides
                // it.
                llyTabela.Visibility = Visibility.Visible;
                llyTabelaVenda.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                chkCustoVenda.Visibility = Visibility.Collapsed;
                tabSelecao.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,(Int32)Entity.Reports.MenuReportItem.RankingDeLucratividade.Codigo));
            } else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorProdutoDetalhado.Codigo)) {
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,(Int32)Entity.Reports.MenuReportItem.LucratividadePorProdutoDetalhado.Codigo));
            } else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorProdutoAgrupado.Codigo)) {
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,(Int32)Entity.Reports.MenuReportItem.LucratividadePorProdutoAgrupado.Codigo));
            } else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorVendaDetalhado.Codigo)) {
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,(Int32)Entity.Reports.MenuReportItem.LucratividadePorVendaDetalhado.Codigo));
            } else if(cbTipo.getIntValue().Equals((Int32)Entity.Reports.MenuReportItem.LucratividadePorVendaResumido.Codigo)) {
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,(Int32)Entity.Reports.MenuReportItem.LucratividadePorVendaResumido.Codigo));
            }
        }
        #endregion

        #region Customizado
        /// <summary>
        /// Checked means no specific cost table, so the table group is hidden; unchecking shows it
        /// so a table can be picked.
        /// </summary>
        private void chkCustoVenda_EditValueChanged(object sender,EditValueChangedEventArgs e) => llyTabela.Visibility = chkCustoVenda.IsChecked.Value? Visibility.Collapsed:Visibility.Visible;

        #endregion

        #region Filial
        /// <summary>
        /// Opens the modal branch search with the typed text as the starting filter, then takes its
        /// selection as the new branch. Errors are shown in the status bar rather than thrown out
        /// of the key or click handler.
        /// </summary>
        private void callFilialSearch(String start_filtro) {
            try {
                using(var frmMain = new FilialUI_Search(start_filtro)) {
                    frmMain.ShowDialog();
                    this.selFilial = frmMain.filialSelected;
                    fillFilial();
                }
            } catch(Exception ex) {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void txtFilial_PreviewKeyUp(object sender,KeyEventArgs e) {
            // The Down arrow opens the search, seeded with whatever the user has typed so far.
            if(e.Key.Equals(Key.Down)) callFilialSearch(this.txtFilial.DisplayText);
        }

        /// <summary>
        /// Clears any earlier message first. A non-empty field is looked up by its numeric code,
        /// and a blank field resets to a new empty branch. The field is then redrawn from the
        /// result.
        /// </summary>
        private void txtFilial_LostFocus(object sender,RoutedEventArgs e) {
            bStatus.Content = String.Empty;

            if(this.txtFilial.DisplayText.isNotEmpty())
                this.selFilial = FilialBLL.get(this.txtFilial.getIntValue());
            else this.selFilial = new Filial();
            fillFilial();
        }

        private void searchFilial_Click(object sender,RoutedEventArgs e) => callFilialSearch(this.txtFilial.DisplayText);
        private void fillFilial() {
            // A zero code shows an empty field rather than "0"; the name label is set from the
            // branch as it stands.
            this.txtFilial.EditValue = this.selFilial.Codigo.isZero()? String.Empty:this.selFilial.Codigo.ToString();
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }
        #endregion

        #region Classe
        /// <summary>
        /// A zero code blanks both the code field and the name label, so an empty selection shows
        /// nothing.
        /// </summary>
        private void fillClasse() {
            txtClasse.EditValue = this.selClasse.Codigo.isZero()? String.Empty:this.selClasse.Codigo.ToString();
            lblClasse__Nome.Label = this.selClasse.Codigo.isZero()? string.Empty:this.selClasse.Nome;
        }

        /// <summary>
        /// The dialog's selectedObject replaces selClasse unchanged, and the field is redrawn from
        /// it.
        /// </summary>
        private void callSearchClasse(String start_filtro) {
            using(var frmMain = new ClasseSearchUI(start_filtro,false)) {
                frmMain.ShowDialog();
                this.selClasse = frmMain.selectedObject;
                fillClasse();
            }
        }
        private void txtClasse_PreviewKeyUp(object sender,KeyEventArgs e) {
            if(e.Key.Equals(Key.Down)) callSearchClasse(txtClasse.DisplayText);
        }

        private void txtClasse_LostFocus(object sender,RoutedEventArgs e) {
            // Unlike the branch field, this looks up the typed code even when the field is blank;
            // fillClasse then shows the result, blanking both fields for a zero code.
            this.selClasse = ClasseBLL.get(this.txtClasse.getIntValue());
            fillClasse();
        }

        private void searchClasse_Click(object sender,RoutedEventArgs e) => this.callSearchClasse(txtClasse.DisplayText);
        #endregion

        #region SubClasse
        /// <summary>
        /// Same display rule as the class field: a zero code blanks both the code and the name.
        /// </summary>
        private void fillSubClasse() {
            this.txtSubclasse.EditValue = this.selSubclasse.Codigo.isZero()? String.Empty:this.selSubclasse.Codigo.ToString();
            this.lblSubclasse__Nome.Label = this.selSubclasse.Codigo.isZero()? string.Empty:this.selSubclasse.Nome;
        }
        private void callSearchSubclasse(String start_filtro) {
            using(var frmMain = new SubclasseSearchUI(start_filtro)) {
                frmMain.ShowDialog();
                this.selSubclasse = frmMain.selectedObject;
                fillSubClasse();
            }
        }

        private void txtSubclasse_PreviewKeyUp(object sender,KeyEventArgs e) {
            if(e.Key.Equals(Key.Down)) callSearchSubclasse(txtSubclasse.DisplayText);
        }

        private void txtSubclasse_LostFocus(object sender,RoutedEventArgs e) {
            this.selSubclasse = SubclasseBLL.get(this.txtSubclasse.getIntValue());
            fillSubClasse();
        }

        /// <summary>
        /// This button opens the search with an empty filter, while the Down-arrow handler passes
        /// the typed text.
        /// </summary>
        private void searchSubClasse_Click(object sender,RoutedEventArgs e) => this.callSearchSubclasse(String.Empty);
        #endregion

        #region Grupo
        /// <summary>
        /// Group selection is shown with the same zero-code rule as class and subclass.
        /// </summary>
        private void fillGrupo() {
            this.txtGrupo.EditValue = this.selGrupo.Codigo.isZero()? String.Empty:this.selGrupo.Codigo.ToString();
            this.lblGrupo__Nome.Label = this.selGrupo.Codigo.isZero()? string.Empty:this.selGrupo.Nome;
        }
        private void callSearchGrupo(String start_filtro) {
            using(var frmMain = new GrupoSearchUI(start_filtro)) {
                frmMain.ShowDialog();
                this.selGrupo = frmMain.selectedObject;
                fillGrupo();
            }
        }
        private void txtGrupo_PreviewKeyUp(object sender,KeyEventArgs e) {
            if(e.Key.Equals(Key.Down)) callSearchGrupo(txtGrupo.DisplayText);
        }

        private void txtGrupo_LostFocus(object sender,RoutedEventArgs e) {
            // Replaces selGrupo with whatever the lookup returns for the typed code, then redraws
            // both fields.
            this.selGrupo = GrupoBLL.get(this.txtGrupo.getIntValue());
            fillGrupo();
        }
        private void searchGrupo_Click(object sender,RoutedEventArgs e) => this.callSearchGrupo(txtGrupo.DisplayText);


        #endregion

        #region Familia
        /// <summary>
        /// Family selection is shown with the same zero-code rule as the other classification
        /// fields.
        /// </summary>
        private void fillFamilia() {
            this.txtFamilia.EditValue = this.selFamilia.Codigo.isZero()? String.Empty:this.selFamilia.Codigo.ToString();
            this.lblFamilia__Nome.Label = this.selFamilia.Codigo.isZero()? string.Empty:this.selFamilia.Nome;
        }
        private void callSearchFamilia(String start_filtro) {
            using(var frmMain = new FamiliaSearchUI(start_filtro)) {
                frmMain.ShowDialog();
                this.selFamilia = frmMain.selectedObject;
                fillFamilia();
            }
        }
        private void txtFamilia_PreviewKeyUp(object sender,KeyEventArgs e) {
            if(e.Key.Equals(Key.Down)) callSearchFamilia(txtFamilia.DisplayText);
        }

        private void txtFamilia_LostFocus(object sender,RoutedEventArgs e) {
            // Replaces selFamilia with the lookup result for the typed code, which callPorRanking
            // then reads.
            this.selFamilia = FamiliaBLL.get(this.txtFamilia.getIntValue());
            fillFamilia();
        }

        private void searchFamilia_Click(object sender,RoutedEventArgs e) => this.callSearchFamilia(txtFamilia.DisplayText);
        #endregion

        #region Marca
        /// <summary>
        /// Brand selection is shown with the same zero-code rule; the search dialog returns it
        /// through marcaSelected.
        /// </summary>
        private void fillMarca() {
            txtMarca.EditValue = selMarca.Codigo.isZero()? String.Empty:selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Codigo.isZero()? string.Empty:selMarca.Nome;
        }
        void callSearchMarca(String start_filtro) {
            using(MarcaUISearch frmMain = new MarcaUISearch(start_filtro)) {
                frmMain.ShowDialog();
                selMarca = frmMain.marcaSelected;
                fillMarca();
            }
        }


        void txtMarca_PreviewKeyUp(Object sender,KeyEventArgs e) {
            if(e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.DisplayText);
        }

        void txtMarca_LostFocus(object sender,RoutedEventArgs e) {
            // Replaces selMarca with the lookup result for the typed code, then redraws the brand
            // fields.
            selMarca = MarcaBLL.get(this.txtMarca.getIntValue());
            fillMarca();
        }
        void searchMarca_Click(object sender,RoutedEventArgs e) => this.callSearchMarca(this.txtMarca.DisplayText);

        #endregion

        #region Favoritos

        /// <summary>
        /// An empty Ide means there is no stored favorite, so only the add button shows; otherwise
        /// only the remove button shows. Exactly one of the two is visible after each call.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito) {
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty()? Visibility.Visible:Visibility.Collapsed;
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty()? Visibility.Visible:Visibility.Collapsed;
        }
        private void btnAdcionarFavorito_Click(object sender,RoutedEventArgs e) => salvaFavorito();
        private void btnRemoverFavorito_Click(object sender,RoutedEventArgs e) => removeFavorito();
        #endregion

        #region Métodos Favorito
        /// <summary>
        /// Builds a favorite for the current user and the selected report code and saves it. The
        /// button state follows the Ide of that same object, so the buttons switch only if it
        /// carries an Ide after saving. Failures go to the status bar.
        /// </summary>
        private void salvaFavorito() {
            try {
                FuncionarioRelatorioFavorito favorito = new FuncionarioRelatorioFavorito {
                    Funcionario__Ide = Login.get.copyUser.Ide,
                    RelatorioId = this.cbTipo.getIntValue(),
                };
                FuncionarioRelatorioFavoritoBLL.save(favorito);
                fillFavorito(favorito);
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// The favorite is fetched again by user and report code to get the Ide to delete. The
        /// buttons are then reset with an empty favorite, which brings the add button back.
        /// </summary>
        private void removeFavorito() {
            try {
                this.relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,this.cbTipo.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(this.relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            } catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

       
    }
}

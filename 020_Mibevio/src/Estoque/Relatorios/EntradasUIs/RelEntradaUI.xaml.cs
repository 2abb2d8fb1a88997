/*
 * Lets the user choose one of three stock-entry reports (detailed, summary or purchase
 * performance), set its filters and open a preview. Each filter entity keeps its current choice in
 * a sel field. A Down-arrow key or a search button opens a modal search seeded with the typed
 * text. Leaving the field loads the entity from the typed code or resets it to an empty object,
 * and a fill method writes the code and name back to the screen. fillTipoRel shows only the fields
 * the chosen report uses and sets the favourite buttons. Printing runs validForm, builds that
 * report's parameter object from the sel fields and opens RelEntradaUIResult with it.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Reports;
using Entity.Reports.Enums;
using Entity.Parameter;
using Entity.Parameters.Reports.Estoque;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entity.Collections;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Util.Collections;
using BLL;
using MibeVio.CRM;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.FamiliaUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.SubclasseUIs;

namespace MibeVio.Estoque.Relatorios.EntradasUIs {
    /// <summary>
    /// Interação lógica para RelEntradasUI.xam
    /// </summary>
    public partial class RelEntradasUI : ThemedWindow {
        #region VARIAVEIS
        #region Entity
        /// <summary>
        /// Set from the price-table combo's displayed text each time Imprimir is clicked.
        /// </summary>
        TabelaPreco selTabela;
        /// <summary>
        /// Chosen branch. clearForm replaces it with a copy of the logged-in user's branch, and a
        /// code of zero shows as a blank field.
        /// </summary>
        Filial selFilial = new Filial();
        Cli_For selFornecedor = new Cli_For();
        /// <summary>
        /// Each sel field below starts as an empty object whose zero code its fill method shows as
        /// blank. Lookups and clearForm replace the whole object rather than edit it.
        /// </summary>
        Operacao selOperacao = new Operacao();

        #region Classificacao
        Classe selClasse = new Classe();
        Subclasse selSubClasse = new Subclasse();
        Familia selFamilia = new Familia();
        Grupo selGrupo = new Grupo();
        Marca selMarca = new Marca();
        #endregion

        Produto selProduto = new Produto();
        Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Holds the favourite record that removeFavorito reloads just before deleting it.
        /// </summary>
        FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        #endregion
        /// <summary>
        /// Shared by every product search dialog opened from this window.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(null, false, false, false);
        /// <summary>
        /// Report types shown in cbTipo, built from the stock module's report menu items. Each
        /// item's Value holds the report code as text.
        /// </summary>
        List<ItemCombobox> loTipo = new List<ItemCombobox>();
        #endregion

        #region DEFAULT
        public RelEntradasUI() {
            initializeWindow();
        }

        /// <summary>
        /// Preselects the report whose code equals selectedTipoRelatorio: 12 matches the item whose
        /// Value is "12". With no match, FirstOrDefault gives null, nothing is selected and
        /// fillTipoRel shows none of the type-specific fields.
        /// </summary>
        public RelEntradasUI(int selectedTipoRelatorio) {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            // Called explicitly so the visible fields and favourite buttons follow the new
            // selection even if setting SelectedItem does not reach the change handler.
            fillTipoRel();
        }

        /// <summary>
        /// Runs in both constructors. The active-user check comes before InitializeComponent. The
        /// type combo is filled and laid out before the permission check and the access log.
        /// clearForm runs last, so every filter starts from its default.
        /// </summary>
        public void initializeWindow() {
            App.valCurrentUserActive();
            InitializeComponent();
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.Estoque);
            cbTipo.ItemsSource = loTipo;
            cbTipo.Focus();
            fillTipoRel();
            PermissionValidatorBLL.valPermissao(Tela.Relatorio_Entradas, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Relatorio_Entradas.logAcessou(), Tela.Relatorio_Entradas);
            clearForm();
        }

        /// <summary>
        /// limpa a tela
        /// </summary>
        private void clearForm() {
            // Fills the date shortcut combo; picking an entry writes both dates through
            // CbShortcutData_SelectedIndexChanged.
            cbShortcutData.fillShortcutData();
            // All three reports read this one date-type combo, each casting its integer value to
            // its own TIPO_DATA enum.
            cbDataLancamento.fillByEnum<RelDesempenhoDeComprasParameter.TIPO_DATA>(usesItemsSourceInstead: true);
            cbDataLancamento.SelectedIndex = 0;
            cbOrdemDesempenhoDeCompras.fillByEnum<RelDesempenhoDeComprasParameter.ORDENACAO>(usesItemsSourceInstead: true);
            cbOrdemDesempenhoDeCompras.SelectedIndex = 0;
            // The orders RelEntradasBLL applies: the detailed entries all six, the summary the first three.
            var ordens = new[] { RelEntradaParameter.ORDENACAO.POR_DATA, RelEntradaParameter.ORDENACAO.POR_DATA_EMISSAO, RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_COD,
                RelEntradaParameter.ORDENACAO.POR_FORNECEDOR, RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_ORD_NOME_PRODUTO, RelEntradaParameter.ORDENACAO.POR_FORNECEDOR_RECEBIMENTO };
            // Index 0 starts the detailed report on POR_DATA.
            cbOrdem.ItemsSource = ordens.Select(i => i.getItemFromEnum()).ToArray();
            cbOrdem.SelectedIndex = 0;
            // Take(3) keeps POR_DATA, POR_DATA_EMISSAO and POR_FORNECEDOR_COD, and index 0 again
            // starts on POR_DATA.
            cbOrdemEntradaResumido.ItemsSource = ordens.Take(3).Select(i => i.getItemFromEnum()).ToArray();
            cbOrdemEntradaResumido.SelectedIndex = 0;
            // Price tables offered to the detailed report; RefreshData is called after the source
            // is replaced.
            cbxTabela.ItemsSource = TabelaPrecoBLL.listAll(false, false, true, true);
            cbxTabela.RefreshData();

            #region Classificacao
            // Each classification level starts as a new empty object with a blank code field and
            // name label.
            selClasse = new Classe();
            fillClasse();
            selSubClasse = new Subclasse();
            fillSubclasse();
            selFamilia = new Familia();
            fillFamilia();
            selGrupo = new Grupo();
            fillGrupo();
            selMarca = new Marca();
            fillMarca();
            #endregion

            // The branch defaults to a copy of the logged-in user's branch, so it is the only
            // lookup that is not blank when the window opens.
            selFilial = Login.get.copyFilial;
            fillFilial();
            // Operation, supplier, product and employee all start empty.
            selOperacao = new Operacao();
            fillOperacao();
            selFornecedor = new Cli_For();
            fillFornecedor();
            selProduto = new Produto();
            fillProduto();
            selFuncionario = new Funcionario();
            fillFuncionario();
        }
        #endregion
        #region ATALHO
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            // Writes the chosen shortcut's range into the start and end date fields.
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }
        #endregion

        #region validForm
        /// <summary>
        /// valida form, caso erro lança exception
        /// </summary>
        private void validForm() {
            // Branch is required for every report type except the summary. For example, branch
            // code 0 with the summary selected passes this check.
            if (selFilial.Codigo.isZero() && !cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueEntradaResumido.Codigo))
                throw new ExceptionFP("Filial é obrigatório.");
            // Both dates must be set and in order. Equal start and end dates pass, so a single-day
            // range is allowed.
            if (txtDataIN.getDateTimeValue().isDefaultDate())
                throw new ExceptionFP("Data inicial é obrigatória.");
            if (txtDataFN.getDateTimeValue().isDefaultDate())
                throw new ExceptionFP("Data final é obrigatória.");
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue())
                throw new ExceptionFP("A data inicial não pode ser maior que a data final.");
            // An empty sequence field is accepted. Text whose integer value is zero, such as "0",
            // is rejected.
            if (txtSequencia.DisplayText.isNotEmpty() && txtSequencia.getIntValue().isZero())
                throw new ExceptionFP("Digite um número de sequência válido");
            // Runs after the field checks, so a branch is checked against the user's access only
            // once dates and sequence are valid. For the summary report a zero branch can reach
            // this call.
            Login.get.User.checkFilial(PermissaoAcessoFilial.COM_RESTRICAO, selFilial);
        }
        #endregion

        #region ACTIONS
        #region GERAIS
        #region btnImprimir_Click
        /// <summary>
        /// Disables the button and shows a waiting message, then calls App.DoEvents before the
        /// report work starts. Any exception, including the messages validForm throws, ends up as
        /// the status text. finally re-enables the button whether or not the report was built.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e) {
            try {
                // Read before validation, from the table combo's displayed text.
                selTabela = TabelaPrecoBLL.get(cbxTabela.DisplayText);
                this.btnImprimir.IsEnabled = false;
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();
                validForm();
                // Dispatches on the combo's integer value against the three menu report codes. A
                // value matching none still validates the form, builds nothing and clears the
                // status.
                if (cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueDesempenhoDeCompras.Codigo)) {
                    callDesempenho();
                } else if (cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueEntradaDetalhado.Codigo)) {
                    callEntradas();
                } else if (cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueEntradaResumido.Codigo)) {
                    callEntradasResumido();
                }
                // Reached only when the chosen path threw nothing, so an error message shown by
                // the catch is never overwritten here.
                bStatus.Content = string.Empty;
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            } finally {
                this.btnImprimir.IsEnabled = true;
                App.DoEvents();
            }
        }

        private void callEntradas() {
            // Constructor arguments are positional and must keep this order. With no table
            // selected, an empty TabelaPreco is passed instead of null.
            var param = new RelEntradaDetalhadoParameter(selFilial, 
                                                         new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), 
                                                         selFornecedor, 
                                                         selOperacao, 
                                                         (TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco(), 
                                                         selProduto, 
                                                         (RelEntradaParameter.ORDENACAO)cbOrdem.getIntValue(false),
                                                         txtSequencia.DisplayText,
                                                         (RelEntradas.TIPO_DATA)cbDataLancamento.getIntValue(false));
            // Classification and employee are set after construction. Of the three reports, only
            // this one receives the employee, matching fillTipoRel, which shows that field only
            // for it.
            param.Classificacao = new ClassificacaoCollection() { Classe = selClasse, Subclasse = selSubClasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca };
            param.Funcionario = selFuncionario;
            // Validates the whole parameter object before the preview opens.
            param.isValid();
            // Show is non-modal, so this window stays usable and several previews can be open at
            // once.
            var preview = new RelEntradaUIResult(param);
            preview.Show();
        }

        private void callEntradasResumido() {
            // Same positional shape as the detailed call, but the order comes from the three-item
            // summary combo and no employee is set.
            var param = new RelEntradaResumidoParameter(selFilial, 
                                                        new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                                                        selFornecedor, 
                                                        selOperacao, 
                                                        (TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco(), 
                                                        selProduto, 
                                                        (RelEntradaParameter.ORDENACAO)cbOrdemEntradaResumido.getIntValue(false),
                                                        txtSequencia.DisplayText,
                                                        (RelEntradas.TIPO_DATA)cbDataLancamento.getIntValue(false));
            param.Classificacao = new ClassificacaoCollection() { Classe = selClasse, Subclasse = selSubClasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca };
            // Only the date range is validated for this report, so an empty branch that validForm
            // allowed goes through.
            param.ReportBase.DateRange.isValid();
            var preview = new RelEntradaUIResult(param);
            preview.Show();
        }

        private void callDesempenho() {
            // Branch and date range go through the constructor; every other filter is set as a
            // property in the initializer.
            var param = new RelDesempenhoDeComprasParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue())) {
                Classificacao = new ClassificacaoCollection() { Classe = selClasse, Subclasse = selSubClasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca },
                Sequencia = txtSequencia.DisplayText.toInt(),
                Fornecedor = selFornecedor,
                TipoDeData = (RelDesempenhoDeComprasParameter.TIPO_DATA)cbDataLancamento.getIntValue(false),
                ShowProdutosSemSaidas = chkShowProdutosSemSaidas.IsChecked.Value,
                Ordem = (RelDesempenhoDeComprasParameter.ORDENACAO)cbOrdemDesempenhoDeCompras.getIntValue(false),
                Produto = selProduto
            };
            // Validated as a whole before the preview opens, like the detailed report.
            param.isValid();
            var preview = new RelEntradaUIResult(param);
            preview.Show();
        }

        private void CbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillTipoRel();

        /// <summary>
        /// Collapses every type-specific panel first, then the selected type reopens its own, so
        /// switching types never leaves another report's fields showing. llyFuncionario is not in
        /// the reset list: each branch sets it explicitly, so with no matching type it keeps its
        /// last state.
        /// </summary>
        private void fillTipoRel() {
            #region Visibility False
            this.chkShowProdutosSemSaidas.Visibility = Visibility.Collapsed;
            this.llyOrdemDesempenhoDeCompras.Visibility = Visibility.Collapsed;
            this.llyOrdem.Visibility = Visibility.Collapsed;
            this.llyTabela.Visibility = Visibility.Collapsed;
            this.llyOperacao.Visibility = Visibility.Collapsed;
            this.llyOrdemEntradaResumido.Visibility = Visibility.Collapsed;

            #endregion

            // Purchase performance shows the checkbox and its own order combo, with no employee
            // field.
            if (cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueDesempenhoDeCompras.Codigo)) {
                this.chkShowProdutosSemSaidas.Visibility = Visibility.Visible;
                this.llyOrdemDesempenhoDeCompras.Visibility = Visibility.Visible;
                this.llyFuncionario.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.EstoqueDesempenhoDeCompras.Codigo));
            } else if (cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueEntradaDetalhado.Codigo)) {
                // The detailed report shows order, operation, price table and employee.
                this.llyOrdem.Visibility = Visibility.Visible;
                this.llyOperacao.Visibility = Visibility.Visible;
                this.llyTabela.Visibility = Visibility.Visible;
                this.llyFuncionario.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.EstoqueEntradaDetalhado.Codigo));
            } else if (cbTipo.getIntValue(false).Equals(MenuReportItem.EstoqueEntradaResumido.Codigo)) {
                // The summary shows its own order combo and the operation field; price table and
                // employee stay hidden.
                this.llyOrdemEntradaResumido.Visibility = Visibility.Visible;
                this.llyOperacao.Visibility = Visibility.Visible;
                this.llyTabela.Visibility = Visibility.Collapsed;
                this.llyFuncionario.Visibility = Visibility.Collapsed;
                // In every branch the favourite buttons follow whether the current user has
                // already saved this report type.
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.EstoqueEntradaResumido.Codigo));
            }
        }
        #endregion

        #region btnCancelar_Click
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
        #endregion
        #endregion

        #region FILIAL
        #region callFilialSearch
        /// <summary>
        /// Modal branch search seeded with the typed text. After it closes, filialSelected replaces
        /// the current branch, and the using block disposes the dialog.
        /// </summary>
        private void callFilialSearch(string start_filtro) {
            using (var wFilial = new FilialUI_Search(start_filtro)) {
                wFilial.ShowDialog();
                this.selFilial = wFilial.filialSelected;
                fillFilial();
            }
        }
        #endregion
        #region txtFilial_PreviewKeyUp
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e) {
            // The Down arrow opens the search, as in every lookup field here.
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.DisplayText);
        }
        #endregion
        #region txtFilial_LostFocus
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e) {
            // A typed code is loaded on leaving the field. A blank field resets to a new empty
            // branch.
            if (txtFilial.DisplayText.isNotEmpty())
                this.selFilial = FilialBLL.get(txtFilial.getIntValue());
            else
                this.selFilial = new Filial();
            fillFilial();
        }
        #endregion
        #region searchFilial_Click
        private void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(txtFilial.DisplayText);
        #endregion
        #region fillFilial
        private void fillFilial() {
            // A code of zero shows as an empty field instead of "0"; the label shows the entity's
            // Nome.
            this.txtFilial.EditValue = this.selFilial.Codigo.isNotZero() ? this.selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }
        #endregion
        #endregion
        #region OPERACAO
        #region callOperacaoSearch
        private void callOperacaoSearch(string start_filtro) {
            using (var wOperacao = new OperacaoSearchUI(start_filtro, "E", "")) {
                wOperacao.ShowDialog();
                // selectedObject replaces the current operation once the dialog closes.
                this.selOperacao = wOperacao.selectedObject;
                fillOperacao();
            }
        }
        #endregion
        #region txtOperacao_PreviewKeyUp
        private void txtOperacao_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callOperacaoSearch(txtOperacao.DisplayText);
        }
        #endregion
        #region txtOperacao_LostFocus
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e) {
            // Same load-by-code-or-reset rule as the branch field.
            if (txtOperacao.DisplayText.isNotEmpty())
                this.selOperacao = OperacaoBLL.get(txtOperacao.getIntValue());
            else
                this.selOperacao = new Operacao();
            fillOperacao();
        }
        #endregion
        #region searchOperacao_Click
        private void searchOperacao_Click(object sender, RoutedEventArgs e) => callOperacaoSearch(txtOperacao.DisplayText);
        #endregion
        #region fillOperacao
        private void fillOperacao() {
            this.txtOperacao.EditValue = this.selOperacao.Codigo.isNotZero() ? this.selOperacao.Codigo.ToString() : string.Empty;
            this.lblOperacao__Nome.Label = this.selOperacao.Nome;
        }
        #endregion
        #endregion
        #region FORNECEDOR
        #region callFornecedorSearch
        private void callFornecedorSearch(string start_filtro) {
            // The search is created with Cli_For.TIPO.FORNECEDOR, so it is asked for suppliers.
            using (var wCliFor = new Cliente_SearchUI(start_filtro, 
                                                      Cli_For.TIPO.FORNECEDOR, 
                                                      Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS,
                                                      null,
                                                      true)) {
                // Only this search is given the window as Owner, which keeps the dialog above it
                // while open.
                wCliFor.Owner = this;
                wCliFor.ShowDialog();
                this.selFornecedor = wCliFor.selectedObject;
                fillFornecedor();
            }
        }
        #endregion
        #region txtFornecedor_PreviewKeyUp
        private void txtFornecedor_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callFornecedorSearch(txtFornecedor.DisplayText);
        }
        #endregion
        #region txtFornecedor_LostFocus
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e) {
            if (txtFornecedor.DisplayText.isNotEmpty())
                this.selFornecedor = Cli_ForBLL.get(txtFornecedor.getLongValue());
            else
                this.selFornecedor = new Cli_For();
            fillFornecedor();
        }
        #endregion
        #region searchFornecedor_Click
        private void searchFornecedor_Click(object sender, RoutedEventArgs e) => callFornecedorSearch(txtFornecedor.DisplayText);
        #endregion
        #region fillFornecedor
        private void fillFornecedor() {
            this.txtFornecedor.EditValue = this.selFornecedor.Codigo.isNotZero() ? this.selFornecedor.Codigo.ToString() : string.Empty;
            this.lblFornecedor__Nome.Label = this.selFornecedor.Nome;
        }
        #endregion
        #endregion
        #region CLASSE
        #region callSearchClasse
        private void callSearchClasse(string start_filtro) {
            try {
                // Classification searches catch their own exceptions and show the message in the
                // status bar.
                using (var wClasse = new ClasseSearchUI(start_filtro, false)) {
                    wClasse.ShowDialog();
                    selClasse = wClasse.selectedObject;
                    fillClasse();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region txtClasse_PreviewKeyUp
        private void txtClasse_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.DisplayText);
        }
        #endregion
        #region txtClasse_LostFocus
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e) {
            if (txtClasse.DisplayText.isNotEmpty())
                this.selClasse = ClasseBLL.get(txtClasse.getIntValue());
            else
                this.selClasse = new Classe();
            fillClasse();
        }
        #endregion
        #region searchClasse_Click
        private void searchClasse_Click(object sender, RoutedEventArgs e) => callSearchClasse(txtClasse.DisplayText);
        #endregion
        #region fillClasse
        private void fillClasse() {
            // Same display rule as fillFilial, written with the condition reversed.
            this.txtClasse.EditValue = this.selClasse.Codigo.isZero() ? string.Empty : this.selClasse.Codigo.ToString();
            this.lblClasse__Nome.Label = this.selClasse.Nome;
        }
        #endregion
        #endregion
        #region SUBCLASSE
        #region callSearchSubclasse
        private void callSearchSubclasse(string start_filtro) {
            try {
                using (var wSubclasse = new SubclasseSearchUI(start_filtro)) {
                    wSubclasse.ShowDialog();
                    // selectedObject replaces the subclass once the dialog closes, then the field
                    // and label are refreshed.
                    selSubClasse = wSubclasse.selectedObject;
                    fillSubclasse();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region txtSubclasse_PreviewKeyUp
        private void txtSubclasse_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.DisplayText);
        }
        #endregion
        #region searchSubClasse_Click
        private void searchSubClasse_Click(object sender, RoutedEventArgs e) => callSearchSubclasse(txtSubclasse.DisplayText);
        #endregion
        #region txtSubclasse_LostFocus
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e) {
            // Same load-by-code-or-reset rule as the other lookups.
            if (txtSubclasse.DisplayText.isNotEmpty())
                this.selSubClasse = SubclasseBLL.get(txtSubclasse.getIntValue());
            else
                this.selSubClasse = new Subclasse();
            fillSubclasse();
        }
        #endregion
        #region fillSubclasse
        private void fillSubclasse() {
            this.txtSubclasse.EditValue = this.selSubClasse.Codigo.isZero() ? string.Empty : this.selSubClasse.Codigo.ToString();
            this.lblSubclasse__Nome.Label = this.selSubClasse.Nome;
        }
        #endregion
        #endregion
        #region GRUPO
        #region callSearchGrupo
        private void callSearchGrupo(string start_filtro) {
            try {
                using (var wGrupo = new GrupoSearchUI(start_filtro)) {
                    wGrupo.ShowDialog();
                    // selectedObject replaces the group once the dialog closes.
                    selGrupo = wGrupo.selectedObject;
                    fillGrupo();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region txtGrupo_PreviewKeyUp
        private void txtGrupo_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.DisplayText);
        }
        #endregion
        #region searchGrupo_Click
        private void searchGrupo_Click(object sender, RoutedEventArgs e) => callSearchGrupo(txtGrupo.DisplayText);
        #endregion
        #region txtGrupo_LostFocus
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e) {
            if (txtGrupo.DisplayText.isNotEmpty())
                this.selGrupo = GrupoBLL.get(txtGrupo.getIntValue());
            else
                this.selGrupo = new Grupo();
            fillGrupo();
        }
        #endregion
        #region fillGrupo
        private void fillGrupo() {
            this.txtGrupo.EditValue = this.selGrupo.Codigo.isZero() ? string.Empty : this.selGrupo.Codigo.ToString();
            this.lblGrupo__Nome.Label = this.selGrupo.Nome;
        }
        #endregion

        /// <summary>
        /// Opens the group registration window so a group can be created and picked in one step.
        /// </summary>
        private void newGrupo_Click(object sender, RoutedEventArgs e) {
            try {
                using (var wGrupo = new GrupoUI()) {
                    wGrupo.ShowDialog();
                    // The dialog's obj has a code only once it saved a record, so a dialog closed
                    // without saving keeps the current choice.
                    if (wGrupo.obj.Codigo.isNotZero()) {
                        this.selGrupo = wGrupo.obj;
                        this.txtGrupo.EditValue = selGrupo.Codigo.ToString();
                        this.lblGrupo__Nome.Label = selGrupo.Nome;
                    }
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region FAMILIA
        #region txtFamilia_LostFocus
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e) {
            if (txtFamilia.DisplayText.isNotEmpty())
                this.selFamilia = FamiliaBLL.get(txtFamilia.getIntValue());
            else
                this.selFamilia = new Familia();
            fillFamilia();
        }
        #endregion
        #region fillFamilia
        private void fillFamilia() {
            this.txtFamilia.EditValue = this.selFamilia.Codigo.isZero() ? string.Empty : this.selFamilia.Codigo.ToString();
            this.lblFamilia__Nome.Label = this.selFamilia.Nome;
        }
        #endregion
        #region callSearchFamilia
        private void callSearchFamilia(string start_filtro) {
            try {
                using (var wFamilia = new FamiliaSearchUI(start_filtro)) {
                    wFamilia.ShowDialog();
                    selFamilia = wFamilia.selectedObject;
                    fillFamilia();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region txtFamilia_PreviewKeyUp
        private void txtFamilia_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.DisplayText);
        }
        #endregion
        #region searchFamilia_Click
        private void searchFamilia_Click(object sender, RoutedEventArgs e) => callSearchFamilia(txtFamilia.DisplayText);
        #endregion

        private void newFamilia_Click(object sender, RoutedEventArgs e) {
            try {
                using (var wFamilia = new FamiliaUI()) {
                    wFamilia.ShowDialog();
                    // As in newGrupo_Click, only a family with a non-zero code replaces the
                    // current choice; otherwise the field keeps its value.
                    if (wFamilia.obj.Codigo.isNotZero()) {
                        this.selFamilia = wFamilia.obj;
                        this.txtFamilia.EditValue = selFamilia.Codigo.ToString();
                        this.lblFamilia__Nome.Label = selFamilia.Nome;
                    }
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region MARCA
        #region callSearchMarca
        /// <summary>
        /// Reads the result from marcaSelected rather than selectedObject.
        /// </summary>
        private void callSearchMarca(string start_filtro) {
            try {
                using (var wMarca = new MarcaUISearch(start_filtro)) {
                    wMarca.ShowDialog();
                    selMarca = wMarca.marcaSelected;
                    fillMarca();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region txtMarca_PreviewKeyUp
        private void txtMarca_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.DisplayText);
        }
        #endregion
        #region txtMarca_LostFocus
        private void txtMarca_LostFocus(object sender, RoutedEventArgs e) {
            if (txtMarca.DisplayText.isNotEmpty())
                this.selMarca = MarcaBLL.get(txtMarca.getIntValue());
            else
                this.selMarca = new Marca();
            fillMarca();
        }
        #endregion
        #region fillMarca
        private void fillMarca() {

            this.txtMarca.EditValue = this.selMarca.Codigo.isZero() ? string.Empty : this.selMarca.Codigo.ToString();
            this.lblMarca__Nome.Label = this.selMarca.Nome;
        }
        #endregion
        #region searchMarca_Click
        private void searchMarca_Click(object sender, RoutedEventArgs e) => callSearchMarca(txtMarca.DisplayText);
        #endregion

        /// <summary>
        /// Takes the brand dialog's marca as the new brand and writes its code and name to the
        /// field directly, not through fillMarca.
        /// </summary>
        private void newMarca_Click(object sender, RoutedEventArgs e) {
            try {
                using (var wMarca = new MarcaUI()) {
                    wMarca.ShowDialog();
                    this.selMarca = wMarca.marca;
                    this.txtMarca.EditValue = selMarca.Codigo.ToString();
                    this.lblMarca__Nome.Label = selMarca.Nome;
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region PRODUTO
        #region callSearchProduto
        private void callSearchProduto(string start_filtro) {
            // Passes the shared superBuscaProdutoParameter to each product search.
            using (var wProduto = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter)) {
                wProduto.ShowDialog();
                this.selProduto = wProduto.selectedObject;
                fillProduto();
            }
        }
        #endregion
        #region txtProduto_PreviewKeyUp
        private void txtProduto_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callSearchProduto(txtProduto.DisplayText);
        }
        #endregion
        #region txtProduto_LostFocus
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e) {
            // Looks the product up by the typed text itself through getAllCodigoForMovimento, not
            // by a parsed number. Blank text resets to an empty product.
            selProduto = txtProduto.DisplayText.isEmpty() ? new Produto() : ProdutoBLL.getAllCodigoForMovimento(txtProduto.DisplayText);
            fillProduto();
        }
        #endregion
        #region searchProduto_Click
        private void searchProduto_Click(object sender, RoutedEventArgs e) => callSearchProduto(txtProduto.DisplayText);
        #endregion
        #region fillProduto
        private void fillProduto() {
            // Product codes are text, so emptiness rather than zero decides the blank field. The
            // field shows getCodigo_PadraoFilial, not Codigo.
            this.txtProduto.EditValue = selProduto.Codigo.isEmpty() ? string.Empty : selProduto.getCodigo_PadraoFilial;
            this.lblProduto__Nome.Label = selProduto.getNome;
        }
        #endregion
        #endregion
        #region FUNCIONARIO
        #region callFuncionarioSearch
        private void callFuncionarioSearch(string start_filtro) {
            // Opens the employee search with ativo set to null.
            using (var wFuncionario = new FuncionarioUI_Search(start_filtro, ativo:null)) {
                wFuncionario.ShowDialog();
                this.selFuncionario = wFuncionario.selectedObject;
                fillFuncionario();
            }
        }
        #endregion
        #region txtFuncionario_PreviewKeyUp
        private void txtFuncionario_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down))
                callFuncionarioSearch(txtFuncionario.DisplayText);
        }
        #endregion
        #region txtFuncionario_LostFocus
        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e) {
            // Clears any earlier status message before loading the typed employee.
            bStatus.Content = string.Empty;
            if (txtFuncionario.DisplayText.isNotEmpty())
                selFuncionario = FuncionarioBLL.get(txtFuncionario.getIntValue());
            else
                selFuncionario = new Funcionario();
            fillFuncionario();

        }
        #endregion
        #region searchFuncionario_Click
        private void searchFuncionario_Click(object sender, RoutedEventArgs e) => callFuncionarioSearch(txtFuncionario.DisplayText);
        #endregion
        #region fillFuncionario
        private void fillFuncionario() {
            this.txtFuncionario.EditValue = this.selFuncionario.Codigo.isNotZero() ? this.selFuncionario.Codigo.ToString() : string.Empty;
            this.lblFuncionario__Nome.Label = this.selFuncionario.Nome;
        }
        #endregion
        #endregion

        #region FAVORITO
        #region fillFavorito
        /// <summary>
        /// Exactly one of the two buttons is visible: add when the record has no Ide, remove when
        /// it has one.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito) {
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
        #region btnAdcionarFavorito_Click
        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => salvaFavorito();
        #endregion
        #region btnRemoverFavorito_Click
        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => removeFavorito();
        #endregion
        #region salvaFavorito
        /// <summary>
        /// Links the current user to the selected report type and saves the link. The buttons
        /// switch to remove only if saving leaves an Ide on rf. Errors go to the status bar.
        /// </summary>
        private void salvaFavorito() {
            try {
                FuncionarioRelatorioFavorito rf = new FuncionarioRelatorioFavorito();
                rf.Funcionario__Ide = Login.get.copyUser.Ide;
                rf.RelatorioId = cbTipo.getIntValue(false);

                FuncionarioRelatorioFavoritoBLL.save(rf);

                fillFavorito(rf);
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }

        }
        #endregion
        #region removeFavorito
        private void removeFavorito() {
            try {
                // Reloads the stored favourite for this user and report type to get its Ide,
                // because the record that fillTipoRel fetched is not kept.
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue(false));
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                // An empty favourite has no Ide, so this brings back the add button.
                fillFavorito(new FuncionarioRelatorioFavorito());
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #endregion


        #endregion
    }
}

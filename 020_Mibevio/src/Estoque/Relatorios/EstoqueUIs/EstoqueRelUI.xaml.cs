/*
 * Runs the stock-report selection window. It lists the stock report types from the module menu,
 * shows only the filter controls that the chosen type uses, and opens a result window with a
 * parameter object built from those filters. Choosing a type runs fillTipoRel, which collapses
 * every optional group, makes visible the ones that type needs and refreshes the favourite
 * buttons. Printing runs validForm, then dispatches on the same type code to one call method; that
 * method may run its own checks before it builds the parameter and shows EstoqueRelUIResult. Each
 * lookup field (branch, class, subclass, group, family, brand, supplier) loads by typed code on
 * LostFocus, opens a modal search on Down or its button, and mirrors the chosen entity back
 * through a fill method.
 */
using System;
using System.Collections.Generic;
using Util.Exceptions;
using Util.CustomClasses;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;
using Util.Collections;
using System.Linq;
using BLL;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using MibeVio.CRM;
using Entity.Enumerators;
using MibeVio.Configuracoes;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using Entity.Reports.Enums;
using static Entity.Parameters.Reports.Estoque.RelEstoqueParameter;
using static Entity.Parameters.Reports.Estoque.RelEstoqueParameter.ORDEM_REL_PRODUTO_VENCER;
using static Entity.Parameters.Reports.Estoque.RelEstoqueNcmInvalidoParameter;
using Entity.Parameters.Reports.Estoque;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Reports;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Entity.Parameters.Reports;
using static Entity.Parameters.Reports.Estoque.RelEstoqueInventarioParameter;
using Entity.Collections;
using FuncionarioEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using MibeVio.Estoque.FamiliaUIs;


namespace MibeVio.Estoque.Relatorios.EstoqueUIs {
    public partial class EstoqueRelUI : ThemedWindow {
        /// <summary>
        /// Starting branch, or the only branch for single-branch reports. It is null until
        /// initializeWindow sets it. Search or LostFocus results then replace it, and validForm and
        /// every call method that takes a branch read it.
        /// </summary>
        private Filial selFilial_Inicial;
        /// <summary>
        /// Ending branch, used only by the per-branch inventory range. An empty Filial (Codigo 0)
        /// means none was chosen, which validInventarioPorFilial checks.
        /// </summary>
        private Filial selFilial_Final;
        /// <summary>
        /// Price tables loaded once in initializeWindow. The same list instance is the ItemsSource
        /// of both cbxTabela and cbxTabela2, so both combos offer identical choices.
        /// </summary>
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        /// <summary>
        /// These lookup selections start as empty instances rather than null. Fill methods and
        /// fillClassificacaoCollection can therefore read Codigo, or pass them on, before the user
        /// picks anything; a zero Codigo is rendered as a blank box.
        /// </summary>
        private Classe selClasse = new Classe();
        private Subclasse selSubclasse = new Subclasse();
        private Grupo selGrupo = new Grupo();
        private Familia selFamilia = new Familia();
        private Marca selMarca = new Marca();
        private Cli_For selFornecedor = new Cli_For();
        private Classificacao_Mercadologica selClassificacao_Mercadologica = new Classificacao_Mercadologica();
        private Entity.Reports.RelModeloP7 selModeloP7 = new Entity.Reports.RelModeloP7();
        /// <summary>
        /// Holds the favourite fetched in removeFavorito; only its Ide is used, for the delete
        /// call.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report types for the stock menu, replaced in initializeWindow. The combo shows a sorted
        /// copy, so this list keeps the order that CommonBLL returned.
        /// </summary>
        private List<Util.CustomClasses.ItemCombobox> loTipo = new List<ItemCombobox>();
        /// <summary>
        /// Opens with whatever item the type combo starts on after initialization.
        /// </summary>
        public EstoqueRelUI() => initializeWindow();
        /// <summary>
        /// Preselects a report type by code. The int is compared with each item's Value as a
        /// string, so 12 matches an item whose Value is "12"; if nothing matches, FirstOrDefault
        /// yields null and the combo has no selection. fillTipoRel runs again so the visible
        /// filters follow the preselected type, even though initializeWindow already ran it once.
        /// </summary>
        public EstoqueRelUI(int selectedTipoRelatorio) {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }
        /// <summary>
        /// Order matters here. The active-user check runs before any control exists, and the
        /// permission check runs right after InitializeComponent but before any data is loaded, so
        /// anything it raises stops the window before it is filled. The access log entry is written
        /// only after that check returns.
        /// </summary>
        public void initializeWindow() {
            App.valCurrentUserActive();
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Relatorio_Estoque, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Relatorio_Estoque.logAcessou(), Tela.Relatorio_Estoque);
            // The type combo is filled and fillTipoRel runs before the price tables and tax
            // classes are loaded. fillTipoRel only changes visibility, the second-table selection
            // and the favourite buttons, so it does not need them yet.
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.ESTOQUE_INVENTARIO);
            cbTipo.ItemsSource = ordenarRelatorio(loTipo);
            fillTipoRel();
            cbTipo.Focus();
            // Both price-table combos are bound to the same selTabelaPreco list and refreshed once
            // that list is filled.
            selTabelaPreco.AddRange(TabelaPrecoBLL.listAll(true, false, true, true));
            cbxTabela.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();
            cbxTabela2.ItemsSource = selTabelaPreco;
            cbxTabela2.RefreshData();
            fillCbClasseImposto();
            // The call methods cast cbOrdem's int value straight back to ORDEM_REL_ESTOQUE, so
            // this combo is filled from that enum.
            cbOrdem.fillByEnum<ORDEM_REL_ESTOQUE>(true);

            // Items for the multi-branch selector; callInventarioProdutoPorMultiplasFiliais later
            // reads the selected codes back as ints.
            cbMultiplasFiliais.Items.AddRange(BLL.FilialBLL.convertFilialToItemComboBox());
            // Both branch fields get empty instances first. The starting branch is overwritten a
            // few steps later by the logged-in branch.
            selFilial_Inicial = new Filial();
            selFilial_Final = new Filial();
            configTela();
            cbShortcutData.fillShortcutData();
            // The enum value is used directly as an index, so the AtalhoData members must line up
            // with the item order that fillShortcutData produces. The sales and registration
            // shortcuts both start on the same entry.
            cbShortcutData.SelectedIndex = (int)AtalhoData.VendasMensal;
            cbShortcutDataCadastro.fillShortcutData();
            cbShortcutDataCadastro.SelectedIndex = (int)AtalhoData.VendasMensal;
            // The logged-in user's branch becomes the default starting branch, and fillFilial
            // shows its code and name.
            selFilial_Inicial = Login.@get.copyFilial;
            fillFilial();
            // Runs last, so cbListFilialCydaro gets its items and default selection after the rest
            // of the window is set up.
            createFiliasCydaros();
        }
        /// <summary>
        /// Picking a shortcut writes its date range into the sales-period edits. The registration
        /// period has its own shortcut combo on the next line.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIn, txtDataFn);
        private void CbShortcutDataCadastro_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutDataCadastro.setDataEdits(txtDataCadastroIn, txtDataCadastroFn);
        /// <summary>
        /// In bridge mode the without-sales period and its shortcut are hidden at startup.
        /// fillTipoRel applies the same rule again on every type change, because it collapses them
        /// by default.
        /// </summary>
        private void configTela() {
            if (Login.@get.ModoBridge) {
                laySemVenda.Visibility = lliAtalho.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Common checks that run before any report is dispatched. Each failure throws ExceptionFP,
        /// and btnImprimir_Click shows its message in bStatus.
        /// </summary>
        private void validForm() {
            // The branch requirement is skipped only when the selected type is VendasPorMovimento.
            // A zero Codigo is how an unselected branch looks.
            if (!cbTipo.getIntValue().Equals(MenuReportItem.VendasPorMovimento.Codigo))
                if (selFilial_Inicial.Codigo.isZero()) throw new ExceptionFP("Filial é obrigatório");
            // The two inventory types that price by table need the first table, and the two-table
            // inventory also needs the second.
            if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventario.Codigo) ||
                cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioComDuasTabelas.Codigo))
                if (cbxTabela.SelectedItem == null) throw new ExceptionFP("Selecione uma tabela de preço");
            if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioComDuasTabelas.Codigo))
                if (cbxTabela2.SelectedItem == null) throw new ExceptionFP("Selecione uma segunda tabela de preço");
            // Applies to every report type. With De 10 and Ate 5 it throws; equal bounds pass.
            if (txtAte.getIntValue() < txtDe.getIntValue()) throw new ExceptionFP("A quantidade superior não pode ser menor que a inferior");
            // For the expiry report the validity range is wrapped and checked. The result is not
            // stored, so this check only has an effect if it throws.
            if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoVencer.Codigo)) {
                DateRangeVr requiredDates = new DateRangeVr(txtValidadeIn.getDateTimeValue(), txtValidadeFn.getDateTimeValue());
                requiredDates.isValid();
            }
            // The branch-access check runs last, after all field checks, in BLOQUEAR mode against
            // the starting branch.
            Login.@get.User.checkFilial(FuncionarioEnumerators.PermissaoAcessoFilial.BLOQUEAR, selFilial_Inicial);
        }
        /// <summary>
        /// Range rules for the per-branch inventory, run by callInventarioPorFilial after
        /// validForm. Having exactly one end set fails, and a start above the end fails. With start
        /// 0 and end 4 the first check throws; with start 3 and end 0 the second throws; with start
        /// 5 and end 2 the third throws; with both zero all three pass.
        /// </summary>
        private void validInventarioPorFilial() {
            if (selFilial_Inicial.Codigo.Equals(0) & !selFilial_Final.Codigo.Equals(0)) throw new ExceptionFP("Selecione a filial inicial");
            if (!selFilial_Inicial.Codigo.Equals(0) & selFilial_Final.Codigo.Equals(0)) throw new ExceptionFP("Selecione a filial final");
            if (selFilial_Inicial.Codigo > selFilial_Final.Codigo) throw new ExceptionFP("Código filial inicial deve ser menor do que o da filial final");
        }
        /// <summary>
        /// Model P7 checks run in this order: a date must be typed, at least one tax class must be
        /// selected, and the date must not be after today. Because the date is compared with
        /// DateTime.Now.Date, today passes and tomorrow fails. The branch and price-table checks of
        /// isValidPadrao come last.
        /// </summary>
        private void isValidModeloP7()
        {
            if (txtDataModeloP7.DisplayText.isEmpty()) throw new ExceptionFP("Insira uma data válida.");
            if (cbClasseImposto.EditValue == null) throw new ExceptionFP("É necessário informar pelo menos uma classe de imposto");
            if (txtDataModeloP7.getDateTimeValue() > DateTime.Now.Date) throw new ExceptionFP($"A data selecionada deve ser menor que a data atual.");
            isValidPadrao();
        }
        /// <summary>
        /// These checks read the displayed text, not the selected objects, so a blank branch box or
        /// a blank price-table combo fails.
        /// </summary>
        private void isValidPadrao() {
            if (txtFilial.DisplayText.isEmpty()) throw new ExceptionFP("Filial é obrigatório");
            if (cbxTabela.DisplayText.isEmpty()) throw new ExceptionFP("Selecione uma tabela de preço"); 
        }
        /// <summary>
        /// Multi-branch inventory accepts one to seven branches. None throws "Filial é
        /// obrigatório", and eight throws "Selecione no máximo 7 filiais".
        /// </summary>
        private void isValidForm() {
            int qtdeMaxFilial = 7;
            if (cbMultiplasFiliais.getIntValues(false).isEmpty()) throw new ExceptionFP($"Filial é obrigatório");
            if (cbMultiplasFiliais.getIntValues(false).Count() > qtdeMaxFilial) throw new ExceptionFP($"Selecione no máximo {qtdeMaxFilial} filiais");  
        }
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillTipoRel();
        /// <summary>
        /// Every type change first restores a baseline: selection tab, branch group and sort order
        /// visible, the branch labelled "Filial", and every optional group collapsed. Each branch
        /// below then turns on only what its report reads, so nothing shown for the previous type
        /// stays visible. Most branches also refresh the favourite buttons for the current user and
        /// that report code.
        /// </summary>
        private void fillTipoRel() {
            tabSelecao.Visibility =  System.Windows.Visibility.Visible;
            searchFilial.Visibility = layGroupFilial.Visibility = System.Windows.Visibility.Visible;
            llyFilialInicial.Label = "Filial";
            llyOrdem.Visibility = System.Windows.Visibility.Visible;
            layGroupFilialFinal.Visibility = System.Windows.Visibility.Collapsed;
            laySemVenda.Visibility = lliAtalho.Visibility = System.Windows.Visibility.Collapsed;
            layPeriodoCadastrado.Visibility = lliAtalhoCadastro.Visibility = System.Windows.Visibility.Collapsed;
            llyTabela.Visibility = System.Windows.Visibility.Collapsed;
            llyTabela2.Visibility = System.Windows.Visibility.Collapsed;
            chkProdutosZerado.Visibility = System.Windows.Visibility.Collapsed;
            // Clearing the second table on every change means a table chosen for the two-table
            // inventory must be picked again after switching away and back.
            cbxTabela2.SelectedIndex = -1;
            llgFornecedor.Visibility = System.Windows.Visibility.Collapsed;
            chkInativo.Visibility = System.Windows.Visibility.Collapsed;
            chkEstoqueNegativo.Visibility = System.Windows.Visibility.Collapsed;
            chkNaoIncluirProdutosInativos.Visibility = System.Windows.Visibility.Collapsed;
            layClasseImposto.Visibility = System.Windows.Visibility.Collapsed;
            layDataModeloP7.Visibility = System.Windows.Visibility.Collapsed;
            layDataValidade.Visibility = System.Windows.Visibility.Collapsed;
            llyOrdemProdutoVencer.Visibility = System.Windows.Visibility.Collapsed;
            llyDataVigencia.Visibility = System.Windows.Visibility.Collapsed;
            llyOrdemNCMInvalido.Visibility = System.Windows.Visibility.Collapsed;
            layEstoquePeriodo.Visibility = System.Windows.Visibility.Collapsed;
            layFilialMultiplas.Visibility = System.Windows.Visibility.Collapsed;
            lyiFiliaisCydaro.Visibility = System.Windows.Visibility.Collapsed;
            // Plain inventory shows the first price table, the zero-stock option, the registration
            // and stock periods, the supplier and the product-branch list. The without-sales
            // period appears only outside bridge mode.
            if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventario.Codigo)) {
                llyTabela.Visibility = System.Windows.Visibility.Visible;
                chkProdutosZerado.Visibility = System.Windows.Visibility.Visible;
                layPeriodoCadastrado.Visibility = lliAtalhoCadastro.Visibility =
                llgFornecedor.Visibility = layEstoquePeriodo.Visibility = System.Windows.Visibility.Visible;
                if (!Login.@get.ModoBridge) {
                    laySemVenda.Visibility = lliAtalho.Visibility = System.Windows.Visibility.Visible;
                }
                lyiFiliaisCydaro.Visibility = System.Windows.Visibility.Visible;
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueInventario.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioPorFilial.Codigo)) {
                llyFilialInicial.Label = "Filial Inicial";
                llyOrdem.Visibility = System.Windows.Visibility.Collapsed;
                layGroupFilialFinal.Visibility = System.Windows.Visibility.Visible;
                chkProdutosZerado.Visibility = System.Windows.Visibility.Visible;
                layPeriodoCadastrado.Visibility = lliAtalhoCadastro.Visibility =
                layEstoquePeriodo.Visibility = System.Windows.Visibility.Visible;
                if (!Login.@get.ModoBridge) {
                    laySemVenda.Visibility = lliAtalho.Visibility = System.Windows.Visibility.Visible;
                }
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueInventarioPorFilial.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioComDuasTabelas.Codigo)) {
                llyTabela.Visibility = System.Windows.Visibility.Visible;
                llyTabela2.Visibility = System.Windows.Visibility.Visible;
                chkProdutosZerado.Visibility = System.Windows.Visibility.Visible;
                layPeriodoCadastrado.Visibility = lliAtalhoCadastro.Visibility =
                llgFornecedor.Visibility = layEstoquePeriodo.Visibility = System.Windows.Visibility.Visible;
                if (!Login.@get.ModoBridge) {
                    laySemVenda.Visibility = lliAtalho.Visibility = System.Windows.Visibility.Visible;
                }
                lyiFiliaisCydaro.Visibility = System.Windows.Visibility.Visible;
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueInventarioComDuasTabelas.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoComprar.Codigo)) {
                llyTabela.Visibility = System.Windows.Visibility.Visible;
                llgFornecedor.Visibility = layEstoquePeriodo.Visibility = System.Windows.Visibility.Visible;
                lyiFiliaisCydaro.Visibility = System.Windows.Visibility.Visible;
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueProdutoComprar.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueModeloP7.Codigo)) {
                tabSelecao.Visibility = System.Windows.Visibility.Visible;
                llyFilialInicial.Visibility = System.Windows.Visibility.Visible;
                llyTabela.Visibility = System.Windows.Visibility.Visible;
                layClasseImposto.Visibility = System.Windows.Visibility.Visible;
                chkProdutosZerado.Visibility = System.Windows.Visibility.Visible;
                chkEstoqueNegativo.Visibility = System.Windows.Visibility.Visible;
                chkNaoIncluirProdutosInativos.Visibility = System.Windows.Visibility.Visible;
                layDataModeloP7.Visibility = System.Windows.Visibility.Visible;
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueModeloP7.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoVencer.Codigo)) {
                tabSelecao.Visibility = System.Windows.Visibility.Visible;
                llyFilialInicial.Visibility = System.Windows.Visibility.Visible;
                chkProdutosZerado.Visibility = System.Windows.Visibility.Visible;
                chkInativo.Visibility = System.Windows.Visibility.Visible;
                layDataValidade.Visibility = System.Windows.Visibility.Visible;
                llgFornecedor.Visibility = System.Windows.Visibility.Collapsed;
                llyOrdemProdutoVencer.Visibility = System.Windows.Visibility.Visible;
                llyOrdem.Visibility = System.Windows.Visibility.Collapsed;
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueProdutoVencer.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoNCMInvalido.Codigo)) {
                tabSelecao.Visibility = System.Windows.Visibility.Collapsed;
                layGroupFilial.Visibility = System.Windows.Visibility.Collapsed;
                llyDataVigencia.Visibility = System.Windows.Visibility.Visible;
                llyOrdem.Visibility = System.Windows.Visibility.Collapsed;
                llyOrdemNCMInvalido.Visibility = System.Windows.Visibility.Visible;

                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, MenuReportItem.EstoqueProdutoNCMInvalido.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioMultiplasFiliais.Codigo)) {
                cbMultiplasFiliais.Visibility = llyFilialInicial.Visibility = layFilialMultiplas.Visibility = tabSelecao.Visibility = chkProdutosZerado.Visibility =
                layPeriodoCadastrado.Visibility = lliAtalhoCadastro.Visibility =
                layEstoquePeriodo.Visibility = 
                System.Windows.Visibility.Visible;                
                searchFilial.Visibility = layGroupFilial.Visibility = llyDataVigencia.Visibility = llyOrdem.Visibility = System.Windows.Visibility.Collapsed;
                if (!Login.@get.ModoBridge) {
                    laySemVenda.Visibility = lliAtalho.Visibility = System.Windows.Visibility.Visible;
                }

            }
        }
        /// <summary>
        /// validForm runs before dispatch, so its common checks apply to every type. A type code
        /// that matches no branch does nothing. If validation or parameter building throws, the
        /// message lands in bStatus and no result window opens.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e) {
            try {
                validForm();
                if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventario.Codigo)) callinventario();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioComDuasTabelas.Codigo)) callinventarioDuasTabelas();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioPorFilial.Codigo)) callInventarioPorFilial();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoComprar.Codigo)) callProdutosComprar();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueModeloP7.Codigo)) callModeloP7();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoVencer.Codigo)) callProdutosVencer();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueProdutoNCMInvalido.Codigo)) callProdutosNCMInvalido();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.EstoqueInventarioMultiplasFiliais.Codigo)) callInventarioProdutoPorMultiplasFiliais();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Blank quantity boxes become null bounds rather than numbers, so the parameter can tell
        /// "no bound" from zero. For example, De blank and Ate 50 gives QtdeDe null and QtdeAte 50.
        /// </summary>
        private void callinventario() {
            int? qtdeDe;
            if (txtDe.DisplayText.isNotEmpty()) qtdeDe = txtDe.getIntValue(); else qtdeDe = null;
            int? qtdeAte;
            if (txtAte.DisplayText.isNotEmpty()) qtdeAte = txtAte.getIntValue(); else qtdeAte = null;
            // fillClassificacaoCollection snapshots the hierarchy filters at this moment, and the
            // product-branch list comes from cbListFilialCydaro.
            RelEstoqueInventarioParameter parm = new RelEstoqueInventarioParameter(selFilial_Inicial, fillClassificacaoCollection(), chkInativo.IsChecked.Value, selClassificacao_Mercadologica) {
                TabelaPreco = (TabelaPreco)cbxTabela.SelectedItem,
                Fornecedor = selFornecedor,
                OrderBy = (ORDEM_REL_ESTOQUE)cbOrdem.getIntValue(),
                QtdeDe = qtdeDe,
                QtdeAte = qtdeAte,
                Zerado = chkProdutosZerado.IsChecked.Value,
                DataSemVenda = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFn.getDateTimeValue()),
                DataCadastro = new DateRangeVr(txtDataCadastroIn.getDateTimeValue(), txtDataCadastroFn.getDateTimeValue()),
                FiliaisFiltroProdutos = cbListFilialCydaro.getSelectedFromListInt(true)
            };
            // The result window opens non-modally, so this window stays usable for further runs.
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// Built the same way as callinventario, plus the second selected price table; validForm
        /// has already required both tables.
        /// </summary>
        private void callinventarioDuasTabelas() {
            int? qtdeDe;
            if (txtDe.DisplayText.isNotEmpty()) qtdeDe = txtDe.getIntValue(); else qtdeDe = null;
            int? qtdeAte;
            if (txtAte.DisplayText.isNotEmpty()) qtdeAte = txtAte.getIntValue(); else qtdeAte = null;
            RelEstoqueInventarioDuasTabelasParameter parm = new RelEstoqueInventarioDuasTabelasParameter(selFilial_Inicial, fillClassificacaoCollection(), chkInativo.IsChecked.Value, selClassificacao_Mercadologica) {
                TabelaPreco = (TabelaPreco)cbxTabela.SelectedItem,
                TabelaPreco2 = (TabelaPreco)cbxTabela2.SelectedItem,
                Fornecedor = selFornecedor,
                OrderBy = (ORDEM_REL_ESTOQUE)cbOrdem.getIntValue(),
                QtdeDe = qtdeDe,
                QtdeAte = qtdeAte,
                Zerado = chkProdutosZerado.IsChecked.Value,
                DataSemVenda = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFn.getDateTimeValue()),
                DataCadastro = new DateRangeVr(txtDataCadastroIn.getDateTimeValue(), txtDataCadastroFn.getDateTimeValue()),
                FiliaisFiltroProdutos = cbListFilialCydaro.getSelectedFromListInt(true)
            };
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// The branch range is checked before any value is read, so an invalid range stops here
        /// without building a parameter.
        /// </summary>
        private void callInventarioPorFilial() {
            validInventarioPorFilial();
            int? qtdeDe;
            if (txtDe.DisplayText.isNotEmpty()) qtdeDe = txtDe.getIntValue(); else qtdeDe = null;
            int? qtdeAte;
            if (txtAte.DisplayText.isNotEmpty()) qtdeAte = txtAte.getIntValue(); else qtdeAte = null;
            RelEstoqueInventarioPorFilialParameter parm = new RelEstoqueInventarioPorFilialParameter(selFilial_Inicial, fillClassificacaoCollection(), chkInativo.IsChecked.Value, selClassificacao_Mercadologica) {
                FilialFinal = selFilial_Final,
                TabelaPreco = (TabelaPreco)cbxTabela.SelectedItem,
                TabelaPreco2 = new TabelaPreco(),
                Fornecedor = selFornecedor,
                OrderBy = (ORDEM_REL_ESTOQUE)cbOrdem.getIntValue(),
                QtdeDe = qtdeDe,
                QtdeAte = qtdeAte,
                Zerado = chkProdutosZerado.IsChecked.Value,
                DataSemVenda = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFn.getDateTimeValue()),
                DataCadastro = new DateRangeVr(txtDataCadastroIn.getDateTimeValue(), txtDataCadastroFn.getDateTimeValue())
            };
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// Unlike the inventory methods, this reads both quantity bounds directly into IntRangeVr
        /// without turning blank boxes into null.
        /// </summary>
        private void callProdutosComprar() {
            IntRangeVr qtdeRange = new IntRangeVr();
            qtdeRange.StartInt = txtDe.getIntValue();
            qtdeRange.EndInt = txtAte.getIntValue();
            RelEstoqueProdutoComprarParameter parm = new RelEstoqueProdutoComprarParameter(selFilial_Inicial, fillClassificacaoCollection(), chkInativo.IsChecked.Value, selClassificacao_Mercadologica) {
                TabelaPreco = (TabelaPreco)cbxTabela.SelectedItem,
                Fornecedor = selFornecedor,
                OrderBy = (ORDEM_REL_ESTOQUE)cbOrdem.getIntValue(),
                QtdeRange = qtdeRange,
                FiliaisFiltroProdutos = cbListFilialCydaro.getSelectedFromListInt(true)
            };
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// The validity range typed in txtValidadeIn and txtValidadeFn is passed through the
        /// DataSemVenda property; validForm has already checked it for this type.
        /// </summary>
        private void callProdutosVencer() {
            RelEstoqueProdutoVencerParameter parm = new RelEstoqueProdutoVencerParameter(selFilial_Inicial, fillClassificacaoCollection(), chkInativo.IsChecked.Value, selClassificacao_Mercadologica) {
                DataSemVenda = new DateRangeVr(txtValidadeIn.getDateTimeValue(), txtValidadeFn.getDateTimeValue()),
                Zerado = chkProdutosZerado.IsChecked.Value,
                OrderByProdutoVencer = (ORDEM_REL_PRODUTO_VENCER)cbOrdemProdutoVencer.getIntValue()
            };
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// The status bar is reset only after isValidModeloP7 passes, so a failure's message stays
        /// visible through the click handler.
        /// </summary>
        private void callModeloP7() {

            isValidModeloP7();
            bStatus.resetContent();
            // Arguments are positional, so their order must match the RelModeloP7Parameter
            // constructor. The selected tax classes are cast to ClasseImposto and copied into a
            // new list.
            RelModeloP7Parameter parm = new RelModeloP7Parameter(selFilial_Inicial,
                                                                 txtDataModeloP7.getDateTimeValue(),
                                                                 (TabelaPreco)cbxTabela.SelectedItem,
                                                                 cbClasseImposto.SelectedItems.Cast<ClasseImposto>().ToList(),
                                                                 chkEstoqueNegativo.IsChecked.Value,
                                                                 chkProdutosZerado.IsChecked.Value,
                                                                 cbOrdem.getIntValue(),
                                                                 chkNaoIncluirProdutosInativos.IsChecked.Value,
                                                                 fillClassificacaoCollection(),
                                                                 selClassificacao_Mercadologica,
                                                                 txtLivroModeloP7.getIntValue(),
                                                                 txtFolhaInicialModeloP7.getIntValue());
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// Takes no branch or hierarchy filters, only the vigência date and the NCM sort order.
        /// </summary>
        private void callProdutosNCMInvalido() {

            RelEstoqueNcmInvalidoParameter parm = new RelEstoqueNcmInvalidoParameter(txtDataVigencia.getDateTimeValue()) {
                OrderByNCMInvalido = (ORDEM_REL_PRODUTO_NCM_INVALIDO)cbOrdemNCMInvalido.getIntValue()
            };
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        /// <summary>
        /// Checks run in order: branch count, quantity range, sales period, registration period.
        /// The first failure throws before the parameter is built. The quantity range is checked
        /// with isValid, while both date ranges use isValidRange.
        /// </summary>
        private void callInventarioProdutoPorMultiplasFiliais() {
            isValidForm();

            IntRangeVr qtdeRange = new IntRangeVr(txtDe.getIntValue(), txtAte.getIntValue());
            qtdeRange.isValid();

            DateRangeVr dateRangeSales = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFn.getDateTimeValue());
            dateRangeSales.isValidRange();

            DateRangeVr dateRangeCreated = new DateRangeVr(txtDataCadastroIn.getDateTimeValue(), txtDataCadastroFn.getDateTimeValue());
            dateRangeCreated.isValidRange();

            InventarioProdutoPorMultiplasFiliaisParameter parm = new InventarioProdutoPorMultiplasFiliaisParameter(fillClassificacaoCollection(), selClassificacao_Mercadologica, chkInativo.IsChecked.Value) {
                Filiais = FilialBLL.listOnlyFilial(cbMultiplasFiliais.getIntValues(false)),
                Zerado = chkProdutosZerado.IsChecked.Value,
                DataSemVenda = dateRangeSales,
                DataCadastro = dateRangeCreated,
                QtdeRange = qtdeRange            
            };
            
            EstoqueRelUIResult view = new EstoqueRelUIResult(parm);
            view.Show();
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
        /// <summary>
        /// Every tax class is selected after loading, which is the starting state the P7 report
        /// uses.
        /// </summary>
        private void fillCbClasseImposto() {
            cbClasseImposto.ItemsSource = ClasseImpostoBLL.listAll(false);
            cbClasseImposto.RefreshData();
            cbClasseImposto.SelectAllItems();
        }
        /// <summary>
        /// Sorts by text, then by position in the fixed list. LINQ ordering is stable, so the
        /// second OrderBy becomes the main key and text order is kept as the tiebreak. Codes not in
        /// the list get IndexOf -1 and come first. For example, unlisted "Compras" and "Validade"
        /// plus the three listed codes give Compras, Validade, then EstoqueInventario,
        /// EstoqueInventarioPorFilial, EstoqueInventarioMultiplasFiliais.
        /// </summary>
        private List<Util.CustomClasses.ItemCombobox> ordenarRelatorio(List<ItemCombobox> loTipo) {
            List<string> ordemRelatorio = new List<string>() {
                MenuReportItem.EstoqueInventario.Codigo.toString(),
                MenuReportItem.EstoqueInventarioPorFilial.Codigo.toString(),
                MenuReportItem.EstoqueInventarioMultiplasFiliais.Codigo.toString()
            };
            return loTipo.OrderBy(i => i.Text)
                         .OrderBy(i => ordemRelatorio.IndexOf(i.Value))
                         .ToList();
        }

        /// <summary>
        /// Items come from FilialBLL, and the selection is seeded with the single value 0 through
        /// the filter-specific setter. The call methods read it back with
        /// getSelectedFromListInt(true).
        /// </summary>
        private void createFiliasCydaros() {
            cbListFilialCydaro.ItemsSource = BLL.FilialBLL.toComboBoxEditItem();

            cbListFilialCydaro.setSelectedFromListIntForFiltro(new List<int> { 0 });
        }
        /// <summary>
        /// Builds a fresh collection from the five current hierarchy selections on each print.
        /// Later lookups assign new objects to the fields, so a parameter that is already built
        /// keeps the old references.
        /// </summary>
        private ClassificacaoCollection fillClassificacaoCollection() => new ClassificacaoCollection {
            Classe = selClasse,
            Subclasse = selSubclasse,
            Grupo = selGrupo,
            Familia = selFamilia,
            Marca = selMarca
        };

        // -- Filial
        private void callFilialSearch(string start_filtro) {
            // The modal search blocks until it closes. Its selection then replaces the starting
            // branch, and the dialog is disposed when the using block ends.
            using (FilialUI_Search search = new FilialUI_Search(start_filtro)) {
                search.ShowDialog();

                selFilial_Inicial = search.filialSelected;
                fillFilial();
            }
        }
        private void callFilialFinalSearch(string start_filtro) {
            // Same flow as the starting-branch search, but the result goes to the end of the
            // per-branch range.
            using (FilialUI_Search search = new FilialUI_Search(start_filtro)) {
                search.ShowDialog();

                selFilial_Final = search.filialSelected;
                fillFilialFinal();
            }
        }
        /// <summary>
        /// Pressing Down opens the search prefiltered with whatever code or text is typed.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callFilialSearch(txtFilial.DisplayText);
        }
        /// <summary>
        /// Leaving the box clears the status, loads the branch by the typed code (or an empty
        /// Filial when the box is blank) and rewrites the box and name label.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.resetContent();
            if (txtFilial.DisplayText.isNotEmpty())
                selFilial_Inicial = BLL.FilialBLL.get(txtFilial.getIntValue(), false);
            else
                selFilial_Inicial = new Filial();

            fillFilial();
        }
        private void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(txtFilial.DisplayText);
        /// <summary>
        /// A zero code is shown as a blank box rather than "0", so an empty Filial round-trips as
        /// an empty field.
        /// </summary>
        private void fillFilial() {
            txtFilial.EditValue = (selFilial_Inicial.Codigo.isZero() ? string.Empty : selFilial_Inicial.Codigo.ToString());
            lblFilial__Nome.Label = selFilial_Inicial.Nome;
        }
        private void fillFilialFinal() {
            txtFilialFinal.EditValue = selFilial_Final.Codigo.isZero() ? string.Empty : selFilial_Final.Codigo.ToString();
            lblFilialFinal__Nome.Label = selFilial_Final.Nome;
        }
        private void searchFilialFinal_Click(object sender, RoutedEventArgs e) => callFilialFinalSearch(txtFilialFinal.DisplayText);
        private void txtFilialFinal_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callFilialFinalSearch(txtFilialFinal.DisplayText);
        }
        /// <summary>
        /// Same as the starting branch, for the end of the per-branch range.
        /// </summary>
        private void txtFilialFinal_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.resetContent();
            if (txtFilialFinal.DisplayText.isNotEmpty())
                selFilial_Final = BLL.FilialBLL.get(txtFilialFinal.getIntValue(), false);
            else
                selFilial_Final = new Filial();

            fillFilialFinal();
        }

        // -- Classe
        private void fillClasse() {
            // Same display rule as fillFilial: a zero code shows blank, and the label takes the
            // entity's name.
            txtClasse.EditValue = selClasse.Codigo.isZero() ? string.Empty : selClasse.Codigo.ToString();
            lblClasse__Nome.Label = selClasse.Nome;
        }
        private void callSearchClasse(string start_filtro) {
            using (ClasseSearchUI search = new ClasseSearchUI(start_filtro, false)) {
                search.ShowDialog();

                // The search's selectedObject replaces the current class outright, whatever the
                // user did in the dialog.
                selClasse = search.selectedObject;
                fillClasse();
            }
        }
        private void txtClasse_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchClasse(txtClasse.DisplayText);
        }
        /// <summary>
        /// Unlike the branch boxes, the hierarchy LostFocus handlers do not reset bStatus before
        /// loading.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e) {
            if (txtClasse.DisplayText.isNotEmpty()) selClasse = BLL.ClasseBLL.get(txtClasse.getIntValue());
            else selClasse = new Classe();
            fillClasse();
        }
        private void searchClasse_Click(object sender, RoutedEventArgs e) => callSearchClasse(txtClasse.DisplayText);

        // -- Subclasse
        private void fillSubclasse() {
            txtSubclasse.EditValue = selSubclasse.Codigo.isZero() ? string.Empty : selSubclasse.Codigo.ToString();
            lblSubclasse__Nome.Label = selSubclasse.Nome;
        }
        private void callSearchSubclasse(string start_filtro) {
            using (SubclasseSearchUI search = new SubclasseSearchUI(start_filtro)) {
                search.ShowDialog();

                // Same flow as the class search: the dialog's selectedObject replaces the subclass
                // and is mirrored back.
                selSubclasse = search.selectedObject;
                fillSubclasse();
            }
        }
        private void txtSubclasse_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchSubclasse(txtSubclasse.Text);
        }
        private void searchSubClasse_Click(object sender, RoutedEventArgs e) => callSearchSubclasse(txtSubclasse.DisplayText);
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e) {
            if (txtSubclasse.DisplayText.isNotEmpty()) selSubclasse = BLL.SubclasseBLL.get(txtSubclasse.getIntValue());
            else selSubclasse = new Subclasse();
            fillSubclasse();
        }

        // -- Grupo
        private void fillGrupo() {
            txtGrupo.EditValue = selGrupo.Codigo.isZero() ? string.Empty : selGrupo.Codigo.ToString();
            lblGrupo__Nome.Label = selGrupo.Nome;
        }
        private void callSearchGrupo(string start_filtro) {
            using (GrupoSearchUI search = new GrupoSearchUI(start_filtro)) {
                search.ShowDialog();

                // The chosen group replaces selGrupo, and fillClassificacaoCollection picks it up
                // on the next print.
                selGrupo = search.selectedObject;
                fillGrupo();
            }
        }
        private void txtGrupo_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchGrupo(txtGrupo.DisplayText);
        }
        private void searchGrupo_Click(object sender, RoutedEventArgs e) => callSearchGrupo(txtGrupo.DisplayText);
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e) {
            if (txtGrupo.DisplayText.isNotEmpty()) selGrupo = BLL.GrupoBLL.get(txtGrupo.getIntValue());
            else selGrupo = new Grupo();
            fillGrupo();
        }

        // -- Familia
        private void fillFamilia() {
            txtFamilia.EditValue = selFamilia.Codigo.isZero() ? string.Empty : selFamilia.Codigo.ToString();
            lblFamilia__Nome.Label = selFamilia.Nome;
        }
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e) {
            // A blank box resets the family to an empty instance, which fillFamilia renders as
            // blank.
            if (txtFamilia.DisplayText.isNotEmpty()) selFamilia = BLL.FamiliaBLL.get(txtFamilia.getIntValue());
            else selFamilia = new Familia();
            fillFamilia();
        }
        private void callSearchFamilia(string start_filtro) {
            using (FamiliaSearchUI search = new FamiliaSearchUI(start_filtro)) {
                search.ShowDialog();

                selFamilia = search.selectedObject;
                fillFamilia();
            }
        }
        private void txtFamilia_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchFamilia(txtFamilia.DisplayText);
        }
        private void searchFamilia_Click(object sender, RoutedEventArgs e) => callSearchFamilia(txtFamilia.DisplayText);

        // -- Marca
        private void callSearchMarca(string start_filtro) {
            using (MarcaUISearch search = new MarcaUISearch(start_filtro)) {
                search.ShowDialog();

                // Brand search exposes its result as marcaSelected rather than selectedObject.
                selMarca = search.marcaSelected;
                fillMarca();
            }
        }
        private void txtMarca_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchMarca(txtMarca.DisplayText);
        }
        private void txtMarca_LostFocus(object sender, RoutedEventArgs e) {
            if (txtMarca.DisplayText.isNotEmpty()) selMarca = BLL.MarcaBLL.get(txtMarca.getIntValue());
            else selMarca = new Marca();
            fillMarca();
        }
        private void fillMarca() {
            txtMarca.EditValue = selMarca.Codigo.isZero() ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Nome;
        }
        private void searchMarca_Click(object sender, RoutedEventArgs e) => callSearchMarca(txtMarca.DisplayText);
        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e) => callSearchClassificao_Mercadologica();
        /// <summary>
        /// Market classification has no typed-code path. The search always opens with an empty
        /// filter, and the box shows the chosen Ide, blank when it is empty.
        /// </summary>
        private void callSearchClassificao_Mercadologica() {
            using (Classificacao_Mercadologica_SearchUI search = new Classificacao_Mercadologica_SearchUI(string.Empty, false)) {
                search.ShowDialog();
                selClassificacao_Mercadologica = search.selectedObject;
                txtClassificacao_Mecadologica.EditValue = selClassificacao_Mercadologica.Ide.emptyStringIfEmpty();
                lbltxtClassificacao_Mecadologica_Nome.Label = selClassificacao_Mercadologica.getNome;
            }
        }

        // -- Fornecedor
        private void fillFornecedor(bool search = false) {
            // Same blank-for-zero rule as the other lookups, applied to the supplier code.
            txtFornecedor.EditValue = selFornecedor.Codigo.isZero() ? string.Empty : selFornecedor.Codigo.ToString();
            lblFornecedor__Nome.Label = selFornecedor.Nome;
        }
        private void callSearchFornecedor(string start_filtro) {
            // Opens the client search restricted to the supplier type.
            using (Cliente_SearchUI search = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null, true)) {
                search.ShowDialog();
                selFornecedor = search.selectedObject;
                fillFornecedor(true);
            }
        }
        private void searchFornecedor_Click(object sender, RoutedEventArgs e) => callSearchFornecedor(txtFornecedor.DisplayText);
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e) {
            // Supplier codes are read as long, unlike the int codes of the other lookups.
            if (txtFornecedor.DisplayText.isNotEmpty()) selFornecedor = Cli_ForBLL.get(txtFornecedor.getLongValue());
            else selFornecedor = new Cli_For();
            fillFornecedor();
        }
        private void txtFornecedor_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Down)) callSearchFornecedor(txtFornecedor.DisplayText);
        }

        //--Favorito

        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito) {
            // An empty Ide means no favourite is stored for this report, so only Add is shown;
            // otherwise only Remove is shown. The two buttons are never visible together.
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() 
                                            ? Visibility.Visible
                                            : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() 
                                           ? Visibility.Visible 
                                           : Visibility.Collapsed;
        }
        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) => salvaFavorito();

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) => removeFavorito();

        /// <summary>
        /// Builds a new favourite for the logged-in user and the current report code, then saves
        /// it. The buttons switch to Remove only if the saved object carries a non-empty Ide
        /// afterwards. Errors go to bStatus and leave the buttons unchanged.
        /// </summary>
        private void salvaFavorito() {
            
            try {

                FuncionarioRelatorioFavorito relatorioFavorito = new FuncionarioRelatorioFavorito();
                
                relatorioFavorito.Funcionario__Ide = Login.@get.copyUser.Ide;
                relatorioFavorito.RelatorioId = cbTipo.getIntValue();
                
                BLL.FuncionarioRelatorioFavoritoBLL.save(relatorioFavorito);

                fillFavorito(relatorioFavorito);

            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fetches the stored favourite again for this user and report, deletes it by Ide, and
        /// shows Add by passing an empty favourite. If the lookup or the delete throws, the message
        /// goes to bStatus and the buttons stay as they were.
        /// </summary>
        private void removeFavorito() {
           
            try {

                relFavorito = BLL.FuncionarioRelatorioFavoritoBLL.get(Login.@get.copyUser.Ide, cbTipo.getIntValue());

                BLL.FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

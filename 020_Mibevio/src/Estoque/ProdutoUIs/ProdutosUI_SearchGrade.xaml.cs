/*
 * Shows the stock variants (ProdutoGrade records) of one product and lets the user pick one, or
 * type per-variant quantities when opened in entry mode. The constructor loads the saved screen
 * settings and calls setModoGrade, which reloads the data into produtoSearchGradeParameter, builds
 * the matrix and totals grids, and then switches to matrix or list view. A selection is returned
 * through selProduto.SelectedGrade before the window closes. In entry mode, each cell edit updates
 * the parameter's entry list and the shared dictTotalGrade row in place. Toggles on the ribbon
 * save configTela through ProdutoSearchGradeConfigBLL.
 */
#region

using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using BLL;
using BLL.Configs;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Parameter;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

#endregion

namespace MibeVio.Estoque.ProdutoUIs {
    public partial class ProdutosUI_SearchGrade : ThemedWindow, IDisposable {
        /// <summary>
        /// Rebuilt on every setModoGrade call. Only its ExibirTodasAsFiliais flag carries over from
        /// the previous instance.
        /// </summary>
        public ProdutoSearchGradeParameter produtoSearchGradeParameter;
        /// <summary>
        /// Static, so every instance of this window shares it, and the last one constructed
        /// overwrites it.
        /// </summary>
        public static Guid ideProduto = Guid.Empty;
        public Produto selProduto = new Produto();
        /// <summary>
        /// Replaced in the constructor by the saved settings. The ribbon toggles change it and save
        /// it back.
        /// </summary>
        public ProdutoSearchGradeConfig configTela = new ProdutoSearchGradeConfig();

        /// <summary>
        /// Maximum quantity for entry mode. Zero keeps the totalizer labels and ribbon group
        /// hidden.
        /// </summary>
        private decimal qtdeTotalProdutoGrade;
        /// <summary>
        /// Entry mode: grade cells become editable, and Return or a double click on the matrix does
        /// not select or close.
        /// </summary>
        private bool isEntradaProdutoGrade;
        /// <summary>
        /// Member of each cell object that the matrix columns bind to: qtdeEntrada in entry mode,
        /// otherwise EstoqueAtual with stock permission or Codigo without it.
        /// </summary>
        private string propertyCompletFieldName = string.Empty;
        /// <summary>
        /// Set by hideGradesZeradas so the next scroll change syncs the totals grid even when the
        /// mouse is not over the matrix.
        /// </summary>
        private bool resetScrollGrid = false;
        private double horizontalOffset = 0;

        /// <summary>
        /// The single row shown by gridControlTotalGrade. It holds one key per grade column plus
        /// colunaTotal and cabecalhoEixoY, and it is edited in place after cell changes.
        /// </summary>
        IDictionary<string, dynamic> dictTotalGrade;

        /// <summary>
        /// Holds no cleanup code.
        /// </summary>
        public void Dispose() {
        }

        /// <summary>
        /// isEntrada turns on quantity entry, qtdeMaximaProdutoGrade sets the entry limit shown in
        /// the totalizers, and cadastroGradeIsVisible controls the register-grade button and the F7
        /// key.
        /// </summary>
        public ProdutosUI_SearchGrade(Produto obj, bool isEntrada = false, decimal qtdeMaximaProdutoGrade = 0, bool cadastroGradeIsVisible = true) {
        #region Construtor

            #region InitializeComponent

            // The theme is set before the XAML controls are created.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            #endregion InitializeComponent

            #region Variáveis

            selProduto = obj;
            ideProduto = obj.Ide;
            gridControlLista.ShowLoadingPanel = false; //Necessário para validação de grade no detalhe no SearchUI
            isEntradaProdutoGrade = isEntrada;
            qtdeTotalProdutoGrade = qtdeMaximaProdutoGrade;

            // Must be loaded before setModoGrade, which reads ModoExibicaoGrade, ExibirListaZerada
            // and ExibirGradeZerada.
            configTela = ProdutoSearchGradeConfigBLL.get();

            #endregion Variáveis

            // setModoGrade has to come first, because setRibbonVisibility can call getTotalGeral,
            // which reads the dictTotalGrade that setModoGrade fills.
            setModoGrade();
            setRibbonVisibility(cadastroGradeIsVisible);
            #region EventosTela

            // Uses PreviewKeyDown so Escape is seen by the window before the grids handle it.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            // Builds a format condition that marks rows of other branches. For branch code 3 it
            // becomes "[cabecalhoEixoYFilial] != 3", and the next line builds the same test on the
            // list's Filial column.
            fmcFilialCondition.Expression = string.Format("[{0}] != {1}", "cabecalhoEixoYFilial", Login.get.Filial.Codigo);
            fmcFilialListaCondition.Expression = string.Format("[{0}] != {1}", "Filial", Login.get.Filial.Codigo);
            #endregion EventosTela
        }

        #endregion Construtor
        /// <summary>
        /// Reloads everything from the business layer. It runs at construction and again when the
        /// branch or zero-list toggles change.
        /// </summary>
        private void setModoGrade() {
            // Zero-stock variants are loaded when in entry mode, in matrix mode, or when the list
            // is set to show zeros. Only list mode with that setting off omits them.
            var exibirProdutosZerados = (isEntradaProdutoGrade || configTela.ModoExibicaoGrade || configTela.ExibirListaZerada); 

            var listProdutoGrade = ProdutoGradeBLL.list(selProduto.Ide, "", 0, 0, produtoSearchGradeParameter?.ExibirTodasAsFiliais ?? false, exibirProdutosZerados);
            // Sizes and colours are sorted by Nome, so the matrix columns and rows follow name
            // order.
            var listTamanho = ProdutoGradeBLL.listTamanhoByProdutoIde(selProduto.Ide).OrderBy(i => i.Nome).ToList();
            var listCor = ProdutoGradeBLL.listCorByProdutoIde(selProduto.Ide).OrderBy(i => i.Nome).ToList();

            produtoSearchGradeParameter = new ProdutoSearchGradeParameter(listTamanho, listCor, listProdutoGrade, isEntradaProdutoGrade, (produtoSearchGradeParameter?.ExibirTodasAsFiliais ?? false));

            createGridGradeAndGridTotal();

            // In matrix mode gridModeVisibility already reapplies zero hiding when not in entry
            // mode. The extra call runs only when ExibirGradeZerada is on.
            if (configTela.ModoExibicaoGrade) {
                gridModeVisibility();
                if (configTela.ExibirGradeZerada)
                    hideGradesZeradas();
            } else {
                listModeVisibility();
            }
        }

        #region Eventos Tela

        /// <summary>
        /// Once the window is rendered, the first row of the list is focused.
        /// </summary>
        private void DXRibbonWindow_ContentRendered(object sender, EventArgs e) {
            gridControlLista.selectFirstItem();
        }

        /// <summary>
        /// Escape returns false and hides the window rather than closing it.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape) {
                DialogResult = false;
                Hide();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keyboard shortcuts. Outside entry mode only one of the two zero-toggle buttons is
        /// visible at a time (see setVisibilidadeBotoes), so F5 acts on the toggle that belongs to
        /// the current view.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.F2))
                selectRowOrCell();
            else if (e.Key.Equals(Key.F4))
                gridModeVisibility();
            else if (e.Key.Equals(Key.F3))
                listModeVisibility();
            else if (e.Key.Equals(Key.F5) && biExibirGradeZerada.IsVisible)
                exibirGradeZerada();
            else if (e.Key.Equals(Key.F5) && biExibirListaZerada.IsVisible)
                toggleExibirListaZerada();
            else if (e.Key.Equals(Key.F6))
                callDetalhesProduto();
            else if (e.Key.Equals(Key.F7) && biCadastrarGrade.IsVisible)
                callCadastrarGrade();
        }

        /// <summary>
        /// Return in the list selects the focused row and closes. Any validation error is shown in
        /// the status bar, and the window stays open.
        /// </summary>
        private void tableView1_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Return)) {
                    selectedRowDataGrid();
                    returnDialogTrueIfGoumert();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// In entry mode Return does not select anything, so the dialog stays open for editing.
        /// </summary>
        private void tableViewGrade_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Return) && !isEntradaProdutoGrade)
                    selectRowOrCell();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Each validated edit is converted to decimal and applied to the entry list and the
        /// totals.
        /// </summary>
        private void tableViewGrade_ValidateCell(object sender, GridCellValidationEventArgs e) {
            setCellAndCalculateGrid(((object)((ValidationEventArgs)e).Value).toDecimal(".", ","));
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            try {
                selectedRowDataGrid();
                returnDialogTrueIfGoumert();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Double clicks on the matrix are ignored in entry mode, so an editing click cannot close
        /// the window.
        /// </summary>
        private void tableViewGrade_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            try {
                if (!isEntradaProdutoGrade) {
                    selectedCellGrid();
                    returnDialogTrueIfGoumert();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Keeps the totals grid scrolled horizontally in step with the matrix. It acts only when
        /// the mouse is over the scrolled viewer or a reset was requested, and the totals grid is
        /// visible. The previous offset is passed in before the stored value is updated.
        /// </summary>
        private void gridControlGrade_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e) {
            if ((((System.Windows.Controls.ScrollViewer)e.OriginalSource).IsMouseOver || resetScrollGrid) &&
                gridControlTotalGrade.Visibility.Equals(Visibility.Visible) && !((System.Windows.Controls.ContentControl)e.OriginalSource).HasContent) {
                gridControlTotalGrade.scrollToHorizontalOffset((ScrollViewer)e.OriginalSource, horizontalOffset);
                horizontalOffset = ((ScrollViewer)e.OriginalSource).HorizontalOffset;
                resetScrollGrid = false;
            }
        }

        #endregion Eventos Tela

        #region Botões

        private void biCadastrarGrade_ItemClick(object sender, ItemClickEventArgs e) {
            callCadastrarGrade();
        }
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/selecao-de-grade/c0bf4617-7382-4cbc-8206-8a8fa2353c2c");
        }

        private void biDetalhe_ItemClick(object sender, ItemClickEventArgs e) {
            callDetalhesProduto();
        }

        private void biSelecionar_ItemClick(object sender, ItemClickEventArgs e) {
            selectRowOrCell();
        }

        private void biModoGrade_ItemClick(object sender, ItemClickEventArgs e) {
            gridModeVisibility();
        }

        private void biModoLista_ItemClick(object sender, ItemClickEventArgs e) {
            listModeVisibility();
        }

        private void biExibirGradeZerada_ItemClick(object sender, ItemClickEventArgs e) {
            exibirGradeZerada();
        }

        private void biExibirListaZerada_ItemClick(object sender, ItemClickEventArgs e) {
            toggleExibirListaZerada();
        }

        /// <summary>
        /// Flips the zero-matrix setting, saves it, and reapplies column and row hiding without
        /// reloading data.
        /// </summary>
        private void exibirGradeZerada() {
            configTela.ExibirGradeZerada = !configTela.ExibirGradeZerada;
            ProdutoSearchGradeConfigBLL.saveExibirGradeZerada(configTela);
            hideGradesZeradas();
        }

        private void biVerEstoqueFiliais_ItemClick(object sender, ItemClickEventArgs e) {
            // The flag is changed on the current parameter, and setModoGrade reads it before
            // building the new parameter, so the new value survives the reload.
            produtoSearchGradeParameter.ExibirTodasAsFiliais = !produtoSearchGradeParameter.ExibirTodasAsFiliais;
            setModoGrade();
        }

        /// <summary>
        /// Unlike the matrix toggle, this one reloads from the business layer, because zero rows
        /// are filtered in the query through exibirProdutosZerados.
        /// </summary>
        private void toggleExibirListaZerada() {
            configTela.ExibirListaZerada = !configTela.ExibirListaZerada;
            ProdutoSearchGradeConfigBLL.saveExibirListaZerada(configTela);
            setModoGrade();
        }

        #endregion Botões

        #region Métodos de Loads

        /// <summary>
        /// Picks the axes from a branch setting. When sizes run horizontally, the columns come from
        /// Tamanhos and the rows from colours; otherwise the axes are swapped. Totals must be
        /// computed before fillGridAndSetVisibility, which may read them to hide zero columns.
        /// </summary>
        public void createGridGradeAndGridTotal() {
            if (Login.get.Filial.isTamanhoEixoHorizontal()) {
                constructColumnsGrade(produtoSearchGradeParameter.Tamanhos);
                ProdutoGradeBLL.fillGridWithCorEixoY(produtoSearchGradeParameter);

            } else {
                constructColumnsGrade(produtoSearchGradeParameter.Cores);
                ProdutoGradeBLL.fillGridWithTamanhoEixoY(produtoSearchGradeParameter);
            }
            calculaTotalColunas();
            fillGridAndSetVisibility();
        }

        /// <summary>
        /// Adds one matrix column and one totals column per horizontal item, each bound to
        /// "&lt;column name&gt;.&lt;propertyCompletFieldName&gt;" in the matrix and to "&lt;column
        /// name&gt;" in the totals row.
        /// </summary>
        private void constructColumnsGrade<T>(List<T> listEixoHorizontal) {
            if (isEntradaProdutoGrade) {
                propertyCompletFieldName = "qtdeEntrada";
            } else {
                propertyCompletFieldName = PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista) ? "EstoqueAtual" : "Codigo";
            }

            for (int index = 0; index < listEixoHorizontal.Count(); index++) {
                var columnName = ProdutoGradeBLL.getColumnFieldName(index);
                var nomeColunaHeader = produtoSearchGradeParameter.getNameTamanhoOrCorByIndex(index);

                // Columns whose name already exists are skipped, so a repeated call adds nothing.
                // That is why callCadastrarGrade clears the columns with resetGrid first.
                if (!gridControlGrade.Columns.Any(j => j.FieldName.StartsWith(columnName))) {
                    gridControlGrade.Columns.Add(addColumnAndSetStyle(nomeColunaHeader, columnName + "." + propertyCompletFieldName, false, false, columnName, true));
                    gridControlTotalGrade.Columns.Add(addColumnAndSetStyle(nomeColunaHeader, columnName, isColumnTotal: true, columnName: columnName));
                }
            }
            // The optional empty-header column and the fixed total column are added once, after
            // all item columns, so they always sit at the right end.
            if (!gridControlGrade.Columns.Any(j => j.FieldName.StartsWith("colunaTotal"))) {
                constructEmptyColumn(listEixoHorizontal);
                gridControlGrade.Columns.Add(addColumnAndSetStyle("Total", isHeader: true));
                gridControlTotalGrade.Columns.Add(addColumnAndSetStyle(String.Empty, isHeader: true, isColumnTotal: true));
            }
        }

        /// <summary>
        /// Adds one extra column, at index equal to the item count, when any size or colour has
        /// code zero.
        /// </summary>
        private void constructEmptyColumn<T>(List<T> listEixoHorizontal) {
            if (ProdutoGradeBLL.existsAnyTamanhoOrCorWithCodigoZeroInList(produtoSearchGradeParameter)) {
                var columnName = ProdutoGradeBLL.getColumnFieldName(listEixoHorizontal.Count);
                gridControlGrade.Columns.Add(addColumnAndSetStyle(String.Empty, columnName + "." + propertyCompletFieldName, columnName: columnName));
                gridControlTotalGrade.Columns.Add(addColumnAndSetStyle(String.Empty, columnName, isColumnTotal: true, columnName: columnName));
            }
        }

        /// <summary>
        /// Sums each matrix column over all rows. The column's position among the matching columns
        /// gives its key: the i-th one uses getColumnFieldName(i). This relies on the columns
        /// keeping the order in which they were added.
        /// </summary>
        private void calculaTotalColunas() {
            IDictionary<string, dynamic> dict = new ExpandoObject();
            var indiceColuna = 0;
            foreach (GridColumn item in gridControlGrade.Columns.Where(i => i.FieldName.Contains("grade"))) {
                var columnName = ProdutoGradeBLL.getColumnFieldName(indiceColuna);
                if (produtoSearchGradeParameter.IsEntradaProdutoGrade) {
                    dict.Add(columnName, ((List<dynamic>)produtoSearchGradeParameter.ListExpandoObjProdutosGrade).Select(i => (decimal)((IDictionary<string, dynamic>)i)[columnName].qtdeEntrada).Sum());
                } else {
                    dict.Add(columnName, ((List<dynamic>)produtoSearchGradeParameter.ListExpandoObjProdutosGrade).Select(i => (decimal)((IDictionary<string, dynamic>)i)[columnName].EstoqueAtual).Sum());
                }
                indiceColuna++;
            }
            // colunaTotal is added before the cabecalhoEixoY label, so the sum covers only the
            // column totals. For column sums 3 and 5 it stores 8.
            dict.Add("colunaTotal", dict.Sum(i => ((object)i.Value).toDecimal(",", ".")));
            dict.Add("cabecalhoEixoY", "Total");
            dictTotalGrade = dict;
            // The same dictionary object is bound as the only row, so later in-place changes to
            // dictTotalGrade feed this grid.
            gridControlTotalGrade.ItemsSource = new List<dynamic> {dictTotalGrade};
        }

        /// <summary>
        /// With stock permission and outside entry mode, hideGradesZeradas binds the matrix rows,
        /// possibly filtered. Otherwise the full row list is bound, and in list mode the totals
        /// grid and total column are hidden and zeros are forced visible.
        /// </summary>
        private void fillGridAndSetVisibility() {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista) && !isEntradaProdutoGrade)
                hideGradesZeradas();
            else {
                if (!isEntradaProdutoGrade && !configTela.ModoExibicaoGrade) {     
                    gridControlTotalGrade.Visibility = Visibility.Hidden;
                    gridControlGrade.Columns.FirstOrDefault(i => i.Name.Equals("colunaTotal")).Visible = false;
                    biExibirGradeZerada.IsVisible = false;
                    configTela.ExibirGradeZerada = true;
                }

                gridControlGrade.ItemsSource = (List<dynamic>)produtoSearchGradeParameter.ListExpandoObjProdutosGrade;
                gridControlGrade.RefreshData();
                // Focuses row 0 at the column after the first header column.
                gridControlGrade.selectFirstVisibleOrAnyCellGrid(gridControlGrade.Columns[1], 0);

            }

            // The list grid is rebound in every case, so list mode always has current data.
            gridControlLista.ItemsSource = produtoSearchGradeParameter.ListProdutoGrade;
            gridControlLista.RefreshData();
        }

        /// <summary>
        /// With isHeader, the column becomes the fixed, read-only, unfocusable colunaTotal on the
        /// right. Otherwise it is editable only in entry mode and only in the matrix. Values are
        /// limited to 0 through maximoAceitarDecimal, and the tooltip optionally shows the cell's
        /// getCodigo.
        /// </summary>
        private GridColumn addColumnAndSetStyle(String nomeHeader, string fieldName = "", bool isHeader = false, bool isColumnTotal = false, string columnName = "", bool addToolTip = false) {
            var column = new GridColumn() {
                Header = nomeHeader,
                MinWidth = 100,
                EditSettings = new SpinEditSettings() {
                    Mask = selProduto.getMaskQtde,
                    MaskType = MaskType.Numeric,
                    MaskUseAsDisplayFormat = true,
                    HorizontalContentAlignment = DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right
                },
                HorizontalHeaderContentAlignment = HorizontalAlignment.Right,
            };

            if (isHeader) {
                column.FieldName = column.Name = "colunaTotal";
                column.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                column.Fixed = FixedStyle.Right;
                column.AllowFocus = false;
            }
            else {
                column.FieldName = fieldName;
                column.Name = columnName;
                column.AllowEditing = (isEntradaProdutoGrade && !isColumnTotal) ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                if (addToolTip)
                    column.CellToolTipBinding = new System.Windows.Data.Binding() { Path = new PropertyPath("RowData.Row." + columnName + ".getCodigo") };
                column.ColumnFilterMode = ColumnFilterMode.Value;
                ((SpinEditSettings)column.EditSettings).MaxValue = CommonVr.maximoAceitarDecimal();
                ((SpinEditSettings)column.EditSettings).MinValue = 0;
            }

            return column;
        }

        /// <summary>
        /// The stock column follows the stock permission. The zero-matrix button is hidden in entry
        /// mode, and otherwise needs stock visibility and a hidden zero-list button.
        /// </summary>
        private void setRibbonVisibility(bool cadastroGradeIsVisible) {
            colEstoque.Visible = PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista);
            if (isEntradaProdutoGrade)
                biExibirGradeZerada.IsVisible = false;
            else
                biExibirGradeZerada.IsVisible = colEstoque.Visible && !biExibirListaZerada.IsVisible;

            // With a limit, "total" and "remaining" both start at the limit, and "informed" starts
            // from the current grand total.
            if (isEntradaProdutoGrade && qtdeTotalProdutoGrade.isNotZero()) {
                lbQtdeTotal.Content = lbQtdeFaltante.Content = qtdeTotalProdutoGrade.ToString(selProduto.getMaskQtde);
                lbQtdeInformada.Content = getTotalGeral().ToString(selProduto.getMaskQtde);
            }

            biCadastrarGrade.IsVisible = cadastroGradeIsVisible;
            rbTotalizadores.IsVisible = isEntradaProdutoGrade && qtdeTotalProdutoGrade.isNotZero();
        }

        #endregion Métodos de Loads

        #region Métodos

        /// <summary>
        /// Index 2 skips the two row-header columns, cabecalhoEixoY and cabecalhoEixoYFilial, which
        /// resetGrid always puts first. Each totals column and its matching matrix column share
        /// visibility: shown when that column's total is nonzero or zeros are allowed. For totals 0
        /// and 4 with zeros off, only the second column stays visible.
        /// </summary>
        private void hideGradesZeradas() {
            int indexColumns = 2;
            resetScrollGrid = true;
            foreach (var item in gridControlTotalGrade.Columns.Where(i => i.Name.Contains("grade"))) {
                item.Visible = gridControlGrade.Columns[indexColumns++]
                   .Visible = gridControlTotalGrade.getValueFromRow<decimal>(tableViewTotalGrade, item.Name).isNotZero() || configTela.ExibirGradeZerada;
            }

            // With zeros hidden, rows whose colunaTotal is zero are also dropped. The filtered
            // sequence is a new binding, not a change to the stored list.
            gridControlGrade.ItemsSource = configTela.ExibirGradeZerada ? (IEnumerable<dynamic>)(List<dynamic>)produtoSearchGradeParameter.ListExpandoObjProdutosGrade : ((List<dynamic>)produtoSearchGradeParameter.ListExpandoObjProdutosGrade).Where(i => ((object)((IDictionary<String, dynamic>)i)["colunaTotal"]).toDecimal(",", ".").isNotZero());
            gridControlGrade.RefreshData();
            // Focus moves to the first visible, focusable column that is not at visible index 0.
            gridControlGrade.selectFirstVisibleOrAnyCellGrid(gridControlGrade.Columns.FirstOrDefault(i => i.Visible && ((GridColumn)i).VisibleIndex.isNotZero() && i.AllowFocus));

        }

        /// <summary>
        /// Remaining is the limit minus the grand total, never below zero. With limit 10 and total
        /// 7 it shows 3; with total 12 it shows 0.
        /// </summary>
        private void calcularTotalizadores() {
            lbQtdeInformada.Content = getTotalGeral().ToString(selProduto.getMaskQtde);
            lbQtdeFaltante.Content = (((qtdeTotalProdutoGrade) - getTotalGeral()).isGreaterThanEqualToZero() ? (qtdeTotalProdutoGrade) - getTotalGeral() : 0).ToString(selProduto.getMaskQtde);
        }

        private ProdutoGrade getSelectedCellProdutoGrade() {
            var colunaSelected = (GridColumn)gridControlGrade.CurrentColumn;
            var linhaSelected = (IDictionary<String, dynamic>)gridControlGrade.GetFocusedRow();

            return getCellProdutoGradeByColumnAndRow(colunaSelected, linhaSelected);
        }

        /// <summary>
        /// The field name is derived from the column index with an offset of 2. An empty cell
        /// yields a new ProdutoGrade with an empty Ide, which later checks reject or skip.
        /// </summary>
        private ProdutoGrade getCellProdutoGradeByColumnAndRow(GridColumn colunaSelected, IDictionary<String, dynamic> linhaSelected) {
            isValid(linhaSelected, colunaSelected);

            var columnName = ProdutoGradeBLL.getColumnFieldName(gridControlGrade.Columns.IndexOf(colunaSelected), true, 2); // Informa que a coluna começa depois do cabecalhoEixoY e cabecalhoEixoYFilial inseridos na grade.

            return linhaSelected[columnName] ?? new ProdutoGrade();
        }

        /// <summary>
        /// Rejects the row-header column at visible index 0 and the last column, which is the total
        /// column.
        /// </summary>
        private void isValid(IDictionary<string, dynamic> linhaSelected, GridColumn colunaSelected) {
            tableViewGrade.validQtdeCellSelecionadas();
            if (colunaSelected.VisibleIndex.isZero() || gridControlGrade.Columns.Last().VisibleIndex.Equals(colunaSelected.VisibleIndex))
                throw new ExceptionFP("Selecione um registro.");
        }

        /// <summary>
        /// The current view decides how the selection is read. Any exception keeps the window open
        /// and writes the message to the status bar.
        /// </summary>
        private void selectRowOrCell() {
            try {
                if (configTela.ModoExibicaoGrade)
                    ConfirmeModoGrid();
                else
                    selectedRowDataGrid();
                returnDialogTrueIfGoumert();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// In entry mode the pending cell edit is committed first, so the value just typed is
        /// counted before the total is checked against the limit. When exactly one variant has a
        /// quantity, it also becomes the selected grade.
        /// </summary>
        private void ConfirmeModoGrid() {
            if (isEntradaProdutoGrade) {
                tableViewGrade.CommitEditing();
                ProdutoGradeBLL.validQtdeListProdutoToEntrada(produtoSearchGradeParameter, getTotalGeral(), qtdeTotalProdutoGrade);
                if (produtoSearchGradeParameter.ListProdutoGradeToEntrada.Count.Equals(1))
                    selProduto.SelectedGrade = produtoSearchGradeParameter.ListProdutoGradeToEntrada.FirstOrDefault();
            }
            else {
                selectedCellGrid();
            }
        }

        /// <summary>
        /// Reloads the variant by the Ide of the selected list row, then copies Filial from the row
        /// before checking it against the current branch.
        /// </summary>
        private void selectedRowDataGrid() {
            tableView1.Grid.validRegistroSelecionado();
            var produtoGrade = ProdutoGradeBLL.get(gridControlLista.getIdeFromSelectedItemAndValidateRow("Ide"));
            produtoGrade.Filial = gridControlLista.getIntValueFromSelectedItem("Filial");
            gradeSelecionadaValida(produtoGrade);
            selProduto.SelectedGrade = produtoGrade;
        }

        /// <summary>
        /// Filial 0 passes the check. A positive Filial must equal the logged-in branch code.
        /// </summary>
        private void gradeSelecionadaValida(ProdutoGrade produtoGrade) {
            if (produtoGrade.Ide.isEmpty())
                throw new ExceptionFP("Grade não cadastrada");
            if (produtoGrade.Filial.isGreaterThanZero() && produtoGrade.Filial.isNotEquals(Login.get.Filial.Codigo))
                throw new ExceptionFP("A grade selecionada não pertence a filial atual");
        }

        /// <summary>
        /// A plain matrix selection clears any entry list, then stores a freshly loaded copy of the
        /// chosen variant.
        /// </summary>
        private void selectedCellGrid() {
            var produtoGrade  = getSelectedCellProdutoGrade();
            gradeSelecionadaValida(produtoGrade);
            produtoSearchGradeParameter.ListProdutoGradeToEntrada = new List<ProdutoGrade>();
            selProduto.SelectedGrade = ProdutoGradeBLL.get(produtoGrade.Ide);
        }

        /// <summary>
        /// DialogResult is set to true only when Login.get.Gourmet is null. The window is closed in
        /// either case.
        /// </summary>
        private void returnDialogTrueIfGoumert() {
            if (Login.get.Gourmet == null)
                DialogResult = true;
            Close();
        }

        /// <summary>
        /// Switches to matrix view and saves the mode. The totals grid needs stock permission.
        /// Outside entry mode, zero hiding is reapplied; in entry mode with a limit, the totalizers
        /// are shown.
        /// </summary>
        private void gridModeVisibility() {
            lyGridsControlGrade.Visibility = Visibility.Visible;
            gridControlLista.Visibility = Visibility.Hidden;
            setVisibilidadeBotoes(true);
            configTela.ModoExibicaoGrade = true;
            ProdutoSearchGradeConfigBLL.saveModoExibicao(configTela);
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista))
                gridControlTotalGrade.Visibility = Visibility.Visible;
            else
                gridControlTotalGrade.Visibility = Visibility.Hidden;

            if (!isEntradaProdutoGrade) {
                biExibirGradeZerada.IsEnabled = true;
                hideGradesZeradas();
            }
            else if (qtdeTotalProdutoGrade.isNotZero())
                rbTotalizadores.IsVisible = true;
        }

        /// <summary>
        /// Switches to list view and saves the mode. The stock column gets the product's quantity
        /// mask again on each switch.
        /// </summary>
        private void listModeVisibility() {
            gridControlLista.Visibility = Visibility.Visible;
            lyGridsControlGrade.Visibility = gridControlTotalGrade.Visibility = Visibility.Hidden;
            rbTotalizadores.IsVisible = false;
            setVisibilidadeBotoes(false);
            colEstoque.EditSettings = new TextEditSettings() {
                Mask = selProduto.getMaskQtde,
                MaskType = MaskType.Numeric,
                MaskUseAsDisplayFormat = true,
                HorizontalContentAlignment = DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right,
            };
            configTela.ModoExibicaoGrade = false;
            ProdutoSearchGradeConfigBLL.saveModoExibicao(configTela);
            gridControlLista.selectFirstItem();
        }

        private void callDetalhesProduto() {
            try {
                // In matrix view the focused cell is used; in list view the selected row's Ide is
                // matched against the loaded list. A missing match gives null, which is reported
                // like an empty Ide.
                var produtoGrade = configTela.ModoExibicaoGrade ? getSelectedCellProdutoGrade() : produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(i => i.Ide.Equals(gridControlLista.getIdeFromSelectedItemAndValidateRow("Ide")));
                if (produtoGrade == null || produtoGrade.Ide.isEmpty())
                    throw new ExceptionFP("Grade não cadastrada");
                var produtosUISearchGradeDetalhes = new ProdutoSearchUIDetalhes(selProduto, true, produtoGrade);
                produtosUISearchGradeDetalhes.Show();
            } catch (Exception ex) {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Only acts in entry mode on cells backed by a stored variant. The business layer updates
        /// the entry list with the quantity, then the row, column and grand totals and the labels
        /// are refreshed. On an error the row edit is cancelled, so the rejected value is not kept.
        /// </summary>
        private void setCellAndCalculateGrid(decimal qtdeProdutoGrade) {
            try {
                if (isEntradaProdutoGrade) {
                    var colunaSelected = (GridColumn)gridControlGrade.CurrentColumn;
                    var linhaSelected = (IDictionary<String, dynamic>)gridControlGrade.GetFocusedRow();

                    var produtoGrade = getCellProdutoGradeByColumnAndRow(colunaSelected, linhaSelected);
                    if (produtoGrade.Ide.isNotEmpty()) {
                        ProdutoGradeBLL.addOrRemoveProdutoGradeInListProdutoToEntrada(produtoSearchGradeParameter, produtoGrade, qtdeProdutoGrade);
                        calcularTotalLinhasAndColunas(linhaSelected, (colunaSelected).VisibleIndex);
                        calcularTotalizadores();
                        tableView1.CommitEditing();
                    }
                }
            } catch (Exception ex) {
                tableViewGrade.CancelRowEdit();
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Updates the edited row's colunaTotal, that column's key in dictTotalGrade, and the grand
        /// total, all in place, so both grids show the new sums.
        /// </summary>
        private void calcularTotalLinhasAndColunas(IDictionary<string, dynamic> linha, int indexColuna) {
            var columnName = ProdutoGradeBLL.getColumnFieldName(indexColuna, true, 2);
            const string columnTotalGradeName = "colunaTotal";
            linha[columnTotalGradeName] = ProdutoGradeBLL.calculaTotalLinha(linha);
            dictTotalGrade[columnName] = ProdutoGradeBLL.calculaTotalColuna(produtoSearchGradeParameter, indexColuna, true, 2);
            dictTotalGrade[columnTotalGradeName] = ProdutoGradeBLL.calculaTotalGeral(produtoSearchGradeParameter);
        }

        /// <summary>
        /// Requires write permission on Produto and is blocked in Bridge mode. After the modal
        /// editor closes with edits, saved variants are merged in, deleted ones removed, and the
        /// lists re-sorted. resetGrid must run before the rebuild, because the column builder skips
        /// names that already exist.
        /// </summary>
        private void callCadastrarGrade() {
            try {
                PermissionValidatorBLL.valPermissao(Tela.Produto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                if (Login.get.ModoBridge) throw new ExceptionFP("Operação bloqueada no modo Bridge.");
                using (var produtosUIGrade = new ProdutosUI_Grade(selProduto, true) { Owner = this }) {
                    produtosUIGrade.ShowDialog();

                    if (produtosUIGrade.listProdutoGradeEdited.Count.isNotZero()) {
                        selProduto.SelectedGrade = new ProdutoGrade();
                        foreach (ProdutoGrade produtoGrade in produtosUIGrade.listProdutoGradeEdited) {
                            if (produtoGrade.Status.isNotApagado())
                                ProdutoGradeBLL.addProdutoGradeAndCorTamanho(produtoSearchGradeParameter, produtoGrade);
                            else
                                ProdutoGradeBLL.removeProdutoGradeInList(produtoSearchGradeParameter, produtoGrade);
                        }

                        produtoSearchGradeParameter.orderByNomeListTamanhoAndCor();
                        resetGrid();
                        createGridGradeAndGridTotal();
                    }
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Clears the expando rows and keeps only the fixed header columns: two in the matrix and
        /// one in the totals grid. It forces zero display on in memory, without saving it, so the
        /// rebuilt matrix shows every new column.
        /// </summary>
        void resetGrid(){
            produtoSearchGradeParameter.ListExpandoObjProdutosGrade = new List<object>();

            gridControlLista.ItemsSource = produtoSearchGradeParameter.ListProdutoGrade;
            gridControlLista.RefreshData();

            var columnHeaderLinha = gridControlGrade.Columns.FirstOrDefault(i => i.Name.Equals("cabecalhoEixoY"));
            var columnHeaderLinhaFilial = gridControlGrade.Columns.FirstOrDefault(i => i.Name.Equals("cabecalhoEixoYFilial"));
            var columnHeaderTotalGrade = gridControlTotalGrade.Columns.FirstOrDefault(i => i.Name.Equals("cabecalhoEixoYTotalGrade"));
            gridControlGrade.Columns.Clear();
            gridControlTotalGrade.Columns.Clear();
            gridControlGrade.Columns.Add(columnHeaderLinha);
            gridControlGrade.Columns.Add(columnHeaderLinhaFilial);
            gridControlTotalGrade.Columns.Add(columnHeaderTotalGrade);
            configTela.ExibirGradeZerada = true;
        }

        /// <summary>
        /// Valid only after calculaTotalColunas has filled dictTotalGrade.
        /// </summary>
        private decimal getTotalGeral() => ((object)dictTotalGrade["colunaTotal"]).toDecimal(",", ".");

        /// <summary>
        /// In entry mode both zero toggles are hidden. Otherwise only the toggle that belongs to
        /// the active view is shown.
        /// </summary>
        private void setVisibilidadeBotoes(bool modoGrade) {
            if (isEntradaProdutoGrade){
                biExibirListaZerada.IsVisible = biExibirGradeZerada.IsVisible = false;
            }
            else {
                biExibirListaZerada.IsVisible = !modoGrade;
                biExibirGradeZerada.IsVisible = modoGrade;
            }
        }

        #endregion Métodos
    }
}

/*
 * Builds and formats the columns of a DevExpress product search grid. configureGrid creates
 * columns either from a saved field configuration, adding hidden Ide and Codigo columns when they
 * are absent and skipping cost price-table fields the user may not see, or from a fixed default
 * set. configDefaultGrid then sets up the price table chooser, sorting and sizing for that default
 * layout. customColumnDisplayText renders per-row text for computed columns chosen by column
 * FieldName or Tag, and customOrderBy turns the grid's sort request into an ORDER BY fragment.
 * createGridColumnPersonalizado attaches cell templates for promotion, image and stock-threshold
 * columns and is called from both configuration paths.
 */
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View;
using Entity.Models.View.EstoqueAtualViewModels;
using Entity.Models.View.ProdutoViewModel;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Util.Extensions;

namespace BLL.GridConfig
{
    public class GridProdutoConfigBLL
    {
        /// <summary>
        /// Appends columns to grid.Columns without clearing existing ones. estoqueComposicao is
        /// reset to false on the configured path and set true only when a field named
        /// getStrEstoqueComposicao is present; the default path leaves it unchanged.
        /// </summary>
        public static void configureGrid(Produto_Search_Config configTela, ref bool estoqueComposicao, GridControl grid, BuscaProdutosConfig buscaProdutosConfig = null)
        {
            var idesCusto = new List<Guid>();
            // When valPermissaoNegativaBoolean returns false for NaoPermiteVerPrecoDeCustoProduto,
            // idesCusto is filled with cost price-table ids. Fields whose Property_Name converts
            // to one of those Guids are then filtered out below, so no column is created for them.
            if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, TipoPermissionEnumerator.Permitir)) idesCusto = TabelaPrecoBLL.listIdesCusto();
            if (configTela.Fields.Any())
            {
                estoqueComposicao = false;
                // The presence check compares Nome with the full name, while the new column uses
                // the short name. customColumnDisplayText reads each row's product id from the Ide
                // cell text, so price columns need this column even when it is hidden.
                if (!configTela.Fields.Any(i => i.Nome.Equals(Util.Tool.GetFullName<Guid>(j => new Produto().Ide))))
                {
                    var colIde = new GridColumn
                    {
                        FieldName = Util.Tool.GETNAME<Guid>(j => new Produto().Ide),
                        Tag = Util.Tool.GETNAME<Guid>(j => new Produto().Ide),
                        Width = 50,
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Left,
                        AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                        Visible = false
                    };
                    grid.Columns.Add(colIde);
                }
                // Adds a hidden Codigo column when the configuration has no field for it.
                if (!configTela.Fields.Any(i => i.Nome.Equals(Util.Tool.GetFullName<string>(j => new Produto().Codigo))))
                {
                    var colCodigo = new GridColumn
                    {
                        FieldName = Util.Tool.GETNAME<string>(j => new Produto().Codigo),
                        Tag = Util.Tool.GETNAME<string>(j => new Produto().Codigo),
                        Width = 50,
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Left,
                        AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                        Visible = false
                    };
                    grid.Columns.Add(colCodigo);
                }
                // Each remaining field becomes one column, in configuration order.
                foreach (var i in configTela.Fields.Where(i => !idesCusto.Contains(i.Property_Name.toGuid())))
                {
                    var col = new GridColumn
                    {
                        Header = i.getHeader_Text(),
                        FieldName = i.newGetField_Name(),
                        Tag = i.Nome,
                        Width = double.Parse(i.Tamanho.ToString()),
                        HorizontalHeaderContentAlignment = i.Alinhamento.Equals(0) ? HorizontalAlignment.Left : HorizontalAlignment.Right,
                        AllowSorting = i.getAllowSort(),
                        Visible = i.columnVisible()
                    };
                    // Runs before the column is added. It may replace FieldName, as it does for
                    // Imagem, and the photo check below depends on that new name.
                    createGridColumnPersonalizado(col, buscaProdutosConfig);

                    grid.Columns.Add(col);

                    // Set after the column is in the grid and after any EditSettings replacement,
                    // so alignment and DisplayFormat apply to whichever settings are active.
                    col.ActualEditSettings.HorizontalContentAlignment = i.Alinhamento.Equals(0) ? EditSettingsHorizontalAlignment.Left : EditSettingsHorizontalAlignment.Right;
                    col.ActualEditSettings.DisplayFormat = i.getDisplayFormat();

                    // Unlike the earlier checks, this compares Nome with the short name.
                    if (i.Nome.Equals(Util.Tool.GETNAME<string>(j => new Produto().getStrEstoqueComposicao))) estoqueComposicao = true;
                }

                // An image column forces rows to be at least 100 tall. Otherwise the local value
                // is cleared so the view default applies again, undoing a 100 left by an earlier
                // call on the same view.
                if (grid.Columns.Any(i => i.FieldName.StartsWith("FotoPrincipal"))) { if (grid.View is TableView tbvFotosPrivate) tbvFotosPrivate.RowMinHeight = 100; }
                else { if (grid.View is TableView tbvFotosPrivate) tbvFotosPrivate.ClearValue(TableView.RowMinHeightProperty); };
            }
            else
            {
                // With no configured fields, a fixed layout is used: hidden Ide, Código, Nome,
                // Estoque and Preço. The Padrao__ tags route display text to the
                // ProdutoPesquisaPadraoViewModel branches of customColumnDisplayText.
                var colIde = new GridColumn
                {
                    Header = "Ide",
                    FieldName = "Ide",
                    Tag = "Ide",
                    Width = double.Parse("120"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                    Visible = false
                };
                grid.Columns.Add(colIde);

                var colCodigo = new GridColumn
                {
                    Header = "Código",
                    FieldName = "CodigoPadrao",
                    Tag = "CodigoPadrao",
                    Width = double.Parse("120"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False
                };
                grid.Columns.Add(colCodigo);

                var colNome = new GridColumn
                {
                    Header = "Nome",
                    FieldName = "Nome",
                    Tag = "Nome",
                    Width = double.Parse("320"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False
                };
                grid.Columns.Add(colNome);

                var colEstoque = new GridColumn
                {
                    Header = "Estoque",
                    FieldName = "EstoqueAtual",
                    Tag = "Padrao__EstoqueAtual",
                    Width = double.Parse("120"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                    HorizontalHeaderContentAlignment = HorizontalAlignment.Right,
                    Visible = PermissionValidatorBLL.valPermissaoBool(Tela.Visualizar_Estoque_Produtos_Na_Lista, TipoPermissionEnumerator.Permitir)
                };
                grid.Columns.Add(colEstoque);
                colEstoque.ActualEditSettings.HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right;

                var colPreco = new GridColumn
                {
                    Header = "Preço",
                    FieldName = "Preco",
                    Tag = "Padrao__Preco",
                    Width = double.Parse("120"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False,
                    HorizontalHeaderContentAlignment = HorizontalAlignment.Right
                };
                grid.Columns.Add(colPreco);
                colPreco.ActualEditSettings.HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right;
            }
        }

        /// <summary>
        /// Maps each sort property through ProdutoBLL.getCustomOrderByName and joins the results
        /// with ", ". Example: sorting by A ascending and then B descending gives "mapA ASC, mapB
        /// DESC". An empty SortOrder returns an empty string.
        /// </summary>
        public static string customOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                var orderBy = string.Empty;
                foreach (var item in e.SortOrder)
                {
                    var sortItemNew = ProdutoBLL.getCustomOrderByName(item.PropertyName);
                    // The separator is empty only for the first item, because orderBy is still
                    // empty at that point.
                    var divImetacao = string.IsNullOrEmpty(orderBy) ? string.Empty : ", ";
                    orderBy += item.Direction == ListSortDirection.Ascending ? divImetacao + sortItemNew + " ASC" : divImetacao + sortItemNew + " DESC";
                }
                return orderBy;
            }
            else return string.Empty;
        }

        /// <summary>
        /// Branches are tested in order and the first match sets DisplayText. Columns that match
        /// none keep the grid's own text. Branches that use lo look up the product by id; the
        /// others read the row object directly.
        /// </summary>
        public static void customColumnDisplayText(CustomColumnDisplayTextEventArgs evento, GridControl gridControl, HashSet<Produto> lo)
        {
            if (evento.Column.FieldName.ToString().StartsWith("Precos__"))
            {
                // The price-table id is cut from Tag at an offset found in FieldName, one past the
                // start of the first "__". Tag and FieldName must therefore share the same prefix
                // length.
                var ide = evento.Column.Tag.ToString().Substring((evento.Column.FieldName.ToString().IndexOf("__") + 1));
                // The product id comes from the Ide cell's display text. LastOrDefault picks the
                // last matching entry in lo. A missing product or price falls back to new objects,
                // so the cell shows a formatted default value instead of a null.
                var ideProduto = gridControl.GetCellDisplayText(evento.RowHandle, Util.Tool.GETNAME<Guid>(j => new Produto().Ide)).toGuid();
                var produto = lo.LastOrDefault(i => i.Ide.Equals(ideProduto)) ?? new Produto();
                evento.DisplayText = (produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ide.toGuid())) ?? new ProdutoPreco()).Preco.ToString(produto.getMaskValor);
            }
            else if (evento.Column.FieldName.StartsWith($"{LayoutImpressaoField.PrecosCustoBaseFieldName.TrimEnd('.')}__"))
            {
                var ide = evento.Column.Tag.ToString().Substring((evento.Column.FieldName.ToString().IndexOf("__") + 1));
                var ideProduto = gridControl.GetCellDisplayText(evento.RowHandle, Util.Tool.GETNAME<Guid>(j => new Produto().Ide)).toGuid();
                // Same lookup as the price branch above, but shows CustoBase, formatted with the
                // product's getMaskValor.
                var produto = lo.Where(i => i.Ide.Equals(ideProduto)).LastOrDefault() ?? new Produto();
                evento.DisplayText = (produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ide.toGuid())) ?? new ProdutoPreco()).CustoBase.ToString(produto.getMaskValor);
            }
            else if (evento.Column.Tag.ToString().StartsWith("Padrao__EstoqueAtual"))
            {
                var produto = gridControl.GetRow(evento.RowHandle) as ProdutoPesquisaPadraoViewModel;
                // Rows in the default layout are ProdutoPesquisaPadraoViewModel. With QtdeDecimal
                // 3 the format is "n3", so 1234.5 shows with three decimals in the current
                // culture. Any other row type gives an empty string.
                evento.DisplayText = produto?.EstoqueAtual.ToString($"n{produto.QtdeDecimal}") ?? string.Empty;
            }
            else if (evento.Column.Tag.ToString().StartsWith("Padrao__Preco"))
            {
                var produto = gridControl.GetRow(evento.RowHandle) as ProdutoPesquisaPadraoViewModel;
                // Same as the stock branch, using PrecoDecimal for the number of decimals.
                evento.DisplayText = produto?.Preco.ToString($"n{produto.PrecoDecimal}") ?? string.Empty;
            }
            else if (evento.Column.FieldName.ToString().EndsWith(nameof(Produto.getStrEstoqueComposicao)))
            {
                var produto = gridControl.GetRow(evento.RowHandle) as Produto;
                // Shows Produto's precomputed string. A row that is not a Produto yields null.
                evento.DisplayText = produto?.getStrEstoqueComposicao;
            }
            else if (evento.Column.FieldName.ToString().EndsWith(nameof(Produto.getStrEstoqueTotal)))
            {
                var produto = gridControl.GetRow(evento.RowHandle) as Produto;
                evento.DisplayText = produto?.getStrEstoqueTotal;
            }
            else if (evento.Column.FieldName.ToString().EndsWith(nameof(Produto.getStrEstoque)))
            {
                var produto = gridControl.GetRow(evento.RowHandle) as Produto;
                evento.DisplayText = produto?.getStrEstoque;
            }
            else if (evento.Column.Tag.ToString().StartsWith("Estoque."))
            {
                // Tag "Estoque.<n>" names a branch (filial). Everything after the first dot is
                // converted to int, so "Estoque.2" gives 2.
                var filial = evento.Column.Tag.ToString().Substring((evento.Column.Tag.ToString().IndexOf(Char.Parse(".")) + 1)).toInt();
                var _estoqueFilial = evento.Row as Produto;
                // Here the row comes from evento.Row rather than GetRow. A non-Produto row shows
                // an empty cell.
                if (_estoqueFilial == null) { evento.DisplayText = string.Empty; return; }
                // A branch with no stock entry falls back to a new view model, and its Qtde is
                // formatted with the product's Qtde_Decimal.
                var estoque = _estoqueFilial.ListEstoqueProdutoSearch.FirstOrDefault(i => i.Filial.Equals(filial)) ?? new EstoqueProdutoSearchViewModel();
                evento.DisplayText = estoque.Qtde.toStringFormat(_estoqueFilial.Qtde_Decimal);
            }
            else if (evento.Column.FieldName.StartsWith($"{LayoutImpressaoField.PrecosEncarteFieldName.TrimEnd('.')}__"))
            {
                var ide = evento.Column.Tag.ToString().Substring((evento.Column.FieldName.ToString().IndexOf("__") + 1));
                var ideProduto = gridControl.GetCellDisplayText(evento.RowHandle, Util.Tool.GETNAME<Guid>(j => new Produto().Ide)).toGuid();
                var produto = lo.Where(i => i.Ide.Equals(ideProduto)).LastOrDefault() ?? new Produto();
                // Encarte columns show the value from getPreco on the matching ProdutoPreco.
                evento.DisplayText = (produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ide.toGuid())) ?? new ProdutoPreco()).getPreco().ToString(produto.getMaskValor);
            }
        }

        /// <summary>
        /// gridPadrao is true exactly when configTela.Fields is empty, matching configureGrid's
        /// default-column path. It is also copied into superBuscaProdutoParameter.GridDefault.
        /// tabelasPreco is not a ref parameter, so reassigning it does not change the caller's
        /// variable.
        /// </summary>
        public static void configDefaultGrid(GridControl gridControl, TableView tableView, LayoutItem lyiTabela, ComboBoxEdit cbxTabela, Produto_Search_Config configTela, SuperBuscaProdutoParameter superBuscaProdutoParameter, ref bool gridPadrao, List<TabelaPreco> tabelasPreco, Guid tabelaPrecoIdeSelectedDefault, BuscaProdutosConfig buscaProdutosConfig = null)
        {
            // The price table chooser stays hidden unless the default layout is used.
            lyiTabela.Visibility = Visibility.Hidden;
            gridPadrao = configTela.Fields.isEmpty();
            superBuscaProdutoParameter.GridDefault = gridPadrao;

            if (gridPadrao)
            {
                tabelasPreco = TabelaPrecoBLL.listAll(PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, TipoPermissionEnumerator.Permitir), false, true, true);
                cbxTabela.ItemsSource = tabelasPreco;
                cbxTabela.RefreshData();
                // A preselection is made only for a non-empty Guid. An id not in the list selects
                // a new, empty TabelaPreco.
                if (tabelaPrecoIdeSelectedDefault.isNotEmpty()) cbxTabela.SelectedItem = tabelasPreco.FirstOrDefault(i => i.Ide.Equals(tabelaPrecoIdeSelectedDefault)) ?? new TabelaPreco();
                lyiTabela.Visibility = Visibility.Visible;
                // The chooser is shown but enabled only when the negative permission check for
                // NaoPermiteTrocarTabela allows it.
                lyiTabela.IsEnabled = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteTrocarTabela, TipoPermissionEnumerator.Permitir);
                gridControl.DefaultSorting = "Nome";
                gridControl.RestoreStateKeyFieldName = "Ide";

                // In the default layout the stock-threshold template goes on the EstoqueAtual
                // column, which configureGrid's default path creates.
                if (buscaProdutosConfig != null && (buscaProdutosConfig.EstoqueMinimoAbaixo || buscaProdutosConfig.EstoqueIdealAbaixo))
                {
                    var gridColumn = gridControl.Columns.FirstOrDefault(i => i.FieldName.Equals("EstoqueAtual"));
                    createGridColumnPersonalizado(gridColumn, buscaProdutosConfig);
                }
            }

            // Best fit and auto width are turned on only for the default layout. Configured
            // layouts keep their saved widths.
            tableView.AllowBestFit = tableView.AutoWidth = gridPadrao;
        }

        /// <summary>
        /// Matches on FieldName, so at most one branch applies to a column. Columns matching none
        /// are left unchanged.
        /// </summary>
        private static void createGridColumnPersonalizado(GridColumn col, BuscaProdutosConfig buscaProdutosConfig)
        {
            string themeGridColumn = string.Empty;
            if (col.FieldName.Equals("hasPromocao"))
            {
                // The cell background turns yellow when the bound value is true.
                themeGridColumn = @"<DataTemplate>
                                    <Border VerticalAlignment=""Stretch"" HorizontalAlignment=""Stretch"">
                                        <Border.Style>
                                            <Style TargetType=""Border"">
                                                <Style.Triggers>
                                                    <DataTrigger Binding=""{Binding Value}"" Value=""true"">
                                                        <Setter Property=""Background"" Value=""#f9d61c""/>
                                                    </DataTrigger>
                                                </Style.Triggers>
                                            </Style>
                                        </Border.Style>
                                    </Border>
                                </DataTemplate>";
                CommonBLL.setThemeGridColumn(col, themeGridColumn);
            }
            else if (col.FieldName.Equals("Imagem"))
            {
                // Rebinding to FotoPrincipal.Imagem is what configureGrid's
                // StartsWith("FotoPrincipal") check detects to raise the row height.
                col.FieldName = "FotoPrincipal.Imagem";
                col.AllowSorting = DevExpress.Utils.DefaultBoolean.True;
                col.EditSettings = new DevExpress.Xpf.Editors.Settings.ImageEditSettings()
                {
                    Stretch = System.Windows.Media.Stretch.Uniform,
                    ShowMenu = false
                };
            }
            else if (buscaProdutosConfig != null && (col.FieldName.Equals("getStrEstoque") || col.FieldName.Equals("EstoqueAtual")) && (buscaProdutosConfig.EstoqueMinimoAbaixo || buscaProdutosConfig.EstoqueIdealAbaixo))
            {
                // The ideal trigger is added before the minimum trigger. When both are true, WPF
                // applies the later trigger, so the below-minimum red wins over orange.
                var dataTriggers = "";
                if (buscaProdutosConfig.EstoqueIdealAbaixo)
                {
                    dataTriggers += @"
                                <DataTrigger Binding=""{Binding RowData.Row." + "estaAbaixoDoIdeal" + @"}"" Value=""True"">
                                    <Setter Property=""Background"" Value=""#FFA500""/>
                                </DataTrigger>";
                }
                if (buscaProdutosConfig.EstoqueMinimoAbaixo)
                {
                    dataTriggers += @"
                                <DataTrigger Binding=""{Binding RowData.Row." + "estaAbaixoDoMinimo" + @"}"" Value=""True"">
                                    <Setter Property=""Background"" Value=""#FF4D4D""/>
                                </DataTrigger>";
                }
                // Transparent is the base background. The cell text binds Value with format N2 and
                // pt-BR culture, right aligned with a 5-pixel right margin.
                themeGridColumn = @"
                                <DataTemplate>
                                    <Border VerticalAlignment=""Stretch"" HorizontalAlignment=""Stretch"">
                                        <Border.Style>
                                            <Style TargetType=""Border"">
                                                <Setter Property=""Background"" Value=""Transparent""/>

                                                <Style.Triggers>
                                                    " + dataTriggers + @"
                                                </Style.Triggers>
                                            </Style>
                                        </Border.Style>

                                        <TextBlock Text=""{Binding Value, StringFormat=N2, ConverterCulture=pt-BR}""";
                themeGridColumn += @"
                                                   HorizontalAlignment=""Right""
                                                   VerticalAlignment=""Center""
                                                   Margin=""0,0,5,0""/>
                                    </Border>
                                </DataTemplate>";
                CommonBLL.setThemeGridColumn(col, themeGridColumn);
            }
        }
    }
}

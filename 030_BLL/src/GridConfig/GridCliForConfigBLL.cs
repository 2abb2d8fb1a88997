/*
 * Turns a saved Cli_For search layout into DevExpress grid columns and appends them to the given
 * grid. When the layout lists fields, each field becomes one column whose header, binding, width,
 * alignment, sorting and display format come from that field, and a hidden Ide column is added
 * first unless a field already has that name. With no fields, a fixed default set of six columns
 * is added instead. Nothing is removed from the grid first, so existing columns stay in place.
 */
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Util;
using System.Linq;

namespace BLL.GridConfig
{
    public class GridCliForConfigBLL
    {
        public static void configureGrid(Cli_For_Search_Config configTela, GridControl grid)
        {
            if (configTela.Fields.Any())
            {
                // The hidden Ide column is added only when no configured field is named after
                // Cli_For.Ide, so Ide is always bound but never appears twice.
                if (!configTela.Fields.Any(i => i.Nome.Equals(Tool.GETNAME(() => new Cli_For().Ide))))
                {
                    grid.Columns.Add(new GridColumn
                    {
                        FieldName = Tool.GETNAME(() => new Cli_For().Ide),
                        Width = 50,
                        HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Left,
                        Tag = Tool.GETNAME(() => new Cli_For().Ide),
                        AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                        Visible = false,
                    });
                }
                foreach (var i in configTela.Fields)
                {
                    // Tamanho is converted through its string form, so a Tamanho of 120 gives a
                    // width of 120. Alinhamento 0 means left and any other value, such as 1, means
                    // right. The same rule sets the header here and the cell contents below.
                    var column = new GridColumn
                    {
                        Header = i.getHeader_Text(),
                        FieldName = i.newGetField_Name(null),
                        Tag = i.Nome,
                        Width = int.Parse(i.Tamanho.ToString()),
                        HorizontalHeaderContentAlignment = i.Alinhamento.Equals(0) ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right,
                        AllowSorting = i.getAllowSort(),
                    };
                    // Cell alignment and display format are set on ActualEditSettings only after
                    // Add, once the column belongs to this grid.
                    grid.Columns.Add(column);
                    column.ActualEditSettings.HorizontalContentAlignment = i.Alinhamento.Equals(0) ? DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left : DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right;
                    column.ActualEditSettings.DisplayFormat = i.getDisplayFormat();
                }
            }
            else //Configuração Padrão.
            {
                // In the default layout Ide is bound but hidden and is the only sortable column.
                // Código, Nome and Fantasia get fixed widths of 60, 300 and 200. The two phone
                // columns have no fixed width and use smart best fit.
                grid.Columns.Add(new GridColumn
                {
                    Header = "Ide",
                    FieldName = Tool.GETNAME(() => new Cli_For().Ide),
                    Tag = "Ide",
                    Visible = false,
                    AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                });
                var columnCodigo = new GridColumn
                {
                    Header = "Código",
                    FieldName = Tool.GETNAME(() => new Cli_For().Codigo),
                    Tag = "Codigo",
                    Width = double.Parse("60"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False,
                };
                grid.Columns.Add(columnCodigo);
                // Only Código gets an explicit left alignment for its cells; the other default
                // columns keep the grid's own alignment.
                columnCodigo.ActualEditSettings.HorizontalContentAlignment = DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left;

                grid.Columns.Add(new GridColumn
                {
                    Header = "Nome",
                    FieldName = Tool.GETNAME(() => new Cli_For().Nome),
                    Tag = "Nome",
                    Width = double.Parse("300"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False,
                });
                grid.Columns.Add(new GridColumn
                {
                    Header = "Fantasia",
                    FieldName = Tool.GETNAME(() => new Cli_For().Fantasia),
                    Tag = "Fantasia",
                    Width = double.Parse("200"),
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False,
                });
                grid.Columns.Add(new GridColumn
                {
                    Header = "Fone1",
                    FieldName = Tool.GETNAME(() => new Cli_For().Fone1),
                    Tag = "Fone1",
                    BestFitMode = DevExpress.Xpf.Core.BestFitMode.Smart,
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False,
                });
                grid.Columns.Add(new GridColumn
                {
                    Header = "Fone2",
                    FieldName = Tool.GETNAME(() => new Cli_For().Fone2),
                    Tag = "Fone2",
                    BestFitMode = DevExpress.Xpf.Core.BestFitMode.Smart,
                    AllowSorting = DevExpress.Utils.DefaultBoolean.False,
                });
            }
        }
    }
}

/*
 * Rebuilds a DevExpress grid's columns for Movimento rows from a MovimentoConfig field layout. A
 * hidden Ide column is added when the layout lacks it, then one column is added per field in
 * layout order. Before each column joins the grid, createGridColumnPersonalizado picks a XAML cell
 * template by field name and passes it to CommonBLL.setThemeGridColumn. Alignment and display
 * format are applied afterwards through the column's editor settings.
 */
using System.Linq;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using System;
using Util;
using System.Windows.Data;
using Util.Extensions;

namespace BLL.GridConfig
{
    public class GridSaidasConfigBLL
    {
        public static void configureGrid(MovimentoConfig configFields, GridControl gridControl)
        {
            // Returning here, before Clear, means an empty or null layout leaves the existing
            // columns in place.
            if (configFields.Fields == null || !configFields.Fields.Any())
                return;

            GridColumn col;
            gridControl.Columns.Clear();
            // The hidden Ide column is created only when no configured field is already named Ide,
            // so there is never a second Ide column from this step.
            if (!configFields.Fields.Any(i => i.Nome.Equals(Tool.GETNAME<Guid>(j => Tool.Create<Movimento>().Ide))))
            {
                col = new GridColumn
                {
                    FieldName = Tool.GETNAME<Guid>(j => Tool.Create<Movimento>().Ide) ?? "",
                    Tag = Tool.GETNAME<Guid>(j => Tool.Create<Movimento>().Ide) ?? "",
                    Width = 50.0,
                    HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Left,
                    AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                    Visible = false
                };
                gridControl.Columns.Add(col);
            }

            foreach (LayoutImpressaoField item in configFields.Fields)
            {
                GridColumn gridcolumn = new DevExpress.Xpf.Grid.GridColumn();

                gridcolumn.Header = item.getHeaderTextMovimento();
                // The header and binding path come from the Movimento-specific helpers, while
                // sorting uses getAllowSortSaidasView.
                gridcolumn.FieldName = item.getFieldNameSaidasView();
                gridcolumn.Tag = item.Nome;
                gridcolumn.Width = new GridColumnWidth(Convert.ToDouble(item.Tamanho));
                gridcolumn.HorizontalHeaderContentAlignment = item.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA.toInt()) ?
                     System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;
                gridcolumn.AllowSorting = item.getAllowSortSaidasView();

                // The template is chosen from FieldName, so this call must come after FieldName is
                // assigned above.
                createGridColumnPersonalizado(gridcolumn);
                gridControl.Columns.Add(gridcolumn);
                // An Alinhamento equal to the ESQUERDA code gives Left, and any other value gives
                // Right, matching the header rule.
                gridcolumn.ActualEditSettings.HorizontalContentAlignment = item.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA.toInt()) ?
                   DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left :
                   DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right;
                gridcolumn.ActualEditSettings.DisplayFormat = item.getDisplayFormat();
            }
        }

        /// <summary>
        /// Builds a XAML DataTemplate string for one column based on its FieldName and hands it to
        /// CommonBLL.setThemeGridColumn.
        /// </summary>
        private static void createGridColumnPersonalizado(GridColumn col)
        {
            // Fields matching none of the three cases keep this empty string, which is still
            // passed on.
            string xaml = string.Empty;

            // The getImageSituacaoSource column shows its bound image centred at 16x16. The
            // Movimento_OS.OS_Situacao.Cor column fills the whole cell with its bound value as the
            // background. Data_Saida is rendered as dd/MM/yyyy HH:mm:ss text, and a DataTrigger
            // blanks that text when the value equals 1900-01-01.
            if (col.FieldName.Equals(Tool.GETNAME<string>(i => Tool.Create<Movimento>().getImageSituacaoSource)))
                xaml = "<DataTemplate>" +
                        "<Border " +
                            "Background=\"Transparent\" " +
                            "HorizontalAlignment=\"Center\">" +
                        "<Image " +
                            "Source=\"{Binding Value}\" " +
                            "Name=\"PART_Editor\" " +
                            "HorizontalAlignment=\"Center\" " +
                            "Margin=\"0\" " +
                            "VerticalAlignment=\"Center\" " +
                            "Stretch=\"Fill\" " +
                            "Width=\"16\" " +
                            "Height=\"16\"/> " +
                        "</Border>" +
                    "</DataTemplate> ";
            else if (col.FieldName.Equals("Movimento_OS.OS_Situacao." + Tool.GETNAME<string>(i => Tool.Create<OS_Situacao>().Cor)))
                xaml = "<DataTemplate>" +
                                "<Border VerticalAlignment=\"Stretch\" HorizontalAlignment=\"Stretch\">" +
                                "<Border.Style>" +
                                    "<Style TargetType=\"Border\">" +
                                        "<Setter Property=\"Background\" Value=\"{Binding Value}\"/>" +
                                    "</Style>" +
                                "</Border.Style>" +
                                "</Border>" +
                                "</DataTemplate>";
            else if (col.FieldName.Equals("Data_Saida"))
                xaml = "<DataTemplate>" +
                        "<TextBlock " +
                            "VerticalAlignment=\"Center\" " +
                            "Margin=\"5,0,0,0\">" +
                                "<TextBlock.Style>" +
                                    "<Style TargetType=\"TextBlock\">" +
                                        "<Setter Property=\"Text\" Value=\"{Binding Value, StringFormat='{}{0:dd/MM/yyyy HH:mm:ss}'}\"/>" +
                                        "<Style.Triggers>" +
                                            "<DataTrigger Binding=\"{Binding Value}\" Value=\"1900-01-01\">" +
                                                "<Setter Property=\"Text\" Value=\"\" />" +
                                            "</DataTrigger>" +
                                        "</Style.Triggers>" +
                                    "</Style>" +
                                "</TextBlock.Style>" +
                            "</TextBlock>" +
                        "</DataTemplate>";

            // Runs for every column, including those whose template stayed empty.
            CommonBLL.setThemeGridColumn(col, xaml);
        }
    }
}

/*
 * Rebuilds a DevExpress grid's columns from a MovimentoConfig field layout for Financeiro_Conta
 * rows, using PAGAR headers. A hidden Ide column comes first when the layout lacks one. Then one
 * column is added per configured field, in layout order, taking its header, binding path, width,
 * alignment, sorting and display format from that field.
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
    public class GridContaPagarConfigBLL
    {
        public static void configureGrid(MovimentoConfig configFields, GridControl gridControl)
        {
            // A null or empty layout returns before Clear, so the grid keeps whatever columns it
            // already had.
            if (configFields.Fields == null || !configFields.Fields.Any())
                return;

            GridColumn col;
            gridControl.Columns.Clear();
            // The hidden Ide column is added only when no configured field already uses that name,
            // which keeps the key bound without duplicating a column.
            if (!configFields.Fields.Any(i => i.Nome.Equals(Tool.GETNAME<Guid>(j => Tool.Create<Financeiro_Conta>().Ide))))
            {
                col = new GridColumn
                {
                    FieldName = Tool.GETNAME<Guid>(j => Tool.Create<Financeiro_Conta>().Ide) ?? "",
                    Tag = Tool.GETNAME<Guid>(j => Tool.Create<Financeiro_Conta>().Ide) ?? "",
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

                gridcolumn.Header = item.getHeaderTextFinanceiro(Financeiro_Conta.PAGAR_RECEBER.PAGAR);
                gridcolumn.FieldName = item.getFieldNameFinanceiroView();
                gridcolumn.Tag = item.Nome;
                // Tamanho becomes a fixed width. An Alinhamento equal to the ESQUERDA code gives
                // Left, and any other value gives Right.
                gridcolumn.Width = new GridColumnWidth(Convert.ToDouble(item.Tamanho));
                gridcolumn.HorizontalHeaderContentAlignment = item.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA.toInt()) ?
                     System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;
                gridcolumn.AllowSorting = item.getAllowSortSaidasView();

                // The Plano_Conta.getBrush column paints each cell's background from the row's
                // Plano_Conta.getBrush through a binding on the lightweight cell editor.
                if(gridcolumn.FieldName.Equals(Tool.GETNAME<Object>(i=> Tool.Create<Financeiro_Conta>().Plano_Conta.getBrush)))
                {
                    System.Windows.Style style = new System.Windows.Style();
                    style.TargetType = typeof(LightweightCellEditor);
                    style.Setters.Add(new System.Windows.Setter(LightweightCellEditor.BackgroundProperty, new Binding("RowData.Row.Plano_Conta.getBrush")));
                    gridcolumn.CellStyle = style;
                }

                gridControl.Columns.Add(gridcolumn);
                // Editor alignment and display format are set only after the column is in the
                // grid's collection, using the same ESQUERDA-or-Right rule as the header.
                gridcolumn.ActualEditSettings.HorizontalContentAlignment = item.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA.toInt()) ?
                   DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left :
                   DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right;
                gridcolumn.ActualEditSettings.DisplayFormat = item.getDisplayFormat();
            }
        }
    }
}

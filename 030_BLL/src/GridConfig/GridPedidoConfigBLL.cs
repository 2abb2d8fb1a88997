using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.GridConfig
{
    /// <summary>
    /// Builds the columns of the purchase order grid from the saved screen layout: each order
    /// column (Pedido.) and price column (Precos.) takes the n-th slot of MovimentoPedidoWrapper
    /// (Pedido_n, Preco_n). The calculated price tables among the price columns are handed back, in
    /// their slot order, for the prices to be worked out.
    /// </summary>
    public class GridPedidoConfigBLL
    {
        public static void configureGrid(Pedido_Config configTela, GridControl grid, List<TabelaPreco> tabelasCalculadas)
        {
            var fields = configTela.Fields.Where(i => i.Status.isNotApagado()).OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();
            var nomesPedido = fields.Where(i => i.Nome.StartsWith("Pedido.")).Select(i => i.Nome).ToList();
            var nomesPreco = fields.Where(i => i.Nome.StartsWith(LayoutImpressaoField.PrecosFieldName)).Select(i => i.Nome).ToList();

            grid.Columns.Clear();
            tabelasCalculadas.Clear();

            foreach (var i in fields)
            {
                var column = new GridColumn
                {
                    Header = i.getHeader_Text(),
                    FieldName = i.newGetField_Name(i.Nome.StartsWith("Pedido.") ? nomesPedido : nomesPreco),
                    Tag = i.Nome,
                    Width = i.Tamanho,
                    HorizontalHeaderContentAlignment = i.Alinhamento.Equals(0) ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right,
                    AllowSorting = i.getAllowSort(),
                };
                grid.Columns.Add(column);
                column.ActualEditSettings.HorizontalContentAlignment = i.Alinhamento.Equals(0) ? DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left : DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right;
                column.ActualEditSettings.DisplayFormat = i.getDisplayFormat();
            }

            foreach (var nome in nomesPreco)
            {
                var tabela = TabelaPrecoBLL.get(nome.Substring(nome.IndexOf('.') + 1).toGuid());
                if (tabela.isTabelaCalculada())
                    tabelasCalculadas.Add(tabela);
            }
        }
    }
}

/*
 * Registers the grid-layout strategies and moves their field layouts to and from a tab-separated
 * text file. Export writes one block per chosen enum value: a header line "*Nome<TAB>EnumValue*",
 * then one ten-column line per field. import reads the blocks back, matches each header to a
 * strategy and enum value, and hands a block's fields to that strategy only when its value was
 * chosen. Price tables that a block refers to but that cannot be found are collected in shared
 * static state, which ErrosIdeTabelas formats after import.
 */
using BLL.Configs;
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Util.Extensions;

namespace BLL.GridConfig
{
    public class GridConfigStrategyBLL
    {
        public Enum TipoGridConfig { get; set; }
        /// <summary>
        /// Because this property is expression-bodied, every access builds new strategy instances,
        /// so setting TipoGridConfig on one lookup result never affects another.
        /// </summary>
        public static List<IGridConfigStrategyBLL> listGridConfigs => new List<IGridConfigStrategyBLL>()
        {
            new Produto_Search_ConfigBLL(),
            new MovimentoConfigBLL(),
            new Cli_For_Search_ConfigBLL(),
            new Pedido_ConfigBLL(),
        };
        private static List<String> listErrosIdeTabelas = new List<string>();

        public static void Export(string filename, List<Enum> allChecked)
        {
            var builder = new StringBuilder();
            // getExportString ends with a line break and AppendLine adds another, so an empty line
            // separates the blocks.
            foreach (var i in allChecked)
                builder.AppendLine(typeByEnum(i).getExportString());
            System.IO.File.WriteAllText(filename, builder.ToString());
        }
        public string getExportString()
        {
            var builder = new StringBuilder();
            builder.AppendLine($"*{typeByEnum(TipoGridConfig).Nome}\t{TipoGridConfig}*");
            foreach (var i in typeByEnum(TipoGridConfig).getGridConfigFields())
                builder.AppendLine($"{i.Linha}\t{i.Posicao}\t{i.Nome}\t{i.Grupo}\t{i.Tamanho}\t{i.Texto}\t{i.Alinhamento}\t{i.FontFamily}\t{i.FontSize}\t{i.FontStyle}");
            return builder.ToString();
        }
        public static IGridConfigStrategyBLL typeByEnum(Enum e)
        {
            // The first registered strategy whose enumType accepts the value's runtime type is
            // used. A null value falls back to a Pedido_ConfigBLL with no type.
            var gridConfig = e != null
                ? (from i in listGridConfigs where i.enumType().IsAssignableFrom(e.GetType()) select i).FirstOrDefault()
                : new Pedido_ConfigBLL() { TipoGridConfig = e };
            gridConfig.TipoGridConfig = e;
            return gridConfig;
        }
        public static string ErrosIdeTabelas
        {
            get
            {
                var builder = new StringBuilder();
                foreach (var i in listErrosIdeTabelas)
                    builder.AppendLine($"{i} não encontrada.");

                return builder.ToString();
            }
        }
        public static void import(string caminho, List<Enum> allChecked)
        {
            if (!System.IO.File.Exists(caminho))
                throw new Util.Exceptions.ExceptionFP("Arquivo não existe.");

            var errosIdeTabelas = new HashSet<string>();
            // Errors left by a previous import are discarded here.
            listErrosIdeTabelas.Clear();
            var fields = new List<LayoutImpressaoField>();
            IGridConfigStrategyBLL gridConfig = null;
            foreach (var i in System.IO.File.ReadAllLines(caminho).Where(i => i.isNotEmpty()))
            {
                var splitedLine = i.Replace("*", "").Split('\t');
                // A header such as "*Nome\tEnumName*" gives exactly two parts once the stars are
                // stripped and the line is split on tabs. Any other line is a field row of the
                // current block.
                if (i.StartsWith("*") && splitedLine.Length.Equals(2))
                {
                    // Fields are gathered only while gridConfig is non-null and are reset at every
                    // header. A non-empty list therefore means gridConfig still holds the previous
                    // block, which is imported only if its value was checked. The price-table
                    // errors of a skipped block are dropped.
                    if (fields.Any() && !gridConfig.Equals(null) && allChecked.Contains(gridConfig.TipoGridConfig))
                    {
                        gridConfig.Import(fields);
                        listErrosIdeTabelas.AddRange(errosIdeTabelas);
                    }
                    gridConfig = (from t in listGridConfigs where t.Nome.Equals(splitedLine[0]) select t).FirstOrDefault();
                    if (gridConfig != null && gridConfig.enumType() != null)
                    {
                        object convertedEnum = null;
                        // If the strategy's enum type does not define this name, Enum.Parse throws
                        // ArgumentException, which is swallowed, and TipoGridConfig becomes null.
                        try { convertedEnum = Enum.Parse(gridConfig.enumType(), splitedLine[1]); } catch (ArgumentException) { }
                        gridConfig.TipoGridConfig = convertedEnum != null && convertedEnum.GetType().IsEnum ? (Enum)convertedEnum : null;//Ta desse jeito pra caso seja removido alguma tela.
                    }
                    fields = new List<LayoutImpressaoField>();
                    errosIdeTabelas.Clear();
                }
                else if (gridConfig != null)
                {
                    var itemSplit = i.Split('\t');
                    // A name of "Precos." followed by a Guid refers to a price table. If
                    // TabelaPrecoBLL returns no Ide for it, an error naming the strategy, the enum
                    // value and the Guid is recorded. The set keeps each error once per block.
                    if (itemSplit[2].StartsWith("Precos."))
                    {
                        var idePreco = Guid.Parse(itemSplit[2].Substring(itemSplit[2].IndexOf('.') + 1));
                        if (TabelaPrecoBLL.get(idePreco).Ide.isEmpty())
                            errosIdeTabelas.Add($"{gridConfig.Nome}: {gridConfig.TipoGridConfig} Precos.{{{idePreco}}}");
                    }
                    // Columns 0 to 6 are required. Lines with only seven columns get FontFamily 0,
                    // FontSize 8 and a Bold FontStyle.
                    fields.Add(new LayoutImpressaoField()
                    {
                        Linha = itemSplit[0].toInt(),
                        Posicao = itemSplit[1].toInt(),
                        Nome = itemSplit[2],
                        Grupo = itemSplit[3].toInt(),
                        Tamanho = itemSplit[4].toInt(),
                        Texto = itemSplit[5],
                        Alinhamento = itemSplit[6].toInt(),
                        FontFamily = itemSplit.Length > 7 ? itemSplit[7].toInt() : 0,
                        FontSize = itemSplit.Length > 8 ? itemSplit[8].toInt() : 8,
                        FontStyle = itemSplit.Length > 9 ? itemSplit[9].toInt() : System.Drawing.FontStyle.Bold.toInt(),
                    });
                }
            }
            // The last block has no following header to trigger its import, so it is imported here
            // under the same conditions.
            if (fields.Any() && !gridConfig.Equals(null) && allChecked.Contains(gridConfig.TipoGridConfig))
            {
                gridConfig.Import(fields);
                listErrosIdeTabelas.AddRange(errosIdeTabelas);
            }
        }
    }
}

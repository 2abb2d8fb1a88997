/*
 * Top-products sales filter built on RelVendaParameter. Besides the inherited branch and date
 * range, it keeps a second Periodo range, a price table, TopNumero and the chosen weekdays, all
 * stored as given. OrdemTopProduto lists the ranking orders, and getOrdemComboboxOnlyQtdeAndValor
 * turns them into combobox items.
 */
using Entity.Parameters.Reports.Comercial;
using System.Collections.Generic;
using System.ComponentModel;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter
{
    public class VendaTopProdutosRelatorioParameter : RelVendaParameter
    {
        public DateRangeVr Periodo { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        public int TopNumero { get; set; }

        public List<int> DiasSemana { get; set; }


        public OrdemTopProduto OrdemRelatorioTopProduto { get; set; }

        public VendaTopProdutosRelatorioParameter(Filial filial, DateRangeVr dateRange, DateRangeVr periodo, int topNumero, TabelaPreco tabelaPreco, List<int> diasSemana) : base(filial, dateRange)
        {
            Periodo = periodo;
            TopNumero = topNumero;
            TabelaPreco = tabelaPreco;
            DiasSemana = diasSemana;
            // The ordering starts at Qtde whatever the caller passes; to change it, set
            // OrdemRelatorioTopProduto after construction.
            OrdemRelatorioTopProduto = OrdemTopProduto.Qtde;
        }


        /// <summary>
        /// Returns four items in enum order: Qtde, Valor, Lucro and Custo. Text comes from each
        /// Description and Value is the int as text, so Lucro gives "3".
        /// </summary>
        public static List<ItemCombobox> getOrdemComboboxOnlyQtdeAndValor() => new List<ItemCombobox>()
        {
            new ItemCombobox()
            {
                Text = OrdemTopProduto.Qtde.toStringDescription(),
                Value = OrdemTopProduto.Qtde.toInt().ToString()
            },
            new ItemCombobox()
            {
                Text = OrdemTopProduto.Valor.toStringDescription(),
                Value = OrdemTopProduto.Valor.toInt().ToString()
            },
            new ItemCombobox()
            {
                Text = OrdemTopProduto.Lucro.toStringDescription(),
                Value = OrdemTopProduto.Lucro.toInt().ToString()
            },
            new ItemCombobox()
            {
                Text = OrdemTopProduto.Custo.toStringDescription(),
                Value = OrdemTopProduto.Custo.toInt().ToString()
            }
        };
        public enum OrdemTopProduto
        {
            [Description("Ranking Qtde")]
            Qtde = 1,
            [Description("Ranking Valor")]
            Valor = 2,
            [Description("Ranking Lucro")]
            Lucro = 3,
            [Description("Ranking Custo")]
            Custo = 4,
        }
    }
}

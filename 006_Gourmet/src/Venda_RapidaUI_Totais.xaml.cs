/*
 * Shows a read-only list of labelled amounts, built either from a whole sale (Movimento) or from
 * one of its items (Movimento_Produto), and a button that closes the window. Each constructor
 * loads the XAML, then hands icTotais a fixed list of label and value pairs in display order. Each
 * pair holds its own copy of a decimal, so the window does not follow later changes to the object
 * it was built from.
 */
using DevExpress.Xpf.Core;
using Entity;
using System.Collections.Generic;
using System.Windows;

namespace Gourmet
{
    /// <summary>
    /// The totals and taxes of the sale, or of one of its items.
    /// </summary>
    public partial class Venda_RapidaUI_Totais : DXWindow
    {
        public Venda_RapidaUI_Totais(Movimento movimento)
        {
            // Must come first: icTotais is assigned by the XAML load and is null until then.
            InitializeComponent();
            // Ten rows for the sale, shown top to bottom in this order, with Total last.
            icTotais.ItemsSource = new List<KeyValuePair<string, decimal>>
            {
                new KeyValuePair<string, decimal>("Produtos", movimento.Total_Produtos),
                new KeyValuePair<string, decimal>("Desconto", movimento.Total_Desconto),
                new KeyValuePair<string, decimal>("Frete", movimento.Valor_Frete),
                new KeyValuePair<string, decimal>("Outras despesas", movimento.Valor_Outro),
                new KeyValuePair<string, decimal>("ICMS", movimento.Valor_ICMS),
                new KeyValuePair<string, decimal>("ICMS ST", movimento.Valor_ICMS_ST),
                new KeyValuePair<string, decimal>("IPI", movimento.Valor_IPI),
                new KeyValuePair<string, decimal>("Tributos aproximados", movimento.Valor_Aprox_Trib),
                new KeyValuePair<string, decimal>("Comissão", movimento.Total_Comissao),
                new KeyValuePair<string, decimal>("Total", movimento.Total_Final)
            };
        }

        public Venda_RapidaUI_Totais(Movimento_Produto item)
        {
            InitializeComponent();
            // The item's rows differ from the sale's: quantity and unit price come first, and
            // Final closes the list.
            icTotais.ItemsSource = new List<KeyValuePair<string, decimal>>
            {
                new KeyValuePair<string, decimal>("Quantidade", item.Qtde),
                new KeyValuePair<string, decimal>("Unitário", item.Valor_Unit),
                new KeyValuePair<string, decimal>("Total", item.Valor_Total),
                new KeyValuePair<string, decimal>("Frete", item.Valor_Frete),
                new KeyValuePair<string, decimal>("Outras despesas", item.Valor_Outro),
                new KeyValuePair<string, decimal>("ICMS", item.Valor_ICMS),
                new KeyValuePair<string, decimal>("ICMS ST", item.Valor_ICMS_ST),
                new KeyValuePair<string, decimal>("IPI", item.Valor_IPI),
                new KeyValuePair<string, decimal>("Tributos aproximados", item.Valor_Aprox_Trib),
                new KeyValuePair<string, decimal>("Final", item.Valor_Final)
            };
        }

        /// <summary>
        /// Closing discards the window; the shown amounts are only read, never written back.
        /// </summary>
        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

/*
 * Recalculates a movement's totals and lists them as label-value pairs in a read-only grid.
 * calcTotais runs on the caller's own movement object. Window closes on the button or on Escape.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Shows the totals of a movement (sale or entry) as they stand on screen, without saving.
    /// </summary>
    public partial class SaidaUI_Totais : ThemedWindow
    {
        public SaidaUI_Totais(Movimento movimento)
        {
            InitializeComponent();
            // Totals are recalculated before they are read below; without this step the grid would
            // show whatever totals were last computed.
            movimento.calcTotais();
            // Thirteen rows in a fixed order. Each decimal is copied into its pair, so the grid
            // does not follow later changes to the movement while the window is open.
            gridTotais.ItemsSource = new List<KeyValuePair<string, decimal>>
            {
                new KeyValuePair<string, decimal>("Produtos", movimento.Total_Produtos),
                new KeyValuePair<string, decimal>("Serviços", movimento.TotalServico),
                new KeyValuePair<string, decimal>("Desconto", movimento.Total_Desconto),
                new KeyValuePair<string, decimal>("Frete", movimento.Valor_Frete),
                new KeyValuePair<string, decimal>("Seguro", movimento.Valor_Seguro),
                new KeyValuePair<string, decimal>("Outras despesas", movimento.Valor_Outro),
                new KeyValuePair<string, decimal>("IPI", movimento.Valor_IPI),
                new KeyValuePair<string, decimal>("ICMS", movimento.Valor_ICMS),
                new KeyValuePair<string, decimal>("ICMS ST", movimento.Valor_ICMS_ST),
                new KeyValuePair<string, decimal>("PIS", movimento.Valor_PIS),
                new KeyValuePair<string, decimal>("COFINS", movimento.Valor_COFINS),
                new KeyValuePair<string, decimal>("Tributos aproximados", movimento.Valor_Aprox_Trib),
                new KeyValuePair<string, decimal>("Total", movimento.Total_Final),
            };
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape does the same as the close button.
            if (e.Key.Equals(Key.Escape)) Close();
        }
    }
}

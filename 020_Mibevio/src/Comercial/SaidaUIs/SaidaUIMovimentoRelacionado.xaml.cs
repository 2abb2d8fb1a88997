using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Lists the movements generated from a sale's items (partial or total settlement).
    /// </summary>
    public partial class SaidaUIMovimentoRelacionado : ThemedWindow
    {
        public SaidaUIMovimentoRelacionado(List<Movimento> movimentos)
        {
            InitializeComponent();
            gridMovimentos.ItemsSource = movimentos;
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

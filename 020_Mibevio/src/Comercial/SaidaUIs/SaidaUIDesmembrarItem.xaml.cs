using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Asks how much of a sale item is split into a line of its own. Confirmed only with a
    /// quantity above zero and below the item's; Qtde holds it.
    /// </summary>
    public partial class SaidaUIDesmembrarItem : ThemedWindow
    {
        public decimal Qtde;
        private readonly Movimento_Produto item;

        public SaidaUIDesmembrarItem(Movimento_Produto movimentoProduto)
        {
            InitializeComponent();
            item = movimentoProduto;
            txtProduto.Text = item.Produto.Nome;
            txtQtdeItem.Text = item.Qtde.ToString("n3");
            txtQtde.Focus();
        }

        private void confirmar()
        {
            decimal qtde = txtQtde.getDecimalValue();
            if (qtde <= 0 || qtde >= item.Qtde)
            {
                lblStatus.Text = "Informe uma quantidade maior que zero e menor que a do item";
                return;
            }
            Qtde = qtde;
            DialogResult = true;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmar();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter)) confirmar();
        }
    }
}

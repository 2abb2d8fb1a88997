/*
 * Adds up receipts of a non-cash payment kind, one value at a time. Values go into an observable
 * list that the list box shows. Each add or remove rewrites the total label.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro.CaixaUIs.CommonUIs
{
    /// <summary>
    /// Adds up the receipts of a payment kind other than cash, one value at a time; on
    /// confirmation the dialog returns true and getValorTotal gives the sum.
    /// </summary>
    public partial class ContagemOutraFormaUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Observable, so the list box updates by itself on Add and RemoveAt; only the total label
        /// needs fillTotal.
        /// </summary>
        private readonly ObservableCollection<decimal> valores = new ObservableCollection<decimal>();

        public ContagemOutraFormaUI()
        {
            InitializeComponent();
            lstValores.ItemsSource = valores;
            fillTotal();
        }

        public void Dispose() { }

        public decimal getValorTotal() => valores.Sum();

        private void fillTotal() => lblTotal.Text = "Total: " + getValorTotal().ToString("N2");

        private void adicionar()
        {
            // An empty box counts as 0, which the next check discards.
            decimal valor = Convert.ToDecimal(txtValor.EditValue ?? 0m);
            // Zero and negative values are dropped, but the box is still reset; for example,
            // entering 30, 0 and 12.50 keeps two values totalling 42.50.
            if (valor.isGreaterThanZero())
                valores.Add(valor);
            txtValor.EditValue = 0;
            fillTotal();
            // Focus returns to the value box so the next amount can be typed and added with Enter.
            txtValor.Focus();
        }

        private void btnAdicionar_Click(object sender, RoutedEventArgs e) => adicionar();

        private void txtValor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                adicionar();
        }

        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, so the button then removes nothing.
            if (lstValores.SelectedIndex >= 0)
                valores.RemoveAt(lstValores.SelectedIndex);
            fillTotal();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => DialogResult = true;

        private void btnFechar_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                DialogResult = true;
            else if (e.Key.Equals(Key.Escape))
                DialogResult = false;
        }
    }
}

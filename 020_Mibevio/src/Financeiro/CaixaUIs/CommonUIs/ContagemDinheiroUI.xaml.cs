/*
 * Counts a register's cash by quantity per note and coin. The grid edits a fixed list of items
 * whose Total is derived from Valor and Quantidade. Each cell edit refreshes the grid and the
 * total label.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Financeiro.CaixaUIs.CommonUIs
{
    /// <summary>
    /// Counts the cash of a register by the quantity of each note and coin; on confirmation the
    /// dialog returns true and getValorTotal gives the amount counted.
    /// </summary>
    public partial class ContagemDinheiroUI : ThemedWindow, IDisposable
    {
        public class ItemContagem
        {
            public decimal Valor { get; set; }
            public int Quantidade { get; set; }
            /// <summary>
            /// Computed with no change notification, so the grid shows a new value only after
            /// RefreshData.
            /// </summary>
            public decimal Total => Valor * Quantidade;
        }

        /// <summary>
        /// Every item starts with Quantidade 0, so the first total is 0.00.
        /// </summary>
        private readonly List<ItemContagem> itens = new List<ItemContagem>
        {
            new ItemContagem { Valor = 200m }, new ItemContagem { Valor = 100m }, new ItemContagem { Valor = 50m },
            new ItemContagem { Valor = 20m }, new ItemContagem { Valor = 10m }, new ItemContagem { Valor = 5m },
            new ItemContagem { Valor = 2m }, new ItemContagem { Valor = 1m }, new ItemContagem { Valor = 0.50m },
            new ItemContagem { Valor = 0.25m }, new ItemContagem { Valor = 0.10m }, new ItemContagem { Valor = 0.05m },
            new ItemContagem { Valor = 0.01m }
        };

        public ContagemDinheiroUI()
        {
            InitializeComponent();
            gridControl.ItemsSource = itens;
            fillTotal();
        }

        public void Dispose() { }

        /// <summary>
        /// For example, 3 notes of 50 and 4 coins of 0.25 give 150 + 1.00 = 151.00.
        /// </summary>
        public decimal getValorTotal() => itens.Sum(i => i.Total);

        private void fillTotal() => lblTotal.Text = "Total: " + getValorTotal().ToString("N2");

        private void tableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Needed because Total raises no change event; without it the Total column would keep
            // its old values.
            gridControl.RefreshData();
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

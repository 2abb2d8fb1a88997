using DevExpress.Xpf.Core;
using Entity;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Edits the discount, interest and fine of the selected receivables in place; the caller
    /// reloads its grid when the dialog returns true. Nothing is saved here.
    /// </summary>
    public partial class RecebiveisCarneRapidoUIDescontoJuros : ThemedWindow
    {
        private readonly List<Financeiro_Conta> contas;
        private readonly List<decimal[]> originais;

        public RecebiveisCarneRapidoUIDescontoJuros(List<Financeiro_Conta> contas)
        {
            InitializeComponent();
            this.contas = contas ?? new List<Financeiro_Conta>();
            originais = this.contas.Select(i => new[] { i.Desconto, i.Juros, i.Multa }).ToList();
            gridControl.ItemsSource = this.contas;
        }

        private void cancelar()
        {
            // The grid edits the accounts themselves, so closing without confirming puts the
            // values back.
            for (int i = 0; i < contas.Count; i++)
            {
                contas[i].Desconto = originais[i][0];
                contas[i].Juros = originais[i][1];
                contas[i].Multa = originais[i][2];
            }
            DialogResult = false;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => DialogResult = true;

        private void btnFechar_Click(object sender, RoutedEventArgs e) => cancelar();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                DialogResult = true;
            else if (e.Key.Equals(Key.Escape))
                cancelar();
        }
    }
}

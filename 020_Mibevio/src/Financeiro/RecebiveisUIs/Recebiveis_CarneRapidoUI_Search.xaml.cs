/*
 * Searches open receivables by the sequence number typed in txtSequencia and hands the chosen row
 * back to the caller through selObj and DialogResult. The grid is filled only when Buscar is
 * clicked, never on opening.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Finds an open receivable of any customer by its sequence for the quick booklet screen; the
    /// chosen account is read back from selObj (an empty account when none was chosen).
    /// </summary>
    public partial class Recebiveis_CarneRapidoUI_Search : ThemedWindow
    {
        public Financeiro_Conta selObj { get; private set; } = new Financeiro_Conta();

        public Recebiveis_CarneRapidoUI_Search(Recebiveis_CarneRapidoUI pai)
        {
            InitializeComponent();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the type (receivable), the situation (open) and the typed sequence narrow
                // the search. The date and Guid arguments are passed default values.
                gridControl.ItemsSource = Financeiro_ContaBLL.listRecebiveisCarneRapido(Util.Tool.getDefaultDateTime(), Util.Tool.getDefaultDateTime(),
                    Financeiro_Conta.TIPO.Recebivel.toStringDescription(), Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Guid.Empty,
                    Util.Tool.getDefaultDateTime(), Util.Tool.getDefaultDateTime(), Guid.Empty, txtSequencia.getIntValue());
            }
            catch (Exception ex)
            {
                // A failed search leaves the previous rows in the grid and shows only the message.
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void selecionar()
        {
            // With no row selected the pattern fails, so selObj keeps its empty account and the
            // dialog stays open.
            if (gridControl.SelectedItem is Financeiro_Conta conta)
            {
                selObj = conta;
                // Setting DialogResult closes a window opened with ShowDialog and returns true to
                // the caller.
                DialogResult = true;
            }
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selecionar();

        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selecionar();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape closes without a choice, so the caller reads the empty account from selObj.
            if (e.Key.Equals(Key.Escape)) Close();
        }
    }
}

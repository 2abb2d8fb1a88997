/*
 * Shows the movements of one bank account between two dates, opening on the last 30 days, and acts
 * on the selected line. updateGrid is the one reload path. It asks for the balance before the
 * start date, lists the period's movements seeded with that balance, fills suggestions for
 * unreconciled lines and rebinds the grid. Each action (OFX import, manual or suggested
 * association, removal) ends by calling it, so the running balance is rebuilt from the new data.
 * Errors from any step land in the status bar instead of propagating.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Windows;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaBancariaUIs
{
    /// <summary>
    /// The statement of one bank account for a period, with its running balance; movements can be
    /// imported from an OFX file, reconciled with the payables they settle, or removed.
    /// </summary>
    public partial class ContaBancariaMovUI : ThemedWindow
    {
        private ContaBancaria contaBancaria;
        private ContaBancariaView winView;

        public ContaBancariaMovUI(ContaBancaria contaBancaria, ContaBancariaView view)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            this.contaBancaria = contaBancaria;
            this.winView = view;
            Title = Title + " - " + contaBancaria.getCodigoNome();
            // Example: opened on the 15th of a month, the range runs from 30 days earlier through
            // the 15th; both dates can be changed and reapplied with Buscar.
            txtDataIN.EditValue = DateTime.Today.AddDays(-30);
            txtDataFN.EditValue = DateTime.Today;
            updateGrid();
        }

        private void updateGrid()
        {
            try
            {
                bStatus.Content = string.Empty;
                DateTime dataIN = txtDataIN.getDateTimeValue();
                // The opening balance depends only on dataIN, so moving the start date changes the
                // balance the list starts from, not just which rows are shown.
                decimal saldoInicial = ContaBancariaMovBLL.getSaldo_Inicial(dataIN, contaBancaria);
                // The end date is read here, and list receives saldoInicial so the running balance
                // starts from the balance before the period.
                var movimentos = ContaBancariaMovBLL.list(contaBancaria, new DateRangeVr(dataIN, txtDataFN.getDateTimeValue()), saldoInicial);
                // The lines not yet reconciled carry their suggestions ("Associar sugestão").
                ContaBancariaMovLinkBLL.fillSugestoes(movimentos.FindAll(i => i.ContaBancariaMovLink.isEmpty()), contaBancaria.Filial.Codigo);
                gridControl.ItemsSource = movimentos;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();

        private void biImportarOfx_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Only .ofx files are offered; cancelling the dialog returns false or null and
                // nothing is imported.
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "OFX (*.ofx)|*.ofx" };
                if (dialog.ShowDialog() == true)
                {
                    // The grid reloads only after a successful import, and the status text is set
                    // after updateGrid because updateGrid clears it first.
                    ContaBancariaMovBLL.importOFX(dialog.FileName, contaBancaria);
                    updateGrid();
                    bStatus.Content = "Importado.";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>The selected line reconciled with the payables chosen in FinanceiroContaSearchUI, which associates them.</summary>
        private void biAssociarContas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // With no row selected, SelectedItem is null and ExceptionFP carries the prompt to
                // the status bar through the catch below.
                ContaBancariaMov mov = gridControl.SelectedItem as ContaBancariaMov ?? throw new Util.Exceptions.ExceptionFP("Selecione um movimento.");
                // ShowDialog blocks until the search window closes; the grid is reloaded whether
                // or not anything was associated.
                new FinanceiroContaSearchUI(mov) { Owner = this }.ShowDialog();
                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAssociarSugestao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ContaBancariaMov mov = gridControl.SelectedItem as ContaBancariaMov ?? throw new Util.Exceptions.ExceptionFP("Selecione um movimento.");
                // After the association, the reload recomputes suggestions only for lines whose
                // ContaBancariaMovLink is still empty.
                ContaBancariaMovBLL.associarContasSugestao(mov);
                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biExcluir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ContaBancariaMov mov = gridControl.SelectedItem as ContaBancariaMov ?? throw new Util.Exceptions.ExceptionFP("Selecione um movimento.");
                // The question shows the movement's description; only OK proceeds, while Cancel or
                // closing the box leaves everything as it was.
                if (WinUIMessageBox.Show(this, mov.Descricao, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    // A transfer goes with its other side; any other line reopens the payables it settled.
                    if (mov.Tipo.Equals(Entity.Enumerators.ContaBancariaMovEnumerators.TipoEnumerator.Transferencia.toInt()))
                        ContaBancariaMovBLL.removeTransferenciaTransaction(mov);
                    else
                        ContaBancariaMovBLL.delTransaction(mov, true);
                    // Reloading after the removal rebuilds the running balance without the removed
                    // line.
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

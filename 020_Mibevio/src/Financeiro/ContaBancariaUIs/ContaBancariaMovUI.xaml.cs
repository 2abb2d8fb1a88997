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
    /// imported from an OFX file or removed.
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
                decimal saldoInicial = ContaBancariaMovBLL.getSaldo_Inicial(dataIN, contaBancaria);
                gridControl.ItemsSource = ContaBancariaMovBLL.list(contaBancaria, new DateRangeVr(dataIN, txtDataFN.getDateTimeValue()), saldoInicial);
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
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "OFX (*.ofx)|*.ofx" };
                if (dialog.ShowDialog() == true)
                {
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

        private void biExcluir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ContaBancariaMov mov = gridControl.SelectedItem as ContaBancariaMov ?? throw new Util.Exceptions.ExceptionFP("Selecione um movimento.");
                if (WinUIMessageBox.Show(this, mov.Descricao, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    ContaBancariaMovBLL.delTransaction(mov);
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

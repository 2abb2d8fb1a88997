/*
 * Shows a list of cancellation reasons supplied by the caller and lets the user pick one with the
 * Select button, a double-click or Enter. The chosen row is stored in the public motivoSelecionado
 * field, and the dialog result is set to true. Escape sets the result to false instead, so a
 * caller that uses ShowDialog can tell a choice from a cancel.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Models.View.IfoodViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs
{
    /// <summary>
    /// Lógica interna para MotivosCancelamentoUIs.xaml
    /// </summary>
    public partial class MotivosCancelamentoUI : ThemedWindow, IDisposable
    {
        public void Dispose() { }

        public MotivosCancelamentoUI(List<CancellationViewModel> motivos)
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            motivosIfood = motivos;

            // The caller's list is bound directly to the grid, without paging.
            this.gridControl.ItemsSource = motivosIfood;
        }

        //Datasource da Grid
        private static InfiniteSource source;
        private static FetchRowsResult fetchRowsResult;
        private static bool gridCarregada;
        private static List<CancellationViewModel> motivosIfood;

        //Objetos
        public CancellationViewModel motivoSelecionado;

        #region METODOS
        private void selectedRowDataGrid()
        {
            try
            {
                // The selection is the grid's focused row. If no row is focused, motivoSelecionado
                // becomes null while the result is still set to true.
                motivoSelecionado = this.gridControl.CurrentItem as CancellationViewModel;
                DialogResult = true;
                Hide();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion


        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Escape))
                {
                    e.Handled = true;
                    // This is the cancel path. motivoSelecionado keeps its previous value.
                    DialogResult = false;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();

        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void GridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // Marking the key as handled stops the Enter from bubbling further once the
                // selection has been made.
                e.Handled = true;
                selectedRowDataGrid();
            }
        }
    }
}

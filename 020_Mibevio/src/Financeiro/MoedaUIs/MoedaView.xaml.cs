/*
 * Lists stored currencies inside the host Principal window's document frame and reports errors in
 * that window's bResult label. Loading the control and deleting a currency both end in updateGrid,
 * which fetches the whole list again from MoedaBLL. Deletion first loads the currency by the
 * selected row's Ide and then passes that entity to del. The recebiveis flag chosen by the caller
 * decides where Home returns.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Financeiro.MoedaUIs
{
    /// <summary>
    /// Moedas: the stored list, with removal and the way back to the screen that opened it.
    /// </summary>
    public partial class MoedaView : UserControl
    {
        private Principal winPai;
        /// <summary>
        /// True sends Home to receivables, false to payables.
        /// </summary>
        private bool recebiveis;

        public MoedaView(Principal p, bool recebiveis)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            winPai = p;
            this.recebiveis = recebiveis;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => updateGrid();

        public void updateGrid()
        {
            try
            {
                // Cleared first so an old message is gone after a good reload; if listAll throws,
                // the grid keeps its previous source.
                winPai.bResult.Content = string.Empty;
                gridControl.ItemsSource = MoedaBLL.listAll();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (recebiveis)
                winPai.documentFrame.Navigate(new RecebiveisUIs.Recebiveis_View(winPai));
            else
                winPai.documentFrame.Navigate(new ContaPagarUIs.ContaPagar_View(winPai));
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Runs before the prompt, so with no row selected no confirmation is shown.
                gridControl.validSelectedRow();
                if (WinUIMessageBox.Show(Window.GetWindow(this), "Tem certeza que deseja remover o item?", "Excluir", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    // If get or del throws, the catch reports it and updateGrid is skipped, so the
                    // grid is not reloaded.
                    MoedaBLL.del(MoedaBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow()));
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}

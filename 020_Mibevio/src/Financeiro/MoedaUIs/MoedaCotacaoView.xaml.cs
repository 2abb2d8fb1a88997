/*
 * Lists stored currency quotations inside the host Principal window's document frame and shows
 * every error in that window's bResult label. Loading, deleting and refreshing quotations all end
 * in updateGrid, which fetches the whole list again from MoedaCotacaoBLL. Deletion asks for
 * confirmation and removes the row by its Ide. Atualizar asks the business layer to update the
 * quotations before it reloads the list. Home navigates to receivables or payables depending on
 * the origin passed in.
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
    /// Cotações de Moedas: the stored list, with removal and the way back to the screen that opened it.
    /// </summary>
    public partial class MoedaCotacaoView : UserControl
    {
        /// <summary>
        /// Host window; its bResult label receives all status and error text, and its documentFrame
        /// is where Home navigates.
        /// </summary>
        private Principal winPai;
        private MoedaCotacao.ORIGEM origem;

        public MoedaCotacaoView(Principal p, MoedaCotacao.ORIGEM origem)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            winPai = p;
            this.origem = origem;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => updateGrid();

        public void updateGrid()
        {
            try
            {
                // Cleared first so an old message is gone after a good reload; if listAll throws,
                // the grid keeps its previous source.
                winPai.bResult.Content = string.Empty;
                gridControl.ItemsSource = MoedaCotacaoBLL.listAll();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Two origin values lead back to receivables; every other value falls through to
            // payables.
            if (origem.Equals(MoedaCotacao.ORIGEM.RECEBIVEIS_VIEW) || origem.Equals(MoedaCotacao.ORIGEM.MoedaViewRecebiveis))
                winPai.documentFrame.Navigate(new RecebiveisUIs.Recebiveis_View(winPai));
            else
                winPai.documentFrame.Navigate(new ContaPagarUIs.ContaPagar_View(winPai));
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Checked before the prompt, so with no row selected the error goes to bResult and
                // no confirmation is shown.
                gridControl.validSelectedRow();
                if (WinUIMessageBox.Show(Window.GetWindow(this), "Tem certeza que deseja remover o item?", "Excluir", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    MoedaCotacaoBLL.del(gridControl.getIdeFromSelectedItemAndValidateRow());
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biAtualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The grid reloads only when updateCotacoes returns without throwing; a failure
                // leaves the old list on screen.
                MoedaCotacaoBLL.updateCotacoes();
                updateGrid();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}

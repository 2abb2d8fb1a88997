/*
 * Shows the items of an entry movement that are still pending programmed delivery. The constructor
 * asks the business layer for them once and binds the list to the grid. A button opens the
 * programmed-delivery management window, and any failure is reported in the status bar.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUIProdutoPendenteEntregaProgramada
    /// </summary>
    public partial class EntradaUIProdutoPendenteEntregaProgramada
    {
        public List<ItensPendentesEntregaOperacaoEntradaViewModel> itensPendentes = new List<ItensPendentesEntregaOperacaoEntradaViewModel>();

        public EntradaUIProdutoPendenteEntregaProgramada(Entity.Movimento entrada)
        {
            InitializeComponent();

            // The list is fetched only here, at construction; nothing in this class reloads it
            // afterwards.
            itensPendentes = BLL.MovimentoProdutoEntregaBLL.listEntregasPendentesAoDarEntrada(entrada);
            gridControl.ItemsSource = itensPendentes;
            gridControl.RefreshData();
        }

        private void btnAbrirEntregaProgramada_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var ui = new MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs.EntregaProgramadaUIAdministrar();
                // Show is non-modal, so this window stays usable and its grid is not refreshed
                // when the other window closes.
                ui.Show();
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(this.bStatus, ex);
            }
        }
    }
}

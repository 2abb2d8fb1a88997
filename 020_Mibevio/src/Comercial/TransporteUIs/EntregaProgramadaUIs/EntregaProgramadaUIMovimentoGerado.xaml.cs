/*
 * Lists the movements handed to the constructor and links them to a romaneio, unlinks them, or
 * opens a movement or its romaneio. The constructor fills romaneio data into the given list and
 * binds that same list to the grid, so changes made to its objects show after RefreshData. Each
 * linking action takes the first movement of the chosen set, all or selected, loads its romaneio
 * with related movements, opens RomaneioUI modally for it, then passes the set and that movement
 * to associarRomaneioMovimentoGerado. Unlinking passes a blank Romaneio instead, and errors are
 * shown through bStatus.setExceptionMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using Entity;
using Util.Extensions;
using MibeVio.Comercial.TransporteUIs.RomaneioUIs;

namespace MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs
{
    /// <summary>
    /// Interação lógica para EntregaProgramadaUIMovimentoGerado.xam
    /// </summary>
    public partial class EntregaProgramadaUIMovimentoGerado : ThemedWindow
    {
        /// <summary>
        /// Keeps the same list reference that the grid uses as ItemsSource.
        /// </summary>
        private List<Movimento> movimentosGerado = new List<Movimento>();
        public EntregaProgramadaUIMovimentoGerado(List<Movimento> movimentosGerado)
        {
            InitializeComponent();

            // Romaneio data is filled into the movements before the list is bound to the grid.
            MovimentoProdutoEntregaBLL.fillRomaneios(movimentosGerado);

            this.movimentosGerado = movimentosGerado;
            gridControl.ItemsSource = movimentosGerado;
            gridControl.RefreshData();
        }

        #region Eventos

        private void biRomaneioTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // An empty list stops here with a message, before FirstOrDefault could return
                // null.
                if (movimentosGerado.isEmpty()) throw new Util.Exceptions.ExceptionFP("Sem movimento para enviar ao romaneio");

                /// precisa do romaneio e transportadora, para isso peguei somente a primeira linha
                Movimento movV = movimentosGerado.FirstOrDefault();
                movV.Romaneio = RomaneioBLL.fillFullWithMovimentoRelacionado(movV.Romaneio);

                RomaneioUI romaneioV = new RomaneioUI(null, movV);
                // ShowDialog blocks, so the association below runs only after the romaneio window
                // is closed.
                romaneioV.ShowDialog();

                // Every listed movement is linked using the romaneio held by the first one.
                MovimentoProdutoEntregaBLL.associarRomaneioMovimentoGerado(movimentosGerado, movV);

                gridControl.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biRomaneioSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Only the selected rows take part; the romaneio source is the first of them.
                List<Movimento> movsSelectedV = gridControl.getListSelectedItensAndValidateRows<Movimento>();

                /// precisa do romaneio e transportadora, para isso peguei somente a primeira linha
                Movimento movV = movsSelectedV.FirstOrDefault();
                movV.Romaneio = RomaneioBLL.fillFullWithMovimentoRelacionado(movV.Romaneio);

                RomaneioUI romaneioV = new RomaneioUI(null, movV);
                romaneioV.ShowDialog();

                // Links each selected movement using the romaneio of the first selected one.
                MovimentoProdutoEntregaBLL.associarRomaneioMovimentoGerado(movsSelectedV, movV);


                gridControl.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biDesassociarRomaneio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                List<Movimento> movsSelectedV = gridControl.getListSelectedItensAndValidateRows<Movimento>();

                /// precisa do romaneio e transportadora, para isso peguei somente a primeira linha
                Movimento movV = movsSelectedV.FirstOrDefault();
                // A blank Romaneio on the first selected movement is used as the source, so the
                // whole selection is linked to an empty romaneio.
                movV.Romaneio = new Romaneio();

                MovimentoProdutoEntregaBLL.associarRomaneioMovimentoGerado(movsSelectedV, movV);

                gridControl.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAbrirMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Loads the selected row's movement by its Ide and opens it non-modally, so this
                // window stays usable.
                SaidaUI saidaV = new SaidaUI(MovimentoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), false);
                saidaV.Show();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAbrirRomaneio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Movimento movV = gridControl.getSelectedItemAndValidateRow<Movimento>();

                // A movement whose romaneio has no Ide stops with a message before anything is
                // loaded.
                if (movV.Romaneio.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Movimento sem romaneio relacionado");

                movV.Romaneio = RomaneioBLL.fillFullWithMovimentoRelacionado(movV.Romaneio);

                RomaneioUI romaneioV = new RomaneioUI(null, movV);
                romaneioV.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Selection helpers for the actions that work on selected rows.
        /// </summary>
        private void biSelecionarTodos_ItemClick(object sender, ItemClickEventArgs e) => gridControl.SelectAll();

        private void biSelecionarNenhum_ItemClick(object sender, ItemClickEventArgs e) => gridControl.UnselectAll();

        #endregion
    }
}

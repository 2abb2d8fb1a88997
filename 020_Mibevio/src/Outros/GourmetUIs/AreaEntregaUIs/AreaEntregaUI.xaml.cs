/*
 * Loads two grids from AreaEntregaBLL and reloads both after each change. One grid holds
 * neighbourhood rows that can be added, and the other holds saved areas. Adding copies the fee in
 * txtValor onto the selected rows and saves those that isAlreadyAdded does not report. Removal
 * uses either the selected area's Ide or its Valor. Every failure, including a missing selection,
 * is shown in bStatus rather than leaving the handler.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Util.Exceptions;

namespace MibeVio.Outros.GourmetUIs.AreaEntregaUIs
{
    /// <summary>
    /// The delivery areas (UF, city and neighbourhood with the delivery fee): the customers'
    /// neighbourhoods that have no area yet are given a fee, and an area, or every area of a fee,
    /// is removed.
    /// </summary>
    public partial class AreaEntregaUI : ThemedWindow
    {
        public AreaEntregaUI()
        {
            InitializeComponent();
            refresh();
        }

        /// <summary>
        /// Reloads both grids so an added row leaves the first list and shows in the second. Each
        /// handler calls this only after its BLL call returns, so a failed call leaves the grids as
        /// they were.
        /// </summary>
        private void refresh()
        {
            gridBairros.ItemsSource = AreaEntregaBLL.listBairrosNaoRelacionados();
            gridAreas.ItemsSource = AreaEntregaBLL.list();
        }

        private void btnAdicionar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<AreaEntrega> bairros = gridBairros.SelectedItems.OfType<AreaEntrega>().ToList();
                // Falls back to the focused row when SelectedItems holds nothing. For example, one
                // highlighted row with an empty SelectedItems gives a list of one.
                if (bairros.Count == 0 && gridBairros.SelectedItem is AreaEntrega selecionado) bairros.Add(selecionado);
                if (bairros.Count == 0) throw new ExceptionFP("Selecione os bairros");

                decimal valor = txtValor.getDecimalValue();
                // The fee is set on every selected row, including rows the next line drops.
                bairros.ForEach(i => i.Valor = valor);
                // Rows already added are filtered out before saving. If three rows are selected
                // and one already exists, two are saved; if all exist, an empty list is passed.
                AreaEntregaBLL.saveList(bairros.Where(i => !AreaEntregaBLL.isAlreadyAdded(i)).ToList());
                refresh();
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnExcluir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(gridAreas.SelectedItem is AreaEntrega area)) throw new ExceptionFP("Selecione a área de entrega");
                AreaEntregaBLL.del(area.Ide);
                refresh();
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnExcluirTaxa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(gridAreas.SelectedItem is AreaEntrega area)) throw new ExceptionFP("Selecione uma área com a taxa a excluir");
                // Deletes by fee rather than by area. Selecting an area whose Valor is 5.00
                // removes every area with a Valor of 5.00.
                AreaEntregaBLL.delAreasByValor(area.Valor);
                refresh();
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

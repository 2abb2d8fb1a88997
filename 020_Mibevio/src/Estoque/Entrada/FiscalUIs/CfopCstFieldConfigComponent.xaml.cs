/*
 * Shows one list of From/To pairs in a grid and filters it as the user types. The window hands in
 * the list through fillList, and the component keeps that same collection object, so clearing it
 * here also empties the caller's list.
 */
using BLL;
using Entity;
using Entity.Configs;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Util;
using Util.Collections;

namespace MibeVio.Estoque.Entrada.FiscalUIs
{
    public partial class CfopCstFieldConfigComponent
    {
        ObservableCollection<FromToCollection> listConfigSpedSintegra { get; set; }


        public CfopCstFieldConfigComponent()
        {
            InitializeComponent();

            listConfigSpedSintegra = new ObservableCollection<FromToCollection>();

        }

        public void fillList(ObservableCollection<FromToCollection> list)
        {
            listConfigSpedSintegra = list;
            fillItems();
        }

        private void fillItems()
        {
            gridConfigs.ItemsSource = listConfigSpedSintegra;

            gridConfigs.RefreshData();
        }


        private void txtBuscaConfig_KeyUp(object sender, KeyEventArgs e)
        {
            // Rebinds the grid to a lazy filtered view of the stored list, keeping rows whose From
            // or To contains the typed text. The stored list is untouched, so fillItems or
            // fillList brings back the full set.
            gridConfigs.ItemsSource = listConfigSpedSintegra.Where(i => i.From.Contains(txtBuscaConfig.getStringEditValue())
                                                                     || i.To.Contains(txtBuscaConfig.getStringValue()));
        }

        internal void clearCampos()
        {
            txtBuscaConfig.EditValue = string.Empty;
            listConfigSpedSintegra.Clear();
        }
    }
}

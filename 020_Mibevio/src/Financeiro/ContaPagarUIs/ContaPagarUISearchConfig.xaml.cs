/*
 * Loads the saved column configuration of the payables list view, lets the grid edit its Fields,
 * and writes the whole config back on Gravar or F2. Fechar and Escape close without saving.
 */
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity.Configs;
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    /// <summary>
    /// The grid columns of the list: their position and width, saved as its layout.
    /// </summary>
    public partial class ContaPagarUISearchConfig : ThemedWindow
    {
        private MovimentoConfig config;

        public ContaPagarUISearchConfig()
        {
            App.valCurrentUserActive();
            InitializeComponent();
            config = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.ContaPagarView);
            // The grid binds to the config's own field list, so edits land in config and gravar
            // saves them without copying anything back.
            gridControl.ItemsSource = config.Fields;
        }

        private void gravar()
        {
            try
            {
                MovimentoConfigBLL.saveTransaction(config);
                bStatus.Content = "Gravado.";
                // The window closes only after a successful save; on failure it stays open with
                // the error in the status bar.
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e) => gravar();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                gravar();
            else if (e.Key.Equals(Key.Escape))
                Close();
        }
    }
}

/*
 * Loads the column layout stored for the given kind of search and binds its Fields to the grid, so
 * edits in the grid change the same config object. Gravar or F2 saves that object and closes the
 * window, while Escape or Fechar closes without saving.
 */
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity.Configs;
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using Util.Extensions;

namespace MibeVio.CRM
{
    /// <summary>
    /// The grid columns of one kind of person search: their position and width, saved as that
    /// kind's layout.
    /// </summary>
    public partial class Cliente_SearchUI_Config : ThemedWindow
    {
        private Cli_For_Search_Config config;

        public Cliente_SearchUI_Config(Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH windowsType)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            config = Cli_For_Search_ConfigBLL.get(windowsType);
            // The grid edits the items of config.Fields in place, so no copying back is needed
            // before save.
            gridControl.ItemsSource = config.Fields;
        }

        private void gravar()
        {
            try
            {
                // If the save fails, the window stays open with the error message and the unsaved
                // edits are kept.
                Cli_For_Search_ConfigBLL.save(config);
                bStatus.Content = "Gravado.";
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

/*
 * Shows, as soon as the window opens, the products that ImendesBLL.imendesGetAlterados reports,
 * asking with the argument 500. Enter in the search box repeats the same call; the box's text is
 * not passed to it.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs.ProdutoImendesUI
{
    /// <summary>
    /// Lógica interna para ProdutoImendesAlteradosUI.xaml
    /// </summary>
    public partial class ProdutoImendesAlteradosUI : ThemedWindow
    {
        public ProdutoImendesAlteradosUI()
        {
            InitializeComponent();
            App.valCurrentUserActive();

            imendesGetAlterados();
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Return)) imendesGetAlterados();
        }

        private void imendesGetAlterados()
        {
            try
            {
                bStatus.Content = string.Empty;
                // The splash screen is closed in the finally block, so it goes away whether the
                // call succeeds or fails; a failure only writes the exception message to bStatus.
                App.initializeSplashScreen("API iMendes");
                gridControl.ItemsSource = BLL.Imendes.ImendesBLL.imendesGetAlterados(500).produto;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
            finally
            {
                Entity.CommonVr.hideSplashScreen();
            }
        }
    }
}

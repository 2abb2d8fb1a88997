/*
 * Gates a database reset behind a confirmation: the user must type a fixed phrase before a Yes/No
 * warning appears, and that choice becomes the window's DialogResult.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Entity;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;

namespace Bridge
{
    public partial class LiberarResetBancoBridgeUI : ThemedWindow
    {
        public LiberarResetBancoBridgeUI()
        {
            InitializeComponent();
        }

        private void btnLiberar_Click(object sender, RoutedEventArgs e)
        {
            // Spaces are removed and case and accents are ignored, so "punk hazard" also matches.
            // A wrong answer leaves the window open with no message, while either button in the
            // warning sets DialogResult.
            if (Entity.Extensions.getStringValue(txtQuestion).Replace(" ", "").equalsIgnoreCaseAccents("PUNKHAZARD"))
                DialogResult = MessageBox.Show("Atenção: Ao resetar o banco de dados para utilização em Bridge, todas as tabelas relacionadas a movimento e financeiro serão deletadas permanentemente. Certifique-se de que deseja prosseguir com esta ação.", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public void Dispose()
        {
        }
    }
}

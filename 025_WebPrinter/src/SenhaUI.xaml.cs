/*
 * Password dialog that sets DialogResult to true when the entered value matches a fixed code,
 * ignoring case and accents, and shows an error otherwise. The OK button, Enter in the box and F13
 * anywhere in the window all run the same check, and Voltar closes without a result.
 */
using System;
using System.Windows;
using Entity;
using Util.Extensions;
using WpfKb.Controls;
using System.Windows.Input;
using System.Windows.Controls;
using Util;
using WebPrinter;

namespace WebPrinter
{
    /// <summary>
    /// Interação lógica para SenhaUI.xaml
    /// </summary>
    public partial class SenhaUI : Window
    {
        public SenhaUI()
        { 
            InitializeComponent();
            txtSenha.Focus();
            keyboard.criaTecladoNumerico(false, false);
        }
        private void btnVoltar_Click(object sender, RoutedEventArgs e) => this.Close();
        private void btnOk_Click(object sender, RoutedEventArgs e) => callConfig();
        private void txtSenha_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) callConfig();
        }
        private void callConfig()
        {
            if (!StringExtension.equalsIgnoreCaseAccents(txtSenha.Password, "66")){
                MessageBox.Show("Senha incorreta.");
            }else{
                // Setting DialogResult closes the window, so ShowDialog returns true to the
                // caller.
                DialogResult = true;
            }
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F13)) callConfig();
        }
    }
}

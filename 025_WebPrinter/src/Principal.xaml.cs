/*
 * Main window with two actions. One opens the settings window, but only after the password dialog
 * returns true. The other registers a webprinterapp URL protocol under HKEY_CLASSES_ROOT, so that
 * such links start this executable. Errors from either action are shown in a message box.
 */
using Entity;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace WebPrinter
{
    /// <summary>
    /// Interação lógica para Principal.xaml
    /// </summary>
    public partial class Principal : Window
    {
        public Principal()
        {
            InitializeComponent();            
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var senha = new SenhaUI();
                if (senha.ShowDialog().Value) 
                    new ConfiguracaoUI().ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }

        public static void Registrar()
        {
            // Builds the full executable path from the application's base directory and the
            // domain's friendly name.
            string pathApp = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName);

     
            // CreateSubKey opens the key if it already exists, so registering again overwrites the
            // same values. Writing to HKEY_CLASSES_ROOT needs registry write permission, otherwise
            // it throws.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("webprinterapp", true))
            {
                key.SetValue(string.Empty, "URL:Protocolo para impressao web", RegistryValueKind.String);
                // An empty "URL Protocol" value is what marks the key as a URL protocol handler
                // for Windows.
                key.SetValue("URL Protocol", string.Empty, RegistryValueKind.String);

                using (var defaulIcon = key.CreateSubKey("DefaultIcon", true))
                {
                    // The ",0" suffix selects the first icon resource in the executable.
                    defaulIcon.SetValue(string.Empty, pathApp + ",0", RegistryValueKind.String);
                }

                    using (var command = key.CreateSubKey(@"shell\open\command", true))
                {
                    // Windows replaces %1 with the whole link, and the quotes keep paths that
                    // contain spaces as one argument.
                    command.SetValue(string.Empty, "\"" + pathApp + "\" \"%1\"", RegistryValueKind.String);
                }

            }
        }

        private void btnRegistrarProtocolo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Registrar();
                MessageBox.Show("Registrado com sucesso!");
            }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }
    }
}
